/*
 * Runs one feedback pass for the certification feedback view. It reads a status code and a
 * feedback text from a single query, then builds a list of `Declare` items: one per named query,
 * with the set of queries chosen by the tab index. `Chk_fk` validates the list, and any message it
 * produces stops the run. Otherwise the item counts are summed, and per-item messages are
 * collected through `Fk_cl_year` and `GetFkMessage`. Index 2 finishes through `Zs_dyfk_cl` and an
 * optional `UpdateTshzFkData` save. The other handled indices save the message list as JSON. UI
 * changes are queued on the certification control's `Dispatcher`, and `WaitImg` frames the whole
 * run.
 */
using ETRIMP_BusinessLogic;
using ElraDor.Helper;
using ElraDor.WPFWindow;
using DradaZo;
using MahApps.Metro.Controls;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;

namespace ETRIMP_IntegrationPlatWPF.ViewModel
{
    public partial class CertificationFeedbackViewModel : ObservableObject
    {
        /// <summary>
        /// Only indices 2, 3, 4, 5, 7 and 8 load anything. For another index the list stays empty,
        /// so `intC2Result` is 0 and the run stops with a prompt unless `DJZT` is "C02". Even then,
        /// neither final branch matches, so nothing is saved or refreshed. `m_cpcode` is not read
        /// in this body.
        /// </summary>
        public void fkxx_cl(string m_cpcode, int IndexOfBeck)
        {
            // `WaitImg` is cleared here and set back to true in `finally`, so it is restored on
            // the early returns and on exceptions as well.
            WaitImg = false;
            try
            {
                // `temp` can only change once, in the `DJZT` check below. It is passed to `Chk_fk`
                // by value, so its value after that check decides every later branch that tests
                // it.
                bool temp = true;
                string fkText = string.Empty;
                string DJZT = string.Empty;
                int intC2Result = 0;

                // Only the first row of the first table is read. If either column is missing, or
                // the set has no rows, `DJZT` and `fkText` stay empty. The `using` disposes this
                // `DataSet` right after the two values are copied out.
                using (DataSet ds = _bizLogic.FillData("sys_amm_mobile_myzl_id", ""))
                {
                    if (ds != null && ds.Tables.Count != 0)
                    {
                        if (ds.Tables[0].Rows.Count != 0)
                        {
                            if (ds.Tables[0].Columns.Contains("bh"))
                            {
                                DJZT = ds.Tables[0].Rows[0]["bh"].ToString();
                            }
                            if (ds.Tables[0].Columns.Contains("sp8"))
                            {
                                fkText = ds.Tables[0].Rows[0]["sp8"].ToString();
                            }
                        }
                    }
                }
                // `temp` becomes false only for the status codes "C02" and "C4C6" with a text
                // shorter than 6 characters. For example, `DJZT` "C4C6" with an empty `fkText`, or
                // "C02" with "ABC", both clear it. Any other status, such as "C01", leaves `temp`
                // true whatever the text length.
                if (DJZT == "C02" || DJZT == "C4C6")
                {
                    if (fkText.Length < 6)
                    {
                        temp = false;
                    }
                }

                var list = new List<Declare>();

                // Index 2 loads 58 queries and wraps them all. The next argument spellings must
                // stay exact: later steps compare `item.Code` case-sensitively against "id",
                // "ZLBH" and "ID", and `isUpdate` only turns true for a Code of "ID".
                if (IndexOfBeck == 2)
                {
                    DataSet data = _bizLogic.FillData("sys_amm_mobile_myzl_c01legal", "");
                    DataSet data2 = _bizLogic.FillData("sys_amm_mobile_myzl_c02legal", "");
                    DataSet data3 = _bizLogic.FillData("sys_amm_mobile_myzl_c02finance", "");
                    DataSet data4 = _bizLogic.FillData("sys_amm_mobile_myzl_c02profit", "");
                    DataSet data5 = _bizLogic.FillData("sys_amm_mobile_myzl_c02psn", "");
                    DataSet data6 = _bizLogic.FillData("sys_amm_mobile_myzl_c02equip", "");
                    DataSet data7 = _bizLogic.FillData("sys_amm_mobile_myzl_c02transformer", "");
                    DataSet data8 = _bizLogic.FillData("sys_amm_mobile_myzl_c02cmpcs", "");
                    DataSet data9 = _bizLogic.FillData("sys_amm_mobile_myzl_c02trm", "");
                    DataSet data10 = _bizLogic.FillData("sys_amm_mobile_myzl_c02circuit", "");
                    DataSet data11 = _bizLogic.FillData("sys_amm_mobile_myzl_c02psr", "");
                    DataSet data12 = _bizLogic.FillData("sys_amm_mobile_myzl_c02ej", "");
                    DataSet data13 = _bizLogic.FillData("sys_amm_mobile_myzl_c02idlim", "");
                    DataSet data14 = _bizLogic.FillData("sys_amm_mobile_myzl_c02safe", "");
                    DataSet data15 = _bizLogic.FillData("sys_amm_mobile_myzl_c02stnd", "");
                    DataSet data16 = _bizLogic.FillData("sys_amm_mobile_myzl_c02orngfzr_f", "");
                    DataSet data17 = _bizLogic.FillData("sys_amm_mobile_myzl_c02orngfw", "");
                    DataSet data18 = _bizLogic.FillData("sys_amm_mobile_myzl_c02orngjsr", "");
                    DataSet data19 = _bizLogic.FillData("sys_amm_mobile_myzl_c02orngfzr", "");
                    DataSet data20 = _bizLogic.FillData("sys_amm_mobile_myzl_c02qa", "");
                    DataSet data21 = _bizLogic.FillData("sys_amm_mobile_myzl_c02fqmp", "");
                    DataSet data22 = _bizLogic.FillData("sys_amm_mobile_myzl_c02mp", "");
                    DataSet data23 = _bizLogic.FillData("sys_amm_mobile_myzl_c02orngzt", "");
                    DataSet data24 = _bizLogic.FillData("sys_amm_mobile_myzl_c02orngscsb", "");
                    DataSet data25 = _bizLogic.FillData("sys_amm_mobile_myzl_c02orngsssb", "");
                    DataSet data26 = _bizLogic.FillData("sys_amm_myzl_c02orng", "");
                    DataSet data27 = _bizLogic.FillData("sys_amm_mobile_myzl_c03yxfoss", "");
                    DataSet data28 = _bizLogic.FillData("sys_amm_mobile_myzl_c04vir_id", "");
                    DataSet data29 = _bizLogic.FillData("sys_amm_mobile_myzl_c04vir_legal", "");
                    DataSet data30 = _bizLogic.FillData("sys_amm_mobile_myzl_c04vir_equip", "");
                    DataSet data31 = _bizLogic.FillData("sys_amm_mobile_myzl_c04vir_hardware", "");
                    DataSet data32 = _bizLogic.FillData("sys_amm_mobile_myzl_c04vir_software", "");
                    DataSet data33 = _bizLogic.FillData("sys_amm_mobile_myzl_c04vir_final", "");
                    DataSet data34 = _bizLogic.FillData("sys_amm_mobile_myzl_c04vir_signature", "");
                    DataSet data35 = _bizLogic.FillData("sys_amm_mobile_myzl_c04vir_agent", "");
                    DataSet data36 = _bizLogic.FillData("sys_amm_mobile_myzl_c04vir_level", "");
                    DataSet data37 = _bizLogic.FillData("sys_amm_mobile_myzl_c04vir_channel", "");
                    DataSet data38 = _bizLogic.FillData("sys_amm_mobile_myzl_c04vir_firm", "");
                    DataSet data39 = _bizLogic.FillData("sys_amm_mobile_myzl_c04vir_product", "");
                    DataSet data40 = _bizLogic.FillData("sys_amm_mobile_myzl_c04vir_melt", "");
                    DataSet data41 = _bizLogic.FillData("sys_amm_mobile_myzl_c04safety", "");
                    DataSet data42 = _bizLogic.FillData("sys_amm_mobile_myzl_c4c6precv", "");
                    DataSet data43 = _bizLogic.FillData("sys_amm_mobile_myzl_c4c6cm", "");
                    DataSet data44 = _bizLogic.FillData("sys_amm_mobile_myzl_c4c6cap", "");
                    DataSet data45 = _bizLogic.FillData("sys_amm_mobile_myzl_c4c6area", "");
                    DataSet data46 = _bizLogic.FillData("sys_amm_mobile_myzl_c4c6archival", "");
                    DataSet data47 = _bizLogic.FillData("sys_amm_mobile_myzl_c4c6camera", "");
                    DataSet data48 = _bizLogic.FillData("sys_amm_mobile_myzl_c4c6ppc", "");
                    DataSet data49 = _bizLogic.FillData("sys_amm_mobile_myzl_c4c6firmgrpfq", "");
                    DataSet data50 = _bizLogic.FillData("sys_amm_mobile_myzl_c4c6firmgrp", "");
                    DataSet data51 = _bizLogic.FillData("sys_amm_mobile_myzl_c4c6firmgrpzt", "");
                    DataSet data52 = _bizLogic.FillData("sys_amm_mobile_myzl_c4c6firmgrpry", "");
                    DataSet data53 = _bizLogic.FillData("sys_amm_mobile_myzl_c4c6firmgrpry_", "");
                    DataSet data54 = _bizLogic.FillData("sys_amm_mobile_myzl_c4c6firmgrpzgyg", "");
                    DataSet data55 = _bizLogic.FillData("sys_amm_mobile_myzl_c4c6firmgrpexh", "");
                    DataSet data56 = _bizLogic.FillData("sys_amm_mobile_myzl_c4c6firmgrpyhb", "");
                    DataSet data57 = _bizLogic.FillData("sys_amm_mobile_myzl_c4c6firmgrpshb", "");
                    DataSet data58 = _bizLogic.FillData("sys_amm_mobile_myzl_c4c6firmgrphgb", "");

                    // The order of these `Add` calls, not the fetch order above, is the order in
                    // which `AddFkItem` calls are queued and messages are built. For example,
                    // c02profit comes before c02legal, and c4c6firmgrpshb comes before
                    // c4c6firmgrpfq. Reordering them changes the order of the feedback output.
                    list.Add(new Declare("sys_amm_mobile_myzl_c01legal", "id", "ZLBH", data, DeclareType.DataSet, new[] { "clzt", "djbh", "sbsj" }, BagType.ML14));
                    list.Add(new Declare("sys_amm_mobile_myzl_c02profit", "id", "ZLBH", data4, DeclareType.DataSet, new[] { "clzt", "djbh,0", "sbsj" }, BagType.ML14));
                    list.Add(new Declare("sys_amm_mobile_myzl_c02legal", "id", "ZLBH", data2, DeclareType.DataSet, new[] { "clzt", "djbh,0", "sbsj" }, BagType.ML14));
                    list.Add(new Declare("sys_amm_mobile_myzl_c02psn", "id", "ZLBH", data5, DeclareType.DataSet, new[] { "clzt", "djbh,0", "sbsj" }, BagType.ML14));
                    list.Add(new Declare("sys_amm_mobile_myzl_c02finance", "id", "ZLBH", data3, DeclareType.DataSet, new[] { "clzt", "djbh,0", "sbsj" }, BagType.ML14));
                    list.Add(new Declare("sys_amm_mobile_myzl_c02equip", "id", "ZLBH", data6, DeclareType.DataSet, new[] { "clzt", "djbh,0", "sbsj" }, BagType.ML14));
                    list.Add(new Declare("sys_amm_mobile_myzl_c02transformer", "id", "ZLBH", data7, DeclareType.DataSet, new[] { "clzt", "djbh,0", "sbsj" }, BagType.ML14));
                    list.Add(new Declare("sys_amm_mobile_myzl_c02cmpcs", "id", "ZLBH", data8, DeclareType.DataSet, new[] { "clzt", "djbh", "sbsj" }, BagType.ML14));
                    list.Add(new Declare("sys_amm_mobile_myzl_c02trm", "id", "ZLBH", data9, DeclareType.DataSet, new[] { "clzt", "djbh,0", "sbsj" }, BagType.ML14));
                    list.Add(new Declare("sys_amm_mobile_myzl_c02circuit", "id", "ZLBH", data10, DeclareType.DataSet, new[] { "clzt", "djbh,0", "sbsj" }, BagType.ML14));
                    list.Add(new Declare("sys_amm_mobile_myzl_c02psr", "id", "ZLBH", data11, DeclareType.DataSet, new[] { "clzt", "djbh,0", "sbsj" }, BagType.ML14));
                    list.Add(new Declare("sys_amm_mobile_myzl_c02ej", "id", "ZLBH", data12, DeclareType.DataSet, new[] { "clzt", "djbh,0", "sbsj" }, BagType.ML14));
                    list.Add(new Declare("sys_amm_mobile_myzl_c02idlim", "id", "ZLBH", data13, DeclareType.DataSet, new[] { "clzt", "djbh,0", "sbsj" }, BagType.ML14));
                    list.Add(new Declare("sys_amm_mobile_myzl_c02safe", "id", "ZLBH", data14, DeclareType.DataSet, new[] { "clzt", "djbh,0", "sbsj" }, BagType.ML14));
                    list.Add(new Declare("sys_amm_mobile_myzl_c02stnd", "id", "ZLBH", data15, DeclareType.DataSet, new[] { "clzt", "djbh,0", "sbsj" }, BagType.ML14));
                    list.Add(new Declare("sys_amm_mobile_myzl_c02orngfzr_f", "id", "ZLBH", data16, DeclareType.DataSet, new[] { "djbh,0", "clzt", "sbsj" }, BagType.ML14));
                    list.Add(new Declare("sys_amm_mobile_myzl_c02orngfw", "id", "ZLBH", data17, DeclareType.DataSet, new[] { "djbh,0", "clzt", "sbsj" }, BagType.ML14));
                    list.Add(new Declare("sys_amm_mobile_myzl_c02orngjsr", "id", "ZLBH", data18, DeclareType.DataSet, new[] { "djbh,0", "clzt", "sbsj" }, BagType.ML14));
                    list.Add(new Declare("sys_amm_mobile_myzl_c02orngfzr", "id", "ZLBH", data19, DeclareType.DataSet, new[] { "djbh,0", "clzt", "sbsj" }, BagType.ML14));
                    list.Add(new Declare("sys_amm_mobile_myzl_c02qa", "id", "ZLBH", data20, DeclareType.DataSet, new[] { "clzt", "djbh,0", "sbsj" }, BagType.ML14));
                    list.Add(new Declare("sys_amm_mobile_myzl_c02fqmp", "id", "ZLBH", data21, DeclareType.DataSet, new[] { "clzt", "djbh,0", "sbsj" }, BagType.ML14));
                    list.Add(new Declare("sys_amm_mobile_myzl_c02mp", "id", "ZLBH", data22, DeclareType.DataSet, new[] { "clzt", "djbh,0", "sbsj" }, BagType.ML14));
                    list.Add(new Declare("sys_amm_mobile_myzl_c02orngzt", "id", "ZLBH", data23, DeclareType.DataSet, new[] { "clzt", "djbh,0", "sbsj" }, BagType.ML14));
                    list.Add(new Declare("sys_amm_mobile_myzl_c02orngscsb", "id", "ZLBH", data24, DeclareType.DataSet, new[] { "djbh,0", "clzt", "sbsj" }, BagType.ML14));
                    list.Add(new Declare("sys_amm_mobile_myzl_c02orngsssb", "id", "ZLBH", data25, DeclareType.DataSet, new[] { "djbh,0", "clzt", "sbsj" }, BagType.ML14));
                    list.Add(new Declare("sys_amm_myzl_c02orng", "ZLBH", "id", data26, DeclareType.DataSet, new[] { "djbh,0", "clzt", "sbsj" }, BagType.ML14));
                    list.Add(new Declare("sys_amm_mobile_myzl_c03yxfoss", "id", "ZLBH", data27, DeclareType.DataSet, new[] { "clzt", "djbh", "sbsj" }, BagType.ML14));
                    list.Add(new Declare("sys_amm_mobile_myzl_c04vir_id", "id", "ZLBH", data28, DeclareType.DataSet, new[] { "clzt", "djbh", "sbsj" }, BagType.ML14));
                    list.Add(new Declare("sys_amm_mobile_myzl_c04vir_legal", "id", "ZLBH", data29, DeclareType.DataSet, new[] { "clzt", "djbh,0", "sbsj" }, BagType.ML14));
                    list.Add(new Declare("sys_amm_mobile_myzl_c04vir_equip", "id", "ZLBH", data30, DeclareType.DataSet, new[] { "clzt", "djbh,0", "sbsj" }, BagType.ML14));
                    list.Add(new Declare("sys_amm_mobile_myzl_c04vir_hardware", "id", "ZLBH", data31, DeclareType.DataSet, new[] { "clzt", "djbh,0", "sbsj" }, BagType.ML14));
                    list.Add(new Declare("sys_amm_mobile_myzl_c04vir_software", "id", "ZLBH", data32, DeclareType.DataSet, new[] { "clzt", "djbh,0", "sbsj" }, BagType.ML14));
                    list.Add(new Declare("sys_amm_mobile_myzl_c04vir_final", "id", "ZLBH", data33, DeclareType.DataSet, new[] { "clzt", "djbh,0", "sbsj" }, BagType.ML14));
                    list.Add(new Declare("sys_amm_mobile_myzl_c04vir_agent", "id", "ZLBH", data35, DeclareType.DataSet, new[] { "clzt", "djbh,0", "sbsj" }, BagType.ML14));
                    list.Add(new Declare("sys_amm_mobile_myzl_c04vir_level", "id", "ZLBH", data36, DeclareType.DataSet, new[] { "clzt", "djbh,0", "sbsj" }, BagType.ML14));
                    list.Add(new Declare("sys_amm_mobile_myzl_c04vir_channel", "id", "ZLBH", data37, DeclareType.DataSet, new[] { "clzt", "djbh,0", "sbsj" }, BagType.ML14));
                    list.Add(new Declare("sys_amm_mobile_myzl_c04vir_firm", "id", "ZLBH", data38, DeclareType.DataSet, new[] { "clzt", "djbh,0", "sbsj" }, BagType.ML14));
                    list.Add(new Declare("sys_amm_mobile_myzl_c04vir_product", "id", "ZLBH", data39, DeclareType.DataSet, new[] { "clzt", "djbh,0", "sbsj" }, BagType.ML14));
                    list.Add(new Declare("sys_amm_mobile_myzl_c04vir_signature", "id", "ZLBH", data34, DeclareType.DataSet, new[] { "clzt", "djbh,0", "sbsj" }, BagType.ML14));
                    list.Add(new Declare("sys_amm_mobile_myzl_c04vir_melt", "id", "ZLBH", data40, DeclareType.DataSet, new[] { "clzt", "djbh,0", "sbsj" }, BagType.ML14));
                    list.Add(new Declare("sys_amm_mobile_myzl_c04safety", "id", "ZLBH", data41, DeclareType.DataSet, new[] { "clzt", "djbh,0", "sbsj" }, BagType.ML14));
                    list.Add(new Declare("sys_amm_mobile_myzl_c4c6precv", "ID", "ZLBH", data42, DeclareType.DataSet, new string[] { "clzt", "djbh,0", "sbsj" }, BagType.ML14));
                    list.Add(new Declare("sys_amm_mobile_myzl_c4c6cm", "ID", "ZLBH", data43, DeclareType.DataSet, new string[] { "clzt", "djbh,0", "sbsj" }, BagType.ML14));
                    list.Add(new Declare("sys_amm_mobile_myzl_c4c6cap", "ID", "ZLBH", data44, DeclareType.DataSet, new string[] { "clzt", "djbh,0", "sbsj" }, BagType.ML14));
                    list.Add(new Declare("sys_amm_mobile_myzl_c4c6area", "ID", "ZLBH", data45, DeclareType.DataSet, new string[] { "clzt", "djbh,0", "sbsj" }, BagType.ML14));
                    list.Add(new Declare("sys_amm_mobile_myzl_c4c6archival", "ID", "ZLBH", data46, DeclareType.DataSet, new string[] { "clzt", "djbh,0", "sbsj" }, BagType.ML14));
                    list.Add(new Declare("sys_amm_mobile_myzl_c4c6camera", "ID", "ZLBH", data47, DeclareType.DataSet, new string[] { "clzt", "djbh,0", "sbsj" }, BagType.ML14));
                    list.Add(new Declare("sys_amm_mobile_myzl_c4c6ppc", "ID", "ZLBH", data48, DeclareType.DataSet, new string[] { "clzt", "djbh,0", "sbsj" }, BagType.ML14));
                    list.Add(new Declare("sys_amm_mobile_myzl_c4c6firmgrpshb", "ID", "ZLBH", data57, DeclareType.DataSet, new string[] { "clzt", "djbh,0", "sbsj" }, BagType.ML14));
                    list.Add(new Declare("sys_amm_mobile_myzl_c4c6firmgrpfq", "ID", "ZLBH", data49, DeclareType.DataSet, new string[] { "clzt", "djbh,0", "sbsj" }, BagType.ML14));
                    list.Add(new Declare("sys_amm_mobile_myzl_c4c6firmgrp", "ID", "ZLBH", data50, DeclareType.DataSet, new string[] { "clzt", "djbh,0", "sbsj" }, BagType.ML14));
                    list.Add(new Declare("sys_amm_mobile_myzl_c4c6firmgrpzt", "ID", "ZLBH", data51, DeclareType.DataSet, new string[] { "clzt", "djbh,0", "sbsj" }, BagType.ML14));
                    list.Add(new Declare("sys_amm_mobile_myzl_c4c6firmgrpry", "ID", "ZLBH", data52, DeclareType.DataSet, new string[] { "clzt", "djbh,0", "sbsj" }, BagType.ML14));
                    list.Add(new Declare("sys_amm_mobile_myzl_c4c6firmgrpry_", "ID", "ZLBH", data53, DeclareType.DataSet, new string[] { "clzt", "djbh,0", "sbsj" }, BagType.ML14));
                    list.Add(new Declare("sys_amm_mobile_myzl_c4c6firmgrpzgyg", "ID", "ZLBH", data54, DeclareType.DataSet, new string[] { "clzt", "djbh,0", "sbsj" }, BagType.ML14));
                    list.Add(new Declare("sys_amm_mobile_myzl_c4c6firmgrpexh", "ID", "ZLBH", data55, DeclareType.DataSet, new string[] { "clzt", "djbh,0", "sbsj" }, BagType.ML14));
                    list.Add(new Declare("sys_amm_mobile_myzl_c4c6firmgrpyhb", "ID", "ZLBH", data56, DeclareType.DataSet, new string[] { "clzt", "djbh,0", "sbsj" }, BagType.ML14));
                    list.Add(new Declare("sys_amm_mobile_myzl_c4c6firmgrphgb", "ID", "ZLBH", data58, DeclareType.DataSet, new string[] { "clzt", "djbh,0", "sbsj" }, BagType.ML14));
                    // The loop walks a `ToArray` snapshot because removing from a `List` while
                    // enumerating it directly throws `InvalidOperationException`.
                    foreach (var item in list.ToArray())
                    {
                        // An item is dropped only when it has a non-empty `Row`, `DJZT` is not
                        // empty, and its table name lacks "_" + `DJZT` (compared ignoring case).
                        // With `DJZT` "C02", "sys_amm_mobile_myzl_c02legal" contains "_c02" and is
                        // kept, while "sys_amm_mobile_myzl_c01legal" is removed. Items with a null
                        // or empty `Row` are always kept, and an empty `DJZT` keeps everything.
                        if (item.Row != null && item.Row.Length != 0 && DJZT.Length > 0 && item.TableName.IndexOf("_" + DJZT, StringComparison.OrdinalIgnoreCase) < 0)
                        {
                            list.Remove(item);
                        }
                    }
                }
                else if (IndexOfBeck == 3)
                {
                    // Indices 3, 4, 5 and 7 each load one or two tables. The `DJZT` filter above
                    // applies only to index 2, so these items are never removed.
                    DataSet data = _bizLogic.FillData("sys_amm_mobile_myzl_c02orngfzr", "");
                    list.Add(new Declare("sys_amm_mobile_myzl_c02orngfzr", "id", "ZLBH", data, DeclareType.DataSet, new[] { "djbh,0", "clzt", "sbsj" }, BagType.ML14));
                }
                else if (IndexOfBeck == 4)
                {
                    DataSet data = _bizLogic.FillData("sys_amm_mobile_myzl_c02orngjsr", "");
                    list.Add(new Declare("sys_amm_mobile_myzl_c02orngjsr", "id", "ZLBH", data, DeclareType.DataSet, new[] { "djbh,0", "clzt", "sbsj" }, BagType.ML14));
                }
                else if (IndexOfBeck == 5)
                {
                    DataSet data = _bizLogic.FillData("sys_amm_mobile_myzl_c02orngzgyg", "");
                    list.Add(new Declare("sys_amm_mobile_myzl_c02orngzgyg", "id", "ZLBH", data, DeclareType.DataSet, new[] { "djbh,0", "clzt", "sbsj" }, BagType.ML14));
                }
                else if (IndexOfBeck == 7)
                {
                    DataSet data = _bizLogic.FillData("sys_amm_mobile_myzl_c02orngfzr_f", "");
                    DataSet data2 = _bizLogic.FillData("sys_amm_mobile_myzl_c02orngfw", "");
                    list.Add(new Declare("sys_amm_mobile_myzl_c02orngfzr_f", "id", "ZLBH", data, DeclareType.DataSet, new[] { "djbh,0", "clzt", "sbsj" }, BagType.ML14));
                    list.Add(new Declare("sys_amm_mobile_myzl_c02orngfw", "id", "ZLBH", data2, DeclareType.DataSet, new[] { "djbh,0", "clzt", "sbsj" }, BagType.ML14));
                }
                else if (IndexOfBeck == 8)
                {
                    DataSet data = _bizLogic.FillData("sys_amm_mobile_myzl_c4c6c1appinfo", "");
                    // Index 8 passes "ZLBH" then "ID", the reverse of most items. Its column list
                    // names "pzid,0" twice and has no "djbh" entry.
                    list.Add(new Declare("sys_amm_mobile_myzl_c4c6c1appinfo", "ZLBH", "ID", data, DeclareType.DataSet, new[] { "pzid,0", "pzid,0", "sbsj" }, BagType.ML14));
                }

                // These three buffers are filled by `Chk_fk`. `strText` is seeded with the current
                // `fkText`, and `msg` collects any text that must block the run.
                var dic = new Dictionary<string, int>();
                var strText = new StringBuilder(fkText);
                var msg = new StringBuilder();
                Chk_fk(list, strText, temp, msg, dic);
                // A non-empty message from `Chk_fk` is shown as an information prompt and ends the
                // run. The `finally` block still restores `WaitImg`.
                if (!string.IsNullOrEmpty(msg.ToString()))
                {
                    ETRIMP_MessageBoxWPF.Show((MetroWindow)null, msg.ToString(), ETRIMP_MessageBoxCaption.Prompt, ETRIMP_MessageBoxIcon.Information, ETRIMP_MessageBoxButtons.OK);
                    return;
                }
                // The text rebuilt by `Chk_fk` replaces `fkText` only when `temp` is true and the
                // text is not exactly 6 characters long. For example, `DJZT` "C01" with a
                // 4-character text takes whatever `strText` now holds. A 6-character text, or a
                // `temp` of false, keeps the original.
                if (temp && fkText.Length != 6)
                {
                    fkText = strText.ToString();
                }

                // The counts of the items that survived the filtering are added together, so a
                // removed table contributes nothing.
                foreach (var item in list)
                {
                    intC2Result += item.Count;
                }

                // A zero total stops the run with a prompt for every status except "C02",
                // including "C4C6". With "C02" the run goes on even though every item is empty.
                if (intC2Result == 0 && DJZT != "C02")
                {
                    ETRIMP_MessageBoxWPF.Show((MetroWindow)null, "证照中无验收申请表，请检查！", ETRIMP_MessageBoxCaption.Prompt, ETRIMP_MessageBoxIcon.Information, ETRIMP_MessageBoxButtons.OK);
                    return;
                }

                // Empty feedback text falls back to `GetStartYearMonth`. The result feeds both
                // `Fk_cl_year` and `Zs_dyfk_cl`, while `fkText` itself stays empty.
                string strValidbandwidth = fkText;
                if (strValidbandwidth.Length == 0)
                {
                    strValidbandwidth = _bizLogic.GetStartYearMonth();
                }
                var msglist = new List<string>();
                // `FkDataTableText` is emptied before the loop so that this run's `AddFkItem`
                // calls start from a clean collection.
                FkDataTableText.Clear();

                bool isUpdate = false;
                foreach (var item in list)
                {
                    // For index 2, each item with a positive count gets `AddFkItem` queued on the
                    // UI dispatcher. `BeginInvoke` does not wait, so these calls run later, in
                    // list order. They see the final `fkText`, because the local is not assigned
                    // again after the replacement above. This step comes before the skips below,
                    // so c04vir_id and zero-count items still get their UI entry or lack of one
                    // here.
                    if (item.Count > 0 && IndexOfBeck == 2)
                    {
                        var declare = item;
                        CertificationFeedbackWindow.GetCertificationControl().Dispatcher.BeginInvoke(new Action(() => AddFkItem(declare, fkText)));
                    }
                    // The c04vir_id table can still appear in the UI through the step above, but
                    // it never produces a message.
                    if (item.TableName == "sys_amm_mobile_myzl_c04vir_id")
                        continue;
                    // While `temp` is true, empty items are skipped. When `temp` is false, every
                    // item except c04vir_id yields a `Fk_cl_year` message even with a count of 0.
                    if (temp && item.Count <= 0)
                        continue;
                    // `GetFkTitle` is called at most once per run. The `Fk_cl_year` result added
                    // right after makes the list non-empty, and an empty title is simply left out.
                    if (msglist.Count == 0)
                    {
                        string title = _bizLogic.GetFkTitle();
                        if (title.Length > 0)
                        {
                            msglist.Add(title);
                        }
                    }
                    // The column passed is "sbsj" when the item's first table has it, otherwise
                    // "djbh". A `DataSet` with no tables makes `Tables[0]` throw, which lands in
                    // the `catch` below.
                    msglist.Add(Fk_cl_year(item.Code, item.TableName, strValidbandwidth, item.WpfDataset.Tables[0].Columns.Contains("sbsj") ? "sbsj" : "djbh", temp));
                    // An extra message is added only when `temp` is true, the item is non-empty,
                    // its table has a "djbh" column, and its Code is neither "id" nor "ZLBH".
                    // Because the comparison is case-sensitive, items with Code "ID" qualify.
                    if (temp && item.Count > 0 && item.Code != "id" && item.Code != "ZLBH" && item.WpfDataset.Tables[0].Columns.Contains("djbh"))
                    {
                        msglist.Add(_bizLogic.GetFkMessage(item.Code, fkText));
                    }
                    // `isUpdate` is set only by items that reach this point. An "ID" item skipped
                    // by the `continue` checks above does not set it.
                    if (item.Code == "ID")
                    {
                        isUpdate = true;
                    }
                }

                // For index 2, `msglist` goes to `Zs_dyfk_cl` rather than being saved here. The
                // extra save needs both a text longer than 4 characters and at least one processed
                // "ID" item. For example, a 5-character text with one non-empty c4c6 item
                // serializes `UpdateTshzFkData`'s result to JSON and saves it.
                if (IndexOfBeck == 2)
                {
                    Zs_dyfk_cl(temp, strValidbandwidth, fkText, msglist, null);
                    if (fkText.Length > 4)
                    {
                        if (isUpdate)
                        {
                            _bizLogic.SaveFkData(JsonConvert.SerializeObject(UpdateTshzFkData(fkText)));
                        }
                    }

                    // `RefreshFkText` is queued after all `AddFkItem` calls from the loop, so it
                    // runs once they have been applied.
                    CertificationFeedbackWindow.GetCertificationControl().Dispatcher.BeginInvoke(new Action(() => RefreshFkText(fkText)));
                }
                else if (IndexOfBeck == 3 || IndexOfBeck == 4 || IndexOfBeck == 5 || IndexOfBeck == 7 || IndexOfBeck == 8)
                {
                    // Only a non-empty message list is serialized, as a JSON array of strings, and
                    // saved. `RefreshGlFkText` is queued either way. For example, index 3 with
                    // `temp` true and an empty table saves nothing but still refreshes.
                    if (msglist.Count() != 0)
                    {
                        _bizLogic.SaveFkData(JsonConvert.SerializeObject(msglist));
                    }
                    CertificationFeedbackWindow.GetCertificationControl().Dispatcher.BeginInvoke(new Action(RefreshGlFkText));
                }
            }
            catch (Exception ex)
            {
                // Any failure, including one from a query or a save, shows the full exception text
                // and is not rethrown. Saves already made and UI calls already queued stay in
                // effect.
                ShowErrorMsg(ex.ToString());
            }
            finally
            {
                // This runs after the early returns too, so the wait indicator is always restored.
                WaitImg = true;
            }
        }
    }
}
