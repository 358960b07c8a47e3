/*
 * Loads audit feedback items into the bound list shfkList and tracks which of them the user has
 * checked. QueryDataList reads the feedback and, for one area code only, keeps just the items
 * whose filing number matches several pre-declared export records with a tolerance ratio at or
 * above a configured threshold, rewriting their text. For every other area code it shows all
 * items. It changes WaitImg and shfkList, and shows messages, through the application dispatcher.
 * BoxCheck keeps SelectedDC in step with each checkbox by filing number and then refreshes the
 * header checkbox.
 */
using ElraDor.Interactivity;
using LogHelper = ElraDor.LogTools.LogHelper;
using IntelligentReportDataCheckLogic = DradaZo.IntelligentReportDataCheckLogic;
using DetailEntities.SC;
using DetailEntities.WM;
using ETRIMP_BusinessLogic;
using ETRIMP_Common;
using ElraDor.Helper;
using ElraDor.WPFWindow;
using EvmeBex;
using OnlineDeclarationAppAppBizLogic;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Linq;
using System.Text;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace ZaltaVik.ViewModel
{
    public partial class DoubtfulPointInfoViewModel : ObservableObject
    {
        /// <summary>
        /// Creates the static logic objects once for the type, so every instance shares the
        /// informationCheckScore that QueryDataList reads through.
        /// </summary>
        static DoubtfulPointInfoViewModel()
        {
            informationCheckScore = new IntelligentBussinessInformationCheckScore();
            reportDataCheckLogic = new IntelligentReportDataCheckLogic();
        }

        private void ShowNoFeedbackPrompt()
        {
            // A null shfkList shows no prompt; only an existing, empty list does.
            if (null != shfkList && shfkList.Count == 0)
            {
                ETRIMP_MessageBoxWPF.Show(null, "没有审核意见", ETRIMP_MessageBoxCaption.Prompt, ETRIMP_MessageBoxIcon.Warning, ETRIMP_MessageBoxButtons.OK);
            }
        }

        private void QueryDataList()
        {
            try
            {
                Application.Current.Dispatcher.Invoke(new Action(() => WaitImg = true));
                Thread.Sleep(80);
                var fkCollection = informationCheckScore.ReadAuditingFeedbackWMQksmDataList<shyd_fk>();
                // Only this area code is filtered; any other code puts every feedback item into
                // shfkList unchanged.
                if (GlobalSystemParam.TheAreaCode == "632601")
                {
                    DataSet ds = (DataSet)informationCheckScore.GetSysConfig("63260004");
                    // 0.01 is used when no config DataSet comes back; otherwise CanshuL from the
                    // first row of the first table replaces it, and a missing row or non-numeric
                    // text throws into the catch below.
                    decimal TheBasicOffset = 0.01m;
                    if (ds != null)
                    {
                        TheBasicOffset = decimal.Parse(ds.Tables[0].Rows[0]["CanshuL"].ToString());
                    }
                    preDeclaredExportDetails = new ObservableCollection<ExportDetailDeclarationEntity>(informationCheckScore.SelectYsbExportCollection<ExportDetailDeclarationEntity>());
                    var bws = new ObservableCollection<shyd_fk>();
                    var zts = new ObservableCollection<shyd_fk>();
                    // With no pre-declared records nothing reaches zts, so this area gets an empty
                    // shfkList.
                    if (preDeclaredExportDetails.Count() > 0)
                    {
                        foreach (var item in fkCollection)
                        {
                            StringBuilder sb = new StringBuilder();
                            // With no record whose WarrantNo equals qksmValue, warrantno is null
                            // and the item is handled as a unique filing number.
                            string warrantno = preDeclaredExportDetails.Where(e => e.WarrantNo.Equals(item.qksmValue)).Select(e => e.WarrantNo).FirstOrDefault();

                            var warrant = preDeclaredExportDetails.Where(p => p.WarrantNo.Equals(item.qksmValue)).ToList();
                            decimal temppariyT;
                            // Only filing numbers shared by two or more records go through the
                            // tolerance check; one or no match sends the item to bws.
                            if (warrant.Count() > 1)
                            {
                                //先计算误差
                                decimal WuChaER = (warrant.First().Pari.Value / warrant.First().Qua.Value)/100;

                                var wCha = warrant.Sum(e => e.Pari.Value);
                                // Example: a first record with Pari 200 and Qua 10 gives 200 / 10
                                // / 100 = 0.2; with records of Pari 200 and 300 the sum is 500, so
                                // the ratio is 0.2 / 500 = 0.0004, below 0.01, and the item goes
                                // to bws. A Qua of zero or a null Pari or Qua throws and ends the
                                // whole query in the catch.
                                temppariyT = WuChaER / wCha;

                                if (temppariyT < TheBasicOffset)
                                {
                                    bws.Add(item);
                                    continue;
                                }
                                else
                                {
                                    foreach (var warEntity in warrant)
                                    {
                                        if (item.qksmValue == warEntity.WarrantNo)
                                        {
                                            continue;
                                        }
                                        sb.Append("备案号为:" + warEntity.WarrantNo);
                                        // Once the text passes 100 characters its last character
                                        // is dropped, a label and a comma are appended, and no
                                        // more numbers are added.
                                        if (sb.Length > 100)
                                        {
                                            sb.Remove(sb.Length - 1, 1).ToString();
                                            sb.Append("备案号为:" + ",");
                                            break;
                                        }
                                    }
                                    // The ratio is rounded to two places, and the last character
                                    // of a non-empty sb is dropped before it is put in the message.
                                    item.qksmText = string.Format("计算单证容差商品净重数量超过{0}%,商品项{1}与{2}台账备案号重复！！！", Math.Round(temppariyT, 2), item.qksmValue, sb.Length > 0 ? sb.Remove(sb.Length - 1, 1).ToString() : sb.ToString());
                                    // For this area only items in zts reach the displayed list.
                                    zts.Add(item);
                                }
                            }
                            else
                            {
                                bws.Add(item);
                            }
                        }
                    }
                    // shfkList is replaced by a new collection rather than changed in place.
                    Application.Current.Dispatcher.Invoke(new Action(() => shfkList = new ObservableCollection<shyd_fk>(zts)));
                }
                else
                {
                    Application.Current.Dispatcher.Invoke(new Action(() => shfkList = new ObservableCollection<shyd_fk>(fkCollection)));
                }
                Application.Current.Dispatcher.Invoke(new Action(() => WaitImg = false));
            }
            catch (Exception ex)
            {
                // Any failure in reading, parsing or computing lands here; shfkList keeps its
                // previous value, while the wait indicator is cleared and a prompt is shown on the
                // UI thread.
                LogHelper.Error(ex, "获取进口可疑预警数据出现异常");
                Application.Current.Dispatcher.Invoke(new Action(() =>
                {
                    WaitImg = false;
                    ETRIMP_MessageBoxWPF.Show(null, "读取可疑数据出错请重新连接服务器", ETRIMP_MessageBoxCaption.Prompt, ETRIMP_MessageBoxIcon.Warning, ETRIMP_MessageBoxButtons.OK);
                }));
            }
        }

        private void BoxCheck(ExCommandParameter e)
        {
            DataTransferEventArgs dataTransferEventArgs = e.EventArgs as DataTransferEventArgs;
            // The exact type comparison ignores sources whose type is a subclass of CheckBox.
            if (dataTransferEventArgs.Source.GetType() == typeof(CheckBox))
            {
                var sdId = (dataTransferEventArgs.Source as CheckBox).DataContext as shyd_fk;
                // SelectedDC is keyed by qksmValue, so checking a second item with a number
                // already present keeps the first entry, and unchecking removes whichever entry
                // holds that number.
                if (sdId.IsCheck)
                {
                    if (!SelectedDC.ContainsKey(sdId.qksmValue))
                    {
                        SelectedDC.Add(sdId.qksmValue, sdId);
                    }
                }
                else if (SelectedDC.ContainsKey(sdId.qksmValue))
                {
                    SelectedDC.Remove(sdId.qksmValue);
                }
            }

            // Runs on every event, including those whose source is not a CheckBox.
            UpdateHeaderCheckBox();
        }
    }
}
