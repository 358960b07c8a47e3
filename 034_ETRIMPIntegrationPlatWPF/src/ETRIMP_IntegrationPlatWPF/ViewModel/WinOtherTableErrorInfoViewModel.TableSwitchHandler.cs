/*
 * Switches which table's error rows the window shows. Given a table name, it replaces
 * ShowInfoCollections with a new ObservableCollection copied from the export list matched to that
 * name. The name is passed to YTC6Uiqsjnq first. After that, a null name or any name outside the
 * twelve numbered labels leaves the current collection unchanged.
 */
using System.Collections.ObjectModel;
using ETRIMP_IntegrationPlatWPF.Model;
using ElraDor.Helper;

namespace ETRIMP_IntegrationPlatWPF.ViewModel
{
    public partial class WinOtherTableErrorInfoViewModel : ObservableObject
    {
        /// <summary>
        /// Each branch assigns a new collection rather than editing the old one. Adding or removing
        /// rows in the shown collection therefore leaves the source export list untouched.
        /// </summary>
        private void WinOtherTableErrorInfoViewModel_OnDataTransweEvent(string tableName)
        {
            // Runs before the null check, so YTC6Uiqsjnq receives the name even when it is null.
            YTC6Uiqsjnq(tableName);
            if (tableName == null)
            {
                return;
            }
            // Matching uses exact string equality on the whole label, numeric prefix included. For
            // example, "4-批次明细" selects CkbnshExportList, while "4" alone matches nothing.
            switch (tableName)
            {
                case "0-生产数据":
                    ShowInfoCollections = new ObservableCollection<SerialNumberToRepeatEntity>(CkmxExportList);
                    break;
                case "1-组线信息（工单信息）":
                    ShowInfoCollections = new ObservableCollection<SerialNumberToRepeatEntity>(JhmxExportList);
                    break;
                case "2-单台SVIN信息":
                    ShowInfoCollections = new ObservableCollection<SerialNumberToRepeatEntity>(CysmExportList);
                    break;
                case "3-单台CDUSVIN信息":
                    ShowInfoCollections = new ObservableCollection<SerialNumberToRepeatEntity>(CmdyExportList);
                    break;
                case "4-批次明细":
                    ShowInfoCollections = new ObservableCollection<SerialNumberToRepeatEntity>(CkbnshExportList);
                    break;
                case "5-序列号无线串口可写":
                    ShowInfoCollections = new ObservableCollection<SerialNumberToRepeatEntity>(CjsbExportList);
                    break;
                case "6-序列号密码无线串口可写":
                    ShowInfoCollections = new ObservableCollection<SerialNumberToRepeatEntity>(QksmExportList);
                    break;
                case "7-B0B1校验码":
                    ShowInfoCollections = new ObservableCollection<SerialNumberToRepeatEntity>(BadzExportList);
                    break;
                case "8-整车序列号及机型对应规则":
                    ShowInfoCollections = new ObservableCollection<SerialNumberToRepeatEntity>(LsckExportList);
                    break;
                case "9-盈创校验表":
                    ShowInfoCollections = new ObservableCollection<SerialNumberToRepeatEntity>(LsjhExportList);
                    break;
                case "10-企业信息":
                    ShowInfoCollections = new ObservableCollection<SerialNumberToRepeatEntity>(HdqkExportList);
                    break;
                case "11-特殊车辆信息":
                    ShowInfoCollections = new ObservableCollection<SerialNumberToRepeatEntity>(DbtsExportList);
                    break;
                // Unrecognised names end here and keep whatever ShowInfoCollections already held.
                default:
                    break;
            }
        }
    }
}
