/*
 * Builds one query per screen or report table name, runs it through DbOledb.Query and returns the
 * resulting DataSet. A base select is first made by dataQuery.CreateSql from the table name minus
 * its first two characters. A case per name then joins literal fragments with the period values
 * sbYm and sbPc, the caller's filt, or ldlp_no[0]. Names without a case of their own fall through
 * to Get_sb_sqlWM with the same ds, then run the default text built before the switch.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using ETRIMP_InterfaceClassLibraryLogic;
using ETRIMP_BusinessLogic;
using System.Data.OleDb;
using Microsoft.SqlServer.Server;
using Newtonsoft.Json;

namespace ETRIMP_BusinessLogic
{
    public partial class DeclarationDataBusinessLogic
    {
        public DataSet Get_ds_sbWM(string TabName, string sbYm, string sbPc, ref DataSet ds, string filt = "", params string[] ldlp_no)
        {
            string originalTabName = TabName;
            // Warehouse_S1412 borrows the ETRIMP_Exg_a base select. The name is put back before
            // the switch, so its own case is still reached.
            if (TabName == "Warehouse_S1412")
            {
                TabName = "ETRIMP_Exg_a";
            }
            // Substring(2) drops the first two characters, so R_ETRIMP becomes ETRIMP. A name
            // shorter than two characters throws ArgumentOutOfRangeException. CreateSql also
            // receives ds by reference.
            string baseSql = dataQuery.CreateSql("", TabName.Substring(2), ref ds, "");
            // joiner depends on whether the base select already contains the SQL_PART_01 fragment.
            // Most cases put it between the base select and their own conditions.
            string joiner = baseSql.IndexOf("SQL_PART_01") > -1 ? "SQL_PART_02" : "SQL_PART_03";
            // This is the default text for the bare cases and the fall-through path. If
            // SQL_PART_04 is absent from the name, LastIndexOf gives -1 and the +1 makes Substring
            // take the whole name, which is then compared with SQL_PART_05. When they are equal
            // nothing is added.
            string sql = baseSql + (TabName.Substring(TabName.LastIndexOf("SQL_PART_04") + 1) == "SQL_PART_05" ? "" : (baseSql.IndexOf("SQL_PART_01") > -1 ? "SQL_PART_06" : "SQL_PART_07"));
            TabName = originalTabName;

            switch (TabName)
            {
                case "ETRIMP_I_a":
                case "R_ETRIMP":
                    // These names run the base select with no period condition.
                    sql = baseSql;
                    return DbOledb.Query(sql);
                case "R_ETRIMP_add":
                    sql = baseSql + joiner + "SQL_PART_09" + sbYm + "SQL_PART_12" + sbPc + "SQL_PART_10";
                    return DbOledb.Query(sql);
                case "R_ETRIMP_edit":
                    sql = baseSql + joiner + "SQL_PART_09" + sbYm + "SQL_PART_10";
                    return DbOledb.Query(sql);
                case "R_ETRIMP_exgoods":
                case "R_ETRIMP_exgoods_Manual":
                case "R_ETRIMP_Head":
                case "R_ETRIMP_Head_Manual":
                    sql = baseSql + joiner + "SQL_PART_19" + sbYm + "SQL_PART_10";
                    return DbOledb.Query(sql);
                case "R_ETRIMP_Manual":
                case "D_D_ETRIMP_exgoods":
                    sql = baseSql + joiner + "SQL_PART_19" + sbYm + "SQL_PART_12" + sbPc + "SQL_PART_10";
                    return DbOledb.Query(sql);
                case "R_ETRIMP_Manual_excel":
                    sql = baseSql + joiner + "SQL_PART_19" + sbYm + "SQL_PART_10";
                    return DbOledb.Query(sql);
                case "A_A_ETRIMP_exgoods":
                    sql = "SQL_PART_16" + sbYm + "SQL_PART_12" + sbPc + "SQL_PART_10";
                    return DbOledb.Query(sql);
                case "R_ETRIMP_Manualhz":
                    sql = "SQL_PART_11" + sbYm + "SQL_PART_12" + sbPc + "SQL_PART_10";
                    return DbOledb.Query(sql);
                case "Error_File":
                    sql = "SQL_PART_20";
                    sql = sql + "SQL_PART_21" + sbYm + "SQL_PART_22" + sbPc + "SQL_PART_23";
                    return DbOledb.Query(sql);
                case "Error_Order":
                    sql = "SQL_PART_33";
                    sql = sql + "SQL_PART_21" + sbYm + "SQL_PART_22" + sbPc + "SQL_PART_31";
                    return DbOledb.Query(sql);
                case "A_A_ETRIMP_exgoods_add":
                case "R_ETRIMP_exgoods_bg":
                    return DbOledb.Query(sql);
                case "T_ETRIMP_out_a":
                case "T_ETRIMP_out_exgoods_a":
                case "T_ETRIMP_out_exgoodsf_a":
                case "T_ETRIMP_out_exgoodsh_a":
                    sql = baseSql + joiner + "SQL_PART_27";
                    return DbOledb.Query(sql);
                case "E_E_ETRIMP_Manual":
                    sql = baseSql + joiner + "SQL_PART_17" + ThePrimaryKeyString + "SQL_PART_18";
                    return DbOledb.Query(sql);
                case "R_ETRIMP_drivein":
                    // Here and in R_ETRIMP_drivein_exgoods, ldlp_no must hold at least one value,
                    // or indexing throws IndexOutOfRangeException. Only the drivein cases append
                    // filt.
                    sql = "SQL_PART_13" + ldlp_no[0] + "SQL_PART_14" + ldlp_no[0] + "SQL_PART_15";
                    return DbOledb.Query(sql + filt);
                case "R_ETRIMP_drivein_bg":
                    sql = "SQL_PART_08";
                    return DbOledb.Query(sql + filt);
                case "R_ETRIMP_drivein_exgoods":
                    sql = baseSql + "SQL_PART_34" + ldlp_no[0] + "SQL_PART_35" + ldlp_no[0] + "SQL_PART_36";
                    return DbOledb.Query(sql + filt);
                case "R_ETRIMP_drivein_exgoods_bg":
                    sql = baseSql + "SQL_PART_38";
                    return DbOledb.Query(sql + filt);
                case "R_ETRIMP_drivein_Head":
                case "R_ETRIMP_drivein_Head_bg":
                    sql = baseSql + joiner + "SQL_PART_19" + sbYm + "SQL_PART_12" + sbPc + "SQL_PART_37";
                    return DbOledb.Query(sql);
                case "R_ETRIMP_drivein_exgoods_cd":
                case "R_ETRIMP_drivein_exgoods_cd_Manual":
                    sql = baseSql + joiner + "SQL_PART_32" + sbYm + "SQL_PART_29" + sbPc + "SQL_PART_10";
                    return DbOledb.Query(sql);
                case "R_ETRIMP_drivein_exgoods_cd_Manual_bg":
                    sql = "SQL_PART_39" + sbYm + "SQL_PART_29" + sbPc + "SQL_PART_40";
                    return DbOledb.Query(sql);
                case "ETRIMP_Exg_a":
                    sql = baseSql + joiner;
                    sql = sql + "SQL_PART_28" + sbYm + "SQL_PART_29" + sbPc + "SQL_PART_31";
                    return DbOledb.Query(sql);
                case "R_cargoOut":
                    sql = baseSql + joiner + "SQL_PART_19" + sbYm + "SQL_PART_10";
                    // This case breaks instead of returning, so the path below calls Get_sb_sqlWM
                    // and then runs the text set here.
                    break;
                case "R_cargoOut_Manual":
                    sql = "SQL_PART_20";
                    sql = sql + "SQL_PART_24" + sbYm + "SQL_PART_25" + sbPc + "SQL_PART_26";
                    return DbOledb.Query(sql);
                case "R_cargoOut_exgoods_Manual":
                    sql = "SQL_PART_33";
                    sql = sql + "SQL_PART_21" + sbYm + "SQL_PART_22" + sbPc + "SQL_PART_30";
                    return DbOledb.Query(sql);
                case "Warehouse_S1412":
                    sql = baseSql + joiner;
                    sql = sql + "SQL_PART_28" + sbYm + "SQL_PART_29" + sbPc + "SQL_PART_30";
                    return DbOledb.Query(sql);
                default:
                    break;
            }

            // The return value of Get_sb_sqlWM is not kept. The query still runs with sql as set
            // in this method.
            Get_sb_sqlWM(TabName, ref ds, filt, ldlp_no);
            return DbOledb.Query(sql);
        }
    }
}
