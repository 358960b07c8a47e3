/*
 * Lists the export declaration detail rows of one sb_ym and sb_pc period that are still
 * unaccounted for. It loads the period's detail rows, the tariff entries whose setDate falls
 * within the rows' bgd_date range, and the period's commodity info rows. It then drops rows whose
 * cmcode matches a tariff name containing "未说明", and rows that have a commodity info match on
 * cmcode, sbdh = sb_no and cmdh = bgd_no. Each result carries only four identifying fields.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using EvmeBex;
using DetailEntities.WM;
using Entities;


namespace DradaZo
{
        public partial class IntelligentReportDataCheckLogic
        {

        #region 比对出不在商品编码表的数据
        /// <summary>
        /// 比对出不在商品编码表的数据
        /// </summary>
        /// <returns></returns>
        public List<ExportDetailDeclarationEntity> SelectNotInCmdyCmcode_WM( string sb_ym, string sb_pc)
        {
            List<ExportDetailDeclarationEntity> result = new List<ExportDetailDeclarationEntity>();
            string sql1 = "select *  from dbo.t_report_five_interface_info where sb_ym = '" + EscapeSqlLiteral(sb_ym) + "' and sb_pc = '" + EscapeSqlLiteral(sb_pc) + "'";
            List<ExportDetailDeclarationEntity> dataDetailExports = new List<ExportDetailDeclarationEntity>(dataOperate.QueryData<ExportDetailDeclarationEntity>(sql1));
            // With no detail rows the method returns null rather than an empty list, so callers
            // must handle both.
            if (dataDetailExports.Count < 1) return null;
            //获取清单明细数据的时间段
            string endDate = Convert.ToDateTime(dataDetailExports.Max(c => c.bgd_date)).ToString("yyyy-MM-dd");
            string startDate = Convert.ToDateTime(dataDetailExports.Min(c => c.bgd_date)).ToString("yyyy-MM-dd");

            string sql2 = "select cmcode,cmdyname from dbo.t_base_tariff where setDate <= '" + endDate + "' and setDate >= '" + startDate + "' and cmcode <> '' and cmdyname <>''";
            List<CommodityCode> dataTariff = new List<CommodityCode>(dataOperate.QueryData<CommodityCode>(sql2));

            string sql4 = "select sbdh,cmdh,cmcode,cmdyname_ds as cmdyname from dbo.t_report_five_cmdy_info where sb_ym = '" + EscapeSqlLiteral(sb_ym) + "' and sb_pc = '" + EscapeSqlLiteral(sb_pc) + "' ";
            List<cmdy_info> dataCmdy = new List<cmdy_info>(dataOperate.QueryData<cmdy_info>(sql4));

            // Codes whose tariff name contains "未说明"; a code repeats once per such tariff row,
            // which the group join below tolerates.
            var v = from d in dataDetailExports
                    join c in dataTariff on d.cmcode equals c.cmcode
                    where c.cmdyname.Contains("未说明")
                    select new { cmcode = d.cmcode };
            // Left anti-join that keeps detail rows whose code is not in v. key joins four fields
            // with "|" so later steps can compare a row as one value.
            var abc = from d in dataDetailExports
                      join t in v on d.cmcode equals t.cmcode into ts
                      where !ts.Any()
                      select new
                      {
                          bgd_no = d.bgd_no,
                          sb_no = d.sb_no,
                          dlzm_no = d.dlzm_no,
                          cmcode = d.cmcode,
                          key = d.bgd_no + "|" + d.sb_no + "|" + d.dlzm_no + "|" + d.cmcode
                      };

            var def = from d in abc
                      join m in dataCmdy on d.cmcode equals m.cmcode
                      where d.sb_no == m.sbdh && d.bgd_no == m.cmdh
                      select new { key = d.key };
            // Anti-join on key: all rows sharing the same four fields drop together once any of
            // them is matched.
            var result2 = from d in abc
                          join m in def on d.key equals m.key into ms
                          where !ms.Any()
                          select new
                          {
                              bgd_no = d.bgd_no,
                              sb_no = d.sb_no,
                              dlzm_no = d.dlzm_no,
                              cmcode = d.cmcode
                          };
			
            foreach (var data in result2)
            {
                // Only the four copied fields are set; every other field keeps its default value.
                ExportDetailDeclarationEntity entity = new ExportDetailDeclarationEntity();
                entity.bgd_no = data.bgd_no;
                entity.sb_no = data.sb_no;
                entity.dlzm_no = data.dlzm_no;
                entity.cmcode = data.cmcode;
                result.Add(entity);
            }
            return result;
        }

        private static string EscapeSqlLiteral(string value)
        {
            // Doubles single quotes so a value can sit inside a quoted SQL literal; null is
            // returned unchanged.
            return value == null ? null : value.Replace("'", "''");
        }
        #endregion
    }
}
