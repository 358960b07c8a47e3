/*
 * Sets up the VAT invoice view model for the current CurrentStatus: it picks which toolbar buttons
 * to show, then fills the buyer display strings (AddressPhone, KhhAndNumber) and the seller ones
 * (XfAddressPhone, XfKhhAndNumber) from EntbaseInfo, ghs and the gou_gxht or gxht contract rows.
 * In the View, ViewZzsfp and ViewKp_tzd modes it also loads the saved invoice, its summary and its
 * detail lines into DataEntity, KphzdInfo and DeclarationsCollection, then totals those lines.
 * CurrentStatus, MenuTag, Gxht_no and, for the view modes, KphzdInfo are only read here, so the
 * caller must set them before calling Initial. Every value placed into SQL text first goes through
 * EscapeSqlValue.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;
using ElraDor.WPFWindow;
using Entities;
using DradaZo;
using LogHelper = ElraDor.LogTools.LogHelper;
using Microsoft.Win32;
using Entities.PlatFormEntities;
using Entities.WM.RiskControlEntities;
using System.Collections;
using System.Windows;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Windows.Interop;

namespace ETRIMP_IntegrationPlatWPF.RiskControl.ViewModel.Common
{
    /// <summary>
    /// AddedValueTaxInvoiceView.xaml 增值税发票开具视图逻辑
    /// </summary>
    public partial class AddedValueTaxInvoiceVM : AddUpdBaseVM
    {
        /// <summary>
        /// 初始化方法
        /// </summary>
        public void Initial()
        {
            // The whole setup shares one try block, so an exception at any step skips every later
            // step. Whatever fields were already assigned keep their values.
            try
            {
                //界面视图
                if (CurrentStatus == CurrentStatus.Hztx || CurrentStatus == CurrentStatus.Add)
                {
                    // Hztx and Add share one editing layout: save, continue-add and close each get
                    // the true flag.
                    this._simpleDataInit.SetButtonTag(ButtonTag.SaveTag, true);
                    this._simpleDataInit.SetButtonTag(ButtonTag.CominueAddTag, true);
                    this._simpleDataInit.SetButtonTag(ButtonTag.CloseTag, true);
                    // _filedsInfo is reloaded only in Hztx, Add and ViewKp_tzd. Other modes leave
                    // whatever it held before.
                    this._filedsInfo = this._bizLogic.LoadEntitiesDictionary(this.QueryTableName, WhErConstant.Key_ZzsfnGXProperty);
                }
                else if (CurrentStatus == CurrentStatus.ViewKp_tzd)
                {
                    this._simpleDataInit.SetButtonTag(ButtonTag.CloseTag, true);
                    this._simpleDataInit.SetButtonTag(ButtonTag.ExportTag, true);
                    this._simpleDataInit.LoadRecordButtonVisibleTag(true);
                    this._filedsInfo = this._bizLogic.LoadEntitiesDictionary(this.QueryTableName, WhErConstant.Key_ZzsfnGXProperty);
                }
                else
                {
                    // Every other status, including View and ViewZzsfp, gets only the close flag
                    // and the record-button flag.
                    this._simpleDataInit.SetButtonTag(ButtonTag.CloseTag, true);
                    this._simpleDataInit.LoadRecordButtonVisibleTag(true);
                }
                // ErrorEntity is replaced with a fresh instance on every call, so earlier
                // validation state does not carry over.
                ErrorEntity = new Model.AddedValueTaxInvoiceEntity();
                // EntbaseInfo is read once, whatever the mode, and several branches below reuse
                // it. Only its first row is ever used.
                IList<EnterpriceRDXXEntity> rdxx = this._bizLogic.QueryData<EnterpriceRDXXEntity>("select * from EntbaseInfo");
                //录入界面增加状态下：写入：供货商最新的名称、地址、电话、账号等信息
                if (CurrentStatus == CurrentStatus.Hztx || CurrentStatus == CurrentStatus.Add)
                {
                    // Hztx and Add are handled in two passes, the first filling the buyer strings
                    // and the second the seller strings. With MenuTag "RkShenBao" the buyer comes
                    // from ghs and gou_gxht and the seller from EntbaseInfo. Any other MenuTag
                    // swaps the roles: the buyer comes from EntbaseInfo and the seller from ghs
                    // and gxht.
                    if (this.MenuTag == "RkShenBao")
                    {
                        // Gxht_no is escaped and wrapped in single quotes. For example, A'1
                        // becomes where gxht_no = 'A''1'.
                        IList<ghs> ghsData = this._bizLogic.QueryData<ghs>("select * from ghs where gxht_no = '" + EscapeSqlValue(this.Gxht_no) + "'");
                        IList<gou_gxht> gxhtList = this._bizLogic.QueryData<gou_gxht>(@"select * from gou_gxht where gxht_no = '" + EscapeSqlValue(this.Gxht_no) + "'");
                        if (ghsData != null && ghsData.Count() > 0)
                        {
                            this.ghsData = ghsData[0];
                            // The telephone is preferred over the fax. For address X, a blank tel
                            // and fax 123, the result is X电话123. If both are blank, AddressPhone
                            // is not assigned and keeps its previous value.
                            if (!string.IsNullOrWhiteSpace(this.ghsData.ghs_tel))
                            {
                                this.AddressPhone = this.ghsData.ghs_addr + "电话" + this.ghsData.ghs_tel;
                            }
                            else if (!string.IsNullOrWhiteSpace(this.ghsData.ghs_fax))
                            {
                                this.AddressPhone = this.ghsData.ghs_addr + "电话" + this.ghsData.ghs_fax;
                            }
                            if (gxhtList != null && gxhtList.Count() > 0)
                            {
                                // Bank and account are joined by the 账号 literal, using the buyer
                                // columns of the first gou_gxht row. If that contract is missing,
                                // KhhAndNumber stays unchanged.
                                this.KhhAndNumber = gxhtList[0].buyer_khh + "账号" + gxhtList[0].buyer_zh;
                            }
                            // gf_addr_phone is set only inside the ghs-found branch. If no ghs row
                            // matches Gxht_no, DataEntity keeps the value it had.
                            DataEntity.gf_addr_phone = WpfHelper.GetProName();

                        }
                    }
                    else if (rdxx != null && rdxx.Count() > 0)//卖方            购买方开具增值税发票
                    {
                        // Here EntbaseInfo supplies the buyer side: the address and tel, and the
                        // bank name and account, each pair joined with its literal.
                        this.rdxx = rdxx[0];
                        this.AddressPhone = this.rdxx.address + "电话" + this.rdxx.tel;
                        this.KhhAndNumber = this.rdxx.bkname + "账号" + this.rdxx.acc_no;
                        DataEntity.gf_addr_phone = WpfHelper.GetProName();

                    }
                }
                //录入界面增加修改状态下：显示：供货商之前的名称、地址、电话、账号等信息
                if (CurrentStatus == CurrentStatus.Hztx || CurrentStatus == CurrentStatus.Add)
                {
                    //销方 购买方
                    if (this.MenuTag == "RkShenBao")
                    {
                        // In RkShenBao mode the seller is EntbaseInfo, which mirrors the buyer
                        // source used in the first pass.
                        if (rdxx != null && rdxx.Count() > 0)
                        {
                            this.rdxx = rdxx[0];
                            this.XfAddressPhone = this.rdxx.address + "电话" + this.rdxx.tel;
                            this.XfKhhAndNumber = this.rdxx.bkname + "账号" + this.rdxx.acc_no;
                        }
                    }
                    else
                    {
                        // Outside RkShenBao the seller comes from ghs. Its bank data comes from
                        // the seller columns of gxht, not gou_gxht.
                        IList<ghs> ghsData = this._bizLogic.QueryData<ghs>("select * from ghs where gxht_no = '" + EscapeSqlValue(this.Gxht_no) + "'");
                        IList<gxht> gxhtList = this._bizLogic.QueryData<gxht>(@"select * from gxht where gxht_no = '" + EscapeSqlValue(this.Gxht_no) + "'");
                        if (ghsData != null && ghsData.Count() > 0)
                        {
                            this.ghsData = ghsData[0];
                            if (!string.IsNullOrWhiteSpace(this.ghsData.ghs_tel))
                            {
                                this.XfAddressPhone = this.ghsData.ghs_addr + "电话" + this.ghsData.ghs_tel;
                            }
                            else if (!string.IsNullOrWhiteSpace(this.ghsData.ghs_fax))
                            {
                                this.XfAddressPhone = this.ghsData.ghs_addr + "电话" + this.ghsData.ghs_fax;
                            }
                            if (gxhtList != null && gxhtList.Count() > 0)
                            {
                                this.XfKhhAndNumber = gxhtList[0].seler_khh + "账号" + gxhtList[0].seler_zh;
                            }
                        }
                    }
                }
                else if (CurrentStatus == CurrentStatus.View)
                {
                    // View mode copies the buyer strings exactly as stored on the already-loaded
                    // KphzdInfo instead of rebuilding them. KphzdInfo must therefore be non-null
                    // before Initial runs in this mode.
                    this.AddressPhone = this.KphzdInfo.buyer_addr_phone;//购买单位地址电话
                    this.KhhAndNumber = this.KphzdInfo.buyer_khh_account;//购买单位开户行及账号
                    IList<ghs> ghsData = this._bizLogic.QueryData<ghs>("select * from ghs where gxht_no = '" + EscapeSqlValue(this.KphzdInfo.gxht_no) + "'");
                    if (ghsData != null && ghsData.Count() > 0)
                    {
                        this.ghsData = ghsData[0];
                        if (!string.IsNullOrWhiteSpace(this.ghsData.ghs_tel))
                        {
                            this.XfAddressPhone = this.ghsData.ghs_addr + "电话" + this.ghsData.ghs_tel;
                        }
                        else if (!string.IsNullOrWhiteSpace(this.ghsData.ghs_fax))
                        {
                            this.XfAddressPhone = this.ghsData.ghs_addr + "电话" + this.ghsData.ghs_fax;
                        }
                        // In the view modes the seller bank and account come from the ghs row
                        // itself rather than from a contract table.
                        this.XfKhhAndNumber = ghsData[0].seler_khh + "账号" + ghsData[0].seler_zh;
                    }
                    // The invoice is matched on the summary's customer org code plus kp_no. When
                    // nothing matches, DataEntity is left as it was.
                    IList<zzsfp> fp_query = this._bizLogic.QueryData<zzsfp>("select * from zzsfp where org_combin_code = '" + EscapeSqlValue(this.KphzdInfo.cust_org_combin_code) + "'" + " and kp_no = '" + EscapeSqlValue(this.KphzdInfo.kp_no) + "';");
                    if (fp_query != null && fp_query.Count() > 0)
                    {
                        this.DataEntity = fp_query[0];
                    }
                    // Lines are ordered by xh and appended to DeclarationsCollection. Nothing here
                    // clears the collection first, so it keeps any lines it already held.
                    IList<kp_tzd_glxx> fp_tzd_query = this._bizLogic.QueryData<kp_tzd_glxx>("select * from kp_tzd_glxx where org_combin_key = '" + EscapeSqlValue(this.KphzdInfo.org_combin_key) + "'" + " order by xh");
                    if (fp_tzd_query != null)
                    {
                        foreach (kp_tzd_glxx tzd in fp_tzd_query)
                        {
                            DeclarationsCollection.Add(tzd);
                        }
                    }
                    if (DeclarationsCollection != null && DeclarationsCollection.Count() > 0)
                    {
                        // Sum_amt_je totals tzd_zje and jshjXx totals tzd_je. For example, tzd_je
                        // values of 100.5 and 20 give jshjXx 120.5, which is passed to CmycurD as
                        // a double to produce jshjDx. A line with a null amount makes .Value
                        // throw, which the catch below logs.
                        Sum_amt_je = DeclarationsCollection.Sum(i => i.tzd_zje.Value);
                        jshjXx = DeclarationsCollection.Sum(i => i.tzd_je.Value);
                        jshjDx = ETRIMP_IntegrationPlatWPF.RiskControl.Model.RmbChangeClass.CmycurD(Convert.ToDouble(jshjXx));
                    }
                }
                else if (CurrentStatus == CurrentStatus.ViewZzsfp)
                {
                    // ViewZzsfp starts from the invoice rather than from the summary. It selects a
                    // fixed column list and looks the invoice up with KphzdInfo's customer org
                    // code and kp_no.
                    IList<zzsfp> fp_query = this._bizLogic.QueryData<zzsfp>("select zzsfp.org_combin_code,zzsfp.cust_org_combin_code,zzsfp.kp_no,zzsfp.jylsh,zzsfp.kp_id,zzsfp.pid,zzsfp.split_num,zzsfp.serial_no,zzsfp.customer_id,zzsfp.gov_org_combin_code,zzsfp.inputer,zzsfp.input_date,zzsfp.modifier,zzsfp.modified_time,zzsfp.state,zzsfp.deleter,zzsfp.deleted_time from zzsfp where org_combin_code = '" + EscapeSqlValue(this.KphzdInfo.cust_org_combin_code) + "'" + " and kp_no = '" + EscapeSqlValue(this.KphzdInfo.kp_no) + "'");
                    if (fp_query != null && fp_query.Count() > 0)
                    {
                        this.DataEntity = fp_query[0];
                        // The summary record is looked up by the invoice's customer org code and
                        // number, both read above. Everything below depends on that record being
                        // found; if it is missing, the seller details and lines stay empty.
                        IList<kp_hzd> hz_query = this._bizLogic.QueryData<kp_hzd>("select kp_hzd.org_combin_code,kp_hzd.kp_no,kp_hzd.buyer_addr_phone,kp_hzd.buyer_khh_account,kp_hzd.gxht_no,kp_hzd.org_combin_key,kp_hzd.jylsh,kp_hzd.kp_id,kp_hzd.pid,kp_hzd.split_num,kp_hzd.serial_no,kp_hzd.customer_id,kp_hzd.gov_org_combin_code,kp_hzd.inputer,kp_hzd.input_date,kp_hzd.modifier,kp_hzd.modified_time,kp_hzd.state,kp_hzd.deleter,kp_hzd.deleted_time from kp_hzd where org_combin_code = '" + EscapeSqlValue(this.DataEntity.cust_org_combin_code) + "'" + " and kp_no = '" + EscapeSqlValue(this.DataEntity.kp_no) + "';");
                        if (hz_query != null && hz_query.Count() > 0)
                        {
                            // KphzdInfo is replaced by the summary loaded here. Its gxht_no and
                            // org_combin_key then drive the ghs and line queries below.
                            this.KphzdInfo = hz_query[0];
                            this.AddressPhone = KphzdInfo.buyer_addr_phone;//购买单位地址电话
                            this.KhhAndNumber = KphzdInfo.buyer_khh_account;//购买单位开户行及账号
                            IList<ghs> ghsData = this._bizLogic.QueryData<ghs>("select * from ghs where gxht_no = '" + EscapeSqlValue(this.KphzdInfo.gxht_no) + "'");
                            if (ghsData != null && ghsData.Count() > 0)
                            {
                                this.ghsData = ghsData[0];
                                if (!string.IsNullOrWhiteSpace(this.ghsData.ghs_tel))
                                {
                                    this.XfAddressPhone = this.ghsData.ghs_addr + "电话" + this.ghsData.ghs_tel;
                                }
                                else if (!string.IsNullOrWhiteSpace(this.ghsData.ghs_fax))
                                {
                                    this.XfAddressPhone = this.ghsData.ghs_addr + "电话" + this.ghsData.ghs_fax;
                                }
                                this.XfKhhAndNumber = ghsData[0].seler_khh + "账号" + ghsData[0].seler_zh;
                            }
                            // This uses the same xh-ordered line query as View, but with an
                            // explicit column list.
                            IList<kp_tzd_glxx> fp_tzd_query = this._bizLogic.QueryData<kp_tzd_glxx>("select kp_tzd_glxx.org_combin_code,kp_tzd_glxx.kp_zd_no,kp_tzd_glxx.jylsh,kp_tzd_glxx.kp_id,kp_tzd_glxx.pid,kp_tzd_glxx.split_num,kp_tzd_glxx.serial_no,kp_tzd_glxx.goods_id,kp_tzd_glxx.goods_code,kp_tzd_glxx.spfl_code,kp_tzd_glxx.goods_name,kp_tzd_glxx.goods_spec,kp_tzd_glxx.measure_unit_code,kp_tzd_glxx.goods_amount,kp_tzd_glxx.goods_price,kp_tzd_glxx.goods_xs_zje,kp_tzd_glxx.yhzc_key,kp_tzd_glxx.yhzc_spdm,kp_tzd_glxx.shuil_sl,kp_tzd_glxx.tzd_je,kp_tzd_glxx.tzd_zje,kp_tzd_glxx.xh,kp_tzd_glxx.org_combin_key,kp_tzd_glxx.customer_id,kp_tzd_glxx.gov_org_combin_code,kp_tzd_glxx.inputer,kp_tzd_glxx.input_date,kp_tzd_glxx.modifier,kp_tzd_glxx.modified_time,kp_tzd_glxx.state,kp_tzd_glxx.deleter,kp_tzd_glxx.deleted_time from kp_tzd_glxx where org_combin_key = '" + EscapeSqlValue(this.KphzdInfo.org_combin_key) + "'" + " order by xh");
                            if (fp_tzd_query != null)
                            {
                                foreach (kp_tzd_glxx tzd in fp_tzd_query)
                                {
                                    DeclarationsCollection.Add(tzd);
                                }
                            }
                            if (DeclarationsCollection != null && DeclarationsCollection.Count() > 0)
                            {
                                Sum_amt_je = DeclarationsCollection.Sum(i => i.tzd_zje.Value);
                                jshjXx = DeclarationsCollection.Sum(i => i.tzd_je.Value);
                                jshjDx = ETRIMP_IntegrationPlatWPF.RiskControl.Model.RmbChangeClass.CmycurD(Convert.ToDouble(jshjXx));
                            }
                        }
                    }
                }
                else if (CurrentStatus == CurrentStatus.ViewKp_tzd)
                {
                    #region 已开具的增值税发票查看时 使用
                    // ViewKp_tzd reverses the view-mode roles: EntbaseInfo fills the seller
                    // strings, name and registration code, and ghs fills the buyer side.
                    if (rdxx != null && rdxx.Count() > 0)
                    {
                        this.rdxx = rdxx[0];
                        this.XfAddressPhone = this.rdxx.address + "电话" + this.rdxx.tel;
                        this.XfKhhAndNumber = this.rdxx.bkname + "账号" + this.rdxx.acc_no;
                        this.ghsName = this.rdxx.name;
                        this.ghs_Nsrdj_no = this.rdxx.ECIQEntpCode;
                        DataEntity.gf_addr_phone = WpfHelper.GetProName();
                    }
                    // The ghs lookup uses Gxht_no, not KphzdInfo.gxht_no as the other view modes
                    // do.
                    IList<ghs> ghsData = this._bizLogic.QueryData<ghs>("select * from ghs where gxht_no = '" + EscapeSqlValue(this.Gxht_no) + "'");
                    if (ghsData != null && ghsData.Count() > 0)
                    {
                        ghs ghsRow = ghsData[0];
                        if (!string.IsNullOrWhiteSpace(ghsRow.ghs_tel))
                        {
                            this.AddressPhone = ghsRow.ghs_addr + "电话" + ghsRow.ghs_tel;
                        }
                        else if (!string.IsNullOrWhiteSpace(ghsRow.ghs_fax))
                        {
                            this.AddressPhone = ghsRow.ghs_addr + "电话" + ghsRow.ghs_fax;
                        }
                        // KhhAndNumber is set from the ghs seller columns and then overwritten by
                        // the gou_gxht buyer columns. The value that remains comes from gou_gxht.
                        this.KhhAndNumber = ghsRow.seler_khh + "账号" + ghsRow.seler_zh;
                        IList<gou_gxht> guGxhtList = this._bizLogic.QueryData<gou_gxht>(@"select * from gou_gxht where gxht_no = '" + EscapeSqlValue(ghsRow.gxht_no) + "'");
                        gou_gxht guGxht = guGxhtList[0];
                        this.KhhAndNumber = guGxht.buyer_khh + "账号" + guGxht.buyer_zh;
                        this.gf_Name = ghsRow.ghs_name;
                        this.gf_nsrdj_no = ghsRow.ecip_no;
                    }
                    // This branch never loads KphzdInfo, so its org_combin_key must already be set
                    // by the caller.
                    IList<kp_tzd_glxx> fp_tzd_query = this._bizLogic.QueryData<kp_tzd_glxx>("select kp_tzd_glxx.org_combin_code,kp_tzd_glxx.kp_zd_no,kp_tzd_glxx.jylsh,kp_tzd_glxx.kp_id,kp_tzd_glxx.pid,kp_tzd_glxx.split_num,kp_tzd_glxx.serial_no,kp_tzd_glxx.goods_id,kp_tzd_glxx.goods_code,kp_tzd_glxx.spfl_code,kp_tzd_glxx.goods_name,kp_tzd_glxx.goods_spec,kp_tzd_glxx.measure_unit_code,kp_tzd_glxx.goods_amount,kp_tzd_glxx.goods_price,kp_tzd_glxx.goods_xs_zje,kp_tzd_glxx.yhzc_key,kp_tzd_glxx.yhzc_spdm,kp_tzd_glxx.shuil_sl,kp_tzd_glxx.tzd_je,kp_tzd_glxx.tzd_zje,kp_tzd_glxx.xh,kp_tzd_glxx.org_combin_key,kp_tzd_glxx.customer_id,kp_tzd_glxx.gov_org_combin_code,kp_tzd_glxx.inputer,kp_tzd_glxx.input_date,kp_tzd_glxx.modifier,kp_tzd_glxx.modified_time,kp_tzd_glxx.state,kp_tzd_glxx.deleter,kp_tzd_glxx.deleted_time from kp_tzd_glxx where org_combin_key = '" + EscapeSqlValue(this.KphzdInfo.org_combin_key) + "'" + " order by xh");
                    if (fp_tzd_query != null)
                    {
                        foreach (kp_tzd_glxx tzd in fp_tzd_query)
                        {
                            DeclarationsCollection.Add(tzd);
                        }
                    }
                    if (DeclarationsCollection != null && DeclarationsCollection.Count() > 0)
                    {
                        Sum_amt_je = DeclarationsCollection.Sum(i => i.tzd_zje.Value);
                        jshjXx = DeclarationsCollection.Sum(i => i.tzd_je.Value);
                        jshjDx = ETRIMP_IntegrationPlatWPF.RiskControl.Model.RmbChangeClass.CmycurD(Convert.ToDouble(jshjXx));
                    }
                    #endregion
                }
                // Totals are recomputed after every branch from whatever DeclarationsCollection
                // holds. In Hztx and Add modes this covers lines added before Initial ran. In the
                // view modes it yields the same sums as the branch totals.
                if (DeclarationsCollection != null && DeclarationsCollection.Count() > 0)
                {
                    Sum_amt_je = DeclarationsCollection.Sum(i => i.tzd_zje.Value);
                    jshjXx = DeclarationsCollection.Sum(i => i.tzd_je.Value);
                    jshjDx = ETRIMP_IntegrationPlatWPF.RiskControl.Model.RmbChangeClass.CmycurD(Convert.ToDouble(jshjXx));
                }
                // CalcAmt and ClearCheckBox run last, after the lines and totals are in place, and
                // only when nothing above threw.
                CalcAmt();
                ClearCheckBox();
            }
            catch (Exception ex)
            {
                // The exception is logged and not rethrown, so the caller gets no signal that
                // setup stopped part-way.
                LogHelper.WriteError("[AddedValueTaxInvoiceVM],[Initial()]:", ex);
            }
        }

        /// <summary>
        /// 转义SQL字符串中的单引号
        /// </summary>
        private static string EscapeSqlValue(object value)
        {
            // Single quotes are doubled so each one stays literal inside the quoted SQL value. For
            // example, A'1 becomes A''1. Non-string values go through ToString first. A null
            // returns null, which concatenates as an empty string and produces a comparison such
            // as gxht_no = ''.
            return value == null ? null : value.ToString().Replace("'", "''");
        }
    }
}
