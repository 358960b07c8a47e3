/*
 * Chooses the starting commodity-code check tab from whichever of three collections first holds
 * items, checked in a fixed priority order.
 */
using ElraDor.Helper;
//******货物出口委托报关单复核确认VM******
namespace TelriRix.ViewModel
{
    public partial class ExportAgentProveConfirmVM : ObservableObject
    {
        /// <summary>
        /// 选择商品编码检查标签页
        /// </summary>
        private void SelectTabColumn()
        {
            // When all three collections are empty, tabColCmcodeIndex keeps its earlier value.
            if (CollectionsKzm_Cmcode.Count > 0)
            {
                tabColCmcodeIndex = 0;
            }
            else if (CollectionsCmdy_Cmcode.Count > 0)
            {
                tabColCmcodeIndex = 1;
            }
            else if (CollectionsSub_Cmcode.Count > 0)
            {
                tabColCmcodeIndex = 2;
            }
        }
    }
}
