/*
 * Builds the rows and SQL text used by the risk-control logic. RiskInfoImporter turns a GhsRecord
 * into a RiskInfoQuery holding a value, a kind flag, a key chosen from the value's format and a
 * subject id, then appends it to the shared web entity's TABLE; NoticeParamContext appends a row
 * carrying only the subject id. SqlBuilder queues a delete statement and then an insert statement
 * for each ledger or product-ledger record, escaping string arguments, and can also concatenate
 * text into CombinedSql. The caller must assign KindContext, WebEntity and SqlStatements before
 * any method runs, or the first use of that field throws NullReferenceException.
 */
using System;
using System.Collections.Generic;
using ETRIMP_Common;
using Entities.YCSBEntities;
using Entities.WM.RiskControlEntities;
using System.Text.RegularExpressions;
using CryptoUtilities;

namespace DradaZo
{
    /// <summary>
    /// 功能描述： 风险控制业务逻辑类
    /// </summary>
    public partial class RiskControlBizLogic
    {
        /// <summary>
        /// 风险对象类型
        /// </summary>
        private sealed class KindHolder
        {
            /// <summary>
            /// Read by RiskInfoImporter to fill each row's FLAG.
            /// </summary>
            public CommonEnum.GhsType GhsKind;
        }

        /// <summary>
        /// 将高风险对象转化成异常信息
        /// </summary>
        private sealed class RiskInfoImporter
        {
            public KindHolder KindContext;
            public RiskControlWebInterfaceEntity WebEntity;

            /// <summary>
            /// Uses shxy_no if it is non-empty, otherwise nsrdj_no; if that is also null, value is
            /// null and the IsMatch call below throws ArgumentNullException.
            /// </summary>
            public void BuildRiskInfoQueries(GhsRecord ghs)
            {
                //优先使用社会信用代码，否则使用纳税人登记号
                string value = string.IsNullOrEmpty(ghs.shxy_no) ? ghs.nsrdj_no : ghs.shxy_no;

                RiskInfoQuery entity = new RiskInfoQuery();

                //值
                entity.VALUE = value;

                //类型
                entity.FLAG = KindContext.GhsKind.ToString();

                //根据证件号码格式确定标签
                Regex regex = new Regex(CryptoHelpers.DecryptString(659526));
                // The pattern is tried first, so a 15- or 18-character value that matches it still
                // gets the first key; a value that matches none of the three cases, such as 20
                // characters that fail the pattern, leaves KEY at its default.
                if (regex.IsMatch(value))
                {
                    entity.KEY = CryptoHelpers.DecryptString(120732);
                }
                else if (value.Length == 15)
                {
                    entity.KEY = CryptoHelpers.DecryptString(120716);
                }
                else if (value.Length == 18)
                {
                    entity.KEY = CryptoHelpers.DecryptString(120746);
                }

                //主体标签
                if (string.IsNullOrEmpty(ghs.nsrzh_id) == false)
                {
                    entity.NSRZH_ID = ghs.nsrzh_id;
                }
                else
                {
                    // A null or empty nsrzh_id is stored as an empty string, so this importer
                    // never writes null here.
                    entity.NSRZH_ID = "";
                }

                WebEntity.TABLE.Add(entity);
            }
        }

        /// <summary>
        /// 将高风险对象的主体标签加入异常信息
        /// </summary>
        private sealed class NoticeParamContext
        {
            public RiskControlWebInterfaceEntity WebEntity;

            /// <summary>
            /// Unlike the importer, this copies nsrzh_id as it is, null included, and leaves every
            /// other field at its default.
            /// </summary>
            public void AppendRiskInfos(GhsRecord ghs)
            {
                RiskInfoQuery entity = new RiskInfoQuery();

                //主体标签
                entity.NSRZH_ID = ghs.nsrzh_id;

                WebEntity.TABLE.Add(entity);
            }
        }

        /// <summary>
        /// 生成台账信息的数据库语句
        /// </summary>
        private sealed class SqlBuilder
        {
            public List<string> SqlStatements;
            /// <summary>
            /// Starts as null; string concatenation treats null as empty, so the first AppendSql
            /// call yields only the wrapped sql.
            /// </summary>
            public string CombinedSql;

            /// <summary>
            /// 台账信息：先删除再新增
            /// </summary>
            public void AddTzSql(GhsTzRecord tz)
            {
                // Each delete is queued directly before the insert for the same nsrdj_no and
                // ss_ym.
                SqlStatements.Add(string.Format(CommonSqls.GetDeleteGhsTZSql, EscapeSqlValue(tz.nsrdj_no), EscapeSqlValue(tz.ss_ym)));
                // Each insert gets a fresh Guid; je goes through string.Format without escaping.
                SqlStatements.Add(string.Format(CommonSqls.GetInsertGhsTZSql,
                                                Guid.NewGuid().ToString(CryptoHelpers.DecryptString(28594)),
                                                EscapeSqlValue(tz.nsrdj_no),
                                                EscapeSqlValue(tz.ss_ym),
                                                tz.je));
            }

            /// <summary>
            /// 拼接语句
            /// </summary>
            public void AppendSql(string sql)
            {
                CombinedSql = CombinedSql + CryptoHelpers.DecryptString(1654) + sql + CryptoHelpers.DecryptString(30472);
            }

            /// <summary>
            /// 产品台账信息：先删除再新增
            /// </summary>
            public void AddCpxxTzSql(GhsCpxxTzRecord tz)
            {
                // Same delete-then-insert pairing as AddTzSql, with cmcode added to the delete's
                // keys.
                SqlStatements.Add(string.Format(CommonSqls.GetDeleteGhsCpxxTZSql, EscapeSqlValue(tz.cmcode), EscapeSqlValue(tz.nsrdj_no), EscapeSqlValue(tz.ss_ym)));
                SqlStatements.Add(string.Format(CommonSqls.GetInsertGhsCpxxTZSql,
                                                Guid.NewGuid().ToString(CryptoHelpers.DecryptString(28594)),
                                                EscapeSqlValue(tz.cmcode),
                                                EscapeSqlValue(tz.cmname),
                                                EscapeSqlValue(tz.nsrdj_no),
                                                EscapeSqlValue(tz.ss_ym),
                                                tz.je));
            }

            /// <summary>
            /// 转义文本中的单引号
            /// </summary>
            private static object EscapeSqlValue(object value)
            {
                string text = value as string;
                // Only strings are changed, for example O'Brien becomes O''Brien; null and
                // non-string values are returned as they are.
                return text == null ? value : text.Replace("'", "''");
            }
        }
    }
}
