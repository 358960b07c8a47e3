using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using Entities;
using Entities.InvoiceEntities;
using ETRIMP_Common;
using ETRIMP.Tests;
using EvmeBex;
using Xunit;

namespace SeldaLix.Tests
{
    /// <summary>
    /// The batch-documents add/modify dialog's job (BatchDocumentInsUpdVM.SaveData and its item-number check)
    /// through InvoiceDataLogic on a temporary encrypted local database.
    /// </summary>
    [Collection("local database")]
    public class BatchDocumentAddModifyTests : IDisposable
    {
        private readonly LocalDatabase local = new LocalDatabase("seldalix-batch");

        public void Dispose()
        {
            local.Dispose();
        }

        [Fact]
        public void BatchDocumentIsAddedFoundByItsItemAndModified()
        {
            string table = BatchDocumentsInvoice.E_batch_documen_invoice.TABLE_NAME;
            local.CreateTables("Invoice.sql");
            var logic = new InvoiceDataLogic();

            // SaveData, new row: the key is added to the column values and inserted
            var row = new Dictionary<string, object> { { "zyfp_no", "0001234" }, { "item_no", "1" }, { "fp_flag", "0001" }, { "cmname", "O'Brien steel" }, { "sz", "1" }, { "kpdate", "2026-12-01" } };
            row.Add("jhfpd_ID", "J-1");
            logic.Insert(table, row);

            // the item-number check: rows of the same invoice and item
            DataTable same = logic.Query(table, new[] {
                new Tuple<string, QueryCondition, object>(BatchDocumentsInvoice.E_batch_documen_invoice.zyfp_no, QueryCondition.Equal, "0001234"),
                new Tuple<string, QueryCondition, object>(BatchDocumentsInvoice.E_batch_documen_invoice.item_no, QueryCondition.Equal, "1") });
            Assert.Equal(1, same.Rows.Count);
            Assert.Equal("0001", same.Rows[0]["fp_flag"].ToString());
            Assert.Equal(0, logic.Query(table, new[] {
                new Tuple<string, QueryCondition, object>(BatchDocumentsInvoice.E_batch_documen_invoice.item_no, QueryCondition.Equal, "2") }).Rows.Count);

            // SaveData, modify: the row is updated by its key
            var change = new Dictionary<string, object> { { "cmname", "O'Brien iron" }, { "jhfpd_ID", "J-1" } };
            Assert.True(logic.Update(change, table, "jhfpd_ID"));

            // the dialog reopened on the row reads it by its key
            IList<BatchDocumentsInvoice> found = logic.Query<BatchDocumentsInvoice>(new[] {
                new Tuple<string, QueryCondition, object>("jhfpd_ID", QueryCondition.Equal, "J-1") }, table);
            Assert.Single(found);
            Assert.Equal("O'Brien iron", found[0].cmname);
            Assert.Equal("0001234", found[0].zyfp_no);
            Assert.Equal(new DateTime(2026, 12, 1), found[0].kpdate);
        }
    }
}
