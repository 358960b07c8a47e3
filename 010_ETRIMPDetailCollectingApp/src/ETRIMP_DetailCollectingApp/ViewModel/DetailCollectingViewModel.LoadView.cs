/*
 * Switches the detail screen between form types by assigning a fresh record object to AsEntity and
 * setting the visibility and width properties the view binds to. The outer test on the current
 * declaring system type picks the set of form-type keys. The manufacturer branch uses the SC
 * record classes, and the foreign-trade branch mostly uses the WM ones. A few branches also call
 * InitColumns with the same name, always after AsEntity is replaced. IsDeclare, isQueryOnly,
 * IsDetailGhqyExport and SearchItem are read during the switch, so they need their final values
 * before LoadView runs.
 */
using DetailEntities.SC;
using DetailEntities.WM;
using ETRIMP_Common;
using ElraDor;
using ElraDor.Helper;
using ETRIMP_InterfaceClassLibraryLogic;
using System.Data.SqlClient;
using System.Diagnostics.CodeAnalysis;
using System.Security.Cryptography;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;

namespace ETRIMP_DetailCollectingApp.ViewModel
{
    public partial class DetailCollectingViewModel : ObservableObject
    {
        /// <summary>
        /// Rebuilds the detail screen for one form type: picks the record type bound to AsEntity
        /// and sets which toolbar buttons and search options show. A name matching no branch keeps
        /// the previous AsEntity and leaves most visibilities as they were. Only the two system
        /// types tested below change anything beyond SelectItem and the cancel button.
        /// </summary>
        private void LoadView(string name)
        {
            // The old selection belongs to the previous form type's records, so it is dropped
            // before AsEntity is replaced.
            SelectItem = null;
            // The cancel button starts collapsed on every switch. Only the branches that set it
            // Visible show it, so it cannot stay on from an earlier form type.
            BtnCancelSbVisibility = Visibility.Collapsed;
            // In this manufacturer branch, BtnDataMergeVisibility is never set and
            // WuMessageVisibility is set only by JLJG. Both therefore keep whatever the previous
            // switch left.
            if (GlobalSystemParam.CurrentSBVersionType == CommonEnum.DeclareSystemType.报关)
            {
                // Width 0 hides the merge button for every manufacturer form type except HWCKSB,
                // which sets width 35 at the end of its branch.
                BtnDataMergeWidth = PublicClass.BtnWidth(0);
                // The Ghqy export button is collapsed for every manufacturer form type, and no
                // branch below turns it back on.
                BtnGhqyExporteVisibility = Visibility.Collapsed;
                // Import starts visible here. TSHZ, NSB, TSHZ_FB, TSZL and SHYDFK collapse it
                // again, while JLJG leaves it visible by not setting it.
                BtnImportVisibility = Visibility.Visible;
                // Only this manufacturer form type depends on IsDeclare. The deduct button and the
                // cancel button appear together and only while IsDeclare is false.
                if (name == GlobalSystemParam.DelEntryType.HWCKSB.ToString())
                {
                    // Each branch assigns a new, empty record, so no field values carry over from
                    // the previous form type, only the choice of class.
                    this.AsEntity = new DetailEntities.SC.hwcksb_info();
                    BtnSumVisbility = Visibility.Visible;
                    BtnDelVisbility = Visibility.Visible;
                    BtnModifyVisibility = Visibility.Visible;
                    TqbaBtnVisibility = Visibility.Collapsed;
                    DataImportVisibility = Visibility.Visible;
                    // The watermark is built from SearchItem with the Qksm prompt key, and every
                    // branch that shows search uses this same key. SearchItem must therefore be
                    // set before LoadView for the prompt to match it.
                    SearchWatermark = PublicClass.SerachMsg(GlobalSystemParam.SearchUI.Qksm, SearchItem);
                    SearchVis = Visibility.Visible;
                    // IsDeclare is read only at this moment. Changing it later leaves the deduct
                    // and cancel buttons as they are until LoadView runs again.
                    if (IsDeclare)
                    {
                        DebuctVisibility = Visibility.Collapsed;
                        BtnCancelSbVisibility = Visibility.Collapsed;
                    }
                    else
                    {
                        DebuctVisibility = Visibility.Visible;
                        BtnCancelSbVisibility = Visibility.Visible;
                    }
                    BtnNOSortVisibility = Visibility.Visible;
                    BtnImportVisibility = Visibility.Visible;
                    // This overrides the zero width set above, so HWCKSB is the only manufacturer
                    // form type that shows the merge button.
                    BtnDataMergeWidth = PublicClass.BtnWidth(35);
                }
                else if (name == GlobalSystemParam.DelEntryType.CYSM.ToString())
                {
                    // CYSM matches HWCKSB except that deduct and cancel are always hidden and the
                    // merge width stays 0.
                    this.AsEntity = new DetailEntities.SC.cysm_info();
                    BtnSumVisbility = Visibility.Visible;
                    BtnDelVisbility = Visibility.Visible;
                    DataImportVisibility = Visibility.Visible;
                    BtnModifyVisibility = Visibility.Visible;
                    TqbaBtnVisibility = Visibility.Collapsed;
                    SearchWatermark = PublicClass.SerachMsg(GlobalSystemParam.SearchUI.Qksm, SearchItem);
                    SearchVis = Visibility.Visible;
                    DebuctVisibility = Visibility.Collapsed;
                    BtnImportVisibility = Visibility.Visible;
                    BtnNOSortVisibility = Visibility.Visible;
                }
                else if (name == GlobalSystemParam.BaseType.GoodsDetail_Base.ToString())
                {
                    // GoodsDetail_Base is also a key in the foreign-trade branch, where it gets
                    // DetailEntities.WM.cmdy_info. The system type decides which class backs the
                    // same key.
                    this.AsEntity = new DetailEntities.SC.cmdy_info();
                    // The sum button is hidden for this base-data type, unlike the form types
                    // around it.
                    BtnSumVisbility = Visibility.Collapsed;
                    BtnDelVisbility = Visibility.Visible;
                    BtnModifyVisibility = Visibility.Visible;
                    DataImportVisibility = Visibility.Visible;
                    TqbaBtnVisibility = Visibility.Collapsed;
                    SearchWatermark = PublicClass.SerachMsg(GlobalSystemParam.SearchUI.Qksm, SearchItem);
                    SearchVis = Visibility.Visible;
                    DebuctVisibility = Visibility.Collapsed;
                    BtnImportVisibility = Visibility.Visible;
                    BtnNOSortVisibility = Visibility.Visible;
                }
                else if (name == GlobalSystemParam.DelEntryType.CKSB.ToString())
                {
                    // CKSB also appears in the foreign-trade branch with
                    // DetailEntities.WM.cksh_info, while this branch uses the SC class.
                    this.AsEntity = new DetailEntities.SC.cksh_info();
                    BtnSumVisbility = Visibility.Visible;
                    BtnDelVisbility = Visibility.Visible;
                    BtnModifyVisibility = Visibility.Visible;
                    DataImportVisibility = Visibility.Visible;
                    TqbaBtnVisibility = Visibility.Collapsed;
                    SearchWatermark = PublicClass.SerachMsg(GlobalSystemParam.SearchUI.Qksm, SearchItem);
                    SearchVis = Visibility.Visible;
                    DebuctVisibility = Visibility.Collapsed;
                    BtnImportVisibility = Visibility.Visible;
                    BtnNOSortVisibility = Visibility.Visible;
                }
                else if (name == GlobalSystemParam.DelEntryType.BNSH.ToString())
                {
                    // BNSH sets the same controls as CKSB, and only the record class differs.
                    this.AsEntity = new DetailEntities.SC.bnsh_info();
                    BtnSumVisbility = Visibility.Visible;
                    BtnDelVisbility = Visibility.Visible;
                    DataImportVisibility = Visibility.Visible;
                    BtnModifyVisibility = Visibility.Visible;
                    TqbaBtnVisibility = Visibility.Collapsed;
                    SearchWatermark = PublicClass.SerachMsg(GlobalSystemParam.SearchUI.Qksm, SearchItem);
                    SearchVis = Visibility.Visible;
                    DebuctVisibility = Visibility.Collapsed;
                    BtnImportVisibility = Visibility.Visible;
                    BtnNOSortVisibility = Visibility.Visible;
                }
                else if (name == GlobalSystemParam.DelEntryType.TSHZ.ToString())
                {
                    // TSHZ is summary-only: every edit, import, search and sort control is hidden.
                    this.AsEntity = new DetailEntities.SC.tshz_info();
                    // InitColumns runs after AsEntity is replaced, so it sees the new record type.
                    // In this branch, only TSHZ and NSB call it.
                    InitColumns(name);
                    // BtnSumVisbility is not set for TSHZ, so the sum button keeps its state from
                    // the previous form type.
                    BtnDelVisbility = Visibility.Collapsed;
                    DataImportVisibility = Visibility.Collapsed;
                    BtnModifyVisibility = Visibility.Collapsed;
                    TqbaBtnVisibility = Visibility.Collapsed;
                    // An empty watermark goes with SearchVis collapsed, so no leftover prompt from
                    // another form type shows while search is hidden.
                    SearchWatermark = "";
                    SearchVis = Visibility.Collapsed;
                    DebuctVisibility = Visibility.Collapsed;
                    BtnNOSortVisibility = Visibility.Collapsed;
                    BtnImportVisibility = Visibility.Collapsed;
                }
                else if (name == GlobalSystemParam.DelEntryType.NSB.ToString())
                {
                    // NSB matches TSHZ except that data import stays visible, and it likewise
                    // leaves the sum button untouched.
                    this.AsEntity = new DetailEntities.SC.nsb_info();
                    InitColumns(name);
                    BtnDelVisbility = Visibility.Collapsed;
                    DataImportVisibility = Visibility.Visible;
                    BtnModifyVisibility = Visibility.Collapsed;
                    TqbaBtnVisibility = Visibility.Collapsed;
                    SearchWatermark = "";
                    SearchVis = Visibility.Collapsed;
                    DebuctVisibility = Visibility.Collapsed;
                    BtnNOSortVisibility = Visibility.Collapsed;
                    BtnImportVisibility = Visibility.Collapsed;
                }
                else if (name == GlobalSystemParam.BaseType.TSHZ_FB.ToString())
                {
                    // TSHZ_FB is matched from BaseType rather than DelEntryType. It does not call
                    // InitColumns and hides every button, including sum.
                    this.AsEntity = new DetailEntities.SC.tshz_fb();
                    BtnSumVisbility = Visibility.Collapsed;
                    BtnDelVisbility = Visibility.Collapsed;
                    DataImportVisibility = Visibility.Collapsed;
                    BtnModifyVisibility = Visibility.Collapsed;
                    TqbaBtnVisibility = Visibility.Collapsed;
                    SearchWatermark = "";
                    SearchVis = Visibility.Collapsed;
                    DebuctVisibility = Visibility.Collapsed;
                    BtnNOSortVisibility = Visibility.Collapsed;
                    BtnImportVisibility = Visibility.Collapsed;
                }
                else if (name == GlobalSystemParam.DelEntryType.TSZL.ToString())
                {
                    // TSZL hides the same set of controls as TSHZ_FB.
                    this.AsEntity = new DetailEntities.SC.tszl_sb();
                    BtnSumVisbility = Visibility.Collapsed;
                    BtnDelVisbility = Visibility.Collapsed;
                    DataImportVisibility = Visibility.Collapsed;
                    BtnModifyVisibility = Visibility.Collapsed;
                    TqbaBtnVisibility = Visibility.Collapsed;
                    SearchWatermark = "";
                    SearchVis = Visibility.Collapsed;
                    DebuctVisibility = Visibility.Collapsed;
                    BtnImportVisibility = Visibility.Collapsed;
                    BtnNOSortVisibility = Visibility.Collapsed;
                }
                else if (name == GlobalSystemParam.DelEntryType.HWCKBA.ToString())
                {
                    // HWCKBA is the only manufacturer type that shows the Tqba button. It hides
                    // data import while the import button stays shown.
                    this.AsEntity = new DetailEntities.SC.hwck_ba();
                    BtnSumVisbility = Visibility.Collapsed;
                    DataImportVisibility = Visibility.Collapsed;
                    BtnDelVisbility = Visibility.Visible;
                    BtnModifyVisibility = Visibility.Visible;
                    TqbaBtnVisibility = Visibility.Visible;
                    SearchWatermark = PublicClass.SerachMsg(GlobalSystemParam.SearchUI.Qksm, SearchItem);
                    SearchVis = Visibility.Visible;
                    DebuctVisibility = Visibility.Collapsed;
                    BtnImportVisibility = Visibility.Visible;
                    BtnNOSortVisibility = Visibility.Visible;
                }
                else if (name == GlobalSystemParam.DelEntryType.JLJG.ToString())
                {
                    // JLJG never sets BtnImportVisibility, so import stays visible from the branch
                    // start. It is also the only manufacturer type that collapses
                    // WuMessageVisibility.
                    this.AsEntity = new DetailEntities.SC.jljg_info();
                    BtnSumVisbility = Visibility.Visible;
                    BtnDelVisbility = Visibility.Visible;
                    BtnModifyVisibility = Visibility.Visible;
                    TqbaBtnVisibility = Visibility.Collapsed;
                    SearchWatermark = PublicClass.SerachMsg(GlobalSystemParam.SearchUI.Qksm, SearchItem);
                    SearchVis = Visibility.Visible;
                    DebuctVisibility = Visibility.Collapsed;
                    DataImportVisibility = Visibility.Visible;
                    BtnNOSortVisibility = Visibility.Visible;
                    WuMessageVisibility = Visibility.Collapsed;
                }
                else if (name == GlobalSystemParam.DelEntryType.SHYDFK.ToString())
                {
                    // SHYDFK keeps only the delete button, and search is hidden with an empty
                    // watermark.
                    this.AsEntity = new DetailEntities.SC.shyd_fk();
                    BtnSumVisbility = Visibility.Collapsed;
                    BtnDelVisbility = Visibility.Visible;
                    DataImportVisibility = Visibility.Collapsed;
                    BtnModifyVisibility = Visibility.Collapsed;
                    TqbaBtnVisibility = Visibility.Collapsed;
                    SearchWatermark = "";
                    SearchVis = Visibility.Collapsed;
                    DebuctVisibility = Visibility.Collapsed;
                    BtnImportVisibility = Visibility.Collapsed;
                    BtnNOSortVisibility = Visibility.Collapsed;
                }
            }
            else if (GlobalSystemParam.CurrentSBVersionType == CommonEnum.DeclareSystemType.普通报关)
            {
                // Foreign-trade screens start with the merge button both collapsed and at zero
                // width. Only the two declaration branches below turn it back on, with width 35.
                BtnDataMergeVisibility = Visibility.Collapsed;
                // Import starts visible here too. Only TSHZ_Base and SHYD_FK collapse it, and no
                // later branch in this part sets it again.
                BtnImportVisibility = Visibility.Visible;
                BtnDataMergeWidth = PublicClass.BtnWidth(0);
                // The Ghqy export button starts collapsed for each switch. It becomes visible only
                // on the two declaration screens, only when editing is allowed, and only when
                // IsDetailGhqyExport is set.
                BtnGhqyExporteVisibility = Visibility.Collapsed;
                // These first two keys come from BusinessEntryType.State, while the rest come from
                // GlobalSystemParam enums. Form types are matched by the string form of each enum
                // member, so renaming a member changes the key it matches.
                if (name == BusinessEntryType.State.出口报关单明细单证.ToString())
                {
                    // The two declaration types are the only foreign-trade screens that show the
                    // merge button and WuMessage. Every other branch here collapses WuMessage.
                    this.AsEntity = new DetailEntities.WM.ExportDetailDeclarationEntity();
                    BtnSumVisbility = Visibility.Visible;
                    BtnDelVisbility = Visibility.Visible;
                    BtnModifyVisibility = Visibility.Visible;
                    TqbaBtnVisibility = Visibility.Collapsed;
                    SearchWatermark = PublicClass.SerachMsg(GlobalSystemParam.SearchUI.Qksm, SearchItem);
                    SearchVis = Visibility.Visible;
                    DataImportVisibility = Visibility.Visible;
                    DebuctVisibility = Visibility.Collapsed;
                    BtnDataMergeVisibility = Visibility.Visible;
                    BtnDataMergeWidth = PublicClass.BtnWidth(35);
                    BtnNOSortVisibility = Visibility.Visible;
                    WuMessageVisibility = Visibility.Visible;
                    // In query-only mode, the cancel and Ghqy export buttons stay collapsed, as
                    // set at the top of the method and at the start of this branch.
                    if (!isQueryOnly)
                    {
                        // IsDetailGhqyExport matters only when editing is allowed. With
                        // isQueryOnly true, it is never read.
                        if (IsDetailGhqyExport)
                        {
                            BtnGhqyExporteVisibility = Visibility.Visible;
                        }
                        // Cancel shows whenever editing is allowed, whether or not the Ghqy export
                        // flag is set.
                        BtnCancelSbVisibility = Visibility.Visible;
                    }
                }
                else if (name == BusinessEntryType.State.PURCHASE_DETAIL_DECLARATION.ToString())
                {
                    // The purchase branch sets the same values as the export branch and differs
                    // only in the record class. Keeping the two alike means editing both places.
                    this.AsEntity = new DetailEntities.WM.PurchaseDetailDeclarationEntity();
                    BtnSumVisbility = Visibility.Visible;
                    BtnDelVisbility = Visibility.Visible;
                    BtnModifyVisibility = Visibility.Visible;
                    TqbaBtnVisibility = Visibility.Collapsed;
                    SearchWatermark = PublicClass.SerachMsg(GlobalSystemParam.SearchUI.Qksm, SearchItem);
                    SearchVis = Visibility.Visible;
                    DebuctVisibility = Visibility.Collapsed;
                    DataImportVisibility = Visibility.Visible;
                    BtnDataMergeVisibility = Visibility.Visible;
                    BtnDataMergeWidth = PublicClass.BtnWidth(35);
                    BtnNOSortVisibility = Visibility.Visible;
                    WuMessageVisibility = Visibility.Visible;
                    if (!isQueryOnly)
                    {
                        if (IsDetailGhqyExport)
                        {
                            BtnGhqyExporteVisibility = Visibility.Visible;
                        }
                        BtnCancelSbVisibility = Visibility.Visible;
                    }
                }
                else if (name == GlobalSystemParam.BaseType.GoodsDetail_Base.ToString())
                {
                    // Uses the WM cmdy_info class for the same GoodsDetail_Base key that the
                    // manufacturer branch maps to the SC class.
                    this.AsEntity = new DetailEntities.WM.cmdy_info();
                    BtnSumVisbility = Visibility.Collapsed;
                    BtnDelVisbility = Visibility.Visible;
                    BtnModifyVisibility = Visibility.Visible;
                    TqbaBtnVisibility = Visibility.Collapsed;
                    SearchWatermark = PublicClass.SerachMsg(GlobalSystemParam.SearchUI.Qksm, SearchItem);
                    SearchVis = Visibility.Visible;
                    DebuctVisibility = Visibility.Collapsed;
                    DataImportVisibility = Visibility.Visible;
                    BtnNOSortVisibility = Visibility.Visible;
                    WuMessageVisibility = Visibility.Collapsed;
                }
                else if (name == GlobalSystemParam.DelEntryType.QKSM.ToString())
                {
                    // QKSM is handled only in this foreign-trade branch. Under the manufacturer
                    // system type the name matches nothing, and the previous screen setup stays.
                    this.AsEntity = new DetailEntities.WM.qksm_info();
                    BtnSumVisbility = Visibility.Collapsed;
                    BtnDelVisbility = Visibility.Visible;
                    BtnModifyVisibility = Visibility.Visible;
                    TqbaBtnVisibility = Visibility.Collapsed;
                    SearchWatermark = PublicClass.SerachMsg(GlobalSystemParam.SearchUI.Qksm, SearchItem);
                    SearchVis = Visibility.Visible;
                    DebuctVisibility = Visibility.Collapsed;
                    DataImportVisibility = Visibility.Visible;
                    BtnNOSortVisibility = Visibility.Visible;
                    WuMessageVisibility = Visibility.Collapsed;
                }
                else if (name == GlobalSystemParam.DelEntryType.CKSB.ToString())
                {
                    // This CKSB sets the same buttons as the manufacturer CKSB, except that it
                    // also collapses WuMessageVisibility and leaves import as set at the branch
                    // start.
                    this.AsEntity = new DetailEntities.WM.cksh_info();
                    BtnSumVisbility = Visibility.Visible;
                    BtnDelVisbility = Visibility.Visible;
                    BtnModifyVisibility = Visibility.Visible;
                    TqbaBtnVisibility = Visibility.Collapsed;
                    SearchWatermark = PublicClass.SerachMsg(GlobalSystemParam.SearchUI.Qksm, SearchItem);
                    SearchVis = Visibility.Visible;
                    DebuctVisibility = Visibility.Collapsed;
                    DataImportVisibility = Visibility.Visible;
                    BtnNOSortVisibility = Visibility.Visible;
                    WuMessageVisibility = Visibility.Collapsed;
                }
                else if (name == GlobalSystemParam.DelEntryType.BNSH.ToString())
                {
                    // BNSH sets the same controls as CKSB here.
                    this.AsEntity = new DetailEntities.WM.bnsh_info();
                    BtnSumVisbility = Visibility.Visible;
                    BtnDelVisbility = Visibility.Visible;
                    BtnModifyVisibility = Visibility.Visible;
                    TqbaBtnVisibility = Visibility.Collapsed;
                    SearchWatermark = PublicClass.SerachMsg(GlobalSystemParam.SearchUI.Qksm, SearchItem);
                    SearchVis = Visibility.Visible;
                    DebuctVisibility = Visibility.Collapsed;
                    DataImportVisibility = Visibility.Visible;
                    BtnNOSortVisibility = Visibility.Visible;
                    WuMessageVisibility = Visibility.Collapsed;
                }
                else if (name == GlobalSystemParam.DelEntryType.CJSB.ToString())
                {
                    // CJSB hides the sum button and otherwise sets the same controls as QKSM.
                    this.AsEntity = new DetailEntities.WM.cjsb_info();
                    BtnSumVisbility = Visibility.Collapsed;
                    BtnDelVisbility = Visibility.Visible;
                    BtnModifyVisibility = Visibility.Visible;
                    TqbaBtnVisibility = Visibility.Collapsed;
                    SearchWatermark = PublicClass.SerachMsg(GlobalSystemParam.SearchUI.Qksm, SearchItem);
                    SearchVis = Visibility.Visible;
                    DebuctVisibility = Visibility.Collapsed;
                    DataImportVisibility = Visibility.Visible;
                    BtnNOSortVisibility = Visibility.Visible;
                    WuMessageVisibility = Visibility.Collapsed;
                }
                else if (name == GlobalSystemParam.BaseType.TSHZ_Base.ToString())
                {
                    // TSHZ_Base is the only foreign-trade type that calls InitColumns. Like TSHZ,
                    // it leaves the sum button as it was.
                    this.AsEntity = new DetailEntities.WM.tshzb_info();
                    InitColumns(name);
                    BtnDelVisbility = Visibility.Collapsed;
                    BtnModifyVisibility = Visibility.Collapsed;
                    TqbaBtnVisibility = Visibility.Collapsed;
                    SearchWatermark = "";
                    SearchVis = Visibility.Collapsed;
                    DebuctVisibility = Visibility.Collapsed;
                    DataImportVisibility = Visibility.Collapsed;
                    BtnNOSortVisibility = Visibility.Collapsed;
                    BtnImportVisibility = Visibility.Collapsed;
                    WuMessageVisibility = Visibility.Collapsed;
                }
                else if (name == GlobalSystemParam.DelEntryType.CKBA.ToString())
                {
                    // CKBA is the only foreign-trade type with the Tqba button visible, and it
                    // hides data import.
                    this.AsEntity = new DetailEntities.WM.ckba_info();
                    BtnSumVisbility = Visibility.Collapsed;
                    BtnDelVisbility = Visibility.Visible;
                    BtnModifyVisibility = Visibility.Visible;
                    TqbaBtnVisibility = Visibility.Visible;
                    SearchWatermark = PublicClass.SerachMsg(GlobalSystemParam.SearchUI.Qksm, SearchItem);
                    SearchVis = Visibility.Visible;
                    DebuctVisibility = Visibility.Collapsed;
                    DataImportVisibility = Visibility.Collapsed;
                    BtnNOSortVisibility = Visibility.Visible;
                    WuMessageVisibility = Visibility.Collapsed;
                }
                else if (name == GlobalSystemParam.DelEntryType.HDQK.ToString())
                {
                    // HDQK hides search but does not set SearchWatermark, so the prompt text from
                    // the previous form type stays in that property while hidden. Import stays
                    // visible from the branch start.
                    this.AsEntity = new DetailEntities.WM.hdqk_info();
                    BtnSumVisbility = Visibility.Collapsed;
                    BtnDelVisbility = Visibility.Visible;
                    BtnModifyVisibility = Visibility.Visible;
                    TqbaBtnVisibility = Visibility.Collapsed;
                    SearchVis = Visibility.Collapsed;
                    DebuctVisibility = Visibility.Collapsed;
                    DataImportVisibility = Visibility.Visible;
                    BtnNOSortVisibility = Visibility.Visible;
                    WuMessageVisibility = Visibility.Collapsed;
                }
                else if (name == GlobalSystemParam.DelEntryType.SHYD_FK.ToString())
                {
                    // SHYD_FK uses the SC shyd_fk class even in this foreign-trade branch. It is
                    // the same class the manufacturer branch assigns for its SHYDFK key.
                    this.AsEntity = new DetailEntities.SC.shyd_fk();
                    BtnSumVisbility = Visibility.Collapsed;
                    BtnDelVisbility = Visibility.Visible;
                    DataImportVisibility = Visibility.Collapsed;
                    BtnModifyVisibility = Visibility.Collapsed;
                    TqbaBtnVisibility = Visibility.Collapsed;
                    SearchWatermark = "";
                    SearchVis = Visibility.Collapsed;
                    DebuctVisibility = Visibility.Collapsed;
                    BtnImportVisibility = Visibility.Collapsed;
                    BtnNOSortVisibility = Visibility.Collapsed;
                    WuMessageVisibility = Visibility.Collapsed;
                }
            }
        }
    }
}
