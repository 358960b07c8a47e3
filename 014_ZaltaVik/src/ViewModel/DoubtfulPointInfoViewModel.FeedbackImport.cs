/*
 * Imports feedback files from the configured feedback path. FK_DR runs the scan-and-parse step and
 * a continued read when that path is set. It then starts the problem scan for the given ID if the
 * read reported success or SysInformation.drzt is true. RI_FKXXJS unpacks the feedback archive
 * into the configured declaration directory and records that directory globally and on
 * informationCheckScore. It hands the extracted paths to FK_NewRead only when the first file's
 * category matches the current one.
 */
using ETRIMP_Common;
using System;
using System.Collections.Generic;
using System.Windows;

namespace ZaltaVik.ViewModel
{
    public partial class DoubtfulPointInfoViewModel : ElraDor.Helper.ObservableObject
    {
        /// <summary>
        /// 反馈信息管理
        /// </summary>
        /// <param name="ywlx">业务类型</param>
        /// <param name="ycsblsh_ID">预处理识别流水号ID</param>
        public void FK_DR(string ywlx, string ycsblsh_ID)
        {
            // scanFK stays false when no feedback path is set, so only drzt can then start the
            // scan.
            bool scanFK = false;
            if (SysInformation.ycFKPath != string.Empty)
            {
                RI_FKXXJS();
                // FK_ContinueRead runs twice on this path, once at the start of RI_FKXXJS and
                // again here, where its result decides validity.
                scanFK = FK_ContinueRead();
            }
            //有效性判断
            if (scanFK || SysInformation.drzt)
            {
                progressBizLogic.FK_ScanWTKZSB(ycsblsh_ID);
            }
        }


        /// <summary>
        /// 反馈文件自动扫描解析
        /// </summary>
        public void RI_FKXXJS()
        {
            string temp_path = "";
            FK_ContinueRead();
            // isScon turns false only in the catch, which stops the finally block from moving
            // files after a failed import.
            bool isScon = true;

            string sbPath = "";
            try
            {
                if (SysInformation.ycFKPath != string.Empty)
                {
                    temp_path = ETRIMP_Common.SysInformation.ycFKPath;
                    sbPath = (string)progressBizLogic.GetConfigValue(ETRIMP_Common.ConfigDictionary.DeclarationProgressConfigArg.SBPATH);
                    //解压申报文件
                    if (!String.IsNullOrEmpty(sbPath))
                    {
                        List<string> fromPath = new List<string>();
                        fromPath = CommonFunctions.Fk_Decry_zip(temp_path, sbPath);
                        // 设置反馈文件目录
                        ETRIMP_Common.SysInformation.SBPath = sbPath;
                        informationCheckScore.SetSBPATH(sbPath);
                        //新格式读取
                        if (fromPath != null && fromPath.Count > 0)
                        {
                            string strTmp = fromPath[0].ToString();
                            // Only the first extracted path's category is compared; on a mismatch
                            // nothing is parsed, yet the files are still moved.
                            if (ETRIMP_Common.BusinessCommonMethod.GetSBLB(ETRIMP_Common.ProductHistoryItemArg.SBLB) ==
                              ETRIMP_Common.BusinessCommonMethod.GetSBLB(strTmp))
                            {
                                FK_NewRead(fromPath);
                            }
                        }
                    }
                    else
                    {
                        // sbPath is empty here, so the finally block moves nothing.
                        return;
                    }
                }
            }
            catch (Exception)
            {
                // Invoke runs the warning on the dispatcher thread; the exception itself is
                // swallowed.
                Application.Current.Dispatcher.Invoke(new Action(() => ElraDor.Helper.MetroMessageHelper.WarningMsg("IO", "处理反馈文件出问题，请反馈")), new object[0]);
                isScon = false;
            }
            finally
            {
                if (!String.IsNullOrEmpty(sbPath))//删除文件
                {
                    if (isScon)
                        CommonFunctions.MoveFiles_One(sbPath, true);

                }
            }
        }
    }
}
