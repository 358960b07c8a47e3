/*
 * Shows one export declaration record as a read-only form. The constructor first builds the
 * designer layout, then copies one field of the passed data object into each text box of a
 * two-column grid. Every box except the date box gets the same fixed literal prefix joined to the
 * field's ToString() result. The date box is left empty when its value is DateTime.MinValue.
 */
using System;
using System.Windows.Forms;

namespace ETRIMP_ControlLibrary.UserControls.CustomsDeclarationForExport
{
    /// <summary>
	/// 进出口案件控制模块-申报报关单打印报表
	/// </summary>
    public partial class BELMETRA_CustomsDeclarationOnCargoForExportReport : UserControl
    {
        /// <summary>
        /// 进出口案件控制模块-申报报关单打印报表构造函数
        /// </summary>
        /// <param name="ed">申报报关单数据实体</param>
        public BELMETRA_CustomsDeclarationOnCargoForExportReport(ExportDeclarationOnCargoData ed)
        {
            // Must run first: it creates the text boxes assigned below, which are null until then.
            // A null ed throws NullReferenceException at the first field access, before any box is
            // filled.
            InitializeComponent();
            // Each assignment joins the same literal prefix with one field's ToString(). If a
            // field holds a null reference, this throws instead of showing empty text.
            txtduizaoling.Text = string.Concat("07001020053鲜活干杂水果出口申报单corSystemSplit", ed.bgd_no.ToString());
            txtpifuman.Text = string.Concat("07001020053鲜活干杂水果出口申报单corSystemSplit", ed.ty_no.ToString());
            txtxieqiuman.Text = string.Concat("07001020053鲜活干杂水果出口申报单corSystemSplit", ed.kaname.ToString());
            txtlingruzuo.Text = string.Concat("07001020053鲜活干杂水果出口申报单corSystemSplit", ed.ht_no.ToString());
            // DateTime.MinValue is treated as unset, so the box gets an empty string with no
            // prefix. Any other date prints through DateTime.ToString() in the current culture,
            // after the prefix.
            txtsuankongze.Text = ed.lj_date == DateTime.MinValue ? "" : string.Concat("07001020053鲜活干杂水果出口申报单corSystemSplit", ed.lj_date.ToString());
            txtdiyiguishilv.Text = string.Concat("07001020053鲜活干杂水果出口申报单corSystemSplit", ed.jh_name.ToString());
            txttianerguishilv.Text = string.Concat("07001020053鲜活干杂水果出口申报单corSystemSplit", ed.zmxz.ToString());
            txtqudiyiguishilv.Text = string.Concat("07001020053鲜活干杂水果出口申报单corSystemSplit", ed.mdd.ToString());
            txtqutianerguishilv.Text = string.Concat("07001020053鲜活干杂水果出口申报单corSystemSplit", ed.yb_price.ToString());
            txtshuijinhao.Text = string.Concat("07001020053鲜活干杂水果出口申报单corSystemSplit", ed.cmname.ToString());
            txtbaoguancundianhao.Text = string.Concat("07001020053鲜活干杂水果出口申报单corSystemSplit", ed.fd_unitname.ToString());
            txtguandanhaoma.Text = string.Concat("07001020053鲜活干杂水果出口申报单corSystemSplit", ed.fd2_unitname.ToString());
            txtjinguankouanbianhao.Text = string.Concat("07001020053鲜活干杂水果出口申报单corSystemSplit", ed.cj_unit.ToString());
            txtkasshi.Text = string.Concat("07001020053鲜活干杂水果出口申报单corSystemSplit", ed.cj_type.ToString());
            // The right-hand column starts here: these boxes sit at x=541, beside the left column
            // at x=137, row for row.
            txtspxh.Text = string.Concat("07001020053鲜活干杂水果出口申报单corSystemSplit", ed.spxh.ToString());
            txtguizhongnashuimingcheng.Text = string.Concat("07001020053鲜活干杂水果出口申报单corSystemSplit", ed.kacode.ToString());
            txtjingyingdanwei.Text = string.Concat("07001020053鲜活干杂水果出口申报单corSystemSplit", ed.hgdjc_no.ToString());
            txtyunjidai.Text = string.Concat("07001020053鲜活干杂水果出口申报单corSystemSplit", ed.hxd_no.ToString());
            txtjinkoukoujidai.Text = string.Concat("07001020053鲜活干杂水果出口申报单corSystemSplit", ed.jnhyd.ToString());
            txtmude.Text = string.Concat("07001020053鲜活干杂水果出口申报单corSystemSplit", ed.xkz_no.ToString());
            txtbaoguanyaoqiu.Text = string.Concat("07001020053鲜活干杂水果出口申报单corSystemSplit", ed.ydgname.ToString());
            txtyijinhao.Text = string.Concat("07001020053鲜活干杂水果出口申报单corSystemSplit", ed.zm_type.ToString());
            txtdizhi.Text = string.Concat("07001020053鲜活干杂水果出口申报单corSystemSplit", ed.cmcode.ToString());
            txtfenhao.Text = string.Concat("07001020053鲜活干杂水果出口申报单corSystemSplit", ed.hgcmname.ToString());
            txtjiaoyifangshi.Text = string.Concat("07001020053鲜活干杂水果出口申报单corSystemSplit", ed.fd_qnt.ToString());
            txtguanzhi.Text = string.Concat("07001020053鲜活干杂水果出口申报单corSystemSplit", ed.fd2_qnt.ToString());
            txtbaoguanxinxi.Text = string.Concat("07001020053鲜活干杂水果出口申报单corSystemSplit", ed.cj_qnt.ToString());
            txtbeizhu.Text = string.Concat("07001020053鲜活干杂水果出口申报单corSystemSplit", ed.yb_bz.ToString());
        }
    }
}
