/*
 * Switches the screen between the tabs of an imported-material check and starts a check on the
 * active tab. OnShowAll turns a tab's command string into an index, then sets AsEntity to a fresh
 * record of that tab's type and shows or hides each toolbar button, the search area and the first
 * grid column for it. StartVerify later reads AsEntity, so a tab must have been chosen before it
 * does anything. It feeds the record's runtime class name to LoadVerifyItems and then runs the
 * check.
 */
using static ElraDor.WPFWindow.ETRIMP_MessageBoxWPF;
using System;
using System.Windows;
using System.Windows.Controls;
using ElraDor;
using ElraDor.Helper;
using ETRIMP_BusinessLogic;
using System.Collections.Generic;
using Entities.SC.PIMVerificationEntities;

namespace DalraRex.ViewModel
{
    /// <summary>
    /// 进口料件核查实体
    /// </summary>
    public partial class PIMVerificationViewModel : ObservableObject
    {
        /// <summary>
        /// Handles a tab command whose argument is the tab's description text. When the text
        /// matches no tab, the entity and all visibility flags stay as they were.
        /// </summary>
        private void OnShowAll(string cmd)
        {
            // The table is rebuilt on every call and keyed by each EnumItemTab value's
            // description. Because the initializer adds the keys one at a time, two members with
            // the same description would throw here.
            Dictionary<string, int> ItemTabkeys = new Dictionary<string, int>()
            {
                {EnumItemTab.JLCK_INFO_SINGLE.GetDescription(),0},
                {EnumItemTab.JLSB_NOSORT.GetDescription(),1},
                {EnumItemTab.HXSQ.GetDescription(),2},
                {EnumItemTab.HXBGD.GetDescription(),3},
                {EnumItemTab.SZCHX.GetDescription(),4},
                {EnumItemTab.FKTL.GetDescription(),5},
                {EnumItemTab.JLJK_INFO.GetDescription(),6},
                {EnumItemTab.JLTZ_INFO.GetDescription(),7},
            };
            int num;
            // The null check is needed because Dictionary.TryGetValue throws on a null key. For
            // example, the description of HXBGD yields num 3, which selects the szchx_fk branch
            // below.
            if (cmd != null && ItemTabkeys.TryGetValue(cmd, out num))
            {
                switch (num)
                {
                    // Editing layout: add, modify, delete, export, generate, print, adjust and
                    // try-calculate are shown, along with the FK commands and custom collection.
                    // Import, template download, sorting, totals and search are hidden.
                    case 0:
                        AsEntity = new jlsb_info();
                        BtnTradeFKReadVisibility = Visibility.Collapsed;
                        BtnAddVisibility = Visibility.Visible;
                        BtnModifyVisibility = Visibility.Visible;
                        BtnDeleteVisibility = Visibility.Visible;
                        BtnImportVisibility = Visibility.Collapsed;
                        BtnExportVisibility = Visibility.Visible;
                        BtnGenerateVisibility = Visibility.Visible;
                        BtnPrintVisibility = Visibility.Visible;
                        BtnAdjustVisibility = Visibility.Visible;
                        BtnDownloadTemplateVisibility = Visibility.Collapsed;
                        BtnSb_noSortVisibility = Visibility.Collapsed;
                        BtnTryCalculateVisibility = Visibility.Visible;
                        HxsqTablePageVisibility = Visibility.Visible;
                        BtnTotalVisibility = Visibility.Collapsed;
                        SearchVisibility = Visibility.Collapsed;
                        FkCommandVisibility = Visibility.Visible;
                        // This assumes GridColumnsCollection already has at least one column, or
                        // the index throws. Auto width lets the first column size to its content.
                        GridColumnsCollection[0].Width = new DataGridLength(1, DataGridLengthUnitType.Auto);
                        BtnCustomCollectionVisibility = Visibility.Visible;
                        break;
                    // Import layout: add, modify, delete, import, export, template download and
                    // sorting are shown with search. Generate, print, adjust, try-calculate, FK
                    // commands and custom collection are hidden.
                    case 1:
                        AsEntity = new jlck_info();
                        BtnTradeFKReadVisibility = Visibility.Collapsed;
                        BtnAddVisibility = Visibility.Visible;
                        BtnModifyVisibility = Visibility.Visible;
                        BtnDeleteVisibility = Visibility.Visible;
                        BtnImportVisibility = Visibility.Visible;
                        BtnExportVisibility = Visibility.Visible;
                        BtnGenerateVisibility = Visibility.Collapsed;
                        BtnPrintVisibility = Visibility.Collapsed;
                        BtnAdjustVisibility = Visibility.Collapsed;
                        BtnDownloadTemplateVisibility = Visibility.Visible;
                        BtnSb_noSortVisibility = Visibility.Visible;
                        BtnTryCalculateVisibility = Visibility.Collapsed;
                        HxsqTablePageVisibility = Visibility.Visible;
                        BtnTotalVisibility = Visibility.Collapsed;
                        SearchVisibility = Visibility.Visible;
                        FkCommandVisibility = Visibility.Collapsed;
                        GridColumnsCollection[0].Width = new DataGridLength(1, DataGridLengthUnitType.Auto);
                        BtnCustomCollectionVisibility = Visibility.Collapsed;
                        break;
                    // Gets the same button layout as case 1, but the working record is jljk_info.
                    case 2:
                        AsEntity = new jljk_info();
                        BtnTradeFKReadVisibility = Visibility.Collapsed;
                        BtnAddVisibility = Visibility.Visible;
                        BtnModifyVisibility = Visibility.Visible;
                        BtnDeleteVisibility = Visibility.Visible;
                        BtnImportVisibility = Visibility.Visible;
                        BtnExportVisibility = Visibility.Visible;
                        BtnGenerateVisibility = Visibility.Collapsed;
                        BtnPrintVisibility = Visibility.Collapsed;
                        BtnAdjustVisibility = Visibility.Collapsed;
                        BtnDownloadTemplateVisibility = Visibility.Visible;
                        BtnSb_noSortVisibility = Visibility.Visible;
                        BtnTryCalculateVisibility = Visibility.Collapsed;
                        HxsqTablePageVisibility = Visibility.Visible;
                        BtnTotalVisibility = Visibility.Collapsed;
                        SearchVisibility = Visibility.Visible;
                        FkCommandVisibility = Visibility.Collapsed;
                        GridColumnsCollection[0].Width = new DataGridLength(1, DataGridLengthUnitType.Auto);
                        BtnCustomCollectionVisibility = Visibility.Collapsed;
                        break;
                    // Read-only layout: only trade-FK read, export, totals and search are shown,
                    // and the table page is hidden.
                    case 3:
                        AsEntity = new szchx_fk();
                        BtnTradeFKReadVisibility = Visibility.Visible;
                        BtnAddVisibility = Visibility.Collapsed;
                        BtnModifyVisibility = Visibility.Collapsed;
                        BtnDeleteVisibility = Visibility.Collapsed;
                        BtnImportVisibility = Visibility.Collapsed;
                        BtnExportVisibility = Visibility.Visible;
                        BtnGenerateVisibility = Visibility.Collapsed;
                        BtnPrintVisibility = Visibility.Collapsed;
                        BtnAdjustVisibility = Visibility.Collapsed;
                        BtnDownloadTemplateVisibility = Visibility.Collapsed;
                        BtnSb_noSortVisibility = Visibility.Collapsed;
                        BtnTryCalculateVisibility = Visibility.Collapsed;
                        HxsqTablePageVisibility = Visibility.Collapsed;
                        BtnTotalVisibility = Visibility.Visible;
                        SearchVisibility = Visibility.Visible;
                        FkCommandVisibility = Visibility.Collapsed;
                        // A width of 0 pixels hides the first grid column without removing it.
                        // Tabs that later set Auto width bring it back.
                        GridColumnsCollection[0].Width = new DataGridLength(0, DataGridLengthUnitType.Pixel);
                        BtnCustomCollectionVisibility = Visibility.Collapsed;
                        break;
                    // Same as case 3 except that the totals button is hidden and the trade-FK read
                    // button is collapsed, leaving export and search.
                    case 4:
                        AsEntity = new hxbgd_fk();
                        BtnTradeFKReadVisibility = Visibility.Collapsed;
                        BtnAddVisibility = Visibility.Collapsed;
                        BtnModifyVisibility = Visibility.Collapsed;
                        BtnDeleteVisibility = Visibility.Collapsed;
                        BtnImportVisibility = Visibility.Collapsed;
                        BtnExportVisibility = Visibility.Visible;
                        BtnGenerateVisibility = Visibility.Collapsed;
                        BtnPrintVisibility = Visibility.Collapsed;
                        BtnAdjustVisibility = Visibility.Collapsed;
                        BtnDownloadTemplateVisibility = Visibility.Collapsed;
                        BtnSb_noSortVisibility = Visibility.Collapsed;
                        BtnTryCalculateVisibility = Visibility.Collapsed;
                        HxsqTablePageVisibility = Visibility.Collapsed;
                        BtnTotalVisibility = Visibility.Collapsed;
                        SearchVisibility = Visibility.Visible;
                        FkCommandVisibility = Visibility.Collapsed;
                        GridColumnsCollection[0].Width = new DataGridLength(0, DataGridLengthUnitType.Pixel);
                        BtnCustomCollectionVisibility = Visibility.Collapsed;
                        break;
                    // Shows delete, import and search, hides export and every other button, and
                    // keeps the first column at Auto width.
                    case 5:
                        AsEntity = new jltz_info();
                        BtnTradeFKReadVisibility = Visibility.Collapsed;
                        BtnAddVisibility = Visibility.Collapsed;
                        BtnModifyVisibility = Visibility.Collapsed;
                        BtnDeleteVisibility = Visibility.Visible;
                        BtnImportVisibility = Visibility.Visible;
                        BtnExportVisibility = Visibility.Collapsed;
                        BtnGenerateVisibility = Visibility.Collapsed;
                        BtnPrintVisibility = Visibility.Collapsed;
                        BtnAdjustVisibility = Visibility.Collapsed;
                        BtnDownloadTemplateVisibility = Visibility.Collapsed;
                        BtnSb_noSortVisibility = Visibility.Collapsed;
                        BtnTryCalculateVisibility = Visibility.Collapsed;
                        HxsqTablePageVisibility = Visibility.Collapsed;
                        BtnTotalVisibility = Visibility.Collapsed;
                        SearchVisibility = Visibility.Visible;
                        FkCommandVisibility = Visibility.Collapsed;
                        GridColumnsCollection[0].Width = new DataGridLength(1, DataGridLengthUnitType.Auto);
                        BtnCustomCollectionVisibility = Visibility.Collapsed;
                        break;
                    // Cases 6 and 7 only replace AsEntity. Every visibility flag and the first
                    // column width keep whatever the previously shown tab set.
                    case 6:
                        AsEntity = new jlsb_info();
                        break;
                    case 7:
                        AsEntity = new jlck_info();
                        break;
                    default:
                        break;
                }
            }
        }
        /// <summary>
        /// Runs a check for the current tab. The steps go in this order: clear the checkboxes first
        /// so earlier ticks do not carry over, then load the check items for the entity type, then
        /// run them.
        /// </summary>
        private void StartVerify()
        {
            try
            {
                // If no tab command has set AsEntity yet, nothing happens and no message is shown.
                if (this.AsEntity != null)
                {
                    ClearCheckBox();
                    // The key is the class name alone, without its namespace; for example, after
                    // case 0 it is "jlsb_info". Renaming an entity class changes which items load.
                    LoadVerifyItems(AsEntity.GetType().Name);
                    RunVerify();
                }
            }
            catch (Exception ex)
            {
                // Any exception from clearing, loading or running is reported here with the
                // caption 开始验证, so none reaches the caller. Steps that already finished before the
                // failure are not undone.
                ShowException(ex, "开始验证");
            }
        }
    }
}
