using System.Collections.ObjectModel;
using ETRIMP_IntegrationPlatWPF.Model;
using ElraDor.Helper;

namespace ETRIMP_IntegrationPlatWPF.ViewModel
{
    public partial class WinOtherTableErrorInfoViewModel : ObservableObject
    {
        /// <summary>
        /// Handles a table label sent through the data-transfer event and replaces
        /// ShowInfoCollections with a fresh collection built from that table's stored error list,
        /// so the view gets a new list to bind to.
        /// </summary>
        private void WinOtherTableErrorInfoViewModel_OnDataTransweEvent(string tableName)
        {
            YTC6Uiqsjnq(tableName);
            // YTC6Uiqsjnq still runs before this check, so it receives null when no label is
            // given; only the collection swap is skipped.
            if (tableName == null)
            {
                return;
            }
            // Labels must match these strings exactly, including the numeric prefix and full-width
            // parentheses; any other label falls to default and leaves the previous list on
            // screen.
            switch (tableName)
            {
                case "0-生产数据":
                    // Each case copies its source into a new ObservableCollection, so later
                    // changes to the shown list do not alter the stored one.
                    ShowInfoCollections = new ObservableCollection<SerialNumberToRepeatEntity>(ADH6p8qlBea);
                    break;
                case "1-组线信息（工单信息）":
                    ShowInfoCollections = new ObservableCollection<SerialNumberToRepeatEntity>(lj96paVb8RZ);
                    break;
                case "2-单台SVIN信息":
                    ShowInfoCollections = new ObservableCollection<SerialNumberToRepeatEntity>(HTS6pQK3ysX);
                    break;
                case "3-单台CDUSVIN信息":
                    ShowInfoCollections = new ObservableCollection<SerialNumberToRepeatEntity>(NlI6pcUGw0F);
                    break;
                case "4-批次明细":
                    ShowInfoCollections = new ObservableCollection<SerialNumberToRepeatEntity>(nFO6pZbmhxr);
                    break;
                case "5-序列号无线串口可写":
                    ShowInfoCollections = new ObservableCollection<SerialNumberToRepeatEntity>(tlP6pN2RG2A);
                    break;
                case "6-序列号密码无线串口可写":
                    ShowInfoCollections = new ObservableCollection<SerialNumberToRepeatEntity>(sG86pTkfpiN);
                    break;
                case "7-B0B1校验码":
                    ShowInfoCollections = new ObservableCollection<SerialNumberToRepeatEntity>(MXQ6pi7gTub);
                    break;
                case "8-整车序列号及机型对应规则":
                    ShowInfoCollections = new ObservableCollection<SerialNumberToRepeatEntity>(fvI6pUuQYts);
                    break;
                case "9-盈创校验表":
                    ShowInfoCollections = new ObservableCollection<SerialNumberToRepeatEntity>(m4C6ppDhUOm);
                    break;
                case "10-企业信息":
                    ShowInfoCollections = new ObservableCollection<SerialNumberToRepeatEntity>(Jkc6p1U9bFM);
                    break;
                case "11-特殊车辆信息":
                    ShowInfoCollections = new ObservableCollection<SerialNumberToRepeatEntity>(t826pMVTyGA);
                    break;
                default:
                    break;
            }
        }
    }
}
