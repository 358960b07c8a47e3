/*
 * Builds a batch of delete statements, one group per supplied column entry, and runs them in a
 * single call. Each entry's column date, with single quotes doubled, is the filter value. The
 * global declare system type picks the target tables, and outside the tax case so does IsDeclare,
 * which also adds a filter on the entry's integer value. Statements collect in the shared
 * noSortStatements field before _dataBizLogic deletes them, and any failure is logged and rethrown
 * wrapped in a resource message.
 */
namespace ETRIMP_DetailCollectingApp.ViewModel
{

    public partial class TaxableServicesViewModel : ElraDor.Helper.ObservableObject
    {
        /// <summary>
        /// An empty listColumnTemp adds no statements, so the database is never called.
        /// </summary>
        public void DeleteSbymData(System.Collections.Generic.List<Entities.ColumnTemp> listColumnTemp)
        {
            try
            {
                // noSortStatements is a field, so statements left from an earlier call would be
                // run again if it were not cleared here.
                noSortStatements.Clear();
                //含多次申报期间
                foreach (Entities.ColumnTemp item in listColumnTemp)
                {
                    // Doubling each single quote keeps the value inside the quoted SQL literal, so
                    // a value a'b becomes a''b.
                    string columnDate = System.Convert.ToString(item.ColumnDate).Replace("'", "''");
                    // In the tax case nine tables are cleared by date alone, and item.ColumnInt is
                    // not used.
                    if (ETRIMP_Common.GlobalSystemParam.CurrentSBVersionType == ETRIMP_Common.CommonEnum.DeclareSystemType.DeclareSystemType_TAX)//税
                    {
                        noSortStatements.Add(_dataBizLogic.GetDelSqlByTableNameAndWhere(UIConst.YSFWFYMXB.SbymSbbSB1, string.Format(" and \"SKSSQX\"='{0}'", columnDate)));
                        noSortStatements.Add(_dataBizLogic.GetDelSqlByTableNameAndWhere(UIConst.YSFWFYMXB.SbymSbbSB2, string.Format(" and \"SKSSQX\"='{0}'", columnDate)));
                        noSortStatements.Add(_dataBizLogic.GetDelSqlByTableNameAndWhere(UIConst.YSFWFYMXB.SbymSbbSB3, string.Format(" and \"SKSSQX\"='{0}'", columnDate)));
                        noSortStatements.Add(_dataBizLogic.GetDelSqlByTableNameAndWhere(UIConst.YSFWFYMXB.SbymSbbSB4, string.Format(" and \"SKSSQX\"='{0}'", columnDate)));
                        noSortStatements.Add(_dataBizLogic.GetDelSqlByTableNameAndWhere(UIConst.YSFWFYMXB.SbymSbbSB5, string.Format(" and \"SKSSQX\"='{0}'", columnDate)));
                        noSortStatements.Add(_dataBizLogic.GetDelSqlByTableNameAndWhere(UIConst.YSFWFYMXB.SbymSbbSB6, string.Format(" and \"SKSSQX\"='{0}'", columnDate)));
                        noSortStatements.Add(_dataBizLogic.GetDelSqlByTableNameAndWhere(UIConst.YSFWFYMXB.SbymSbbSB7, string.Format(" and \"SKSSQX\"='{0}'", columnDate)));
                        noSortStatements.Add(_dataBizLogic.GetDelSqlByTableNameAndWhere(UIConst.YSFWFYMXB.SbymSbbSB8, string.Format(" and \"SKSSQX\"='{0}'", columnDate)));
                        noSortStatements.Add(_dataBizLogic.GetDelSqlByTableNameAndWhere(UIConst.YSFWFYMXB.SbymSbbSB9, string.Format(" and \"SKSSQX\"='{0}'", columnDate)));
                    }
                    else //费
                    {
                        if (IsDeclare)//申报
                        {
                            // The date goes in quotes, but ColumnInt is inserted unquoted, so that
                            // column is compared as a number.
                            noSortStatements.Add(_dataBizLogic.GetDelSqlByTableNameAndWhere(UIConst.FKSYMXB.Fksbmx, string.Format(" and \"SFJSYF\"='{0}' and \"YJSJFZL\"={1}", columnDate, item.ColumnInt)));
                            noSortStatements.Add(_dataBizLogic.GetDelSqlByTableNameAndWhere(UIConst.FKSYMXB.Ewfkjjfkmx, string.Format(" and \"SFJSYF\"='{0}' and \"YJSJFZL\"={1}", columnDate, item.ColumnInt)));
                            noSortStatements.Add(_dataBizLogic.GetDelSqlByTableNameAndWhere(UIConst.FKSYMXB.Qbfkjjfkmx, string.Format(" and \"SFJSYF\"='{0}' and \"YJSJFZL\"={1}", columnDate, item.ColumnInt)));
                            noSortStatements.Add(_dataBizLogic.GetDelSqlByTableNameAndWhere(UIConst.FKSYMXB.Wlfkjjfkmx, string.Format(" and \"SFJSYF\"='{0}' and \"YJSJFZL\"={1}", columnDate, item.ColumnInt)));
                        }
                        else//收入
                        {
                            // Only two tables are cleared in this branch, using the same date and
                            // number filter as the declare branch.
                            noSortStatements.Add(_dataBizLogic.GetDelSqlByTableNameAndWhere(UIConst.FKSYMXB.Fwshmx, string.Format(" and \"SFJSYF\"='{0}' and \"YJSJFZL\"={1}", columnDate, item.ColumnInt)));
                            noSortStatements.Add(_dataBizLogic.GetDelSqlByTableNameAndWhere(UIConst.FKSYMXB.Fkjjwlfwsrmx, string.Format(" and \"SFJSYF\"='{0}' and \"YJSJFZL\"={1}", columnDate, item.ColumnInt)));
                        }
                    }
                }

                //执行
                if (noSortStatements != null && noSortStatements.Count != 0)
                {
                    // All statements collected for every entry go to the data layer in one call,
                    // and the call is skipped when none were built.
                    _dataBizLogic.DeleteDataListEntityName(noSortStatements);
                }
            }
            catch (System.Exception ex)
            {
                ETRIMP_Common.CommonFunctions.WriteExceptionLog(ex, ETRIMP_DetailCollectingApp.Common.ResourceExcetion.BusinessData);
                // The original exception stays attached as the inner exception, so callers can
                // still reach its details after it has been logged.
                throw new System.Exception(Properties.Resources.DeleteTableByListColumnTempsError, ex);
            }
        }
    }
}
