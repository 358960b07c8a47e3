// The audit-feedback page: the two members its callers (the M constructor, the hub) use that no piece holds:
// the local-database load and Loadfeedback.
using System.Windows;

namespace ETRIMP_IntegrationPlatWPF.ViewModel
{
    public partial class AuditingFeedbackViewModel : ElraDor.Helper.ObservableObject
    {
        /// <summary>
        /// The constructor's load from the company's local database (when GlobalSystemParam.LocalBaseName exists):
        /// the audit feedback rows stored there (table shyd_fk) become the feedback list and the whole list the query filters.
        /// </summary>
        private void LoadLocalBaseData()
        {
            System.Collections.Generic.IList<DetailEntities.SC.shyd_fk> rows = new EvmeBex.DataOperate().QueryData<DetailEntities.SC.shyd_fk>("select * from shyd_fk");
            shfkList = new System.Collections.ObjectModel.ObservableCollection<DetailEntities.SC.shyd_fk>(rows ?? new System.Collections.Generic.List<DetailEntities.SC.shyd_fk>());
            allFeedbackList = shfkList;
        }

        public void Loadfeedback()
        {
            LoadData();
        }
    }
}
