/*
 * Turns query results into SQL insert statements for tax-bank history records. SbQueryContext
 * keeps a result only when both its declaration year-month and its batch equal the expected
 * values. ProgressState builds one YcsblshInfo per ETaxYsbResultEntity and looks up its table name
 * in the TabNames map shared through ClosureContext. It then asks the owning
 * DeclarationProgressBizLogic for the SQL and collects it in SqlStatements.
 */
using System;
using System.Collections.Generic;
using DDIT.OnlineDeclare.Entities.ETAX;
using Entities.YCSBEntities;

namespace OnlineDeclarationAppAppBizLogic
{
    /// <summary>
    /// 文 件 名: DeclarationProgressBizLogic.cs
    /// 功能描述: 进度业务逻辑类
    /// </summary>
    public partial class DeclarationProgressBizLogic
    {
        #region 查询结果匹配
        /// <summary>
        /// 按申报年月与批次匹配查询结果
        /// </summary>
        private sealed partial class SbQueryContext
        {
            public string ExpectedYm;
            public string ExpectedPc;

            public bool Matches(WebCommQueryRetEntity o)
            {
                // Both fields must match by ordinal string equality, and a null expected value
                // matches only a null field.
                return o.sbYm == ExpectedYm && o.sbPc == ExpectedPc;
            }
        }
        #endregion

        #region 税银数据处理上下文
        /// <summary>
        /// 税银数据处理的共享信息
        /// </summary>
        private sealed class ClosureContext
        {
            public DeclarationProgressBizLogic Owner;
            /// <summary>
            /// Keyed by tab type, and read by every ProgressState that points at this context.
            /// </summary>
            public Dictionary<string, string> TabNames;
        }

        /// <summary>
        /// 逐条生成税银历史数据的插入语句
        /// </summary>
        private sealed class ProgressState
        {
            public ClosureContext Parent;
            public string ReportFlagDefault;
            public List<string> SqlStatements;
            public string TabType;
            public string TabNameDefault;
            public string YwlxDefault;

            /// <summary>
            /// 传值，生成一条记录并收集Sql语句
            /// </summary>
            /// <param name="inform"></param>
            public void BuildRecord(ETaxYsbResultEntity inform)
            {
                // AddTime is maildate parsed by Convert.ToDateTime and formatted as yyyyMMdd, so
                // unparsable text throws FormatException.
                YcsblshInfo ycsblshinfo = new YcsblshInfo()
                {
                    GUID = inform.sbId,
                    sb_pc = inform.sbPc,
                    sb_ym = inform.sbYm,
                    shzt = inform.shFlag,
                    shyy = inform.body,
                    filename = inform.filename,
                    AddTime = Convert.ToDateTime(inform.maildate).ToString("yyyyMMdd"),
                    tabType = TabType
                };
                string taxTab;
                // A tab type missing from the map falls back to TabNameDefault, while a null
                // TabType makes TryGetValue throw.
                if (Parent.TabNames.TryGetValue(ycsblshinfo.tabType, out taxTab))
                {
                    ycsblshinfo.tabName = taxTab;
                }
                else
                {
                    ycsblshinfo.tabName = TabNameDefault;
                }
                ycsblshinfo.ywlx = YwlxDefault;
                ycsblshinfo.id = inform.id;
                ycsblshinfo.uid = ETRIMP_Common.GlobalSystemParam.Cpcode;

                string sql = Parent.Owner.GetYcsbYSOnlineSql(ycsblshinfo);
                // A null or empty SQL string is dropped, so SqlStatements holds only non-empty
                // statements.
                if (!string.IsNullOrEmpty(sql))
                {
                    SqlStatements.Add(sql);
                }
            }
        }
        #endregion
    }
}
