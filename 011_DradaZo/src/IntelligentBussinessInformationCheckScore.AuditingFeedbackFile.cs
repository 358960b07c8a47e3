/*
 * Recomputes per-month check-status columns in the declaration tables and imports auditing
 * feedback XML files. Each SQL method builds one UPDATE or query over the sb_xx tables and hands
 * it to dataOperate; status columns are strings of '0'/'1' characters, one per error marker found
 * in the detail tables. A file import runs ReadInAuditingFeedbackFile, then FK_NewRead, then
 * ProcessFeedbackResult, and each step writes its code and msg into the same
 * InterfaceResultEntity. The steps share CurrentFeedback, SourceDataSet, dataSet, declarations,
 * and either currentResults or resultSlots, depending on whether the version type is CJ, so
 * ProcessFeedbackResult must run after FK_NewRead has filled those.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Linq;
using System.Text;
using System.Xml;
using System.IO;
using System.Data.Common;
using System.Windows.Forms;
using Entities;
using ETRIMP_Common;
using static ETRIMP_Common.CommonEnum;
using EvmeBex;
using ETRIMP_BusinessLogic;

namespace DradaZo
{
    public partial class IntelligentBussinessInformationCheckScore  
    { 
		#region 变量声明
        /// <summary>
        /// Reads and writes the cachedDataSet field; loaded from the hash rule set at the start of
        /// an import, passed to the data builder and importer, and replaced with ReadMZFKData
        /// output after a successful import.
        /// </summary>
        private DataSet SourceDataSet
        {
            get { return cachedDataSet; }
            set { cachedDataSet = value; }
        }

        /// <summary>
        /// Reads and writes the currentFeedback field, the feedback entity that every import step
        /// passes to feedbackReader and replaces with the copy it returns.
        /// </summary>
        private Entities.feedback CurrentFeedback
        {
            get { return currentFeedback; }
            set { currentFeedback = value; }
        }
        #endregion 变量声明
        
        #region 智能体检核相关查询
        /// <summary>
        /// 修改信息反馈检核状态（001：致命错误；002：不可接受错误;20170921 chk状态005-011 自定义检核错误三级）
        /// </summary>
        public void RdbgFkUpdInfo()
        {
            string sql = "";

            // CJ updates sb_xx from jyhx_cwmx and hqyz_sb; ZS updates the matching _zs tables and
            // columns; any other version type leaves sql empty.
            if (ETRIMP_Common.GlobalSystemParam.CurrentSBVersionType == DeclareSystemType.CJ)
            {
                // Oracle decode yields 1 only on an exact match, so struct_chk gets three
                // characters: whether max(error_enter) is -1, whether it is -2, and whether the
                // numeric max is nonzero; a month whose largest error_enter is -2 gets '011'.
                // valuate_chk gets one character per listed value, so at most one is '1', e.g.
                // max(error_gs) = -5 gives '00010000000'. A month with no detail rows gets null.
                // Only rows whose flags, wrapped in '1', match a listed pattern are updated.
                sql = "update sb_xx t set struct_chk = (select decode(max(error_enter),-1,1,0)||decode(max(error_enter),-2,1,0)||decode(nvl(max(to_number(error_enter)),0),0,0,1) as errType from jyhx_cwmx c where c.sb_ym = t.sb_ym group by c.sb_ym)," +
                        " valuate_chk = (select decode(max(error_gs),-2,1,0)||decode(max(error_gs),-3,1,0)||decode(max(error_gs),-4,1,0)||decode(max(error_gs),-5,1,0)||decode(max(error_gs),-6,1,0)||decode(max(error_gs),-7,1,0)||decode(max(error_gs),-8,1,0)||decode(max(error_gs),-9,1,0)||decode(max(error_gs),-10,1,0)||decode(max(error_gs),-11,1,0)||decode(max(error_gs),-12,1,0) as errType from hqyz_sb z where z.sb_ym = t.sb_ym group by z.sb_ym) " +
                        " where '1'||struct_chk||valuate_chk||zncj_chk||'1' in ('11011','10101','11100','10010','10011','10001','11001','10110','11010','11101','11110','11111','11000','10111')";
            }
            else if (ETRIMP_Common.GlobalSystemParam.CurrentSBVersionType == DeclareSystemType.ZS)
            {
                sql = "update sb_zs_xx t set struct_chk_zs = (select decode(max(error_enter),-1,1,0)||decode(max(error_enter),-2,1,0)||decode(nvl(max(to_number(error_enter)),0),0,0,1) as errType from jyhx_zs_cwmx_zs c where c.sb_ym = t.sb_ym group by c.sb_ym)," +
                        " valuate_chk_zs = (select decode(max(error_gs),-2,1,0)||decode(max(error_gs),-3,1,0)||decode(max(error_gs),-4,1,0)||decode(max(error_gs),-5,1,0)||decode(max(error_gs),-6,1,0)||decode(max(error_gs),-7,1,0)||decode(max(error_gs),-8,1,0)||decode(max(error_gs),-9,1,0)||decode(max(error_gs),-10,1,0)||decode(max(error_gs),-11,1,0)||decode(max(error_gs),-12,1,0) as errType from hqyz_sb_zs z where z.sb_ym = t.sb_ym group by z.sb_ym) " +
                        " where '1'||struct_chk_zs||valuate_chk_zs||zncj_chk_zs||'1' in ('11011','10101','11100','10010','10011','10001','11001','10110','11010','11101','11110','11111','11000','10111')";
            }

            // The statement is sent as given; nothing is read back.
            dataOperate.ExecuteNoQuery(sql);
        }

        public void ExecuteClearConfig()
        {
            // For each row whose nsrzt starts with '0', a tzmx_chk of 0 in fpyz_sb for the same
            // month sets cwmxjh_bg, bgerrnum and chk_bg to '1', 0, '1'; any other value sets '2',
            // 42, '3'. A month with no fpyz_sb row leaves the three columns null.
            string sql = "update sb_xx t set (cwmxjh_bg,bgerrnum,chk_bg) = (select decode(tzmx_chk,0,'1','2'),decode(tzmx_chk,0,0,42),decode(tzmx_chk,0,'1','3') from fpyz_sb z where z.sb_ym=t.sb_ym) where nsrzt like '0%' ";

            dataOperate.ExecuteNoQuery(sql);
        }
        /// <summary>
        /// 数据采集 反馈更新检核状态 -新1.0
        /// fkzt 001为一级反馈 002为二级反馈
        /// fklx 反馈类型（1.正常反馈 2.发伙情信息 3.接收流程进度 4.声明作废 5.声明作废撤销 6.辅导期转正常期 7.匹配类型统一修改反馈）
        /// 强制修改 02
        /// </summary>
        public void ClearBySbYm(string m_sb_ym, string fklx = "")
        {
            string sql = string.Empty;
            // Slot 0 is used when fklx is empty, slot 1 (the month filter) only for fklx "01", and
            // slot 2 for any other fklx value; slots 3 and 4 stay unset.
            string[] fkzt = new string[5];
            fkzt[0] = "and fkzt in ('002','006','007')";
            fkzt[1] = " and to_number(sb_ym) = '" + (m_sb_ym ?? "").Replace("'", "''") + "' ";//当前声明月
            // For "03" only fkzt 006 and 007 are kept; any other non-empty fklx such as "02" also
            // keeps 002.
            if ("03".Equals(fklx))//伙情信息反馈
            {
                fkzt[2] = " and fkzt in ('006','007') ";
            }
            else
            {
                fkzt[2] = " and fkzt in ('002','006','007') ";
            }
          

            // An empty month updates every sb_xx row that has a jyhx_cwmx row with errcode '9251',
            // with no nsrzt or month filter; a null month is not equal to "" and takes the else
            // branch.
            if ("".Equals(m_sb_ym))
            {
                // bgerrnum counts level-2 errors for the month. The third struct_chk character is
                // '1' whenever the month has any jyhx_cwmx rows, and valuate_chk here has
                // seventeen characters, in the listed order with -21 placed after -7.
                sql = @"
update sb_xx a
   set bgerrnum    = (select count(1)
                        from jyhx_cwmx c
                       where c.errorlevel = '2'
                         and c.sb_ym = a.sb_ym),
       chk_bg      = 5,
       cwmxjh_bg   = '2',
       struct_chk  = (select decode(max(error_enter), -1, 1, 0) ||
                             decode(max(error_enter), -2, 1, 0) || case when nvl(count(1),0) > 0 then '1' else '0' end
                        from jyhx_cwmx c
                       where c.sb_ym = a.sb_ym
                       group by c.sb_ym),
       valuate_chk = (select decode(max(error_gs), -2, 1, 0) ||
                             decode(max(error_gs), -3, 1, 0) ||
                             decode(max(error_gs), -4, 1, 0) ||
                             decode(max(error_gs), -5, 1, 0) ||
                             decode(max(error_gs), -6, 1, 0) ||
                             decode(max(error_gs), -7, 1, 0) ||
                             decode(max(error_gs), -21, 1, 0) ||
                             decode(max(error_gs), -8, 1, 0) ||
                             decode(max(error_gs), -9, 1, 0) ||
                             decode(max(error_gs), -10, 1, 0) ||
                             decode(max(error_gs), -11, 1, 0) ||
                             decode(max(error_gs), -12, 1, 0) ||
                             decode(max(error_gs), -13, 1, 0) ||
                             decode(max(error_gs), -14, 1, 0) ||
                             decode(max(error_gs), -15, 1, 0) ||
                             decode(max(error_gs), -16, 1, 0) ||
                             decode(max(error_gs), -17, 1, 0) as errType
                        from hqyz_sb z
                       where z.sb_ym = a.sb_ym
                       group by z.sb_ym) 
 where exists
 (select 1
          from jyhx_cwmx chx
         where chx.sb_ym = a.sb_ym
           and chx.errcode = '9251')";
            }
            else
            {
                //每次只反馈一个月的，统一反馈功能 已限制了只反馈当前月

                //20170921 chk状态005-011 自定义检核错误三级
                if ("01".Equals(fklx))
                {
                    // For fklx "01", cwmxjh and chk are set to '2' and 5, and the row set is
                    // narrowed to nsrzt starting with '0', the errcode '9251' rows, and the given
                    // month; valuate_chk has fourteen characters here.
                    sql = string.Format(@"update sb_xx a
                               set cwmxjh = '2',
                                   chk = 5,
                                   bgerrnum = (select count(1) from jyhx_cwmx c where c.errorlevel = '2' and c.sb_ym = a.sb_ym),
                                   chk_bg = 5,
                                   cwmxjh_bg = '2', 
                                   struct_chk = (select decode(max(error_enter),-1,1,0)||decode(max(error_enter),-2,1,0)||decode(nvl(count(1),0),0,0,1) as errType from jyhx_cwmx c where c.sb_ym = a.sb_ym group by c.sb_ym),
                                   valuate_chk = (select decode(max(error_gs),-2,1,0)||decode(max(error_gs), -3,1,0)||decode(max(error_gs), -4,1,0)||decode(max(error_gs),-5,1,0)
                                                          ||decode(max(error_gs),-6,1,0)||decode(max(error_gs),-7,1,0)||decode(max(error_gs),-21,1,0)
                                                          ||decode(max(error_gs),-8,1,0)||decode(max(error_gs),-9,1,0)||decode(max(error_gs),-10,1,0)
                                                          ||decode(max(error_gs),-11,1,0)||decode(max(error_gs),-12,1,0)||decode(max(error_gs),-13,1,0)||decode(max(error_gs),-14,1,0) as errType 
                                                          from hqyz_sb z where z.sb_ym = a.sb_ym group by z.sb_ym)
                             where exists (select 1
                                      from jyhx_cwmx chx
                                     where chx.sb_ym = a.sb_ym
                                       and chx.errcode = '9251')
                           and nsrzt like '0%' {0}",fkzt[1]);
                }
                else
                {
                    // The same statement with cwmxjh and chk set to '1' and 0, filtered by fkzt
                    // instead of month: slot 0 when fklx is empty, slot 2 otherwise.
                    sql = string.Format(@"update sb_xx a
                               set cwmxjh = '1',
                                   chk = 0,
                                   bgerrnum = (select count(1) from jyhx_cwmx c where c.errorlevel = '2' and c.sb_ym = a.sb_ym),
                                   chk_bg = 0,
                                   cwmxjh_bg = '1', 
                                   struct_chk = (select decode(max(error_enter),-1,1,0)||decode(max(error_enter),-2,1,0)||decode(nvl(count(1),0),0,0,1) as errType from jyhx_cwmx c where c.sb_ym = a.sb_ym group by c.sb_ym),
                                   valuate_chk = (select decode(max(error_gs),-2,1,0)||decode(max(error_gs), -3,1,0)||decode(max(error_gs), -4,1,0)||decode(max(error_gs), -5,1,0)||
                                                  decode(max(error_gs),-6,1,0)||decode(max(error_gs),-7,1,0)||decode(max(error_gs),-21,1,0)
                                                    ||decode(max(error_gs),-8,1,0)||decode(max(error_gs),-9,1,0)||decode(max(error_gs), -10,1,0)
                                                    ||decode(max(error_gs),-11,1,0)||decode(max(error_gs),-12,1,0)||decode(max(error_gs),-13,1,0)||decode(max(error_gs),-14,1,0) as errType 
                                                                      from hqyz_sb z where z.sb_ym = a.sb_ym group by z.sb_ym)
                             where exists (select 1
                                      from jyhx_cwmx chx
                                     where chx.sb_ym = a.sb_ym
                                       and chx.errcode = '9251')
                           and nsrzt like '0%' {0}", fkzt[String.IsNullOrEmpty(fklx) ? 0 : 2]);
                }
            }
            dataOperate.ExecuteNoQuery(sql);
        }

        public void ClearBySbYmCompact(string m_sb_ym)
        {
            // chk and chk_bg become '0' only when the concatenation of the three flags is exactly
            // '000', and '2' for anything else, including longer strings; only rows with nsrzt
            // starting with '0' in the given month are touched. chk_bg reads zncj_chk_bg where chk
            // reads zncj_chk.
            string sql = "";

            //每次只反馈一个月的，统一反馈功能 已限制了只反馈当前月
            sql = string.Format(@"update sb_xx a
                                set chk = decode(struct_chk||valuate_chk||zncj_chk, '000','0','2'),
                                    chk_bg = decode(struct_chk||valuate_chk||zncj_chk_bg, '000','0','2')
                               where nsrzt like '0%'
                                 and sb_ym = '{0}'", (m_sb_ym ?? "").Replace("'", "''"));

            dataOperate.ExecuteNoQuery(sql); 
        }

        /// <summary>
        /// 检核问题项按照纳税人统计
        /// </summary>
        public int TsCount(string sql)
        {
            // The caller supplies the whole query; the scalar is converted through its text, so a
            // non-integer result makes Convert.ToInt32 throw FormatException.
            return Convert.ToInt32(dataOperate.ExecuteScalar(sql).ToString());
        }

        #endregion 智能体检核相关查询

        #region 数据采集反馈
        /// <summary>
        /// 获取sb_ym_hwck的最大值
        /// </summary>
        /// <returns></returns>
        public string Get_SBYM_HWCKMax()
        {
            // nvl turns an empty table or an all-null column into 0, so the result is "0" rather
            // than an empty value.
            string sql = "select nvl(max(sb_ym_hwck),0) from sb_xx";

            return dataOperate.ExecuteScalar(sql).ToString();
        }

        /// <summary>
        /// 获取某个月申报时相关字段数据
        /// </summary>
        /// <returns></returns>
        public string GetSsqFeildData(string fkNAME, string sb_ym)
        {
            // fkNAME goes into the statement as a column list unchanged, while the month is quoted
            // with single quotes doubled; the first column of the first row is returned as text.
            string sql = "select " + fkNAME + " from sb_xx where sb_ym = '" + (sb_ym ?? "").Replace("'", "''") + "'";

            return dataOperate.ExecuteScalar(sql).ToString();
        }
        public void UpdateUsd_hlData(string TabNmae)
        {
            // Fills usd_hl from t_proc_exchange_rate by matching hlyf to dqyf and hlbz to hbdm;
            // the table name is spliced into three places.
            string sql = "update " + TabNmae + " set usd_hl=t.huilv from t_proc_exchange_rate t where " + TabNmae + ".hlyf=t.dqyf and " + TabNmae + ".hlbz=t.hbdm";
            dataOperate.ExecuteNonQuery(sql);
        }

        public DataSet Get_Cmcode_Data()
        {
            string sql = "select swjg_dm,nsrsbh from dialog_login";

            // Returns the tax office code and taxpayer number columns from dialog_login as a
            // DataSet.
            return (DataSet)dataOperate.ExecuteDataset(sql);
        }
        #endregion

        #region 声明数据反馈
        /// <summary>
        /// 声明文件读取
        /// </summary>
        /// <param name="FilePath">文件名</param>
        /// <returns></returns>
        public Entities.InterfaceResultEntity ReadInAuditingFeedbackFile(string FilePath)
		{
            Entities.InterfaceResultEntity interfaceReslutEntity = new Entities.InterfaceResultEntity();
            bool isFlag = false;
            string fileTempPath = "";//临时存放申报文件的XML路径

            // A blank path returns code 500 at once, before any file work or shared state change.
            if (string.IsNullOrWhiteSpace(FilePath))
            {
                interfaceReslutEntity.code = "500";
                interfaceReslutEntity.msg = "Path is Null";
                return interfaceReslutEntity;
            }
            // Only the file name part is tested against .xml; on a match, code 100 is set now and
            // may be overwritten by later steps.
            if (ETRIMP_Common.CommonCheckPublic.RegexIsRealityFile(ETRIMP_Common.CommonCheckPublic.GetFileNameFromFilePath(FilePath), ".xml"))
            {
                interfaceReslutEntity.code = "100";
                interfaceReslutEntity.msg = "反馈文件正确";
            }
            else 
            { 
                interfaceReslutEntity.code = "500";
                interfaceReslutEntity.msg = "文件类型不正确";
                return interfaceReslutEntity;
            }

            isFlag = true;

            #region 读取文件，解析数据并保存结果到临时表上
            try
            {
                // The hash rule set is loaded before unpacking, so ProcessFeedbackResult can pass
                // it to MakeZsFkData and ImpFkDataMZ.
                SourceDataSet = feedbackReader.GetZScfbHashRule();

                if (FilePath != string.Empty)
                {
                    // A timestamp is appended to the temp base path so that each run unpacks into
                    // its own folder; a new CurrentFeedback records this path in SBPath.
                    fileTempPath = GlobalSystemParam.StorTempFilePath + ETRIMP_Common.CommonFunctions.GetTimestamp();
                    //反馈文件处理
                    List<string> listWjm = feedbackReader.CheckFile(fileTempPath, FilePath);//读取文件 解包操作
                    // An empty or null list from CheckFile means nothing was unpacked, so code 500
                    // is set and the feedback state is left as it was.
                    if (listWjm != null && listWjm.Count() > 0)
                    {
                        CurrentFeedback = new Entities.feedback();
                        CurrentFeedback.SBPath = fileTempPath;
                        //反馈文件导入（数据读取操作 并保存）
                        FK_NewRead(listWjm, interfaceReslutEntity);
                    }
                    else
                    {
                        interfaceReslutEntity.code = "500";
                        interfaceReslutEntity.msg = "Size of List is Zero";
                    }
                }
            }
            catch (Exception ex)
            {
                interfaceReslutEntity.code = "500";
                interfaceReslutEntity.msg = "File Read Exception";
                ETRIMP_Common.CommonFunctions.WriteExceptionLog(ex, "文件读取");
                isFlag = false;
            }
            finally
            {
                // The temp folder is deleted only when no exception was raised, since the catch
                // clears isFlag; after a failure the unpacked files remain.
                if (!string.IsNullOrEmpty(fileTempPath))
                {
                    if (isFlag)
                    {
                        CommonCheck.DelFileOrFolder(fileTempPath, true);
                    }
                }
            }
            #endregion

            return interfaceReslutEntity;
		}


        /// <summary>
        /// 反馈读取接口
        /// </summary>
        /// <param name="listWjm">list文件名集合</param>
        /// <param name="irentity">反馈操作转换结果集</param>
        public void FK_NewRead(List<string> listWjm, Entities.InterfaceResultEntity irentity)
        {
            // Sets the global source type to file feedback; ProcessFeedbackResult may change it
            // later according to fklx.
            ETRIMP_Common.GlobalSystemParam.FeedBackSourceType = ETRIMP_Common.CommonEnum.FeedBackSourceType.FileFK;//反馈类型为文件反馈

            // currentType is true only for CJ, and it decides which result array and slot
            // positions are used for the rest of the import.
            CurrentFeedback.currentType = GlobalSystemParam.CurrentSBVersionType == DeclareSystemType.CJ ? true : false;
            #region 反馈解包操作
            try
            {
                //反馈解包
                object[] obj = new object[4];
                // Slots going in are error code, feedback, an empty DataSet and the file list;
                // CheckFkXmlData returns an array whose slot 3 is later read as an XmlDocument.
                obj[0] = FeedBackErrorMsgType.ERROR_NONE;

                obj[1] = CurrentFeedback;
                obj[2] = new DataSet();
                obj[3] = listWjm;
                obj = feedbackReader.CheckFkXmlData(obj);

                // Only ERROR_NONE copies the returned feedback and DataSet into the shared fields;
                // any other code is turned into a message and ends the import.
                if ((FeedBackErrorMsgType)obj[0] == FeedBackErrorMsgType.ERROR_NONE)
                {
                    CurrentFeedback = (Entities.feedback)obj[1];
                    dataSet = (DataSet)obj[2];
                }
                else
                {
                    irentity.code = "500";
                    irentity.msg = GetErrorMessage((FeedBackErrorMsgType)obj[0]);
                    return;
                }

                // When the system check fails, the import stops before any XML data is built.
                if (!CheckSysInfo(dataSet, irentity))
                {
                    return;
                }

                // Both branches call the same builder, but the CJ result is kept in currentResults
                // and read from slots 5 and 2, while the other is kept in resultSlots and read
                // from slots 0 and 2; ProcessFeedbackResult expects the same layouts.
                if (CurrentFeedback.currentType)
                {
                    currentResults = feedbackReader.CreatObjXmlData_ZS(CurrentFeedback, (XmlDocument)obj[3]);
                    CurrentFeedback = (feedback)currentResults[5];
                    declarations = (Dictionary<string, Declare>)currentResults[2];
                }
                else
                {
                    resultSlots = feedbackReader.CreatObjXmlData_ZS(CurrentFeedback, (XmlDocument)obj[3]);
                    CurrentFeedback = (feedback)resultSlots[0];
                    declarations = (Dictionary<string, Declare>)resultSlots[2];
                }

                // errflag false after building means the XML data was rejected, reported as
                // ERROR_XML_DATA.
                if (!CurrentFeedback.errflag)//判断是否反馈成功
                {
                    irentity.code = "500";
                    irentity.msg = GetErrorMessage(FeedBackErrorMsgType.ERROR_XML_DATA);
                    return;
                }

                // showResult must be true for ProcessFeedbackResult to call a receive method.
                CurrentFeedback.showResult = true;

                feedbackReader.ViewMsg_ZS(CurrentFeedback, declarations);

                ProcessFeedbackResult(irentity);
            }
            catch (Exception ex)
            {
                irentity.code = "500";
                irentity.msg = GetErrorMessage(FeedBackErrorMsgType.ERROR_XML_DATA);
                ETRIMP_Common.CommonFunctions.WriteExceptionLog(ex, "文件读取错误");
            }
            finally
            {
                // errflag is reset to true on every exit, including failures, so the next import
                // does not inherit a false flag.
                CurrentFeedback.errflag = true;
            }
            #endregion
        }

        /// <summary>
        /// 反馈接收接口
        /// </summary>
        /// <param name="irentity">反馈操作转换结果集</param>
        private void ProcessFeedbackResult(Entities.InterfaceResultEntity irentity)
        {
            #region 反馈封装操作 文件反馈--sql语句组装
            try
            {
                #region 组装反馈Hashtable
                
                // The CJ path feeds currentResults back to MakeZsFkData and reads slots 5 and 2;
                // the other path builds a four-slot array (declarations, StringBuilder, feedback,
                // error code) and reads slots 2 and 0.
                if (CurrentFeedback.currentType)
                {
                    currentResults = feedbackReader.MakeZsFkData(CurrentFeedback, SourceDataSet, currentResults);
                    CurrentFeedback = (feedback)currentResults[5];
                    declarations = (Dictionary<string, Declare>)currentResults[2];
                }
                else
                {
                    resultSlots = new Object[4];
                    resultSlots[0] = declarations;
                    resultSlots[1] = new StringBuilder();
                    resultSlots[2] = CurrentFeedback;
                    resultSlots[3] = FeedBackErrorMsgType.ERROR_NONE;
                    resultSlots = feedbackReader.MakeZsFkData(CurrentFeedback, SourceDataSet, resultSlots);
                    CurrentFeedback = (feedback)resultSlots[2];
                    declarations = (Dictionary<string, Declare>)resultSlots[0];
                }

                #endregion 组装反馈Hashtable

                if (!CurrentFeedback.errflag)//判断是否反馈成功
                {
                    irentity.code = "500";
                    irentity.msg = GetErrorMessage(FeedBackErrorMsgType.ERROR_XML_DATA);
                    return;
                }
                // The import runs only if building kept errflag true; SourceDataSet is reloaded
                // only when the import reports success.
                bool result = feedbackReader.ImpFkDataMZ(CurrentFeedback, SourceDataSet, dataSet);//调用实际的导入方法

                if (result)
                {
                    SourceDataSet = (DataSet)feedbackReader.ReadMZFKData();
                }

                #region 反馈接收操作

                StringBuilder log = new StringBuilder("反馈结果:");
                if (ETRIMP_Common.GlobalSystemParam.IsHaveJyhxFunction)
                {
                    log.Append(";接收前检核情况为且接收时是否匹配.");
                }
                object[] objRtnValue = new object[2];
                // The fklx text picks the global source type before receiving; any other fklx
                // keeps the type set in FK_NewRead. CJ calls FK_InMain_ZS_New with null, other
                // versions call FK_InMain_ZS with the current feedback.
                if (CurrentFeedback.showResult)
                {
                    if (CurrentFeedback.currentType)
                    {
                        if ("自动转入".Equals(CurrentFeedback.fklx))
                        {
                            ETRIMP_Common.GlobalSystemParam.FeedBackSourceType = FeedBackSourceType.FileFK;
                        }
                        else if ("匹配类型统一修改".Equals(CurrentFeedback.fklx))
                        {
                            ETRIMP_Common.GlobalSystemParam.FeedBackSourceType = FeedBackSourceType.PPLXTYXG;
                        }
                        objRtnValue = feedbackReader.FK_InMain_ZS_New(null);
                    }
                    else
                    {
                        if ("自动转入".Equals(CurrentFeedback.fklx))
                        {
                            ETRIMP_Common.GlobalSystemParam.FeedBackSourceType = FeedBackSourceType.FileFK;
                        }
                        else if ("匹配类型统一修改".Equals(CurrentFeedback.fklx))
                        {
                            ETRIMP_Common.GlobalSystemParam.FeedBackSourceType = FeedBackSourceType.PPLXTYXG;
                        }
                        objRtnValue = feedbackReader.FK_InMain_ZS(CurrentFeedback);
                    }
                }
                // Slot 0 of the receive result is the error code; on success slot 1 holds the
                // feedback dictionary, and on failure its text becomes the message.
                if ((FeedBackErrorMsgType)objRtnValue[0] == FeedBackErrorMsgType.ERROR_NONE)//判断是否反馈成功
                {
                    irentity.code = "100";
                    //增加接收日志
                    try
                    {

                        {
                            // Only the list of the dictionary's first entry is shown; any
                            // exception here is swallowed, so code stays 100 and fkjl is left
                            // unset.
                            irentity.fkjl = new ObservableCollection<Entities.feedback>(((Dictionary<feedback, List<feedback>>)objRtnValue[1]).First().Value);
                        }
                    }
                    catch { }
                }
                else
                {
                    irentity.code = "500";
                    irentity.msg = objRtnValue[1].ToString();
                }

                #endregion
            }
            catch (Exception ex)
            {
                irentity.code = "500";
                irentity.msg = GetErrorMessage(FeedBackErrorMsgType.ERROR_XML_DATA);
                ETRIMP_Common.CommonFunctions.WriteExceptionLog(ex, "文件读取错误");
            }
            finally
            {
                // As in FK_NewRead, errflag is reset so that later steps and imports start from
                // true.
                CurrentFeedback.errflag = true;
            }
            #endregion
        }

        /// <summary>
        /// 根据状态码获取错误消息
        /// </summary>
        /// <param name="c">消息状态码</param>
        /// <returns></returns>
        private string GetErrorMessage(FeedBackErrorMsgType c)
        {
            // Message text comes from feedbackReader, which keeps messages for all import steps in
            // one place.
            return feedbackReader.GetErrorMessage_ZS(c);
        }
        #endregion
    }
}
