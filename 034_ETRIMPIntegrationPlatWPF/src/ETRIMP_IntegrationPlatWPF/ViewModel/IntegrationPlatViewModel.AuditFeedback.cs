// Written for the build: the hub members the audit-feedback page (AuditingFeedbackViewModel.FeedbackQuery/.FeedbackFileRead/.WindowActions) sets and
// calls and that no piece of the hub declares.
using System.Collections.Generic;
using System.Windows;

namespace ETRIMP_IntegrationPlatWPF.ViewModel
{
    public partial class IntegrationPlatViewModel
    {
        private int taskMessageSum;
        /// <summary>the number of audit feedback rows read (the page's task count)</summary>
        public int TaskMessageSum
        {
            get { return taskMessageSum; }
            set { taskMessageSum = value; RaisePropertyChanged("TaskMessageSum"); }
        }

        private int pagination;
        /// <summary>the number of rows of the feedback list shown</summary>
        public int Pagination
        {
            get { return pagination; }
            set { pagination = value; RaisePropertyChanged("Pagination"); }
        }

        private string feedbackMessage;
        /// <summary>the hint line of the feedback page (MessageShow sets it)</summary>
        public string FeedbackMessage
        {
            get { return feedbackMessage; }
            set { feedbackMessage = value; RaisePropertyChanged("FeedbackMessage"); }
        }

        public void MessageShow(string message)
        {
            FeedbackMessage = message;
        }

        /// <summary>shows the feedback panel once the page has handed its rows to shfkList</summary>
        public void UpdateShfkWindow()
        {
            SHFKVisibility = Visibility.Visible;
        }

        /// <summary>
        /// sets the export columns of the feedback afresh before an export (nothing else fills FKColumns): one column per
        /// text or number field of the feedback row, captioned by its own name (no captions stand in the code)
        /// </summary>
        public void ClearFKcolumn()
        {
            Dictionary<string, string> columns = new Dictionary<string, string>();
            foreach (System.Reflection.PropertyInfo p in typeof(DetailEntities.SC.shyd_fk).GetProperties())
            {
                if (p.PropertyType == typeof(string) || p.PropertyType == typeof(int) || p.PropertyType == typeof(decimal))
                {
                    columns[p.Name] = p.Name;
                }
            }
            FKColumns = columns;
        }
    }
}
