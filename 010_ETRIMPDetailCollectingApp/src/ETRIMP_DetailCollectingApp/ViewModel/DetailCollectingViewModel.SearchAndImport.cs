/*
 * Updates the search watermark from the selected search item, and opens the import dialog modally,
 * handing it the declare flag and entity type name. After a confirmed import it clears checkbox
 * selections and reloads the list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using ElraDor.Helper;
using Entities;
using ElraDor.WPFWindow;
using DetailEntities;
using ETRIMP_Common;
using ElraDor.Interactivity;


namespace ETRIMP_DetailCollectingApp.ViewModel
{
    public partial class DetailCollectingViewModel : ObservableObject
    {
        /// <summary>
        /// 外部条件搜索内容变化绑定的委托方法
        /// </summary>
        private void SearchConditionChanged()
        {
            // A null or empty SearchItem keeps the previous watermark.
            if (!string.IsNullOrEmpty(SearchItem))
            {
                SearchWatermark = "搜索" + SearchItem;
            }
        }

        /// <summary>
        /// 导入弹框
        /// </summary>
        private void ImportCom()
        {
            Import import = new Import();
            ImportViewModel importViewModel = (ImportViewModel)import.DataContext;
            importViewModel.IsDeclare = IsDeclare;
            import.Owner = Application.Current.Windows.Cast<Window>().FirstOrDefault(x => x.IsActive);
            // Uses the runtime type name of AsEntity, so a derived instance gives its own name.
            importViewModel.EntityName = AsEntity.GetType().Name;

            // ShowDialog blocks until closed; a false or null result skips clearing and refresh.
            if (import.ShowDialog() == true)
            {
                //清除checkbox
                ClearCheckBox();
                Application.Current.Dispatcher.Invoke(new Action(() =>
                {
                    GetDacalreList(IsDeclare);//刷新数据
                }));
            }
        }
    }
}
