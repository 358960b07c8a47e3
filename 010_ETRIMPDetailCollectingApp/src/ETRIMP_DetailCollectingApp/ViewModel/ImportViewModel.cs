/*
 * Keeps the name of the chosen entry and its matching entity type in step by looking the type up
 * whenever the name changes.
 */
using ETRIMP_BusinessLogic;
using ETRIMP_Common;
using ElraDor.Helper;
using ElraDor.WPFControl;
using TorvoNix;
using System.Data.Common;
using System.Windows;
using System.Windows.Controls;

namespace ETRIMP_DetailCollectingApp.ViewModel
{
    /// <summary>
    /// 含有报文操作的ViewModel
    /// </summary>
    public partial class ImportViewModel : ObservableObject
    {
        #region 选项卡切换状态
        public bool IsDeclare { get; set; }
        #endregion

        /// <summary>
        /// 用户选择数据入口
        /// </summary>
        public string SelectedEntityName
        {
            get
            {
                return selectedEntityName;
            }
            set
            {
                // When the same name is assigned again, the lookup is skipped and
                // selectedEntityType stays as it was.
                if (selectedEntityName != value)
                {
                    selectedEntityName = value;
                    // The type is looked up from ExcelReadHelper.EntityTypes using the new name,
                    // so the name must be a key in that table.
                    selectedEntityType = ExcelReadHelper.EntityTypes[selectedEntityName];
                }
            }
        }

        private string selectedEntityName;
    }
}
