/*
 * Runs fixed SQL statements against declaration tables through the shared dataOperate helper and
 * returns DataSets or scalar amounts. The read methods select whole tables, optionally filtered,
 * or the maximum of an amount column. The write methods build UPDATE, INSERT…SELECT and DELETE
 * text, passing every row-supplied value through EscapeSql before concatenating it.
 * ChangeColumnName and ReturnField translate a node name through the dictionary from
 * ReturnHzFieldDic, but only for the DECLIST table while DeclareFeldVerwirrung is not 无.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using EvmeBex;
using System.Runtime.CompilerServices;

namespace TalviFen
{
    public partial class BizLogic
    {
        #region 通用查询
       
        [MethodImpl(MethodImplOptions.NoInlining)]
        public DataSet Get_Cmcode_Data()
        {
            // Returns the whole table unfiltered, with the result of ReadData cast to DataSet.
            String Sql = "select * from s_etripmp_hrdl_info";
            return (DataSet)dataOperate.ReadData(Sql);
        }


        #region 获取保税配额文件信息
        [MethodImpl(MethodImplOptions.NoInlining)]
        public decimal SelectAllRAT_matData()
        {
            String Sql = "";

            // nvl turns the NULL that max gives on an empty table into 0, so an empty table yields
            // 0 rather than a parse of an empty value.
            Sql = "select nvl(max(a.rat_amt), 0) as rat_amt from s_etripmp_bswj_info a ";

            Object result = dataOperate.ReadOneResult(Sql);
            if (result != null)
            {
                return Decimal.Parse(result.ToString());
            }
            // Fallback for when ReadOneResult returns null instead of a value.
            return Decimal.Parse("0.00");
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public decimal SelectByts_AmtData()
        {
            String Sql = "";
            // Same pattern as SelectAllRAT_matData but reads byts_amt; the rat_amt alias does not
            // matter because only the single scalar is read.
            Sql = "select nvl(max(a.byts_amt), 0) as rat_amt from s_etripmp_bswj_info a ";
            Object result = dataOperate.ReadOneResult(Sql);

            if (result != null)
            {
                return Decimal.Parse(result.ToString());
            }
            return Decimal.Parse("0.00");
        }
        #endregion
        [MethodImpl(MethodImplOptions.NoInlining)]
        public DataSet Get_hx_fk_ds()
        {
            String Sql = "select * from s_etripmp_hxhd_fk";
            return (DataSet)dataOperate.ReadData(Sql);
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public DataSet Check_hgdjc_no()
        {
            String Sql = "select * from t_etripmp_hxhd_fk ";
            return (DataSet)dataOperate.ReadData(Sql);
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Upd_hxInfo(DataTable dt)
        {
            List<String> list = new List<string>(); 
             foreach (DataRow row in dt.Rows)
             {
                 // Builds one UPDATE per row, locating the target by the decl_no that
                 // t_etripmp_hxhd_fk holds for the row's cbp_no, so that subquery must yield at
                 // most one row. Every column named here must exist in dt, otherwise the row
                 // indexer throws.
                 list.Add("update s_etripmp_hxhd_info t set t.dec_stucod='"+ EscapeSql(row["dec_stucod"]) +
                     "',t.dec_stuinf='"+EscapeSql(row["dec_stuinf"])+
                     "',t.eiq_socurt='"+EscapeSql(row["eiq_socurt"])+
                     "',t.socurt_inf='"+EscapeSql(row["socurt_inf"])+
                     "',t.oegregr='"+EscapeSql(row["oegregr"])+
                     "',t.oegreinf='"+EscapeSql(row["oegreinf"])+
                     "',t.trade_co='"+EscapeSql(row["trade_co"])+
                     "',t.trade_coscc='"+EscapeSql(row["trade_coscc"])+
                     "',t.ihm_sstna='"+EscapeSql(row["ihm_sstna"])+
                     "',t.tradinf='"+EscapeSql(row["tradinf"])+
                     "',t.dacl_testa='"+EscapeSql(row["dacl_testa"])+
                     "',t.dacl_testainf='"+EscapeSql(row["dacl_testainf"].ToString())+
                     "',t.vehi_licsno='"+EscapeSql(row["vehi_licsno"])+
                     "',t.waybil_no='"+EscapeSql(row["waybil_no"])+
                     "' where t.decl_no =(select decl_no from t_etripmp_hxhd_fk t where t.cbp_no='"+ EscapeSql(row["cbp_no"]) +"')");
             }   
             // Sends all statements in one call, so an empty table passes an empty array.
             dataOperate.ExecBatch(list.ToArray());
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Ins_scdj_by_hx()
        {
            // Copies every row of t_etripmp_hx_cbp_info into the detail table, filling constants
            // such as 'HGJK00', 'N', 'Y', 'CHN' and 0, plus empty strings. Values pair with
            // columns purely by position, so a column added to the list needs a value at the same
            // position.
            String Sql = "INSERT INTO t_etripmp_hx_cbp_info_d "+
        "(EBP_DEC_NO, CBP_NO, ABD_TRAF_MOD, MAIN_GDS_CODE, "+
        "ABD_TRAF_MOD_NAME, BONDED_NO, BONDED_NO_NAME, CNAME, "+
        "CUCODE, CUNAME, DEC_NUM, DEC_SERIAL_NO, "+
        "DEC_STU, DEC_STU_NAME, DIRECT_INDTR, DIRECT_INDTR_NAME, "+
        "ENSALENO, INNCCODE, ISBRANDNORMAL, ISCOMPLEX, "+
        "ISFORMALDSE, OPLACCODE, OPLACCODE_NAME, OPLACCODE1, "+
        "OPLNCCODE, ORGCODE, OWNERCODE, OWNERCOSCC, "+
        "OWNERSCC, SHIPNAMECODE, SHIPNAMECODE_NAME, TOTAL_WEIGHT, " +
        "TRADECO, TRADECONAME, TRADECOSCC, TRADECOUNTRY, " +
        "TRADECOUNTRY_NAME, TRADE_CO, TRADE_COSCC, VOYALC, " +
        "VOYNO01, YDATYPE, YDATYPE_NAME, WAYBIL_NO )" +
        " SELECT t.ebp_dec_no, t.cbp_no, '', '', " +
        "'', '', '', '', " +
        "'', '', 'HGJK00', '', " +
        "'', '', t.proid, t.proid_inf, " +
        "'0', '', '', 'N', " +
        "'Y', '', '', '', " +
        "'', '', t.oegregr, t.oegreinf, " +
        "t.socurt, " +
        "t.vehi_licsno, '', 0, " +
        "t.trade_co, t.trade_coscc, t.tradinf, 'CHN', " +
        "'中国', t.trade_co, t.trade_coscc, '', " +
        "'', '', '', t.waybil_no from t_etripmp_hx_cbp_info t";
            dataOperate.ExecSQL(Sql);
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Del_schx_fk(String max_sb_ym)
        {
            String Sql = "delete from t_etripmp_hxhd_fk t where ";
            // A four-character argument such as "1234" targets rows whose ebp_dec_no starts with
            // 34 and whose sb_ym equals "1234" or starts with it, for example "123405". Any other
            // length ignores the value and targets rows not starting with 34. A null argument
            // throws here.
            if(max_sb_ym.Length==4)
            {
                Sql = Sql + "t.ebp_dec_no like '34%' and (t.sb_ym like '" + EscapeSql(max_sb_ym) + "%' or t.sb_ym='" + EscapeSql(max_sb_ym) + "')";
            }
            else
            {
                Sql = Sql + "t.ebp_dec_no not like '34%'";
            }
            // For each ebp_dec_no this keeps the row with the largest bc_dec_id, so only older
            // duplicates are deleted.
            Sql = Sql + " and t.bc_dec_id not in (select max(y.bc_dec_id) from t_etripmp_hxhd_fk y where y.ebp_dec_no=t.ebp_dec_no)";
            dataOperate.ExecSQL(Sql);
           
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public DataSet Get_scdj_fk(String max_sb_ym)
        {
            String Sql;
            Sql = "select * from t_etripmp_hxhd_fk";
            // Only a four-character argument adds the sb_ym filter; any other length returns the
            // whole table.
            if(max_sb_ym.Length==4)
            {
                 Sql = "select * from t_etripmp_hxhd_fk t where t.sb_ym= "+EscapeSql(max_sb_ym)+"";
            }
             return (DataSet)dataOperate.ReadData(Sql);
        }

        #endregion
        [MethodImpl(MethodImplOptions.NoInlining)]
        public string ChangeColumnName(string nodeName,string tableName)
        {
            // Other tables, or a setting of 无, return nodeName unchanged.
            if (tableName == "DECLIST" && ETRIMP_Common.GlobalSystemParam.DeclareFeldVerwirrung!= ETRIMP_Common.CommonEnum.FeldVerwirrungVersion.无)
                return ReturnField(nodeName, true);
            else return nodeName;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public string ReturnField(string key,bool isFk)
        {
            Dictionary<string, string> dic = new Dictionary<string, string>();
            dic = ReturnHzFieldDic(isFk);
          
            // ReturnHzFieldDic rebuilds the map on every call; a key missing from it passes
            // through as is.
            if (dic.ContainsKey(key))
            {
                return dic[key];
            }
            else
            {
                return key;
            }
        }

        private static string EscapeSql(object value)
        {
            // null becomes an empty string and each single quote is doubled, so a'b becomes a''b
            // and stays inside the quoted SQL literal.
            return value == null ? "" : value.ToString().Replace("'", "''");
        }
    }
}
