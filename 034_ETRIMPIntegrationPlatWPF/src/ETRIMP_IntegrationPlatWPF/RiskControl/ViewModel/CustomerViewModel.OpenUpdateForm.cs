/*
 * Chooses which edit or view window to open for customer risk-control data. The choice depends on
 * whether a list row is selected or an entity is loaded, and on the data category in SelectedDC.
 * The chosen window returns an EditDataResult, which reaches UpdateEditData only when it reports a
 * confirmed edit.
 */
using Entities;
using ElraDor.Model;
using ElraDor.WPFWindow;
using Microsoft.Win32;
using System.Web;
using System.Windows;
using System.Windows.Controls;

namespace ETRIMP_IntegrationPlatWPF.RiskControl.ViewModel
{
    public partial class CustomerViewModel : RCBaseViewModel 
    {
        /// <summary>
        /// 重写修改
        /// </summary>
        /// <param name="parentWindow"></param>
        /// <param name="isView"></param>
        protected override void OpenUpdateForm(object parentWindow, bool isView)
        {
                // Category 21 shows a notice and returns before any window opens.
                if (SelectedDC == 21) //此版没有查看和修改界面的功能;
                {
                    ETRIMP_MessageBoxWPF.Show(null, "分析功能正在完善中~~");
                    return;
                }

                EditDataResult edr = null;
                if (SelectItem != null)
                {
                    // A selected row wins over AsEntity, so SelectedDC plays no part in this
                    // branch.
                    edr = base.GetWindow(WindType.RM_CustomerManagement, parentWindow, isView); //UpdateCustomerPage
                }
                else if (AsEntity != null)
                {
                    // Any category other than 0, 4 or 6 leaves edr null, so nothing is updated.
                    switch (SelectedDC)
                    {
                        case 0:
                            edr = GetRCAnalysisWindows(new KYSRCDataParam() { IsUpdateType = InfoUpdateType.Normal });//基本信息
                            break;
                        case 4:
                            edr = GetCusProWindows(new KYSRCDataParam() { IsUpdateType = InfoUpdateType.Guarantor });//股权质押
                            break;
                        case 6:
                            edr = GetCusCreditCard(new KYSRCDataParam());//独立授信额度分析
                            break;
                    }
                }
                else
                {
                    // With neither a row nor an entity, no window opens.
                    return;
                }
                // A confirmed edit puts the changed record into the list.
                if (edr != null && edr.IsEdit)
                    UpdateEditData(edr);
            
        }
    }
}
