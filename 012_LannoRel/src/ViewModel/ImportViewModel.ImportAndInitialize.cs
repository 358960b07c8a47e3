/*
 * Imports rows for the currently selected entity type and prepares related lookup data for that
 * import. Import maps _theCurrentEntityType to an entity class and runs the generic ImportData for
 * it, then sets IsImportSuccess from whatever ErrorBuilder holds afterwards. InitializeFpd groups
 * the rows of ImportDataTable by itemno and zyfpno, loads stored data for the same zyfpno values
 * through DataLogic and groups that too. It then rewrites each imported row's Idrvanwyan value as
 * an integer. Get4MatchCommodityCode finds a commodity code in
 * GlobalSystemParam.CollectionCmcodeInfo and keeps every answer in _commodityCodeCache, so
 * repeated codes skip the search.
 */
using ETRIMP_Common;
using ETRIMP_ControlLibrary;
using LannoRel.View;
using SeldaLix;
using CylaVio;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using System.Windows;
namespace LannoRel.ViewModel
{
    public partial class ImportViewModel : ElraDor.Helper.ObservableObject
    {
        private void Import()
        {

            // Each case fixes the entity class that ImportData is generic over; the default case
            // imports nothing.
            switch (_theCurrentEntityType)
            {
                case TheCurrentEntityType.进货分批单:
                    ImportData<Entities.InvoiceEntities.BatchDocumentsInvoice>();
                    break;

                case TheCurrentEntityType.增值税发票:
                    ImportData<Entities.InvoiceEntities.VatInvoice>();
                    break;

                case TheCurrentEntityType.出口发票:
                    ImportData<Entities.InvoiceEntities.OutwardInvoice>();
                    break;

                case TheCurrentEntityType.消费税票:
                    ImportData<Entities.InvoiceEntities.ConsumptionTaxInvoice>();
                    break;

                case TheCurrentEntityType.自制发票:
                    ImportData<Entities.InvoiceEntities.ckbgd_fpzz>();
                    break;

                case TheCurrentEntityType.客户信息:
                    ImportData<Entities.InvoiceEntities.fkdw_fp>();
                    break;

                case TheCurrentEntityType.供货商信息:
                    ImportData<Entities.WM.RiskControlEntities.ghs>();
                    break;

                case TheCurrentEntityType.商品信息:
                    ImportData<Entities.InvoiceEntities.cmcode_fp>();
                    break;

                default:
                    break;
            }
            // After importing, a non-empty ErrorBuilder marks the import as failed. An entity type
            // that has no case imports nothing and is still reported as successful when ErrorBuilder
            // is empty.
            if (ErrorBuilder.Length != 0)
            {

                IsImportSuccess = false;
                return;
            }
            IsImportSuccess = true;
        }


        private void InitializeFpd()
        {


            StringBuilder sb = new StringBuilder();
            var enumerableFpdInsertData = ImportDataTable.AsEnumerable();
            // The group key pairs itemno with zyfpno, so the same item number under two different
            // zyfpno values forms two separate groups.
            var grouped = from r in enumerableFpdInsertData
                          group r by new { itemno = r.Field<string>("itemno"), zyfpno = r.Field<string>("zyfpno") } into grp
                          select grp;

            // The grouping query is deferred and first runs here; a zyfpno shared by several
            // groups appears once per group in the list passed to DataLogic.
            var dt = DataLogic.GetFpdDataByZyfpNoItemNo(grouped.Select(t => t.Key.zyfpno).ToList());

            // dt is fetched before the try, so the finally disposes it only after the lookup has
            // returned.
            try
            {

                List<DataRow> removeRows = new List<DataRow>();
                List<DataRow> updateDtRows = new List<DataRow>();
                var enumerableDtData = dt.AsEnumerable();
                var groupeddt = from r in enumerableDtData
                                group r by new { itemno = r.Field<string>("itemno"), zyfpno = r.Field<string>("zyfpno") } into grp
                                select grp;

                foreach (var item in groupeddt)
                {
                    var sorteditem = item.OrderBy(t => t.Field<string>(CommonStaticString.Idrvanwyan));
                }
                foreach (var item in grouped)
                {
                    var sortedFpdRows = item.OrderBy(t => t.Field<string>(CommonStaticString.Idrvanwyan));
                    // Takes the group's first row in table order, not in the Idrvanwyan order of
                    // the sorted sequence above.
                    var minFpdRow = item.First();
                    // Stored groups are matched on itemno alone, so every stored group with that
                    // item number is returned, whatever its zyfpno.
                    var rowList = groupeddt.Where(t => t.Key.itemno == item.Key.itemno).ToList();

                    if (rowList != null && rowList.Count() > 0)
                    {
                        List<DataRow> rows = rowList.First().ToList();
                    }

                    foreach (DataRow row in item)
                    {
                        var firstRow = item.First();
                        // Writes the ToInt result back into the same column of the imported row,
                        // so later reads of Idrvanwyan see the converted value.
                        row[CommonStaticString.Idrvanwyan] = ETRIMP_Common.CommonFunctions.ToInt(row[CommonStaticString.Idrvanwyan].ToString());
                    }
                }
            }
            finally
            {
                if (dt != null)
                    dt.Dispose();
            }
        }

        private void InitializeFpd_02(List<DataRow> updateitems, List<DataRow> removeitems, DataRow minFpdRow)
        {
            // For each row, reads its Idrvanwyan value and that of minFpdRow as integers through
            // ToInt on their string forms.
            for (int m = 0; m < updateitems.Count; m++)
            {
                DataRow row = updateitems[m];
                int iRV = ETRIMP_Common.CommonFunctions.ToInt(row[CommonStaticString.Idrvanwyan].ToString());
                int opDocNo = ETRIMP_Common.CommonFunctions.ToInt(minFpdRow[CommonStaticString.Idrvanwyan].ToString());
            }
        }

        /// <summary>
        /// Returns the commodity code entry with the latest BeginEffDate for cmcode, cached in
        /// _commodityCodeCache after the first lookup.
        /// </summary>
        private Entities.CommodityCode Get4MatchCommodityCode(string cmcode)
        {
            // A search that finds no match still stores the default value, so a missing code is
            // also searched only once.
            if (!_commodityCodeCache.Keys.Contains(cmcode))
            {
                Entities.CommodityCode _tmpCommodityCode = ETRIMP_Common.GlobalSystemParam.CollectionCmcodeInfo.Where(t => t.CmCode == cmcode).OrderByDescending(t => t.BeginEffDate).FirstOrDefault();
                //添加到词典里面
                _commodityCodeCache.Add(cmcode, _tmpCommodityCode);
            }
            return _commodityCodeCache[cmcode];
        }
    }
}
