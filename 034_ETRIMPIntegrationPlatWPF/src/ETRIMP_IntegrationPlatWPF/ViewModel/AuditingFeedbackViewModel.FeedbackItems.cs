/*
 * Loads the audit feedback entries that belong to the current declaration record and tracks which
 * of them the user has ticked. GetAllInfo filters the shared shfkList against the current record,
 * choosing the record field by declaration system type. It then hands any matches to
 * BindFeedbackList, or clears the wait indicator and shows an info message when nothing matches.
 * Click keeps the SelectedDC dictionary, keyed by paraid, in step with each item's isSelected
 * flag, then calls RefreshSelectedState.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ElraDor.Helper;
using System.Windows.Data;
using System.Windows;
using System.Windows.Controls;
using MahApps.Metro.Controls;
using ElraDor.WPFWindow;
using DetailEntities.SC;
using ElraDor.Interactivity;
using ETRIMP_Common;

namespace ETRIMP_IntegrationPlatWPF.ViewModel
{
    public partial class AuditingFeedbackViewModel:ObservableObject
    {
        void GetAllInfo()
        {
            try
            {
                Application.Current.Dispatcher.Invoke(new Action(delegate
                {
                    WaitImg = true;
                }));
                System.Threading.Thread.Sleep(80);
                List<shyd_fk> feedbackItems = new List<shyd_fk>();
                // A null or empty shfkList leaves feedbackItems empty, which leads to the
                // message-box branch below.
                if (shfkList!=null && shfkList.Count>0)
                {
                    if (GlobalSystemParam.CurrentSBVersionType == CommonEnum.DeclareSystemType.DelegateDeclare)
                    {
                        // Matching is a substring test on the string form of reportTable, so a
                        // reportTable of 12 matches a djxh such as "3120" as well as "12".
                        feedbackItems = shfkList.Where((b) => (GlobalSystemParam.CurRecord.djxh.Contains(Convert.ToString(b.reportTable)))).ToList();
                    }
                    else
                    {
                        feedbackItems = shfkList.Where((b) => (GlobalSystemParam.CurRecord.sbbh.Contains(Convert.ToString(b.reportTable)))).ToList();
                    }
                }
                if (feedbackItems != null && feedbackItems.Count > 0)
                {
                    Application.Current.Dispatcher.Invoke(new Action(delegate
                    {
                        BindFeedbackList(feedbackItems);
                    }));
                }
                else
                {
                    Application.Current.Dispatcher.Invoke(new Action(delegate
                    {
                        WaitImg = false;
                        ETRIMP_MessageBoxWPF.Show((MahApps.Metro.Controls.MetroWindow)null, "无审核反馈的必填项！", ETRIMP_MessageBoxCaption.信息, ETRIMP_MessageBoxIcon.Info, ETRIMP_MessageBoxButtons.OK);
                    }));
                }
            }
            catch (Exception e)
            {
                // Exceptions are logged here and not rethrown, so the caller sees no failure and
                // only the wait indicator is reset.
                Application.Current.Dispatcher.Invoke(new Action(delegate
                {
                    WaitImg=false;
                }));
                Log.WriteLog(e, "获取审核反馈信息出错！");
            }
        }
        void Click(ExCommandParameter b)
        {
            DataTransferEventArgs e = b.EventArgs as DataTransferEventArgs;
            // Only data transfer events raised by a CheckBox change the selection, but every other
            // event still reaches RefreshSelectedState.
            if (e != null && e.Source.GetType().Equals(typeof(CheckBox)))
            {
                shyd_fk dc = (e.Source as CheckBox).DataContext as shyd_fk;
                if (dc != null)
                {
                    if (dc.isSelected)
                    {
                        // The key checks make repeated events for the same paraid harmless, with
                        // no duplicate-key error on add and nothing to do on remove.
                        if (!SelectedDC.ContainsKey(dc.paraid))
                        {
                            SelectedDC.Add(dc.paraid, dc);
                        }
                    }
                    else
                    {
                        if (SelectedDC.ContainsKey(dc.paraid))
                        {
                            SelectedDC.Remove(dc.paraid);
                        }
                    }
                }
            }
            RefreshSelectedState();
        }
    }

}
