/*
 * Copies a file into a target directory and passes both paths to CommonFunctions.FkEncodeSbFile,
 * returning the path list it produces. NPLEySTvro updates receipt and email records, sets
 * P237PZDs0r[3] and calls Read_SCNewXML, then branches on errflag. On one branch it runs UI work
 * through the dispatcher; on the other it logs off, updates records and refreshes. errflag,
 * XfCount and BfCount are shared fields that NPLEySTvro resets whenever it exits.
 */
using DalraRex.Helper;
using ETRIMP_Common;
using ElraDor.Helper;
using TalviFen;
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Windows;

namespace DalraRex.ViewModel
{
    public partial class ReadInFeedBackViewModel : ObservableObject
    {
        #region XML
        /// <summary>
        /// 解封-文件加密附件使用
        /// </summary>
        /// <param name="srcPath">源文件</param>
        /// <param name="tarPath">解密后保存的地址</param>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public List<string> Fk_Decry_zip(string srcPath, string tarPath, ref int result)
        {
            //把源文件复制到目标目录
            string srcPathtemp = tarPath + srcPath.Substring(srcPath.LastIndexOf(@"\"));
            // The Substring keeps the last backslash, so C:\a\b.xml with tarPath C:\out copies to
            // C:\out\b.xml. A srcPath with no backslash makes LastIndexOf return -1, and Substring
            // then throws. An existing copy is overwritten.
            File.Copy(srcPath, srcPathtemp, true);

            List<string> paths = new List<string>();


            // result is set to 0 before decryption and is not changed by the decryption's outcome.
            result = 0;
            //解密xml
            paths = CommonFunctions.FkEncodeSbFile(srcPath, srcPathtemp, tarPath);

            return paths;
        }


        #endregion



        #region 函数

        /// <summary>
        /// 执行反馈文件
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void NPLEySTvro()
        {
            try
            {
                #region 读取回执
                // The stored receipt values are compared only when at least one of the two fields
                // is non-empty.
                if (MNA7XHqJiQ != "" || HOp7cwZg4o != "")
                {
                    // Reads the first row of the first table; if that table has no rows, the
                    // exception is caught and logged below.
                    if ((yk372umqDm().Tables[0].Rows[0][HiddenString(3724)].ToString() != MNA7XHqJiQ)
                        || (yk372umqDm().Tables[0].Rows[0][HiddenString(3744)].ToString() != HOp7cwZg4o))
                    {
                        _bizLogic.Updatehzxx(MNA7XHqJiQ, HOp7cwZg4o);
                    }
                }
                #endregion

                //反馈文件入库
                if (xlN7Q43rMy.Trim() != "")
                {
                    // The email state is updated only when GetEmailState returns 0.
                    if (_bizLogic.GetEmailState(HiddenString(3764), HiddenString(3786) + xlN7Q43rMy + HiddenString(3808) + fac70ihypJ) == 0)
                    {
                        _bizLogic.UpdateEmailState(fac70ihypJ, xlN7Q43rMy, HiddenString(3840));
                    }
                }


                //反馈
                P237PZDs0r[3] = true;
                //读新版xml
                Read_SCNewXML(P237PZDs0r);
                if (errflag == false)
                {
                    // Dispatcher.Invoke runs iR47T2t2n5 on the UI thread and blocks until it
                    // finishes.
                    Application.Current.Dispatcher.Invoke(new Action(iR47T2t2n5), new object[0]);
                }
                else
                {
                    //回执数据更新
                    Boolean backfalg = false;
                    try
                    {
                        // If Upd_fk_rdxx_xml returns true but LogOff then throws, the catch resets
                        // backfalg to false.
                        backfalg = Upd_fk_rdxx_xml(SBPath, false);

                        new ETRIMP_BusinessLogic.PlatformProcessing().LogOff();

                    }
                    catch
                    {
                        backfalg = false;
                    }


                    GlobalSystemParam.SysinfKZList = _bizLogic.GetAllBgdData<PlatFormEntities.EnterpriseKZEntity>("select * from EPPlatformdb.enterprisesinfo_kz where epr = :epr");
                    QuitAndLogin_UpdateNetAddress(_bizLogic, PLk7vYiBGl, wmt79oB6Ys);

                    // A key is added only when rdxx_dmkey is blank after trimming.
                    if (string.IsNullOrEmpty(yk372umqDm().Tables[0].Rows[0]["rdxx_dmkey"].ToString().Trim()))
                    {
                        AddChaosRdxx_Dmkey(_bizLogic, TNT7L5fw0B);
                    }
                    // UpdateReposData always runs, because it is called before the OR test rather
                    // than inside it.
                    var updateflag = _bizLogic.UpdateReposData();
                    if (backfalg || updateflag)//满足一个条件都需要刷新前台
                    {
                        CheckIfChanged((DataSet)I3ivjftrN5d3fLLfeTu(_bizLogic));
                    }


                    #region 回执2 反馈 备案通知  审结数据恢复发送

                    if (Xlb7RRteBi)
                    {
                        // Only values 1 to 4 act here; any other IndexOfFeedBack skips both
                        // branches.
                        if (IndexOfFeedBack == 1)
                        {
                            FeedBackSuccess = true;
                            Application.Current.Dispatcher.Invoke(new Action(Eh97HB1rN5), new object[0]);
                            PIMVerificationViewModel.instance.SCOpenFile();
                        }
                        else if (IndexOfFeedBack == 2 || IndexOfFeedBack == 3 || IndexOfFeedBack == 4)
                        {
                            fkxx_cl(a3G7VacZ7X);
                        }
                        // oUk7ZmADfY is dispatched for every IndexOfFeedBack whenever Xlb7RRteBi
                        // is true.
                        Action a = new Action(oUk7ZmADfY);
                        Application.Current.Dispatcher.Invoke(a, new object[0]);
                    }
                    #endregion
                }
            }
            catch (Exception err)
            {
                // The error is logged and not rethrown, so the caller sees no failure.
                LogHelper.LogError(err, HiddenString(3698));
            }
            finally
            {
                // Runs on every exit path, so errflag is true and both counters are zero after
                // each call.
                errflag = true;
                XfCount = 0;
                BfCount = 0;
            }
        }


        #endregion
    }
}
