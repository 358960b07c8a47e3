/*
 * Maps incoming node names to database column names, clears placeholder dates in DataTables, reads
 * the database server's date, and runs the declaration flow. QysbNow checks the declaring parties,
 * reads the declaration XML by one of two paths, then updates feedback data and enterprise
 * records. The shared errflag decides whether processing goes past the read step, and it is reset
 * to true whenever QysbNow exits.
 */
namespace ZaltaVik.ViewModel
{
    using ElraDor.Helper;
    using System;
    using System.Text;
    using System.Windows;
    public partial class DoubtfulPointInfoViewModel : ObservableObject
    {
        public string EditColumnName(string nodeName, string m_table_name)
        {
            #region EditColumnName    编辑数据列名

            // Wrapping the table name in commas forces a whole-name match: "T_EDOC_RETURN_DATA"
            // matches, while "T_EDOC" gives ",T_EDOC," and does not.
            if (nodeName == "USCC_CODE" && ",T_EDOC_RETURN_DATA,".Contains("," + m_table_name + ","))
            {
                return "USCCCDe";
            }
            if (nodeName == "SfxyscjydwSfTsshjgqd" && (m_table_name == "T_REC_PACKING" || m_table_name == "T_PACKING"))
            {
                return "Cscshsbz";
            }
            if (m_table_name == "T_CONTAINER" && nodeName == "meteringNo")
            {
                return "cntnrno";
            }
            if (m_table_name == "T_SCSB_HGSPBH" && nodeName == "acSigConAgmtCooAppIncr")
            {
                return "CDCAEN";
            }
            // This rule applies to every table. Rules are checked top to bottom and the first
            // match wins.
            if (nodeName == "declarationMaterielCategory")
            {
                return "Clamont";
            }
            // Other node names under this table fall through and are returned unchanged.
            if ("T_EDOC_CELADING" == m_table_name)
            {
                if ("cusBadDutyZheng" == nodeName)
                {
                    return "Zhegai";
                }
                if ("SFQCSSZYZYBMZY" == nodeName)
                {
                    return "SFQCSSZYYYBM";
                }
            }

            // Names that match no rule pass through as given.
            return nodeName;
            #endregion
        }

        public void DataTimeColumn_null(System.Data.DataTable dt)
        {
            #region DataTimeColumn_null   无效日期处理
            // An exception stops the scan. Rows already rewritten keep their new values, and no
            // error is reported.
            try
            {
                // A null or empty table is left untouched.
                if (dt != null && dt.Rows.Count > 0)
                {
                    foreach (System.Data.DataRow row in dt.Rows)
                    {
                        foreach (System.Data.DataColumn col in dt.Columns)
                        {
                            // Only DateTime-typed columns are examined, so dates held in string
                            // columns are left as they are.
                            if (col.DataType != typeof(DateTime))
                            {
                                continue;
                            }

                            if (row.IsNull(col))
                            {
                                continue;
                            }

                            //判断数据是否为无效日期
                            if (!",0001-01-01,".Contains("," + Convert.ToDateTime(row[col].ToString()).ToString("yyyy-MM-dd") + ","))
                            {
                                // Formatting to yyyy-MM-dd drops the time of day, so only values
                                // dated 0001-01-01 go on to be replaced.
                                continue;
                            }

                            if (col.ColumnName == "CREATE_DATE" || col.ColumnName == "UPDATE_DATE" || col.ColumnName == "OPER_DATE")
                            {
                                // These three columns get the current local time instead of null,
                                // so they still hold a date.
                                row[col] = DateTime.Now;
                                continue;
                            }

                            row[col] = System.DBNull.Value;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
            }
            #endregion
        }

        public string GetNow()
        {
            // The date comes from the database's SYSDATE rather than the local clock, formatted
            // YYYY-MM-DD.
            return reportDataCheckLogic.QueryScalar("SELECT to_char(SYSDATE, 'YYYY-MM-DD')  FROM dual").ToString();
        }

        /// <summary>
        /// 智能申报
        /// </summary>
        private void QysbNow()
        {
            // Any exception is logged, and the finally block still resets errflag.
            try
            {
                #region 读取完后进行xml文件检查
                if (isNewMode)
                {
                    // The check runs when either value is non-empty. It compares both values with
                    // the first row of KCAla49GXK's first table, and a mismatch in either column
                    // triggers the upload.
                    if (manualNo != "" || declareCustomsCode != "")
                    {
                        if (KCAla49GXK().Tables[0].Rows[0]["JYJYDW_NAME"].ToString() != manualNo
                            || KCAla49GXK().Tables[0].Rows[0]["SCJKDW_NAME"].ToString() != declareCustomsCode)
                        {
                            //检查经营单位与生产或进口单位是否一致
                            informationCheckScore.UploadData_JYDW_GKDZ(manualNo, declareCustomsCode);
                        }
                    }
                    if (legalCertificateType.Trim() != "")
                    {
                        // Single quotes are doubled because both values are spliced into the WHERE
                        // text; legalCertificateNumber is prefixed with "" so a null becomes an empty string
                        // rather than failing on Replace.
                        if (informationCheckScore.GetCount("T_SBRSBDW", " WHERE SBRMC = '" + legalCertificateType.Replace("'", "''") + "' AND SBDWDM = '" + ("" + legalCertificateNumber).Replace("'", "''") + "'") == 0)
                        {
                            //检查申报人是否与申报单位名称一致（企业智能排查）
                            informationCheckScore.UploadData_SBRSBDW(legalCertificateNumber, legalCertificateType, "企业智能排查");
                        }
                    }

                    // The fourth argument is set to true before the SC XML is read.
                    scReadArgs[3] = true;
                    Read_SCNewXML(scReadArgs);
                }
                else
                {
                    StringBuilder sbErrors = new StringBuilder();
                    // The arguments are passed positionally in the order declaresByItem, builder,
                    // messageType.
                    object[] pars = new object[3] { declaresByItem, sbErrors, messageType };
                    Read_WMNewXML(pars);
                }
                #endregion
                //读取完后进行基础数据检查
                if (!errflag)
                {
                    // When errflag is false after reading, lWClFCSjgg runs synchronously on the UI
                    // thread and the rest is skipped.
                    Application.Current.Dispatcher.Invoke(new Action(lWClFCSjgg), new object[0]);
                    return;
                }

                // b records whether the feedback XML update succeeded. An exception from either
                // call sets it to false, and processing still continues.
                bool b = false;
                try
                {
                    b = Upd_fk_rdxx_xml(fk_path, false);

                    new ETRIMP_BusinessLogic.PlatformProcessing().addPackerInspectJson();
                }
                catch
                {
                    b = false;
                }

                // The global list is reloaded with every row of T_ENTERPRIZE_KZ.
                ETRIMP_Common.GlobalSystemParam.SysinfKZList = reportDataCheckLogic.QueryData<Entities.PlatFormEntities.EnterpriseKZEntity>("select * from T_ENTERPRIZE_KZ ");

                //申报方式柜面申报判断是否有未处理异常单据
                informationCheckScore.AutoProcessCheckDocument(messageType, fkIntelligent);
                // The lookup runs only when SHQY_CODE in the first row is blank after trimming.
                if (string.IsNullOrEmpty(KCAla49GXK().Tables[0].Rows[0]["SHQY_CODE"].ToString().Trim()))
                {
                    informationCheckScore.getShEnterprise(nacReason);
                }

                // This runs only on the WM path and only when both columns exist. It uses the
                // first row of the Content table.
                if (!isNewMode && ruleData.Tables["Content"].Columns.Contains("SBZTNO") && ruleData.Tables["Content"].Columns.Contains("SBZTMC"))
                {
                    //申报单位代码
                    string pa_SBZTNO = ruleData.Tables["Content"].Rows[0]["SBZTNO"].ToString();
                    string pa_SBZTMC = ruleData.Tables["Content"].Rows[0]["SBZTMC"].ToString();
                    //省份代码修改
                    informationCheckScore.UploadData_setENTERPRISETYPECODE(pa_SBZTNO, pa_SBZTMC);
                }

                // 非生产企业智能申报处理
                bool platformYesNo = informationCheckScore.IsPlatformYesNo();
                // IsPlatformYesNo is always evaluated. The platform dataset is processed when
                // either the XML update or that check returned true.
                if (b || platformYesNo) yUTl3rJsJR((System.Data.DataSet)informationCheckScore.GetPlatformDataSet());

                // This is set only when the whole flow finishes without an exception.
                ETRIMP_Common.SysInformation.drzt = true;
            }
            catch (Exception ex)
            {
                EventLogger.LogError(ex, "海关数据更新错误");//记录异常
            }
            finally
            {
                // errflag is reset to true on every exit, so the next run starts from the same
                // state.
                errflag = true;
            }
        }
    }
}
