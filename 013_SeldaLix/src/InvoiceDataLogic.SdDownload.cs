// Written for the build: what the invoice program's e-invoice (数电) download screen (LannoRel DownloadInfoViewModel) calls
// here. The SD card and its password cache belong to the card's own program: the card calls are plain stand-ins that find
// no card (no cached password, login refused). The downloaded invoices are kept in the local table sd_invoice.
using System;
using System.Collections.Generic;
using System.Data;
using EvmeBex;

namespace SeldaLix
{
    public partial class InvoiceDataLogic
    {
        /// <summary>the local table the downloaded e-invoices are kept in</summary>
        public const string SdInvoiceTable = "sd_invoice";

        /// <summary>the card password cache's key for the signed-in user</summary>
        public string GetCacheKey()
        {
            return "SD_" + (ETRIMP_Common.SysInformation.UserName ?? string.Empty);
        }

        /// <summary>the card password cached under the key: no card program here, so none</summary>
        public string SDGetInvoiceCacheMapKeyValue(string key)
        {
            return string.Empty;
        }

        /// <summary>the card login with the password: no card here, so refused (0)</summary>
        public int SDGetLoginStatu(string cardPassword)
        {
            return 0;
        }

        /// <summary>how many downloaded invoices carry the invoice number</summary>
        public int QueryInvoiceInfoById(string fphm)
        {
            DataSet ds = dataOperate.Query(SdInvoiceTable, new[] { Tuple.Create("fphm", QueryCondition.等于, (object)fphm) });
            return ds == null || ds.Tables.Count == 0 ? 0 : ds.Tables[0].Rows.Count;
        }

        /// <summary>saves a downloaded invoice's rows; with cover, rows with the same invoice number go first</summary>
        public int InsertMultiData(DataTable dt, bool cover)
        {
            int count = 0;
            foreach (DataRow row in dt.Rows)
            {
                if (cover && dt.Columns.Contains("fphm"))
                {
                    dataOperate.Delete(SdInvoiceTable, Tuple.Create("fphm", QueryCondition.等于, row["fphm"]));
                }
                var data = new Dictionary<string, object>();
                foreach (DataColumn column in dt.Columns)
                {
                    data[column.ColumnName] = row[column];
                }
                count += dataOperate.Insert(SdInvoiceTable, data);
            }
            return count;
        }

        /// <summary>saves the invoice rows read from the download server (the same save)</summary>
        public int DownLoadSdServer(DataTable dt, bool cover)
        {
            return InsertMultiData(dt, cover);
        }
    }
}
