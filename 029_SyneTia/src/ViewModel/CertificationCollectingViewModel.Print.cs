/*
 * Opens the detail window for the selected certification record, so the record can be viewed in
 * modify mode or printed. Print reads the runtime type name of AsEntity to choose a case. It takes
 * the record from the first entry of SelectedDC, or else from SelectItem. Each case builds a
 * specific window and view model, passes in the record's key and loads the data. It then shows the
 * window modally over the active window. The isReport flag is copied into the view model's IsPrint
 * and also decides whether an empty selection is reported to the user; type names without a case
 * are ignored.
 */
using System.Linq;
using System.Windows;
using SyneTia.View;
using ElraDor.Helper;
using ElraDor.ResourceDic.Windows;
using ElraDor.WPFWindow;
using MahApps.Metro.Controls;
using CertificationEntities = Entities;

namespace SyneTia.ViewModel
{
    public partial class CertificationCollectingViewModel :  ObservableObject
    {

        private void Print(bool isReport)
        {
            // Without AsEntity there is no type name to dispatch on, so the method exits silently
            // whatever isReport is.
            if (AsEntity == null) return;
            // Name is the simple class name without namespace, so the case labels must match it
            // exactly, and classes with the same name in different namespaces would reach the same
            // case.
            var entityType = AsEntity.GetType().Name;

            // Both selection sources must be empty to count as no selection; one filled source is
            // enough to go on.
            if (SelectItem == null && SelectedDC.Count == 0)
            {
                // Only the interactive path shows the prompt asking the user to select data first;
                // the report path just returns.
                if (!isReport)
                {
                    // Casting null to MetroWindow selects that overload of Show without tying the
                    // message box to any window.
                    ETRIMP_MessageBoxWPF.Show((MetroWindow)null, "请先选择数据！", ETRIMP_MessageBoxCaption.Prompt,
                        ETRIMP_MessageBoxIcon.Information, ETRIMP_MessageBoxButtons.OK);
                }
                return;
            }

            CertificationEntities.IDataInfo obj;
            // SelectedDC takes precedence: if it has any entry, SelectItem is ignored even when it
            // is also set.
            if (SelectedDC.Any())
            {
                // Only the first entry is used, so with several selected records just one window
                // opens, and which one depends on the enumeration order of SelectedDC.
                var cMSB =
                    this.SelectedDC.First(); //只取继承IDataInfo接口的键值对值,名称表单-实体类全名.命名空间.单一业务实体类
                obj = cMSB.Value;
            }
            else
            {
                // Reached only when SelectedDC is empty, which by the check above means SelectItem
                // is non-null here.
                obj = SelectItem;
            }

            // The switch uses AsEntity's type name, not obj's, yet each case casts obj to its own
            // entity type, so obj is expected to be an instance of the type that case names.
            // String cases compare ordinally and case-sensitively.
            switch (entityType)
            {
                #region E 出口退运退税证明
                // Every case follows one sequence: create the window, set Modify state, attach a
                // view model, set PrimaryKey, call LoadData, set CurrentWindow and IsPrint, then
                // show. LoadData takes no argument, so PrimaryKey has to be assigned before it for
                // the right record to load.
                case "CKTS_SB_CKTYTSZMSQB":
                {
                    var win = new ModifyOrAddReturnedCargoTax();
                    win.ModificationState = WinModificationState.Modify;
                    // The view model is not created here but read back from the window, so the
                    // cast needs the window to have set a DataContext of exactly this type while
                    // it was constructed.
                    var modifyOrAdd = (AddUpdSCReturnedCargoTaxVM)win.DataContext;
                    modifyOrAdd.PrimaryKey = ((Entities.SC.tgbs_info)obj).wm_sbh;
                    modifyOrAdd.LoadData();
                    // CurrentWindow links the view model back to the window it drives and is set
                    // only after LoadData has run.
                    modifyOrAdd.CurrentWindow = win;
                    modifyOrAdd.IsPrint = isReport;
                    // Owner is the first open window whose IsActive is set; if none is active,
                    // FirstOrDefault yields null and the dialog opens without an owner.
                    win.Owner = Application.Current.Windows.Cast<Window>().FirstOrDefault(_ => _.IsActive);
                    // ShowDialog blocks until the window closes, so Print returns only after the
                    // user is done with it.
                    win.ShowDialog();
                    return;
                }
                #endregion

                #region 出口退运退税证明(WM)
                case "CKTS_SB_WMCKTYTSZMSQB":
                {
                    var win = new ModifyOrAddWMReturnedCargoTax();
                    win.ModificationState = WinModificationState.Modify;
                    // Same read-back pattern as the first case, with this window's own view model
                    // type.
                    var modifyOrAdd = (AddUpdReturnedCargoTaxVM)win.DataContext;
                    modifyOrAdd.PrimaryKey = ((Entities.WM.ReturnShipmentBackTaxesCertificateEntity)obj).wm_sbh;
                    modifyOrAdd.LoadData();
                    modifyOrAdd.CurrentWindow = win;
                    modifyOrAdd.IsPrint = isReport;
                    win.Owner = Application.Current.Windows.Cast<Window>().FirstOrDefault(_ => _.IsActive);
                    win.ShowDialog();
                    return;
                }
                #endregion

                #region AH 委托代理出口货物证申请表
                case "CKTS_SB_SCWTDLCKHWZSQB":
                {
                    var win = new ModifyOrAddSCAuthorizeExportCargo();
                    // From here most cases create the view model themselves and assign it as
                    // DataContext, which replaces any DataContext the window set in its
                    // constructor.
                    var modifyOrAdd = new AddUpdSCWtckInfoVM();
                    win.DataContext = modifyOrAdd;
                    win.ModificationState = WinModificationState.Modify;
                    modifyOrAdd.PrimaryKey = ((Entities.SC.wtck_info)obj).wm_sbh;
                    modifyOrAdd.LoadData();
                    modifyOrAdd.CurrentWindow = win;
                    modifyOrAdd.IsPrint = isReport;
                    win.Owner = Application.Current.Windows.Cast<Window>().FirstOrDefault(_ => _.IsActive);
                    win.ShowDialog();
                    return;
                }
                #endregion

                #region Y 加工贸易 深加工结转货物出口核销证明申请表
                case "CKTS_SB_SCJGZYSCJJZHWCKHXZMSQB":
                {
                    // This window class is also used by the Z1 case below with a different view
                    // model; the view model decides which record and data are loaded.
                    var win = new ModifyOrAddSCAgencyExportCargo();
                    var modifyOrAdd = new AddUpdateSCKjdlInfoVM();
                    win.DataContext = modifyOrAdd;
                    win.ModificationState = WinModificationState.Modify;
                    modifyOrAdd.PrimaryKey = ((Entities.SC.kjdl_info)obj).wm_sbh;
                    modifyOrAdd.LoadData();
                    modifyOrAdd.CurrentWindow = win;
                    modifyOrAdd.IsPrint = isReport;
                    win.Owner = Application.Current.Windows.Cast<Window>().FirstOrDefault(_ => _.IsActive);
                    win.ShowDialog();
                    return;
                }
                #endregion

                #region Z  料件加工出口货物免税证明申请表
                case "CKTS_SB_JGCKHWZZMZMSQB":
                {
                    // Shared with the Z2 case below, which pairs this window with a WM view model
                    // and entity.
                    var win = new ModifyOrAddSCMaterialsProcessing();
                    var modifyOrAdd = new AddUpdatelljgmszmVM();
                    win.DataContext = modifyOrAdd;
                    win.ModificationState = WinModificationState.Modify;
                    modifyOrAdd.PrimaryKey = ((Entities.SC.ckts_sb_wmqyjljgmymszmsqb)obj).wm_sbh;
                    modifyOrAdd.LoadData();
                    modifyOrAdd.CurrentWindow = win;
                    modifyOrAdd.IsPrint = isReport;
                    win.Owner = Application.Current.Windows.Cast<Window>().FirstOrDefault(_ => _.IsActive);
                    win.ShowDialog();
                    return;
                }
                #endregion

                #region M 料件加工出口货物核销
                case "CKTS_SB_LJJGCKHWHXZMSQB":
                {
                    // Shared with the later case that casts to
                    // ProcessingOfMaterialsExemptionCertificateToWriteOffEntity, each with its own
                    // view model.
                    var win = new ModifyOrAddSCMaterialsProcessingVerification();
                    var modifyOrAdd = new AddUpdatelljgmshxVM();
                    win.DataContext = modifyOrAdd;
                    win.ModificationState = WinModificationState.Modify;
                    modifyOrAdd.PrimaryKey = ((Entities.SC.ckts_sb_lljgmymshxzmsqb)obj).wm_sbh;
                    modifyOrAdd.LoadData();
                    modifyOrAdd.CurrentWindow = win;
                    modifyOrAdd.IsPrint = isReport;
                    win.Owner = Application.Current.Windows.Cast<Window>().FirstOrDefault(_ => _.IsActive);
                    win.ShowDialog();
                    return;
                }
                #endregion

                #region LA转内销核销证明
                case "CKTS_SB_ZNXHXZM":
                {
                    var win = new ModifyOrAddWMExportCargoToDomestic();
                    win.ModificationState = WinModificationState.Modify;
                    // Read-back pattern again: the window is expected to supply an
                    // AddUpdCkznxInfoVM as its DataContext.
                    var modifyOrAdd = (AddUpdCkznxInfoVM)win.DataContext;
                    modifyOrAdd.PrimaryKey = ((Entities.WM.ExportGoodsToDomesticSalesCertificateEntity)obj).wm_sbh;
                    modifyOrAdd.LoadData();
                    modifyOrAdd.CurrentWindow = win;
                    modifyOrAdd.IsPrint = isReport;
                    win.Owner = Application.Current.Windows.Cast<Window>().FirstOrDefault(_ => _.IsActive);
                    win.ShowDialog();
                    return;
                }
                #endregion

                #region Z1 委托代理出口证明
                case "CKTS_SB_WTDLCKZM":
                {
                    var win = new ModifyOrAddSCAgencyExportCargo();
                    var modifyOrAdd = new AddDelegateExportCertificateVM();
                    win.DataContext = modifyOrAdd;
                    win.ModificationState = WinModificationState.Modify;
                    modifyOrAdd.PrimaryKey = ((Entities.WM.DelegateExportCertificateEntity)obj).wm_sbh;
                    modifyOrAdd.LoadData();
                    modifyOrAdd.CurrentWindow = win;
                    modifyOrAdd.IsPrint = isReport;
                    win.Owner = Application.Current.Windows.Cast<Window>().FirstOrDefault(_ => _.IsActive);
                    win.ShowDialog();
                    return;
                }
                #endregion

                #region Z2 料件加工出口货物免税证明
                case "CKTS_SB_LJJGCKHWMSZM":
                {
                    var win = new ModifyOrAddSCMaterialsProcessing();
                    var modifyOrAdd = new AddUpdProcessingOfMaterialsExemptionCertificateVM();
                    win.DataContext = modifyOrAdd;
                    win.ModificationState = WinModificationState.Modify;
                    modifyOrAdd.PrimaryKey = ((Entities.WM.ProcessingOfMaterialsExemptionCertificateEntity)obj).wm_sbh;
                    modifyOrAdd.LoadData();
                    modifyOrAdd.CurrentWindow = win;
                    modifyOrAdd.IsPrint = isReport;
                    win.Owner = Application.Current.Windows.Cast<Window>().FirstOrDefault(_ => _.IsActive);
                    win.ShowDialog();
                    return;
                }
                #endregion

                #region 进料加工出口货物免税证明
                case "CKTS_SB_JLJGCKHWMSZM":
                {
                    var win = new ModifyOrAddSCMaterialsProcessingVerification();
                    var modifyOrAdd = new AddUpdProcessingOfMaterialsExemptionCertificateWriteOffVM();
                    win.DataContext = modifyOrAdd;
                    win.ModificationState = WinModificationState.Modify;
                    modifyOrAdd.PrimaryKey = ((Entities.WM.ProcessingOfMaterialsExemptionCertificateToWriteOffEntity)obj).wm_sbh;
                    modifyOrAdd.LoadData();
                    modifyOrAdd.CurrentWindow = win;
                    modifyOrAdd.IsPrint = isReport;
                    win.Owner = Application.Current.Windows.Cast<Window>().FirstOrDefault(_ => _.IsActive);
                    win.ShowDialog();
                    return;
                }
                #endregion

                #region 经营单位委托代理出口货物证(委托代理出口证明)
                // This label is lower-case, so it matches only a type whose Name has exactly this
                // spelling and casing.
                case "ckts_sb_wmqyjljgmymszmsqb":
                {
                    var win = new ModifyOrAddSCAuthorizeExportCargo();
                    var modifyOrAdd = new AddUpdEntrustExportCertificateEntityVM();
                    win.DataContext = modifyOrAdd;
                    win.ModificationState = WinModificationState.Modify;
                    modifyOrAdd.PrimaryKey = ((Entities.WM.EntrustExportCertificateEntity)obj).wm_sbh;
                    modifyOrAdd.LoadData();
                    modifyOrAdd.CurrentWindow = win;
                    modifyOrAdd.IsPrint = isReport;
                    win.Owner = Application.Current.Windows.Cast<Window>().FirstOrDefault(_ => _.IsActive);
                    win.ShowDialog();
                    return;
                }
                #endregion

                #region 市场营销部应征进口香烟征免税认证表
                case "CKTS_SB_SCYXBYZJKXYZMSRZB":
                {
                    // Also used by the unmarked case below, which pairs this window with
                    // AddUpdateJyhxInfoWmVM and a WM entity.
                    var win = new ModifyOrAddSCCigaretteTaxFreeVerification();
                    var modifyOrAdd = new AddUpdateJyhxInfoVM();
                    win.DataContext = modifyOrAdd;
                    win.ModificationState = WinModificationState.Modify;
                    modifyOrAdd.PrimaryKey = ((Entities.SC.jyhx_info)obj).wm_sbh;
                    modifyOrAdd.LoadData();
                    modifyOrAdd.CurrentWindow = win;
                    modifyOrAdd.IsPrint = isReport;
                    win.Owner = Application.Current.Windows.Cast<Window>().FirstOrDefault(_ => _.IsActive);
                    win.ShowDialog();
                    return;
                }
                #endregion

                #region 市场营销部应退香烟招免税认证表
                case "CKTS_SB_YXDWZYJYRZB":
                {
                    // Shared with the last case, which uses AddUpdateZyjyInfoVM and a WM entity
                    // instead of the SC one.
                    var win = new ModifyOrAddWMDutyFreepurchaseCigarette();
                    var modifyOrAdd = new AddUpdateZyjyInfoSCVM();
                    win.DataContext = modifyOrAdd;
                    win.ModificationState = WinModificationState.Modify;
                    modifyOrAdd.PrimaryKey = ((Entities.SC.zyjy_info)obj).wm_sbh;
                    modifyOrAdd.LoadData();
                    modifyOrAdd.CurrentWindow = win;
                    modifyOrAdd.IsPrint = isReport;
                    win.Owner = Application.Current.Windows.Cast<Window>().FirstOrDefault(_ => _.IsActive);
                    win.ShowDialog();
                    return;
                }
                #endregion

                // No region marker here, but the steps match the other cases.
                case "CKTS_SB_YXDWJYZMSQB":
                {
                    var win = new ModifyOrAddSCCigaretteTaxFreeVerification();
                    var modifyOrAdd = new AddUpdateJyhxInfoWmVM();
                    win.DataContext = modifyOrAdd;
                    win.ModificationState = WinModificationState.Modify;
                    modifyOrAdd.PrimaryKey = ((Entities.WM.DeclarationOfTaxExemptionForExportCigarettesEntity)obj).wm_sbh;
                    modifyOrAdd.LoadData();
                    modifyOrAdd.CurrentWindow = win;
                    modifyOrAdd.IsPrint = isReport;
                    win.Owner = Application.Current.Windows.Cast<Window>().FirstOrDefault(_ => _.IsActive);
                    win.ShowDialog();
                    return;
                }

                #region 免财证
                case "CKTS_SB_MSGWSPJKZM":
                {
                    var win = new ModifyOrAddWMDutyFreepurchaseCigarette();
                    var modifyOrAdd = new AddUpdateZyjyInfoVM();
                    win.DataContext = modifyOrAdd;
                    win.ModificationState = WinModificationState.Modify;
                    // Unlike every other case, the key is taken from baoss_no rather than wm_sbh.
                    modifyOrAdd.PrimaryKey = ((Entities.WM.DutyFreePurchaseCigarettesEntity)obj).baoss_no;
                    modifyOrAdd.LoadData();
                    modifyOrAdd.CurrentWindow = win;
                    modifyOrAdd.IsPrint = isReport;
                    win.Owner = Application.Current.Windows.Cast<Window>().FirstOrDefault(_ => _.IsActive);
                    win.ShowDialog();
                    return;
                }
                #endregion

                // A type name without a case ends up here and nothing is shown, with no message
                // even on the interactive path.
                default:
                    return;
            }
        }
    }
}
