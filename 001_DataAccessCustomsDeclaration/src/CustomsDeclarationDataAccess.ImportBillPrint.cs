/*
 * Reads and writes import-bill print records and the cargo data tied to a booking note. Each read
 * fills a SQL template with string.Format after doubling single quotes, runs it on a DataOperate
 * it creates itself, and maps every DataRow to an entity with Field<T>, materialising the list
 * with ToList before returning. Save and UpdateJKZB each write one CustomsDeclarationForImport
 * through an insert whose values are OleDbParameter objects bound by position, and both ask the
 * database for an id with select newid() when they need one. Save queues its insert after
 * InitialTransaction and then commits, while Delete and UpdateJKZB call Add and Commit directly.
 * GetJKZB alone reads through the mybillConnectionString connection.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Entities.CustomsDeclaration;
using System.Data;
using EvmeBex;
using ETRIMP_Common;
using System.Data.OleDb;

namespace DataAccess_CustomsDeclaration
{
    public partial class CustomsDeclarationDataAccess
    {

        /// <summary>
        /// Returns one row per t_project_price_form row whose xgdbh contains JKDID anywhere, joined
        /// to its print record. Because this is a substring match, "123" also matches "A1234". A
        /// null or empty JKDID produces '%%', which matches every row with a non-null xgdbh.
        /// </summary>
        public IList<CustomsDeclarationForExport> GetCustomsDeclarationForExport(string JKDID)
        {
            // Every jkdprint column carries a jkdprint_ prefixed alias, and the mapping below
            // reads by alias, so renaming an alias means renaming it there too. Some aliases
            // differ from the column name: marks_and_numbers is read as jkdprint_zmxz, the if_
            // columns as the jkdprint_yf names (if_amt as jkdprint_yf), bf_amt as jkdprint_bf,
            // zf_amt as jkdprint_zf, and cm_code and cm_name as jkdprint_cmcode and
            // jkdprint_cmname. Because {0} sits between % signs in a LIKE, a % or _ inside JKDID
            // acts as a wildcard, so "A_1" also matches "AB1".
            string query = @"select article.t_project_price_form.id GUID ,jkdprint.yd_no jkdprint_yd_no
                        ,jkdprint.ysfs jkdprint_ysfs
                        ,jkdprint.ysfsname jkdprint_ysfsname
                        ,jkdprint.traf_name jkdprint_traf_name
                        ,jkdprint.hc jkdprint_hc
                        ,jkdprint.jzxsl jkdprint_jzxsl
                        ,jkdprint.jh_type jkdprint_jh_type
                        ,jkdprint.jh_name jkdprint_jh_name
                        ,jkdprint.qyxz jkdprint_qyxz
                        ,jkdprint.jydwbm jkdprint_jydwbm
                        ,jkdprint.jydwmc jkdprint_jydwmc
                        ,jkdprint.fhdwbm jkdprint_fhdwbm
                        ,jkdprint.fhdwmc jkdprint_fhdwmc
                        ,jkdprint.sbdwbm JKDPRINT_sbdwbm
                        ,jkdprint.sbdwmc JKDPRINT_sbdwmc
                        ,jkdprint.jnhyd jkdprint_jnhyd
                        ,jkdprint.jnhydname jkdprint_jnhydname
                        ,jkdprint.ydg jkdprint_ydg
                        ,jkdprint.ydgname jkdprint_ydgname
                        ,jkdprint.nsdw jkdprint_nsdw
                        ,jkdprint.tdcode jkdprint_tdcode
                        ,jkdprint.zyg jkdprint_zyg
                        ,jkdprint.zygname jkdprint_zygname
                        ,jkdprint.cj_type jkdprint_cj_type
                        ,jkdprint.marks_and_numbers jkdprint_zmxz
                        ,jkdprint.marks_and_numbersname jkdprint_zmxzname
                        ,jkdprint.if_type jkdprint_yf_type
                        ,jkdprint.if_bz jkdprint_yf_bz
                        ,jkdprint.if_hl jkdprint_yf_hl
                        ,jkdprint.if_amt jkdprint_yf
                        ,jkdprint.if_qnt jkdprint_yf_qnt
                        ,jkdprint.xkz_no jkdprint_xkz_no
                        ,jkdprint.bf_type jkdprint_bf_type
                        ,jkdprint.bf_hl jkdprint_bf_hl
                        ,jkdprint.bf_amt jkdprint_bf
                        ,jkdprint.hxd_no jkdprint_hxd_no
                        ,jkdprint.zf_type jkdprint_zf_type
                        ,jkdprint.zf_hl jkdprint_zf_hl
                        ,jkdprint.zf_amt jkdprint_zf
                        ,jkdprint.bzzl jkdprint_bzzl
                        ,jkdprint.bzzlname jkdprint_bzzlname
                        ,jkdprint.js jkdprint_js
                        ,jkdprint.mz jkdprint_mz
                        ,jkdprint.jz jkdprint_jz
                        ,jkdprint.sfdj jkdprint_sfdj
                        ,jkdprint.sfqygts jkdprint_sfqygts
                        ,jkdprint.note jkdprint_note
                        ,jkdprint.lxbz jkdprint_lxbz
                        ,jkdprint.jzxh jkdprint_jzxh
                        ,jkdprint.spxh jkdprint_spxh
                        ,jkdprint.baxh jkdprint_baxh
                        ,jkdprint.cm_code jkdprint_cmcode
                        ,jkdprint.fjbh jkdprint_fjbh
                        ,jkdprint.cm_name jkdprint_cmname
                        ,jkdprint.hgcmname jkdprint_hgcmname
                        ,jkdprint.ggxh jkdprint_ggxh
                        ,jkdprint.fd_qnt jkdprint_fd_qnt
                        ,jkdprint.fd_unit jkdprint_fd_unit
                        ,jkdprint.fd2_qnt jkdprint_fd2_qnt
                        ,jkdprint.fd2_unit jkdprint_fd2_unit
                        ,jkdprint.cj_qnt jkdprint_cj_qnt
                        ,jkdprint.cj_unit jkdprint_cj_unit
                        ,jkdprint.mdd jkdprint_mdd
                        ,jkdprint.yb_bz jkdprint_yb_bz
                        ,jkdprint.yb_bzname jkdprint_yb_bzname
                        ,jkdprint.yb_hl jkdprint_yb_hl
                        ,jkdprint.yb_price jkdprint_yb_price
                        ,jkdprint.yb_amt jkdprint_yb_amt
                        ,jkdprint.usd_hl jkdprint_usd_hl
                        ,jkdprint.usd_amt jkdprint_usd_amt
                        ,jkdprint.sccj jkdprint_sccj
                        ,jkdprint.zm_type jkdprint_zm_type
                        ,jkdprint.hh jkdprint_hh
                        ,jkdprint.bbh jkdprint_bbh
                        ,jkdprint.mddname jkdprint_mddname
                        ,jkdprint.cj_unitname jkdprint_cj_unitname
                        ,jkdprint.zm_name jkdprint_zm_name
                        ,jkdprint.fd_unitname jkdprint_fd_unitname
                        ,jkdprint.fd2_unitname jkdprint_fd2_unitname
                        from article.t_project_price_form
                        left join jkdprint on article.t_project_price_form.id = jkdprint.jkd_id
                        where article.t_project_price_form.xgdbh like '%{0}%' ";
            // Single quotes are doubled so the value stays inside the SQL string literal. For
            // example, O'Hara becomes O''Hara. A null JKDID is treated as an empty string, so
            // Replace is never called on null.
            string sql = string.Format(query, (JKDID ?? string.Empty).Replace("'", "''"));
            // A fresh DataOperate from the parameterless constructor, used for this one query. The
            // class field built from Constant.CustomsAuditDataBaseConnName is not used in this
            // method.
            DataOperate dataOp = new DataOperate();
            // Query returns the rows as a DataTable. The mapping below runs eagerly through
            // ToList, so a cast exception from Field is raised inside this method, not later when
            // the caller walks the list.
            DataTable dt = dataOp.Query(sql);
            // The join is a left join, so a form with no jkdprint row comes back with every
            // jkdprint column as DBNull. Field<string> turns that into null. Field<decimal> throws
            // on DBNull, so every matched row must have values in all the decimal columns, or the
            // whole call fails.
            IList<CustomsDeclarationForExport> list = dt.AsEnumerable().Select(o => new CustomsDeclarationForExport
            {
                yd_no = o.Field<string>("jkdprint_yd_no"),
                ysfs = o.Field<string>("jkdprint_ysfs"),
                ysfsname = o.Field<string>("jkdprint_ysfsname"),
                traf_name = o.Field<string>("jkdprint_traf_name"),
                hc = o.Field<string>("jkdprint_hc"),
                jzxsl = o.Field<decimal>("jkdprint_jzxsl"),
                jh_type = o.Field<string>("jkdprint_jh_type"),
                jh_name = o.Field<string>("jkdprint_jh_name"),
                qyxz = o.Field<string>("jkdprint_qyxz"),
                jydwbm = o.Field<string>("jkdprint_jydwbm"),
                jydwmc = o.Field<string>("jkdprint_jydwmc"),
                fhdwbm = o.Field<string>("jkdprint_fhdwbm"),
                fhdwmc = o.Field<string>("jkdprint_fhdwmc"),
                sbdwbm = o.Field<string>("JKDPRINT_sbdwbm"),
                sbdwmc = o.Field<string>("JKDPRINT_sbdwmc"),
                jnhyd = o.Field<string>("jkdprint_jnhyd"),
                jnhydname = o.Field<string>("jkdprint_jnhydname"),
                ydg = o.Field<string>("jkdprint_ydg"),
                ydgname = o.Field<string>("jkdprint_ydgname"),
                nsdw = o.Field<string>("jkdprint_nsdw"),
                tdcode = o.Field<string>("jkdprint_tdcode"),
                zyg = o.Field<string>("jkdprint_zyg"),
                zygname = o.Field<string>("jkdprint_zygname"),
                cj_type = o.Field<string>("jkdprint_cj_type"),
                zmxz = o.Field<string>("jkdprint_zmxz"),
                zmxzname = o.Field<string>("jkdprint_zmxzname"),
                yf_type = o.Field<string>("jkdprint_yf_type"),
                yf_bz = o.Field<string>("jkdprint_yf_bz"),
                yf_hl = o.Field<decimal>("jkdprint_yf_hl"),
                yf = o.Field<decimal>("jkdprint_yf"),
                yf_qnt = o.Field<decimal>("jkdprint_yf_qnt"),
                xkz_no = o.Field<string>("jkdprint_xkz_no"),
                bf_type = o.Field<string>("jkdprint_bf_type"),
                bf_hl = o.Field<decimal>("jkdprint_bf_hl"),
                bf = o.Field<decimal>("jkdprint_bf"),
                hxd_no = o.Field<string>("jkdprint_hxd_no"),
                zf_type = o.Field<string>("jkdprint_zf_type"),
                zf_hl = o.Field<decimal>("jkdprint_zf_hl"),
                zf = o.Field<decimal>("jkdprint_zf"),
                bzzl = o.Field<string>("jkdprint_bzzl"),
                bzzlname = o.Field<string>("jkdprint_bzzlname"),
                js = o.Field<decimal>("jkdprint_js"),
                mz = o.Field<decimal>("jkdprint_mz"),
                jz = o.Field<decimal>("jkdprint_jz"),
                sfdj = o.Field<string>("jkdprint_sfdj"),
                sfqygts = o.Field<string>("jkdprint_sfqygts"),
                note = o.Field<string>("jkdprint_note"),
                lxbz = o.Field<string>("jkdprint_lxbz"),
                jzxh = o.Field<string>("jkdprint_jzxh"),
                spxh = o.Field<string>("jkdprint_spxh"),
                baxh = o.Field<string>("jkdprint_baxh"),
                cmcode = o.Field<string>("jkdprint_cmcode"),
                fjbh = o.Field<string>("jkdprint_fjbh"),
                cmname = o.Field<string>("jkdprint_cmname"),
                hgcmname = o.Field<string>("jkdprint_hgcmname"),
                ggxh = o.Field<string>("jkdprint_ggxh"),
                fd_qnt = o.Field<decimal>("jkdprint_fd_qnt"),
                fd_unit = o.Field<string>("jkdprint_fd_unit"),
                fd2_qnt = o.Field<decimal>("jkdprint_fd2_qnt"),
                fd2_unit = o.Field<string>("jkdprint_fd2_unit"),
                cj_qnt = o.Field<decimal>("jkdprint_cj_qnt"),
                cj_unit = o.Field<string>("jkdprint_cj_unit"),
                mdd = o.Field<string>("jkdprint_mdd"),
                yb_bz = o.Field<string>("jkdprint_yb_bz"),
                yb_bzname = o.Field<string>("jkdprint_yb_bzname"),
                yb_hl = o.Field<decimal>("jkdprint_yb_hl"),
                yb_price = o.Field<decimal>("jkdprint_yb_price"),
                yb_amt = o.Field<decimal>("jkdprint_yb_amt"),
                usd_hl = o.Field<decimal>("jkdprint_usd_hl"),
                usd_amt = o.Field<decimal>("jkdprint_usd_amt"),
                sccj = o.Field<string>("jkdprint_sccj"),
                zm_type = o.Field<string>("jkdprint_zm_type"),
                hh = o.Field<string>("jkdprint_hh"),
                bbh = o.Field<string>("jkdprint_bbh"),
                mddname = o.Field<string>("jkdprint_mddname"),
                cj_unitname = o.Field<string>("jkdprint_cj_unitname"),
                zm_name = o.Field<string>("jkdprint_zm_name"),
                fd_unitname = o.Field<string>("jkdprint_fd_unitname"),
                fd2_unitname = o.Field<string>("jkdprint_fd2_unitname")
            }).ToList();

            // An empty list means no form's xgdbh contained JKDID. It is never null.
            return list;
        }

        /// <summary>
        /// Returns one row per cargo result under the booking note whose order_id equals guid.
        /// Every join is an inner join, so a booking note that lacks a cargo result, bill of
        /// lading, cargo or cargo document gives no rows at all. A booking note with several cargo
        /// results gives one row for each.
        /// </summary>
        public IList<JKGD> GetJKGD(string guid)
        {
            // gk_by_kind and item_by_num come from the booking note and cargo_weight from the
            // cargo, so every row of one order repeats the same booking-note values. An order with
            // three cargo results shows the same gk_by_kind three times. cop_cd_no and
            // easy_port_seq come from the cargo document, and the rest come from the bill of
            // lading. No column is aliased, so the mapping reads each one by its bare name.
            string query = @"SELECT 
                        t_puk_cargo_document.cop_cd_no, 
                        t_puk_cargo_document.easy_port_seq, 
                        t_puk_bill_of_loading.v_voy_no, 
                        t_puk_bill_of_loading.cop_bl_no, 
                        t_puk_booking_note.gk_by_kind,
                        t_puk_booking_note.item_by_num,
                        t_puk_cargo.cargo_weight,
                        t_puk_bill_of_loading.bl_cgo_rmk_cont, 
                        t_puk_bill_of_loading.port_area_in_id, 
                        t_puk_bill_of_loading.port_area_out_id, 
                        t_puk_bill_of_loading.io_ind, 
                        t_puk_bill_of_loading.dlv_unit_name, 
                        t_puk_bill_of_loading.cy_ind, 
                        t_puk_bill_of_loading.global_clm_ind, 
                        t_puk_bill_of_loading.bl_hs_cargo_cod, 
                        t_puk_bill_of_loading.bl_hs_cargo_name, 
                        t_puk_bill_of_loading.special_goods_cod, 
                        t_puk_bill_of_loading.cgo_dcp_name, 
                        t_puk_bill_of_loading.qty_pack, 
                        t_puk_bill_of_loading.qty_pack_cod, 
                        t_puk_bill_of_loading.cgo_lng, 
                        t_puk_bill_of_loading.cgo_width, 
                        t_puk_bill_of_loading.cgo_hgt, 
                        t_puk_bill_of_loading.meas_ton, 
                        t_puk_bill_of_loading.gross_weight, 
                        t_puk_bill_of_loading.cgo_code, 
                        t_puk_bill_of_loading.pol_port_area_code, 
                        t_puk_bill_of_loading.pod_port_area_code, 
                        t_puk_bill_of_loading.mark1, 
                        t_puk_bill_of_loading.class_3_ind, 
                        t_puk_bill_of_loading.no_un_cod, 
                        t_puk_bill_of_loading.dangerous_mark, 
                        t_puk_bill_of_loading.ship_supply_seal_no, 
                        t_puk_bill_of_loading.customs_seal_no, 
                        t_puk_bill_of_loading.temp_degree, 
                        t_puk_bill_of_loading.remark, 
                        t_puk_bill_of_loading.dangerous_sale_ind, 
                        t_puk_bill_of_loading.v_id, 
                        t_puk_bill_of_loading.line_crr_cod, 
                        t_puk_bill_of_loading.line_crr_name 
                        FROM dbo.t_puk_booking_note 
                        INNER JOIN dbo.t_puk_cargo_result ON t_puk_booking_note.order_id = t_puk_cargo_result.order_id 
                        INNER JOIN dbo.t_puk_bill_of_loading ON t_puk_cargo_result.bl_id = t_puk_bill_of_loading.bl_id 
                        INNER JOIN dbo.t_puk_cargo ON t_puk_cargo_result.cgo_id = t_puk_cargo.cgo_id 
                        INNER JOIN dbo.t_puk_cargo_document ON t_puk_cargo_document.document_id = t_puk_cargo.document_id 
                        WHERE t_puk_booking_note.order_id = '{0}'";
            // Quotes are doubled for the same reason as in the export query. A null guid becomes
            // '', which matches only an order_id that is an empty string.
            string sql = string.Format(query, (guid ?? string.Empty).Replace("'", "''"));
            // One DataOperate per call from the parameterless constructor, as in the export query.
            DataOperate dataOp = new DataOperate();
            // In the mapping below, qty_pack is read as int? and widened with Convert.ToDecimal: a
            // stored 12 becomes 12m, and DBNull becomes null. Field<int?> needs the provider to
            // return an Int32 for that column; any other numeric type raises InvalidCastException.
            DataTable dt = dataOp.Query(sql);
            // Every numeric column is read as a nullable type, so a DBNull becomes null instead of
            // throwing.
            IList<JKGD> list = dt.AsEnumerable().Select(o => new JKGD
                {
                    cop_cd_no = o.Field<string>("cop_cd_no"),
                    easy_port_seq = o.Field<string>("easy_port_seq"),
                    v_voy_no = o.Field<string>("v_voy_no"),
                    cop_bl_no = o.Field<string>("cop_bl_no"),
                    gk_by_kind = o.Field<string>("gk_by_kind"),
                    item_by_num = o.Field<decimal?>("item_by_num"),
                    cargo_weight = o.Field<decimal?>("cargo_weight"),
                    bl_cgo_rmk_cont = o.Field<string>("bl_cgo_rmk_cont"),
                    port_area_in_id = o.Field<string>("port_area_in_id"),
                    port_area_out_id = o.Field<string>("port_area_out_id"),
                    io_ind = o.Field<string>("io_ind"),
                    dlv_unit_name = o.Field<string>("dlv_unit_name"),
                    cy_ind = o.Field<string>("cy_ind"),
                    global_clm_ind = o.Field<string>("global_clm_ind"),
                    bl_hs_cargo_cod = o.Field<string>("bl_hs_cargo_cod"),
                    bl_hs_cargo_name = o.Field<string>("bl_hs_cargo_name"),
                    special_goods_cod = o.Field<string>("special_goods_cod"),
                    cgo_dcp_name = o.Field<string>("cgo_dcp_name"),
                    qty_pack = o.Field<int?>("qty_pack").HasValue ? System.Convert.ToDecimal(o.Field<int?>("qty_pack").Value) : (decimal?)null,
                    qty_pack_cod = o.Field<string>("qty_pack_cod"),
                    cgo_lng = o.Field<decimal?>("cgo_lng"),
                    cgo_width = o.Field<decimal?>("cgo_width"),
                    cgo_hgt = o.Field<decimal?>("cgo_hgt"),
                    meas_ton = o.Field<decimal?>("meas_ton"),
                    gross_weight = o.Field<decimal?>("gross_weight"),
                    cgo_code = o.Field<string>("cgo_code"),
                    pol_port_area_code = o.Field<string>("pol_port_area_code"),
                    pod_port_area_code = o.Field<string>("pod_port_area_code"),
                    mark1 = o.Field<string>("mark1"),
                    class_3_ind = o.Field<string>("class_3_ind"),
                    no_un_cod = o.Field<string>("no_un_cod"),
                    dangerous_mark = o.Field<string>("dangerous_mark"),
                    ship_supply_seal_no = o.Field<string>("ship_supply_seal_no"),
                    customs_seal_no = o.Field<string>("customs_seal_no"),
                    temp_degree = o.Field<string>("temp_degree"),
                    remark = o.Field<string>("remark"),
                    dangerous_sale_ind = o.Field<string>("dangerous_sale_ind"),
                    v_id = o.Field<string>("v_id"),
                    line_crr_cod = o.Field<string>("line_crr_cod"),
                    line_crr_name = o.Field<string>("line_crr_name")
                }).ToList();

            // The list is empty when the booking note has no fully joined cargo rows.
            return list;
        }

        /// <summary>
        /// Same column set and joins as the single-argument overload. The result is also narrowed
        /// to one cargo id, so it normally holds at most the rows for that one cargo within the
        /// order.
        /// </summary>
        public IList<JKGD> GetJKGD(string guid, string cargoid)
        {
            // This select list and the mapping below must be kept in step with the overload above.
            // Both build the same JKGD shape.
            string query = @"SELECT 
                        t_puk_cargo_document.cop_cd_no, 
                        t_puk_cargo_document.easy_port_seq, 
                        t_puk_bill_of_loading.v_voy_no, 
                        t_puk_bill_of_loading.cop_bl_no, 
                        t_puk_booking_note.gk_by_kind,
                        t_puk_booking_note.item_by_num,
                        t_puk_cargo.cargo_weight,
                        t_puk_bill_of_loading.bl_cgo_rmk_cont, 
                        t_puk_bill_of_loading.port_area_in_id, 
                        t_puk_bill_of_loading.port_area_out_id, 
                        t_puk_bill_of_loading.io_ind, 
                        t_puk_bill_of_loading.dlv_unit_name, 
                        t_puk_bill_of_loading.cy_ind, 
                        t_puk_bill_of_loading.global_clm_ind, 
                        t_puk_bill_of_loading.bl_hs_cargo_cod, 
                        t_puk_bill_of_loading.bl_hs_cargo_name, 
                        t_puk_bill_of_loading.special_goods_cod, 
                        t_puk_bill_of_loading.cgo_dcp_name, 
                        t_puk_bill_of_loading.qty_pack, 
                        t_puk_bill_of_loading.qty_pack_cod, 
                        t_puk_bill_of_loading.cgo_lng, 
                        t_puk_bill_of_loading.cgo_width, 
                        t_puk_bill_of_loading.cgo_hgt, 
                        t_puk_bill_of_loading.meas_ton, 
                        t_puk_bill_of_loading.gross_weight, 
                        t_puk_bill_of_loading.cgo_code, 
                        t_puk_bill_of_loading.pol_port_area_code, 
                        t_puk_bill_of_loading.pod_port_area_code, 
                        t_puk_bill_of_loading.mark1, 
                        t_puk_bill_of_loading.class_3_ind, 
                        t_puk_bill_of_loading.no_un_cod, 
                        t_puk_bill_of_loading.dangerous_mark, 
                        t_puk_bill_of_loading.ship_supply_seal_no, 
                        t_puk_bill_of_loading.customs_seal_no, 
                        t_puk_bill_of_loading.temp_degree, 
                        t_puk_bill_of_loading.remark, 
                        t_puk_bill_of_loading.dangerous_sale_ind, 
                        t_puk_bill_of_loading.v_id, 
                        t_puk_bill_of_loading.line_crr_cod, 
                        t_puk_bill_of_loading.line_crr_name 
                        FROM dbo.t_puk_booking_note 
                        INNER JOIN dbo.t_puk_cargo_result ON t_puk_booking_note.order_id = t_puk_cargo_result.order_id 
                        INNER JOIN dbo.t_puk_bill_of_loading ON t_puk_cargo_result.bl_id = t_puk_bill_of_loading.bl_id 
                        INNER JOIN dbo.t_puk_cargo ON t_puk_cargo_result.cgo_id = t_puk_cargo.cgo_id 
                        INNER JOIN dbo.t_puk_cargo_document ON t_puk_cargo_document.document_id = t_puk_cargo.document_id 
                        WHERE t_puk_booking_note.order_id = '{0}'  AND t_puk_cargo.cgo_id ='{1}'";
            // Both values are quote-doubled separately. The arguments fill {0} and {1} in this
            // order: the order id first, then the cargo id.
            string sql = string.Format(query, (guid ?? string.Empty).Replace("'", "''"), (cargoid ?? string.Empty).Replace("'", "''"));
            // Same per-call DataOperate as the one-argument overload.
            DataOperate dataOp = new DataOperate();
            // The cgo_id test is ANDed with the order test, so a cargo id that belongs to another
            // order gives no rows.
            DataTable dt = dataOp.Query(sql);
            // Field for field the same mapping as the one-argument overload. Strings are read as
            // string, numbers as decimal? so that DBNull gives null, and qty_pack is widened from
            // int? to decimal?.
            IList<JKGD> list = dt.AsEnumerable().Select(o => new JKGD
            {
                cop_cd_no = o.Field<string>("cop_cd_no"),
                easy_port_seq = o.Field<string>("easy_port_seq"),
                v_voy_no = o.Field<string>("v_voy_no"),
                cop_bl_no = o.Field<string>("cop_bl_no"),
                gk_by_kind = o.Field<string>("gk_by_kind"),
                item_by_num = o.Field<decimal?>("item_by_num"),
                cargo_weight = o.Field<decimal?>("cargo_weight"),
                bl_cgo_rmk_cont = o.Field<string>("bl_cgo_rmk_cont"),
                port_area_in_id = o.Field<string>("port_area_in_id"),
                port_area_out_id = o.Field<string>("port_area_out_id"),
                io_ind = o.Field<string>("io_ind"),
                dlv_unit_name = o.Field<string>("dlv_unit_name"),
                cy_ind = o.Field<string>("cy_ind"),
                global_clm_ind = o.Field<string>("global_clm_ind"),
                bl_hs_cargo_cod = o.Field<string>("bl_hs_cargo_cod"),
                bl_hs_cargo_name = o.Field<string>("bl_hs_cargo_name"),
                special_goods_cod = o.Field<string>("special_goods_cod"),
                cgo_dcp_name = o.Field<string>("cgo_dcp_name"),
                qty_pack = o.Field<int?>("qty_pack").HasValue ? System.Convert.ToDecimal(o.Field<int?>("qty_pack").Value) : (decimal?)null,
                qty_pack_cod = o.Field<string>("qty_pack_cod"),
                cgo_lng = o.Field<decimal?>("cgo_lng"),
                cgo_width = o.Field<decimal?>("cgo_width"),
                cgo_hgt = o.Field<decimal?>("cgo_hgt"),
                meas_ton = o.Field<decimal?>("meas_ton"),
                gross_weight = o.Field<decimal?>("gross_weight"),
                cgo_code = o.Field<string>("cgo_code"),
                pol_port_area_code = o.Field<string>("pol_port_area_code"),
                pod_port_area_code = o.Field<string>("pod_port_area_code"),
                mark1 = o.Field<string>("mark1"),
                class_3_ind = o.Field<string>("class_3_ind"),
                no_un_cod = o.Field<string>("no_un_cod"),
                dangerous_mark = o.Field<string>("dangerous_mark"),
                ship_supply_seal_no = o.Field<string>("ship_supply_seal_no"),
                customs_seal_no = o.Field<string>("customs_seal_no"),
                temp_degree = o.Field<string>("temp_degree"),
                remark = o.Field<string>("remark"),
                dangerous_sale_ind = o.Field<string>("dangerous_sale_ind"),
                v_id = o.Field<string>("v_id"),
                line_crr_cod = o.Field<string>("line_crr_cod"),
                line_crr_name = o.Field<string>("line_crr_name")
            }).ToList();

            // Empty when the order has no fully joined rows for that cargo id. A null list is
            // never returned.
            return list;
        }

        /// <summary>
        /// Returns only the cargo id and weight for each cargo linked to the order. It skips the
        /// bill-of-lading and document joins, so cargo without a bill of lading or document still
        /// appears here. The fuller GetJKGD would drop it.
        /// </summary>
        public IList<JKGD_Cargo> GetJKGD_Cargo(string guid)
        {
            // Uses only two joins, from booking note to cargo result to cargo. One row comes back
            // per cargo result of the order whose cgo_id exists in t_puk_cargo, so a cargo linked
            // by two cargo results of the same order appears twice.
            string query = @"SELECT 
                        t_puk_cargo.cgo_id, 
                        t_puk_cargo.cargo_weight
                        FROM dbo.t_puk_booking_note 
                        INNER JOIN dbo.t_puk_cargo_result ON t_puk_booking_note.order_id = t_puk_cargo_result.order_id 
                        INNER JOIN dbo.t_puk_cargo ON t_puk_cargo_result.cgo_id = t_puk_cargo.cgo_id 
                        WHERE t_puk_booking_note.order_id = '{0}'";
            // Quote doubling and null-to-empty handling, as in GetJKGD.
            string sql = string.Format(query, (guid ?? string.Empty).Replace("'", "''"));
            // Own DataOperate per call, from the parameterless constructor.
            DataOperate dataOp = new DataOperate();
            // Only cgo_id and cargo_weight are selected, and the mapping reads exactly these two
            // names.
            DataTable dt = dataOp.Query(sql);
            // cargo_weight is nullable, so cargo rows with no weight map to null instead of
            // failing.
            IList<JKGD_Cargo> list = dt.AsEnumerable().Select(o => new JKGD_Cargo
            {
                cgo_id = o.Field<string>("cgo_id"),
                cargo_weight = o.Field<decimal?>("cargo_weight")
            }).ToList();

            // Never null; empty when the order has no cargo results with a matching cargo row.
            return list;
        }


        /// <summary>
        /// Uses the same substring match on xgdbh as GetCustomsDeclarationForExport, but reads only
        /// the bill number and marks. Both come back null when no print record is joined.
        /// </summary>
        public IList<CustomsDeclarationForImport> GetJKDDetailsListForExport(string JKDID)
        {
            // The table is named without the article schema prefix. It resolves through the
            // connection's default schema, unlike the fuller export query.
            string query = @"select t_project_price_form.id guid, jkdprint.yd_no jkdprint_yd_no
                        , jkdprint.marks_and_numbers jkdprint_zmxz
                        from t_project_price_form
                        left join jkdprint on t_project_price_form.id = jkdprint.jkd_id
                        where t_project_price_form.xgdbh like '%{0}%' ";
            // Quote doubling, and a null JKDID is treated as empty, so it matches every row with a
            // non-null xgdbh.
            string sql = string.Format(query, (JKDID ?? string.Empty).Replace("'", "''"));
            // As in the other reads, a new DataOperate per call.
            DataOperate dataOp = new DataOperate();
            // One row per matching form. A form with no jkdprint row still yields a row, with both
            // values DBNull.
            DataTable dt = dataOp.Query(sql);
            // Only the two print fields are filled, and every other property of each
            // CustomsDeclarationForImport keeps its default. Field<string> turns DBNull into null.
            IList<CustomsDeclarationForImport> list = dt.AsEnumerable().Select(o => new CustomsDeclarationForImport
            {
                jkdprint_zmxz = o.Field<string>("jkdprint_zmxz"),
                jkdprint_yd_no = o.Field<string>("jkdprint_yd_no"),
            }).ToList();

            // An empty list means no form's xgdbh contains JKDID.
            return list;
        }

        /// <summary>
        /// Inserts one jkdprint row under a freshly generated id and writes that id back onto jkd.
        /// It returns true once Commit returns. Any exception anywhere in the method is swallowed
        /// and reported as false, so callers cannot tell which step failed.
        /// </summary>
        public bool Save(CustomsDeclarationForImport jkd)
        {
            // The try covers everything, including DataOperate construction and the id query, so a
            // failure in any of these also ends in false.
            try
            {
                // Collects the statements handed to InitialTransaction below.
                List<string> sqls = new List<string>();
                // The database generates the id, so it comes from the same source as ids produced
                // elsewhere in this class.
                string query = @"select newid() newid";
                // This one instance serves the id query, InitialTransaction, Add and Commit.
                // UpdateJKZB, by contrast, swaps in a new instance before its insert.
                DataOperate dataOp = new DataOperate();
                // select newid() asks the database for one new uniqueidentifier, and ToString
                // below turns it into text.
                DataTable dt = dataOp.Query(query);
                // If the newid query does not return exactly one row, jkdprint_jkd_id keeps
                // whatever value the caller passed in.
                if (dt.Rows.Count == 1)
                {
                    // When one row comes back, this overwrites any jkdprint_jkd_id the caller had
                    // set, whereas UpdateJKZB keeps an id already present. The same value feeds
                    // the first parameter below, so the inserted jkd_id and the id left on jkd
                    // agree.
                    jkd.jkdprint_jkd_id = dt.Rows[0]["newid"].ToString();
                }


                // The column list, the placeholder list and the parms array below are three
                // parallel lists. A column added or removed in one must be added or removed at the
                // same position in the other two.
                string sql = @"insert into jkdprint
                        (
                       jkd_id
                      ,yd_no
                      ,ysfs
                      ,ysfsname
                      ,traf_name
                      ,hc
                      ,jzxsl
                      ,jh_type
                      ,jh_name
                      ,qyxz
                      ,jydwbm
                      ,jydwmc
                      ,fhdwbm
                      ,fhdwmc
                      ,sbdwbm
                      ,sbdwmc
                      ,sbrq
                      ,jnhyd
                      ,jnhydname
                      ,ydg
                      ,ydgname
                      ,nsdw
                      ,tdcode
                      ,zyg
                      ,zygname
                      ,cj_type
                      ,marks_and_numbers
                      ,marks_and_numbersname
                      ,if_type
                      ,if_bz
                      ,if_hl
                      ,if_amt
                      ,if_qnt
                      ,xkz_no
                      ,bf_type
                      ,bf_hl
                      ,bf_amt
                      ,hxd_no
                      ,zf_type
                      ,zf_hl
                      ,zf_amt
                      ,bzzl
                      ,bzzlname
                      ,js
                      ,mz
                      ,jz
                      ,sfdj
                      ,sfqygts
                      ,note
                      ,lxbz
                      ,jzxh
                      ,spxh
                      ,baxh
                      ,cm_code
                      ,fjbh
                      ,cm_name
                      ,hgcmname
                      ,ggxh
                      ,fd_qnt
                      ,fd_unit
                      ,fd2_qnt
                      ,fd2_unit
                      ,cj_qnt
                      ,cj_unit
                      ,mdd
                      ,yb_bz
                      ,yb_bzname
                      ,yb_hl
                      ,yb_price
                      ,yb_amt
                      ,usd_hl
                      ,usd_amt
                      ,sccj
                      ,zm_type
                      ,hh
                      ,bbh
                      ,mddname
                      ,cj_unitname
                      ,zmlxbm
                      ,zmcmxh
                      ,mz_unit
                      ,mz_unitname
                      ,zm_name
                      ,fd_unitname
                      ,fd2_unitname
                        )
                        values
                        (
                        @jkd_id
                     ,@yd_no
                      ,@ysfs
                      ,@ysfsname
                      ,@traf_name
                      ,@hc
                      ,@jzxsl
                      ,@jh_type
                      ,@jh_name
                      ,@qyxz
                      ,@jydwbm
                      ,@jydwmc
                      ,@fhdwbm
                      ,@fhdwmc
                      ,@sbdwbm
                      ,@sbdwmc
                      ,@sbrq
                      ,@jnhyd
                      ,@jnhydname
                      ,@ydg
                      ,@ydgname
                      ,@nsdw
                      ,@tdcode
                      ,@zyg
                      ,@zygname
                      ,@cj_type
                      ,@marks_and_numbers
                      ,@marks_and_numbersname
                      ,@if_type
                      ,@if_bz
                      ,@if_hl
                      ,@if_amt
                      ,@if_qnt
                      ,@xkz_no
                      ,@bf_type
                      ,@bf_hl
                      ,@bf_amt
                      ,@hxd_no
                      ,@zf_type
                      ,@zf_hl
                      ,@zf_amt
                      ,@bzzl
                      ,@bzzlname
                      ,@js
                      ,@mz
                      ,@jz
                      ,@sfdj
                      ,@sfqygts
                      ,@note
                      ,@lxbz
                      ,@jzxh
                      ,@spxh
                      ,@baxh
                      ,@cm_code
                      ,@fjbh
                      ,@cm_name
                      ,@hgcmname
                      ,@ggxh
                      ,@fd_qnt
                      ,@fd_unit
                      ,@fd2_qnt
                      ,@fd2_unit
                      ,@cj_qnt
                      ,@cj_unit
                      ,@mdd
                      ,@yb_bz
                      ,@yb_bzname
                      ,@yb_hl
                      ,@yb_price
                      ,@yb_amt
                      ,@usd_hl
                      ,@usd_amt
                      ,@sccj
                      ,@zm_type
                      ,@hh
                      ,@bbh
                      ,@mddname
                      ,@cj_unitname
                      ,@zmlxbm
                      ,@zmcmxh
                      ,@mz_unit
                      ,@mz_unitname
                      ,@zm_name
                      ,@fd_unitname
                      ,@fd2_unitname
                        )";

                // OLE DB binds parameters by position, not by name. The order of this array is
                // what pairs each value with its column, so it must follow the values list
                // exactly. Several names differ from the property they read: bf_amt takes jkd.bf,
                // zf_amt takes jkd.zf, and cm_code takes jkd.cmcode.
                OleDbParameter[] parms = {new OleDbParameter("jkd_id", jkd.jkdprint_jkd_id)
                         ,new OleDbParameter("yd_no", jkd.jkdprint_yd_no)   
                         ,new OleDbParameter("ysfs", jkd.jkdprint_ysfs)  
                         ,new OleDbParameter("ysfsname", jkd.jkdprint_ysfsname)  
                         ,new OleDbParameter("traf_name", jkd.jkdprint_traf_name)  
                         ,new OleDbParameter("hc", jkd.jkdprint_hc)  
                         ,new OleDbParameter("jzxsl", jkd.jkdprint_jzxsl)   
                         ,new OleDbParameter("jh_type", jkd.jkdprint_jh_type)
                         ,new OleDbParameter("jh_name", jkd.jkdprint_jh_name)
                         ,new OleDbParameter("qyxz", jkd.jkdprint_qyxz)
                         ,new OleDbParameter("jydwbm", jkd.jkdprint_jydwbm)
                         ,new OleDbParameter("jydwmc", jkd.jkdprint_jydwmc)
                         ,new OleDbParameter("fhdwbm", jkd.jkdprint_fhdwbm)
                         ,new OleDbParameter("fhdwmc", jkd.jkdprint_fhdwmc)
                         ,new OleDbParameter("sbdwbm", jkd.JKDPRINT_sbdwbm)
                         ,new OleDbParameter("sbdwmc", jkd.JKDPRINT_sbdwmc)
                         ,new OleDbParameter("sbrq", jkd.JKDPRINT_sbrq)
                         ,new OleDbParameter("jnhyd", jkd.jnhyd)
                         ,new OleDbParameter("jnhydname", jkd.jnhydname)
                         ,new OleDbParameter("ydg", jkd.ydg)
                         ,new OleDbParameter("ydgname", jkd.ydgname)
                         ,new OleDbParameter("nsdw", jkd.nsdw)
                         ,new OleDbParameter("tdcode", jkd.tdcode)
                         ,new OleDbParameter("zyg", jkd.zyg)
                         ,new OleDbParameter("zygname", jkd.zygname)
                         ,new OleDbParameter("cj_type", jkd.cj_type)
                         ,new OleDbParameter("marks_and_numbers", jkd.marks_and_numbers)
                         ,new OleDbParameter("marks_and_numbersname", jkd.marks_and_numbersname)
                         ,new OleDbParameter("if_type", jkd.if_type)
                         ,new OleDbParameter("if_bz", jkd.if_bz)
                         ,new OleDbParameter("if_hl", jkd.if_hl)
                         ,new OleDbParameter("if_amt", jkd.if_amt)
                         ,new OleDbParameter("if_qnt", jkd.if_qnt)
                         ,new OleDbParameter("xkz_no", jkd.xkz_no)
                         ,new OleDbParameter("bf_type", jkd.bf_type)
                         ,new OleDbParameter("bf_hl", jkd.bf_hl)
                         ,new OleDbParameter("bf_amt", jkd.bf)
                         ,new OleDbParameter("hxd_no", jkd.hxd_no)
                         ,new OleDbParameter("zf_type", jkd.zf_type)
                         ,new OleDbParameter("zf_hl", jkd.zf_hl)
                         ,new OleDbParameter("zf_amt", jkd.zf)
                         ,new OleDbParameter("bzzl", jkd.bzzl)
                         ,new OleDbParameter("bzzlname", jkd.bzzlname)
                         ,new OleDbParameter("js", jkd.js)
                         ,new OleDbParameter("mz", jkd.mz)
                         ,new OleDbParameter("jz", jkd.jz)
                         ,new OleDbParameter("sfdj", jkd.sfdj)
                         ,new OleDbParameter("sfqygts", jkd.sfqygts)
                         ,new OleDbParameter("note", jkd.note)
                         ,new OleDbParameter("lxbz", jkd.lxbz)
                         ,new OleDbParameter("jzxh", jkd.jzxh)
                         ,new OleDbParameter("spxh", jkd.spxh)
                         ,new OleDbParameter("baxh", jkd.baxh)
                         ,new OleDbParameter("cm_code", jkd.cmcode)
                         ,new OleDbParameter("fjbh", jkd.fjbh)
                         ,new OleDbParameter("cm_name", jkd.cmname)
                         ,new OleDbParameter("hgcmname", jkd.hgcmname)
                         ,new OleDbParameter("ggxh", jkd.ggxh)
                         ,new OleDbParameter("fd_qnt", jkd.fd_qnt)
                         ,new OleDbParameter("fd_unit", jkd.fd_unit)
                         ,new OleDbParameter("fd2_qnt", jkd.fd2_qnt)
                         ,new OleDbParameter("fd2_unit", jkd.fd2_unit)
                         ,new OleDbParameter("cj_qnt", jkd.cj_qnt)
                         ,new OleDbParameter("cj_unit", jkd.cj_unit)
                         ,new OleDbParameter("mdd", jkd.mdd)
                         ,new OleDbParameter("yb_bz", jkd.yb_bz)
                         ,new OleDbParameter("yb_bzname", jkd.yb_bzname)
                         ,new OleDbParameter("yb_hl", jkd.yb_hl)
                         ,new OleDbParameter("yb_price", jkd.yb_price)
                         ,new OleDbParameter("yb_amt", jkd.yb_amt)
                         ,new OleDbParameter("usd_hl", jkd.usd_hl)
                         ,new OleDbParameter("usd_amt", jkd.usd_amt)
                         ,new OleDbParameter("sccj", jkd.sccj)
                         ,new OleDbParameter("zm_type", jkd.zm_type)
                         ,new OleDbParameter("hh", jkd.hh)
                         ,new OleDbParameter("bbh", jkd.bbh)
                         ,new OleDbParameter("mddname", jkd.mddname)
                         ,new OleDbParameter("cj_unitname", jkd.cj_unitname)
                         ,new OleDbParameter("zmlxbm", jkd.zmlxbm)
                         ,new OleDbParameter("zmcmxh", jkd.zmcmxh)
                         ,new OleDbParameter("mz_unit", jkd.mz_unit)
                         ,new OleDbParameter("mz_unitname", jkd.mz_unitname)
                         ,new OleDbParameter("zm_name", jkd.zm_name)
                         ,new OleDbParameter("fd_unitname", jkd.fd_unitname)
                         ,new OleDbParameter("fd2_unitname", jkd.fd2_unitname)};

                // The insert statement is added before the newid query. Both go to
                // InitialTransaction in this order.
                sqls.Add(sql);
                // After these two calls sqls holds the insert text at index 0 and the id query
                // text at index 1, and it is handed to InitialTransaction as it stands.
                sqls.Add(query);

                // Opens the transaction on this same DataOperate before the insert is queued. Add
                // and Commit below rely on it.
                dataOp.InitialTransaction(sqls);
                // Add is called once, so each successful Save writes exactly one jkdprint row.
                // Besides the columns the export query reads back, this insert also writes sbrq,
                // zmlxbm, zmcmxh, mz_unit and mz_unitname, which that query does not select.
                dataOp.Add(sql, parms);
                // This assigns the same value already set from dt above, so jkd leaves the method
                // carrying the id that was inserted.
                if (dt.Rows.Count == 1)
                {
                    // dt is the table read before the transaction, so this test takes the same
                    // branch as the first one and no new id is requested.
                    jkd.jkdprint_jkd_id = dt.Rows[0]["newid"].ToString();
                }
                // The row is persisted only when Commit completes. An exception before or during
                // the commit lands in the catch, and the method returns false.
                dataOp.Commit();

                // Reached only when Commit returns without throwing. The id left on jkd is the
                // jkd_id of the new row, which is the key Delete takes.
                return true;
            }
            catch (Exception ex)
            { return false; }
        }

        /// <summary>
        /// Removes every jkdprint row whose jkd_id equals JKDID. It returns true even when no row
        /// matched. Exceptions from Add or Commit are not caught, so they propagate to the caller.
        /// </summary>
        public bool Delete(string JKDID)
        {
            // One placeholder for jkd_id, matched by the single entry in the parameter array.
            string sql = @"delete from jkdprint
where jkd_id = @jkd_id";

            // The id is passed as a parameter rather than spliced into the SQL text, so it needs
            // no quote doubling.
            OleDbParameter[] parms = {new OleDbParameter("jkd_id", JKDID)};

            // A fresh instance from the parameterless constructor. No InitialTransaction precedes
            // Add here.
            DataOperate dataOp = new DataOperate();
           
            // Add takes the statement and its parameter array, as in Save.
            dataOp.Add(sql, parms);
           
            // Commit follows Add directly on the same instance, in the same Add-then-Commit order
            // that Save and UpdateJKZB use.
            dataOp.Commit();
            // The number of removed rows is never examined, so true is returned whether zero, one
            // or many rows had that jkd_id, and false is never returned.
            return true;
        }

        /// <summary>
        /// Reads one main-message row from the mybill database, but copies only the jzxsl, bf and
        /// zf totals into the result. The other selected columns are fetched and left unused.
        /// </summary>
        public JKZB GetJKZB(long id)
        {
            // The table is named with three parts, mybill.dbo.t_jkd_main_message, so the database
            // is fixed in the statement itself. id is compared as a bare number, not inside
            // quotes.
            string query = @"SELECT 
                        t_jkd_main_message.id, 
                        t_jkd_main_message.jkdjc_id, 
                        t_jkd_main_message.yd_no, 
                        t_jkd_main_message.ysfsname, 
                        t_jkd_main_message.traf_name, 
                        t_jkd_main_message.hc, 
                        t_jkd_main_message.jzxsl, 
                        t_jkd_main_message.jh_type, 
                        t_jkd_main_message.jh_name, 
                        t_jkd_main_message.qyxz, 
                        t_jkd_main_message.jydwbm, 
                        t_jkd_main_message.jydwmc, 
                        t_jkd_main_message.fhdwbm, 
                        t_jkd_main_message.fhdwmc, 
                        t_jkd_main_message.sbdwbm, 
                        t_jkd_main_message.sbdwmc, 
                        t_jkd_main_message.jnhyd, 
                        t_jkd_main_message.jnhydname, 
                        t_jkd_main_message.ydg, 
                        t_jkd_main_message.ydgname, 
                        t_jkd_main_message.nsdw, 
                        t_jkd_main_message.tdcode, 
                        t_jkd_main_message.zyg, 
                        t_jkd_main_message.zygname, 
                        t_jkd_main_message.cj_type, 
                        t_jkd_main_message.zmxz, 
                        t_jkd_main_message.zmxzname, 
                        t_jkd_main_message.yf_type, 
                        t_jkd_main_message.yf_bz, 
                        t_jkd_main_message.yf_hl, 
                        t_jkd_main_message.yf, 
                        t_jkd_main_message.yf_qnt, 
                        t_jkd_main_message.xkz_no, 
                        t_jkd_main_message.bf_type, 
                        t_jkd_main_message.bf_hl, 
                        t_jkd_main_message.bf, 
                        t_jkd_main_message.hxd_no, 
                        t_jkd_main_message.zf_type, 
                        t_jkd_main_message.zf_hl, 
                        t_jkd_main_message.zf, 
                        t_jkd_main_message.bzzl, 
                        t_jkd_main_message.bzzlname, 
                        t_jkd_main_message.js, 
                        t_jkd_main_message.mz, 
                        t_jkd_main_message.jz, 
                        t_jkd_main_message.sfdj, 
                        t_jkd_main_message.sfqygts, 
                        t_jkd_main_message.note, 
                        t_jkd_main_message.nmemitem, 
                        t_jkd_main_message.userdmg, 
                        t_jkd_main_message.rktime, 
                        t_jkd_main_message.apitime, 
                        t_jkd_main_message.lxbz, 
                        t_jkd_main_message.usetime, 
                        t_jkd_main_message.operid, 
                        t_jkd_main_message.blid, 
                        t_jkd_main_message.usemanuid, 
                        t_jkd_main_message.jzxh, 
                        t_jkd_main_message.spxh, 
                        t_jkd_main_message.baxh, 
                        t_jkd_main_message.GUID, 
                        t_jkd_main_message.CESSION_SENDER, 
                        t_jkd_main_message.BZ 
                        FROM mybill.dbo.t_jkd_main_message
                        WHERE t_jkd_main_message.id = {0}";
            // id is a long, so formatting it produces only digits and a possible minus sign. For
            // example, 42 gives "... WHERE t_jkd_main_message.id = 42". No quoting is needed.
            string sql = string.Format(query, id);
            // Uses a separate named connection instead of the default one that every other method
            // in this class uses.
            DataOperate dataOp = new DataOperate("mybillConnectionString");
            // Query runs on the mybillConnectionString instance created above and returns every
            // matching row as a DataTable.
            DataTable dt = dataOp.Query(sql);
            // Created before the row check, so a JKZB object is returned on every path and the
            // method never returns null.
            JKZB list = new JKZB();
            // With zero rows, or more than one, the returned JKZB keeps its default values, so
            // callers cannot tell "not found" apart from a real row. Field<decimal> throws if any
            // of the three columns is DBNull.
            if (dt.Rows.Count == 1)
            {
                // Field<decimal> needs the column to come back as decimal. An integer-typed jzxsl
                // raises InvalidCastException rather than being converted.
                list.jzxsl = dt.Rows[0].Field<decimal>("jzxsl");
                // bf is read the same way, with the same decimal-type requirement.
                list.bf = dt.Rows[0].Field<decimal>("bf");
                // zf is the last of the three copied totals. This method has no try, so an
                // exception from any of these reads propagates to the caller.
                list.zf = dt.Rows[0].Field<decimal>("zf");
            }
            // Carries jzxsl, bf and zf from the single matched row, or JKZB defaults otherwise.
            return list;
        }

        /// <summary>
        /// Inserts a record built from jkd under jkd.jkdprint_jkd_id, first generating that id when
        /// it is null or empty. jkdjcId is accepted but not used by this body.
        /// </summary>
        public void UpdateJKZB(string jkdjcId, CustomsDeclarationForImport jkd)
        {
            // This first instance is used only when jkd has no id yet.
            DataOperate dataOp = new DataOperate();
            // An id already set on jkd is kept and reused, so calling this twice with the same
            // object inserts under the same id both times.
            if (string.IsNullOrEmpty(jkd.jkdprint_jkd_id))
            {
                // Same id query as Save, run only when an id is needed.
                string query = @"select newid() newid";

                // This query runs on the first DataOperate. That instance is used only for id
                // generation and is replaced before the insert.
                DataTable dt = dataOp.Query(query);
                // When the query does not give exactly one row, jkdprint_jkd_id stays null or
                // empty, and the insert below still runs with that value for both id and jkd_id.
                if (dt.Rows.Count == 1)
                {
                    // The caller can read the generated id from jkd once the call returns. The
                    // target table here is t_jk_product, not jkdprint.
                    jkd.jkdprint_jkd_id = dt.Rows[0]["newid"].ToString();
                }
            }

            // As in Save, the column list, the placeholder list and the parms array must stay
            // aligned position by position. This one has an extra leading id column.
            string sql = @"insert into t_jk_product
                        (
                        id
                        ,jkd_id
                      ,yd_no
                      ,ysfs
                      ,ysfsname
                      ,traf_name
                      ,hc
                      ,jzxsl
                      ,jh_type
                      ,jh_name
                      ,qyxz
                      ,jydwbm
                      ,jydwmc
                      ,fhdwbm
                      ,fhdwmc
                      ,sbdwbm
                      ,sbdwmc
                      ,sbrq
                      ,jnhyd
                      ,jnhydname
                      ,ydg
                      ,ydgname
                      ,nsdw
                      ,tdcode
                      ,zyg
                      ,zygname
                      ,cj_type
                      ,marks_and_numbers
                      ,marks_and_numbersname
                      ,if_type
                      ,if_bz
                      ,if_hl
                      ,if_amt
                      ,if_qnt
                      ,xkz_no
                      ,bf_type
                      ,bf_hl
                      ,bf_amt
                      ,hxd_no
                      ,zf_type
                      ,zf_hl
                      ,zf_amt
                      ,bzzl
                      ,bzzlname
                      ,js
                      ,mz
                      ,jz
                      ,sfdj
                      ,sfqygts
                      ,note
                      ,lxbz
                      ,jzxh
                      ,spxh
                      ,baxh
                      ,cm_code
                      ,fjbh
                      ,cm_name
                      ,hgcmname
                      ,ggxh
                      ,fd_qnt
                      ,fd_unit
                      ,fd2_qnt
                      ,fd2_unit
                      ,cj_qnt
                      ,cj_unit
                      ,mdd
                      ,yb_bz
                      ,yb_bzname
                      ,yb_hl
                      ,yb_price
                      ,yb_amt
                      ,usd_hl
                      ,usd_amt
                      ,sccj
                      ,zm_type
                      ,hh
                      ,bbh
                      ,mddname
                      ,cj_unitname
                      ,zmlxbm
                      ,zmcmxh
                      ,mz_unit
                      ,mz_unitname
                      ,zm_name
                      ,fd_unitname
                      ,fd2_unitname
                        )
                        values
                        (
                        @id
                        ,@jkd_id
                        ,@yd_no
                      ,@ysfs
                      ,@ysfsname
                      ,@traf_name
                      ,@hc
                      ,@jzxsl
                      ,@jh_type
                      ,@jh_name
                      ,@qyxz
                      ,@jydwbm
                      ,@jydwmc
                      ,@fhdwbm
                      ,@fhdwmc
                      ,@sbdwbm
                      ,@sbdwmc
                      ,@sbrq
                      ,@jnhyd
                      ,@jnhydname
                      ,@ydg
                      ,@ydgname
                      ,@nsdw
                      ,@tdcode
                      ,@zyg
                      ,@zygname
                      ,@cj_type
                      ,@marks_and_numbers
                      ,@marks_and_numbersname
                      ,@if_type
                      ,@if_bz
                      ,@if_hl
                      ,@if_amt
                      ,@if_qnt
                      ,@xkz_no
                      ,@bf_type
                      ,@bf_hl
                      ,@bf_amt
                      ,@hxd_no
                      ,@zf_type
                      ,@zf_hl
                      ,@zf_amt
                      ,@bzzl
                      ,@bzzlname
                      ,@js
                      ,@mz
                      ,@jz
                      ,@sfdj
                      ,@sfqygts
                      ,@note
                      ,@lxbz
                      ,@jzxh
                      ,@spxh
                      ,@baxh
                      ,@cm_code
                      ,@fjbh
                      ,@cm_name
                      ,@hgcmname
                      ,@ggxh
                      ,@fd_qnt
                      ,@fd_unit
                      ,@fd2_qnt
                      ,@fd2_unit
                      ,@cj_qnt
                      ,@cj_unit
                      ,@mdd
                      ,@yb_bz
                      ,@yb_bzname
                      ,@yb_hl
                      ,@yb_price
                      ,@yb_amt
                      ,@usd_hl
                      ,@usd_amt
                      ,@sccj
                      ,@zm_type
                      ,@hh
                      ,@bbh
                      ,@mddname
                      ,@cj_unitname
                      ,@zmlxbm
                      ,@zmcmxh
                      ,@mz_unit
                      ,@mz_unitname
                      ,@zm_name
                      ,@fd_unitname
                      ,@fd2_unitname
                        )";

            // The first two entries both carry jkd.jkdprint_jkd_id. Because OLE DB binds by
            // position, they fill @id and @jkd_id with the same value, even though the parameter
            // names repeat. The remaining entries follow the same order and property mapping as in
            // Save.
            OleDbParameter[] parms = {new OleDbParameter("jkdprint_jkd_id", jkd.jkdprint_jkd_id)
                ,new OleDbParameter("jkdprint_jkd_id", jkd.jkdprint_jkd_id)
                         ,new OleDbParameter("yd_no", jkd.jkdprint_yd_no)   
                         ,new OleDbParameter("ysfs", jkd.jkdprint_ysfs)  
                         ,new OleDbParameter("ysfsname", jkd.jkdprint_ysfsname)  
                         ,new OleDbParameter("traf_name", jkd.jkdprint_traf_name)  
                         ,new OleDbParameter("hc", jkd.jkdprint_hc)  
                         ,new OleDbParameter("jzxsl", jkd.jkdprint_jzxsl)   
                         ,new OleDbParameter("jh_type", jkd.jkdprint_jh_type)
                         ,new OleDbParameter("jh_name", jkd.jkdprint_jh_name)
                         ,new OleDbParameter("qyxz", jkd.jkdprint_qyxz)
                         ,new OleDbParameter("jydwbm", jkd.jkdprint_jydwbm)
                         ,new OleDbParameter("jydwmc", jkd.jkdprint_jydwmc)
                         ,new OleDbParameter("fhdwbm", jkd.jkdprint_fhdwbm)
                         ,new OleDbParameter("fhdwmc", jkd.jkdprint_fhdwmc)
                         ,new OleDbParameter("sbdwbm", jkd.JKDPRINT_sbdwbm)
                         ,new OleDbParameter("sbdwmc", jkd.JKDPRINT_sbdwmc)
                         ,new OleDbParameter("sbrq", jkd.JKDPRINT_sbrq)
                         ,new OleDbParameter("jnhyd", jkd.jnhyd)
                         ,new OleDbParameter("jnhydname", jkd.jnhydname)
                         ,new OleDbParameter("ydg", jkd.ydg)
                         ,new OleDbParameter("ydgname", jkd.ydgname)
                         ,new OleDbParameter("nsdw", jkd.nsdw)
                         ,new OleDbParameter("tdcode", jkd.tdcode)
                         ,new OleDbParameter("zyg", jkd.zyg)
                         ,new OleDbParameter("zygname", jkd.zygname)
                         ,new OleDbParameter("cj_type", jkd.cj_type)
                         ,new OleDbParameter("marks_and_numbers", jkd.marks_and_numbers)
                         ,new OleDbParameter("marks_and_numbersname", jkd.marks_and_numbersname)
                         ,new OleDbParameter("if_type", jkd.if_type)
                         ,new OleDbParameter("if_bz", jkd.if_bz)
                         ,new OleDbParameter("if_hl", jkd.if_hl)
                         ,new OleDbParameter("if_amt", jkd.if_amt)
                         ,new OleDbParameter("if_qnt", jkd.if_qnt)
                         ,new OleDbParameter("xkz_no", jkd.xkz_no)
                         ,new OleDbParameter("bf_type", jkd.bf_type)
                         ,new OleDbParameter("bf_hl", jkd.bf_hl)
                         ,new OleDbParameter("bf_amt", jkd.bf)
                         ,new OleDbParameter("hxd_no", jkd.hxd_no)
                         ,new OleDbParameter("zf_type", jkd.zf_type)
                         ,new OleDbParameter("zf_hl", jkd.zf_hl)
                         ,new OleDbParameter("zf_amt", jkd.zf)
                         ,new OleDbParameter("bzzl", jkd.bzzl)
                         ,new OleDbParameter("bzzlname", jkd.bzzlname)
                         ,new OleDbParameter("js", jkd.js)
                         ,new OleDbParameter("mz", jkd.mz)
                         ,new OleDbParameter("jz", jkd.jz)
                         ,new OleDbParameter("sfdj", jkd.sfdj)
                         ,new OleDbParameter("sfqygts", jkd.sfqygts)
                         ,new OleDbParameter("note", jkd.note)
                         ,new OleDbParameter("lxbz", jkd.lxbz)
                         ,new OleDbParameter("jzxh", jkd.jzxh)
                         ,new OleDbParameter("spxh", jkd.spxh)
                         ,new OleDbParameter("baxh", jkd.baxh)
                         ,new OleDbParameter("cm_code", jkd.cmcode)
                         ,new OleDbParameter("fjbh", jkd.fjbh)
                         ,new OleDbParameter("cm_name", jkd.cmname)
                         ,new OleDbParameter("hgcmname", jkd.hgcmname)
                         ,new OleDbParameter("ggxh", jkd.ggxh)
                         ,new OleDbParameter("fd_qnt", jkd.fd_qnt)
                         ,new OleDbParameter("fd_unit", jkd.fd_unit)
                         ,new OleDbParameter("fd2_qnt", jkd.fd2_qnt)
                         ,new OleDbParameter("fd2_unit", jkd.fd2_unit)
                         ,new OleDbParameter("cj_qnt", jkd.cj_qnt)
                         ,new OleDbParameter("cj_unit", jkd.cj_unit)
                         ,new OleDbParameter("mdd", jkd.mdd)
                         ,new OleDbParameter("yb_bz", jkd.yb_bz)
                         ,new OleDbParameter("yb_bzname", jkd.yb_bzname)
                         ,new OleDbParameter("yb_hl", jkd.yb_hl)
                         ,new OleDbParameter("yb_price", jkd.yb_price)
                         ,new OleDbParameter("yb_amt", jkd.yb_amt)
                         ,new OleDbParameter("usd_hl", jkd.usd_hl)
                         ,new OleDbParameter("usd_amt", jkd.usd_amt)
                         ,new OleDbParameter("sccj", jkd.sccj)
                         ,new OleDbParameter("zm_type", jkd.zm_type)
                         ,new OleDbParameter("hh", jkd.hh)
                         ,new OleDbParameter("bbh", jkd.bbh)
                         ,new OleDbParameter("mddname", jkd.mddname)
                         ,new OleDbParameter("cj_unitname", jkd.cj_unitname)
                         ,new OleDbParameter("zmlxbm", jkd.zmlxbm)
                         ,new OleDbParameter("zmcmxh", jkd.zmcmxh)
                         ,new OleDbParameter("mz_unit", jkd.mz_unit)
                         ,new OleDbParameter("mz_unitname", jkd.mz_unitname)
                         ,new OleDbParameter("zm_name", jkd.zm_name)
                         ,new OleDbParameter("fd_unitname", jkd.fd_unitname)
                         ,new OleDbParameter("fd2_unitname", jkd.fd2_unitname)};
            
            // A new DataOperate is created for the insert. No InitialTransaction call is made on
            // it, unlike in Save.
            dataOp = new DataOperate();
            
            // Add gets the t_jk_product insert and its parameter array, which is one entry longer
            // than the one in Save because of the leading id. Every placeholder still pairs with
            // the entry at the same index.
            dataOp.Add(sql, parms);
            
            // Exceptions from the insert or the commit are not caught here and reach the caller.
            // The method has no return value to signal failure.
            dataOp.Commit();

        }
    }
}
