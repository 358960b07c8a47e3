/*
 * Reads the declaration's count type, batch number and tax org code, and keeps up to two range
 * column names that exist in the declaration's first table. A main set fetched with these values
 * is merged into dsfkdif, and each of its flagged rows becomes a delete or insert statement queued
 * in EnterpriceCheck.UIBackStatus.listSql_Fk. Two relation sets are then loaded and compared, a
 * field map is built, and a filter string made from each relation row's range values is passed to
 * FilterTable with the second set's first table. Every return hands back the dsfkdif that was
 * passed in.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using ETRIMP_BusinessLogic;
using EvmeBex;

namespace DradaZo
{
    public partial class IntelligentBussinessInformationCheckScore
    {
        /// <summary>
        /// 获取申报表数据：单张表多张表分段校验
        /// </summary>
        public DataSet Get_dz_fkdit(DataSet dsfkdif, string sb_ym, Declare dec)
        {
            string CountType = (string)GetDeclareCountType(dec);
            string BatchNum = (string)GetDeclareBatchNum(dec);
            string TaxOrgCode = (string)GetDeclareTaxOrgCode(dec);
            string StartColumn = "";
            string EndColumn = "";

            DataSet ds_main = null;
            DataSet ds = null;
            DataSet ds_t = null;
            Dictionary<string, string> Fmap = null;

            // A range column name is kept only when the declaration's first table has that column;
            // otherwise it stays empty and that part of the filter below is left out.
            if (((DataSet)GetDeclareDataSet(dec)).Tables[0].Columns.Contains(LookupLiteral(46724)))
            {
                StartColumn = LookupLiteral(46724);
            }
            if (((DataSet)GetDeclareDataSet(dec)).Tables[0].Columns.Contains(LookupLiteral(46938)))
            {
                EndColumn = LookupLiteral(46938);
            }

            ds_main = Get_dzfk_ds(sb_ym, CountType, BatchNum, TaxOrgCode, StartColumn, EndColumn);
            // A null main set, or one with no tables or rows, skips both the merge and the
            // statement queue.
            if (ds_main != null && ds_main.Tables.Count > 0 && ds_main.Tables[0].Rows.Count > 0)
            {
                MergeTable(dsfkdif, ds_main.Tables[0]);
                foreach (DataRow row in ds_main.Tables[0].Rows)
                {
                    // The flag picks a delete or an insert statement built from this row's own
                    // start and end values; a flag matching neither literal queues nothing.
                    string flag = row[LookupLiteral(165408)].ToString();
                    if (flag == LookupLiteral(165522))
                    {
                        EnterpriceCheck.UIBackStatus.listSql_Fk.Add(Get_Del_Sql_dz(CountType, BatchNum, row[LookupLiteral(46724)].ToString(), row[LookupLiteral(46938)].ToString(), StartColumn, EndColumn));
                    }
                    else if (flag == LookupLiteral(165544))
                    {
                        EnterpriceCheck.UIBackStatus.listSql_Fk.Add(Get_Ins_Sql_dz(CountType, BatchNum, row[LookupLiteral(46724)].ToString(), row[LookupLiteral(46938)].ToString(), StartColumn, EndColumn));
                    }
                }
            }

            ds = Get_dsdz_relation(CountType, BatchNum, StartColumn, EndColumn);
            ds_t = Get_dsdz_relation(BatchNum, CountType, StartColumn, EndColumn);

            // Each early exit returns dsfkdif with only the merge above applied.
            if (ds == null || ds.Tables.Count == 0)
                return dsfkdif;
            if (ds_t == null || ds_t.Tables.Count == 0)
                return dsfkdif;
            if (ds.Tables[0].Columns.Count != ds_t.Tables[0].Columns.Count)
                return dsfkdif;
            if (ds.Tables[0].Rows.Count <= 0)
                return dsfkdif;

            //组合数据表类型
            Fmap = new Dictionary<string, string>();
            // The map returned here replaces the empty one created just before; Add throws if a
            // key is already present.
            Fmap = Get_Control_By_Name(CountType, LookupLiteral(28344), "");
            if (ds.Tables[0].Columns.Contains(LookupLiteral(166080)))
            {
                Fmap.Add(LookupLiteral(166080), LookupLiteral(166080));
            }
            if (CountType == LookupLiteral(51096))
            {
                Fmap.Add(LookupLiteral(166096), LookupLiteral(166096));
            }
            if (CountType == LookupLiteral(166112))
            {
                Fmap.Add(LookupLiteral(30266), LookupLiteral(30266));
            }
            if (ds.Tables[0].Columns.Contains(LookupLiteral(28398)))
            {
                Fmap.Add(LookupLiteral(28398), LookupLiteral(28398));
            }

            string strFd = "";

            int i = 0;
            while (i < ds.Tables[0].Rows.Count)
            {
                strFd = string.Empty;
                // With both columns present, strFd becomes the start part, the joining literal,
                // then the end part; with neither present it stays empty.
                if (StartColumn.Length > 0)
                {
                    strFd = LookupLiteral(166138) + ds.Tables[0].Rows[i][LookupLiteral(46724)].ToString() + LookupLiteral(1654);
                }
                if (EndColumn.Length > 0)
                {
                    if (strFd.Length > 0)
                    {
                        strFd = strFd + LookupLiteral(31192);
                    }
                    strFd = strFd + LookupLiteral(166152) + ds.Tables[0].Rows[i][LookupLiteral(46938)].ToString() + LookupLiteral(1654);
                }
                FilterTable(ds_t.Tables[0], strFd);

                i++;
            }

            return dsfkdif;
        }
    }
}
