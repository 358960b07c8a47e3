/*
 * Header node for the year-end settlement check tree, holding child models typed as the shared
 * base so headers and other nodes can sit beneath it.
 */
using EvmeBex;
using Microsoft.Win32;
using System.Collections.ObjectModel;
using System.Data.SqlClient;
using System.Windows;

namespace ETRIMP_IntegrationPlatWPF.Model.CheckYearEndSettlementModel
{
    public class CheckYearEndSettlementHeaderModel : CheckYearEndSettlementModelBase
    {
        public ObservableCollection<CheckYearEndSettlementModelBase> Children
        {
            get
            {
                return children;
            }

            set
            {
                children = value;
                // Only replacing the whole collection raises this notification; adding or removing
                // items relies on the collection's own change events.
                RaisePropertyChanged(() => Children);
            }
        }

        /// <summary>
        /// Stays null until Children is first assigned.
        /// </summary>
        private ObservableCollection<CheckYearEndSettlementModelBase> children;
    }
}
