/*
 * Builds the list of document types offered by the import window and handles the window's close,
 * confirm, error-flyout and load events. The list's contents depend on the current declaration
 * system type and on whether the extra function flag is set. Close stops a running import worker
 * before returning a false dialog result, and the two button handlers return true. Page_Loaded
 * resets the flyout, VBXUJktYR and border state each time the page loads.
 */
using System.Windows;
using SyneTia.Model;
using ElraDor.Helper;
using System.Collections.ObjectModel;
using ETRIMP_Common;

namespace SyneTia.ViewModel
{
    public partial class DataImportViewModel : ObservableObject
    {
        private void GetCC_Type()
        {
            // A new collection replaces the old one on every call, so repeated calls never pile up
            // duplicate entries; if the system type matches neither branch, the list stays empty.
            documentTypes = new ObservableCollection<ComboxModel>();
            // This branch yields six entries, or eight with the extra function flag; the other
            // yields five or seven. Both branches reuse the same ID values under different names,
            // so what an ID means depends on the active system type.
            if (GlobalSystemParam.CurrentSBVersionType == CommonEnum.DeclareSystemType.ZYBG)
            {
                ComboxModel cCModel = new ComboxModel();
                cCModel.Name = "核注清单";
                cCModel.ID = "39";
                documentTypes.Add(cCModel);
                ComboxModel cCModels = new ComboxModel();
                cCModels.Name = "核放注单";
                cCModels.ID = "1745";
                documentTypes.Add(cCModels);
                ComboxModel bg = new ComboxModel();
                bg.Name = "特殊区域外发";
                bg.ID = "350";
                documentTypes.Add(bg);
                ComboxModel sg = new ComboxModel();
                sg.Name = "特殊区域内发";
                sg.ID = "400";
                documentTypes.Add(sg);
                ComboxModel ry = new ComboxModel();
                ry.Name = "二送一";
                ry.ID = "688";
                documentTypes.Add(ry);
                ComboxModel yd = new ComboxModel();
                yd.Name = "移库单";
                yd.ID = "1618";
                documentTypes.Add(yd);
                // Both optional entries are appended last, so the earlier entries keep their
                // positions whether or not the flag is set.
                if (ETRIMP_Common.GlobalSystemParam.IsHaveJyhxFunction)
                {
                    ComboxModel jyd = new ComboxModel();
                    jyd.Name = " 检验检疫指令（进境）";
                    jyd.ID = "880";
                    documentTypes.Add(jyd);
                    ComboxModel zld = new ComboxModel();
                    zld.Name = "报关单";
                    zld.ID = "1284";
                    documentTypes.Add(zld);
                }
            }
            else if (GlobalSystemParam.CurrentSBVersionType == CommonEnum.DeclareSystemType.YZBG)
            {
                ComboxModel cCModel = new ComboxModel();
                cCModel.Name = "核原单";
                cCModel.ID = "39";
                documentTypes.Add(cCModel);
                ComboxModel jd = new ComboxModel();
                jd.Name = "结转单";
                jd.ID = "1745";
                documentTypes.Add(jd);
                ComboxModel hshd = new ComboxModel();
                hshd.Name = "核损核扣单";
                hshd.ID = "350";
                documentTypes.Add(hshd);
                ComboxModel cgd = new ComboxModel();
                cgd.Name = "采购单";
                cgd.ID = "400";
                documentTypes.Add(cgd);
                ComboxModel ccd = new ComboxModel();
                ccd.Name = "出仓单";
                ccd.ID = "688";
                documentTypes.Add(ccd);
                if (ETRIMP_Common.GlobalSystemParam.IsHaveJyhxFunction)
                {
                    ComboxModel cyd = new ComboxModel();
                    cyd.Name = "出运单";
                    cyd.ID = "880";
                    documentTypes.Add(cyd);
                    ComboxModel zld = new ComboxModel();
                    zld.Name = "报关单";
                    zld.ID = "1284";
                    documentTypes.Add(zld);
                }
            }
        }

        private void Close(Window o)
        {
            if (importWorker != null)
            {
                // Cancellation is requested only while the worker is busy, and DoWorkStop is set
                // alongside that request.
                if (importWorker.IsBusy)
                {
                    importWorker.CancelAsync();
                    DoWorkStop = true;
                }
            }
            // With a null window, only the worker is stopped and no dialog result is set.
            if (o != null)
            {
                // Setting DialogResult on a window opened with ShowDialog closes it; on a window
                // not shown as a dialog, WPF throws instead.
                o.DialogResult = false;
            }
        }
        /// <summary>
        /// The argument is cast without a type check, so a non-Window argument throws; this handler
        /// and the save handler behave the same.
        /// </summary>
        private static void BtnImportData_Click(object o)
        {
            if (o != null)
            {
                ((Window)o).DialogResult = true;
            }           
        }
        private static void BtnSaveData_Click(object o)
        {
            if (o != null)
            {
                ((Window)o).DialogResult = true;
            }
        }
        private void OpenFlyImportDataErrow()
        {
            IsOpenFlyImportDataErrow = true;
        }
        private void Page_Loaded()
        {
            // Clearing these on load means a flyout left open from an earlier import does not show
            // again when the page reloads.
            IsOpenFlyImportDataErrow = false;
            VBXUJktYR = false;
            BorderThicknessVisibility = Visibility.Collapsed;
        }
    }
}
