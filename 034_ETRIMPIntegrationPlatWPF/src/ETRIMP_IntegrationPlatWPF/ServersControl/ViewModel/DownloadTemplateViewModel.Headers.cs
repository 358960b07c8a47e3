using System.Collections.Generic;
using ElraDor.Helper;

namespace ETRIMP_IntegrationPlatWPF.ServersControl.ViewModel
{
    public partial class DownloadTemplateViewModel : ObservableObject
    {
        /// <summary>
        /// Template headers (column name, column text) of every column of the entity dictionary the
        /// caller set; called by the constructor, declared nowhere in the first commit.
        /// </summary>
        private static void GetAllTableHeaderName(DownloadTemplateViewModel viewModel)
        {
            if (viewModel.customDictionary == null)
            {
                return;
            }
            foreach (Dictionary<string, string> column in viewModel.customDictionary.Values)
            {
                if (column.ContainsKey("ColumnName") && !viewModel.TableHeaderName.ContainsKey(column["ColumnName"]))
                {
                    viewModel.TableHeaderName.Add(column["ColumnName"], column.ContainsKey("ColumnText") ? column["ColumnText"] : column["ColumnName"]);
                }
            }
        }
    }
}
