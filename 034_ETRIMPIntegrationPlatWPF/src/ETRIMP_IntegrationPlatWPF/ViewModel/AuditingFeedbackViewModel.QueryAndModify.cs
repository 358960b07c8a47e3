/*
 * Loads feedback records, fills each one with its detail list, and shows them in an owned modal
 * doubt-handling window. It also exposes a command that copies g_isSelectedAll onto the Selected
 * flag of every item in g_SelectPlatCnfgs.
 */
using System;
using DetailEntities.SC;
using ETRIMP_BusinessLogic;
using ElraDor.Helper;
using System.Collections.ObjectModel;
using System.Windows.Input;

namespace ETRIMP_IntegrationPlatWPF.ViewModel
{
    public partial class AuditingFeedbackViewModel : ObservableObject
    {
        /// <summary>
        /// 查询按钮
        /// </summary>
        public void QueryDataByMethod()
        {
            WaitImg = true;
            // The parameterless call returns the top-level records, and the loop below fetches
            // each record's list by its ydcode.
            var fkList =SimplifyMergeTax.FeedBackYwlxYY();

            System.Action action = delegate ()
            {
                foreach(var b in fkList)
                {
                    b.ls = SimplifyMergeTax.FeedBackYwlxYY(b.ydcode);
                }
                WaitImg = false;

                WinDoubtHandling win2 = new WinDoubtHandling();
                System.Windows.Window shell = System.Windows.Application.Current.MainWindow;
                win2.Owner = shell;
                WinDoubtHandling win = win2;
                ((WinDoubtHandingViewModel)win.DataContext).shfkList = new ObservableCollection<shyd_fk>(fkList);
                ((WinDoubtHandingViewModel)win.DataContext).LoadData();
                win.ShowDialog();
            };
            // The delegate runs at once on this thread, so WaitImg clears before the dialog opens
            // and the method returns only after the dialog closes.
            action();
        }

        /// <summary>
        /// 修复
        /// </summary> 
        public ICommand CmdModify
        {
            get
            {
                return new ButtonCommand<object>(_ => {

                    bool isSelected = g_isSelectedAll;
                    g_SelectPlatCnfgs.ForEach(b => b.Selected = isSelected);
                }
                    , CanGetNext);
            }
        }
    }
}
