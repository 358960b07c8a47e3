/*
 * Prints early-warning notices and keeps the notice lists of the overdue view model in step after
 * an entity is added or edited. PrintEarlyWarnInfo picks three report names from _businessType and
 * builds one list of report parameters. It prints the code report through ebj62UEx8rh, then shows
 * the main report over WuxxInfoRightList in a modal dialog. RefreshCollectionWuxx either appends a
 * copy of a new entity to WuxxInfoRightList or swaps an edited one in place, keeping SelectItem
 * and SelectedDC on the current object; both of its paths end in SetColumnsDecalre, which marks or
 * inserts the matching header entry in WuxxInfoLeftList.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Reflection;

using ETRIMP_BusinessLogic;
using ETRIMP_ControlLibrary;
using ElraDor.Helper;
using Entities;
using CylaVio;
using ETRIMP_Common;
using DradaZo;
using Newtonsoft.Json.Linq;
using Entities.PlatFormEntities;

namespace ETRIMP_IntegrationPlatWPF.Overdue.ViewModel
{
   public partial class OverdueViewModel:ObservableObject
    {
        /// <summary>
        /// 打印预警通知单
        /// </summary>
        /// <returns></returns>
        private string PrintEarlyWarnInfo() {
            try
            {
                // Business types not matched by the switch leave all three names empty, and those
                // empty names are passed on as they are.
                string DataDetail = string.Empty;
                string ReportName = string.Empty;
                string EwmCodeReportName = string.Empty;
                // Each case picks the main report, the data-set name it binds to and the report
                // used for the separate code printout.
                switch (_businessType)
                {
                    case GlobalStaticObj.WUXXData:
                        ReportName = GlobalStaticObj.PrintReport_Warned_Product;
                        DataDetail = GlobalStaticObj.PrintTable_Warned_Product;
                        EwmCodeReportName = GlobalStaticObj.PrintReport_Warned_Product_Ewmcode;
                        break;
                    case GlobalStaticObj.DDITRiskDeclareData:
                        ReportName = GlobalStaticObj.PrintReport_Warned_RiskDeclare;
                        DataDetail = GlobalStaticObj.PrintTable_Warned_RiskDeclare;
                        EwmCodeReportName = GlobalStaticObj.PrintReport_Warned_RiskDeclare_EwmCode;
                        break;
                    case GlobalStaticObj.DDITAdjustmentData:
                        ReportName = GlobalStaticObj.PrintReport_Warned_Adjustment;
                        DataDetail = GlobalStaticObj.PrintTable_Warned_Adjustment;
                        EwmCodeReportName = GlobalStaticObj.PrintReport_Warned_Adjustment_EwmCode;
                        break;
                    case GlobalStaticObj.DDITTax_ExemptionData:
                        ReportName = GlobalStaticObj.PrintReport_Warned_Tax_Exemption;
                        DataDetail = GlobalStaticObj.PrintTable_Warned_Tax_Exemption;
                        EwmCodeReportName = GlobalStaticObj.PrintReport_Warned_Adjustment_EwmCode;
                        break;
                    case GlobalStaticObj.DDITFlow_RestrictionData:
                        ReportName = GlobalStaticObj.PrintReport_Warned_Flow_Restriction;
                        DataDetail = GlobalStaticObj.PrintTable_Warned_Flow_Restriction;
                        EwmCodeReportName = GlobalStaticObj.PrintReport_Warned_Flow_Restriction_EwmCode;
                        break;
                    case GlobalStaticObj.DDITFlow_Restriction_RemindData:
                        ReportName = GlobalStaticObj.PrintReport_Warned_Flow_Restriction_Remind;
                        DataDetail = GlobalStaticObj.PrintTable_Warned_Flow_Restriction_Remind;
                        EwmCodeReportName = GlobalStaticObj.PrintReport_Warned_Flow_Restriction_EwmCode;
                        break;
                    case GlobalStaticObj.DDITLaggingData:
                        ReportName = GlobalStaticObj.PrintReport_Warned_LaggingData;
                        DataDetail = GlobalStaticObj.PrintTable_Warned_LaggingData;
                        EwmCodeReportName = GlobalStaticObj.PrintReport_Warned_LaggingData_EwmCode;
                        break;
                }
                // One parameter list serves both the code printout and the main report, so
                // everything added in the second switch also reaches the dialog below.
                List<Microsoft.Reporting.WinForms.ReportParameter> listReportPart = new List<Microsoft.Reporting.WinForms.ReportParameter>();
                //增加优分版名称
                listReportPart.Add(new Microsoft.Reporting.WinForms.ReportParameter("EDTReplaceSite", SysInfoHelper.GetEDT(SysInformation.SysInfo)));
                listReportPart.Add(new Microsoft.Reporting.WinForms.ReportParameter("HMESReplaceSite", SysInfoHelper.GetHMES(SysInformation.SysInfo)));
                switch (_businessType)
                {
                    case GlobalStaticObj.WUXXData:
                    case GlobalStaticObj.DDITRiskDeclareData:
                    case GlobalStaticObj.DDITAdjustmentData:
                    case GlobalStaticObj.DDITTax_ExemptionData:
                        // The plant full name is preferred for CaoZuoUserName; when it is null or
                        // empty, the system version for the plant number takes its place.
                        if (string.IsNullOrEmpty(SysInfoHelper.GetPlantNoFullName(SysInformation.SysInfo)))
                        {
                            listReportPart.Add(new Microsoft.Reporting.WinForms.ReportParameter("CaoZuoUserName", SettingsConfig.GetSystemVersionByPlant(SysInformation.SysInfo.PlantNo)));
                        }
                        else {
                            listReportPart.Add(new Microsoft.Reporting.WinForms.ReportParameter("CaoZuoUserName", SysInfoHelper.GetPlantNoFullName(SysInformation.SysInfo)));
                        }

                        // BussID comes from the ID of iWr62QGdXx9 and is added only for these four
                        // types.
                        listReportPart.Add(new Microsoft.Reporting.WinForms.ReportParameter("BussID", iWr62QGdXx9.ID));
                        
                        // The code report is printed here, before the row check further down, so
                        // it goes out even when WuxxInfoRightList turns out to be empty.
                        ebj62UEx8rh.PrintEwmcode(EwmCodeReportName, listReportPart);

                        break;

                    case GlobalStaticObj.DDITLaggingData:
                        // Here CaoZuoUserName is always the system version, and the plant full
                        // name goes into its own PlantNoFullName parameter instead.
                        listReportPart.Add(new Microsoft.Reporting.WinForms.ReportParameter("CaoZuoUserName", SettingsConfig.GetSystemVersionByPlant(SysInformation.SysInfo.PlantNo)));

                        listReportPart.Add(new Microsoft.Reporting.WinForms.ReportParameter("PlantNoFullName", SysInfoHelper.GetPlantNoFullName(SysInformation.SysInfo)));

                        // Logo starts as the system version and LogoUrl as empty; both are
                        // overridden by the first row of the enterprise query when it returns any
                        // rows.
                        string Logo = SettingsConfig.GetSystemVersionByPlant(SysInformation.SysInfo.PlantNo);

                        string LogoUrl = string.Empty;

                        IList<EnterpriceRDXXEntity> EnterpriceList = rk462AfEx4S.QueryData<EnterpriceRDXXEntity>("SelectEnterpriceProperty");

                        if (EnterpriceList != null && EnterpriceList.Any())
                        {
                            Logo = EnterpriceList.First().Name;
                            LogoUrl = EnterpriceList.First().LogoID;
                        }

                        // An empty LogoID skips the file lookup, so an empty LogoUrl is sent.
                        if (!string.IsNullOrEmpty(LogoUrl))
                        {
                            DataSet set = VZH62pSotou.GetFilePath();

                            try
                            {
                                // LogoUrl is placed into the filter as it stands, so a LogoID of
                                // 12 gives FILE_ID = 12; if no row matches, LogoUrl keeps the raw
                                // LogoID instead of a file path.
                                DataRow[] arr = set.Tables[0].Select(string.Format("{0} = {1}", "FILE_ID", LogoUrl));
                                if (arr.Any())
                                {
                                    LogoUrl = arr[0]["FILEPATH"].ToString();
                                }

                            }
                            finally
                            {
                                // The data set is disposed whether the row lookup succeeds or
                                // throws.
                                if (set != null)
                                {
                                    set.Dispose();
                                }
                            }
                        }

                        listReportPart.Add(new Microsoft.Reporting.WinForms.ReportParameter("Logo", Logo));

                        listReportPart.Add(new Microsoft.Reporting.WinForms.ReportParameter("LogoUrl", LogoUrl));

                        ebj62UEx8rh.PrintEwmcode(EwmCodeReportName, listReportPart);
                        break;
                    case GlobalStaticObj.DDITFlow_RestrictionData:
                    case GlobalStaticObj.DDITFlow_Restriction_RemindData:
                        if (string.IsNullOrEmpty(SysInfoHelper.GetPlantNoFullName(SysInformation.SysInfo)))
                        {
                            listReportPart.Add(new Microsoft.Reporting.WinForms.ReportParameter("CaoZuoUserName", SettingsConfig.GetSystemVersionByPlant(SysInformation.SysInfo.PlantNo)));
                        }
                        else {
                            listReportPart.Add(new Microsoft.Reporting.WinForms.ReportParameter("CaoZuoUserName", SysInfoHelper.GetPlantNoFullName(SysInformation.SysInfo)));
                        }

                        // EnterpriceList is the variable declared in the lagging case; all
                        // sections of a switch share one scope, so it is only reassigned here.
                        EnterpriceList = rk462AfEx4S.QueryData<EnterpriceRDXXEntity>("SelectEnterpriceName");

                        string Enterprice = SettingsConfig.GetSystemVersionByPlant(SysInformation.SysInfo.PlantNo);

                        if (EnterpriceList != null && EnterpriceList.Any())
                        {
                            Enterprice = EnterpriceList.First().Name;
                        }

                        // A trailing 进出口 is cut off, so ABC进出口 (6 characters) becomes ABC; the
                        // length must exceed 3, so a name made of just those three characters
                        // stays whole.
                        if (Enterprice.Length > 3 && Enterprice.Substring(Enterprice.Length-3,3)== "进出口")
                        {
                            Enterprice = Enterprice.Substring(0, Enterprice.Length - 3);
                        }

                        listReportPart.Add(new Microsoft.Reporting.WinForms.ReportParameter("Logo", Enterprice));


                        ebj62UEx8rh.PrintEwmcode(EwmCodeReportName, listReportPart);
                        break;
                    // Other types print no code report and carry only the two site parameters.
                    default:
                        break;
                }



                // The main report needs at least one row; otherwise the message flag is raised and
                // an empty string is returned instead of a result text.
                if (this.WuxxInfoRightList != null && this.WuxxInfoRightList.Count() > 0)
                {
                    Frm_PrintDialog pdiForm = new Frm_PrintDialog();
                    // The dialog gets the data-set name, the rows, the report name, the shared
                    // parameters and the current version type; the success text is returned only
                    // after the modal dialog closes.
                    pdiForm.PrintReport<ParentClass>(DataDetail, this.WuxxInfoRightList, ReportName, listReportPart, GlobalSystemParam.CurrentSBVersionType.ToString());
                    pdiForm.ShowDialog();
                }
                else {

                    IsShowMessageText = true;
                    return "";
                }
                return GlobalStaticObj.PrintSuccessInfor;
            }
            catch (Exception ex)
            {
                // Any exception from either printout or from the lookups is logged and turned into
                // the error text rather than rethrown.
                LoggerHelper.OutPutErrorLog(ex, "打印报表");                     
                return GlobalStaticObj.PrintErrorInfor;
            }

        }



        /// <summary>
        /// 刷新列表
        /// </summary>
        /// <param name="dataEntity"></param>
        /// <param name="keyValue"></param>
        public void RefreshCollectionWuxx(ParentClass dataEntity, string keyValue)
        {       
            
                ParentClass cacheObj = null;
                bool flag;

                // With no header entries there is nothing to update, so s3k6Fi68Pvg runs instead
                // and the entity is returned untouched, without RefreshState.
                if (this.WuxxInfoLeftList == null || this.WuxxInfoLeftList.Count == 0)
                {
                    s3k6Fi68Pvg();
                    return;
                }

                dataEntity.RefreshState();

                // An empty key marks a new entity: a copy, not dataEntity itself, goes into the
                // list and becomes the selection, and NMax counts the addition; the header is
                // built from the original.
                if (string.IsNullOrEmpty(keyValue))
                {
                    cacheObj = ETRIMP_Common.CommonFunctions.GetCopyObject<ParentClass>(dataEntity);
                    fqq6FvKZ9n1(cacheObj);
                    WuxxInfoRightList.Add(cacheObj);
                    SelectItem = cacheObj;
                    NMax++;
                    IsAllSelected = false;
                    //渲染表头
                    SetColumnsDecalre(dataEntity);
                    return;
                }

                // Edit path: flag decides whether the selection moves to the edited entity.
                flag = false;
                fqq6FvKZ9n1(dataEntity);

                // With checked items, the first value of SelectedDC is the one replaced, and the
                // selection follows only if it was that same object; with none checked, the
                // current SelectItem is replaced and always reselected.
                if (SelectedDC.Any())
                {
                    cacheObj = SelectedDC.Values.First();
                    if (SelectItem == cacheObj)
                    {
                        flag = true;
                    }
                }
                else
                {
                    flag = true;
                    cacheObj = SelectItem;
                }

                // With no checked item and no selection, cacheObj is null and nothing is replaced,
                // but the header is still refreshed at the end.
                if (cacheObj != null)
                {
                    // Rows are matched by the old object's KeyValue, not by the keyValue argument,
                    // and every matching row is replaced, not just the first.
                    string cacheKey = cacheObj.KeyValue;
                    for (int i = 0; i < WuxxInfoRightList.Count; i++)
                    {
                        if (WuxxInfoRightList[i].KeyValue == cacheKey)
                        {
                            WuxxInfoRightList[i] = dataEntity;
                        }
                    }

                    // keyValue is used only to update the SelectedDC entry, which also marks the
                    // new object as selected again.
                    if (SelectedDC.ContainsKey(keyValue))
                    {
                        SelectedDC[keyValue] = dataEntity;
                        dataEntity.SetIsSelected(true);
                    }

                    if (flag)
                    {
                        SelectItem = dataEntity;
                    }
                }

                SetColumnsDecalre(dataEntity);
   
        }


        /// <summary>
        /// 刷新通知单
        /// </summary>
        /// <param name="dataEntity"></param>
        public void SetColumnsDecalre(object dataEntity)
        {
            try
            {
                // Only public properties whose formatted name appears in UIConstant.WuXXInfoFields
                // are collected, as strings, with null values stored as empty.
                Dictionary<string, string> keyValuePairs = new Dictionary<string, string>();

                Type dataType = dataEntity.GetType();
                PropertyInfo[] fields = dataType.GetProperties();

                foreach (PropertyInfo p in fields)
                {
                    if (UIConstant.WuXXInfoFields.Contains(string.Format(UIConstant.WuXXInfoFieldFormat, p.Name)))
                    {
                        object val = p.GetValue(dataEntity, null);
                        keyValuePairs[p.Name] = val == null ? string.Empty : val.ToString();
                    }
                }

                WuXXInfoEntity UpDateWuxxInfo = null;
                // A SameEntity property switches the lookup from TableName to ID.
                if (keyValuePairs.ContainsKey(SameEntity))
                {
                    UpDateWuxxInfo = WuxxInfoLeftList.Where(a => a.ID == keyValuePairs[SameEntity]).FirstOrDefault();
                }
                else
                {
                    // This indexer throws when the type property was not collected; the catch
                    // below then logs it and no entry is touched.
                    UpDateWuxxInfo = WuxxInfoLeftList.Where(a => a.TableName == keyValuePairs[EnumConfig.TypeField]).FirstOrDefault();
                }

                // An existing entry is reused: its DisplayName is cleared, it is checked again and
                // nothing is inserted.
                if (UpDateWuxxInfo != null)
                {
                    UpDateWuxxInfo.DisplayName = string.Empty;
                    UpDateWuxxInfo.CheckState = UIConstant.IsChecked;
                    return;
                }

                //新添加进来
                WuXXInfoEntity NewWuxxInfo = new WuXXInfoEntity();
                // The type, display-name and bill-number properties must all have been collected,
                // or these indexers throw before anything is inserted.
                NewWuxxInfo.TableName = keyValuePairs[EnumConfig.TypeField];
                if (keyValuePairs.ContainsKey(SameEntity))
                {
                    NewWuxxInfo.ID = keyValuePairs[SameEntity];
                }
                NewWuxxInfo.DisplayName = keyValuePairs[EnumConfig.DispalryName];
                NewWuxxInfo.BillNo = keyValuePairs[EnumConfig.BillNoField];
                NewWuxxInfo.CheckState = UIConstant.IsChecked;

                // New entries go to the end unless any entry already has IsCheckd set, in which
                // case they go to the top: with 4 entries and none checked the index is 4, and
                // with one checked it is 0.
                int Count = WuxxInfoLeftList.Count();
                if (WuxxInfoLeftList.Count(a => a.IsCheckd == true) > 0)
                {
                    Count = 0;
                }
                WuxxInfoLeftList.Insert(Count < 0 ? 0 : Count, NewWuxxInfo);
            }
            catch (Exception ex)
            {
                // Failures, such as a missing property key above, are logged and not rethrown, so
                // callers carry on with the list as it was.
                LoggerHelper.OutPutErrorLog(ex, "刷新选中的单据出现错误");
            }
        }
    }
}
