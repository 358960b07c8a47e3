/*
 * Takes a batch of declarations with an XML path and turns them into SQL work, then writes results
 * into a caller-supplied StringBuilder and dictionary. Each declaration with records adds one
 * statement to a local list, and the loop also sets the flags that choose a branch. In the rebuild
 * branch two tables are cleared, the shared EnterpriceCheck.UIBackStatus.listSql_Fk is run and
 * emptied, statuses are updated, detail and item statements are added, and two XML sections are
 * imported and echoed into the builder. The local list runs near the end, and two counts from
 * toUpCallback then go into the dictionary.
 */
using ETRIMP_BusinessLogic;
using ElraDor.Helper;
using EvmeBex;
using DradaZo;
using ETRIMP_IntegrationPlatWPF.Helper;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;

namespace ETRIMP_IntegrationPlatWPF.ViewModel
{
    public partial class CertificationFeedbackViewModel : ObservableObject
    {
        /// <summary>
        /// Hidden-string lookup by number, through the provider that returns string.Empty.
        /// </summary>
        private static string DecryptString(int id)
        {
            return StringResources.HiddenStrings.Get(id);
        }

        /// <summary>
        /// The slots must be in this order: a List&lt;Declare&gt;, a non-null path (ToString is
        /// called on it), a StringBuilder and a Dictionary&lt;string, int&gt;. A wrong type in any
        /// slot throws InvalidCastException. Output goes only into the caller's builder and
        /// dictionary.
        /// </summary>
        public void Zs_fk_cl(object[] obj)
        {
            List<Declare> ListDeclare = (List<Declare>)obj[0];
            string xmlpath = obj[1].ToString();
            StringBuilder sb = (StringBuilder)obj[2];
            Dictionary<string, int> dic = (Dictionary<string, int>)obj[3];
            // Fixed once before the loop. When true it forces the rebuild branch on its own and
            // later triggers GetCompany.
            bool hasPending = iHvFVv1qb4.GetRecordCount((string)DecryptString(6786), "") > 0;
            int totalCount = 0;
            int markCount = 0;
            bool hasFlagged = false;
            bool hasHead = false;
            bool hasDetail = false;
            List<string> ListSql_FK = new List<string>();
            foreach (Declare dec in ListDeclare)
            {
                // Only declarations with a positive RecordCount add to the total and get a
                // statement. Counts of 3 and 0 give totalCount 3 and one statement.
                if (dec.RecordCount > 0)
                {
                    totalCount += dec.RecordCount;
                    // Consolidated bags are keyed by file type only, Transport bags also by
                    // enterprise code, and every other bag goes through CreateFileSql.
                    if (dec.BagCode == BagType.Consolidated)
                        ListSql_FK.Add((string)iHvFVv1qb4.CreateBagSql(dec.FileType, xmlpath));
                    else if (dec.BagCode == BagType.Transport)
                        ListSql_FK.Add((string)iHvFVv1qb4.CreateBagSql(dec.FileType, dec.EnterpriceCode, xmlpath));
                    else
                        ListSql_FK.Add((string)iHvFVv1qb4.CreateFileSql(dec.FileType, xmlpath));
                }
                // This is an assignment, not a sum, so the last matching declaration wins. A later
                // match with 0 records sets it back to 0.
                if (dec.EnterpriceCode == (string)DecryptString(6434))
                    markCount = dec.RecordCount;
                if (dec.FileType == (string)DecryptString(2268) && dec.RecordCount > 0)
                    hasFlagged = true;
                // Unlike hasFlagged, hasHead and hasDetail are set even when RecordCount is 0.
                if (dec.FileType == (string)DecryptString(8304))
                    hasHead = true;
                if (dec.FileType == (string)DecryptString(11484))
                    hasDetail = true;
            }

            // A total of 0 means no statement was queued. The shared list is then left untouched,
            // and only the callback below runs.
            if (totalCount > 0)
            {
                // Example: with no pending records, no flagged declaration holding records, and a
                // head declaration present, the rebuild branch runs. The same case with a flagged
                // declaration falls to the else branch.
                if (hasPending || (!hasFlagged && hasHead))
                {
                    // Both tables are cleared before the shared statements run and before the
                    // imports below refill them.
                    iHvFVv1qb4.ClearTable(xmlpath, (string)DecryptString(8304));
                    iHvFVv1qb4.ClearTable(xmlpath, (string)DecryptString(149482));
                    if (EnterpriceCheck.UIBackStatus.listSql_Fk.Count != 0)
                    {
                        iHvFVv1qb4.ExecuteSqlList(EnterpriceCheck.UIBackStatus.listSql_Fk.ToArray());
                        // The shared list is emptied right after it runs, in either branch, so a
                        // later call does not repeat those statements.
                        EnterpriceCheck.UIBackStatus.listSql_Fk.Clear();
                    }
                    if (hasPending)
                        iHvFVv1qb4.GetCompany(xmlpath);
                    if (markCount > 0)
                        iHvFVv1qb4.UpdateStock();
                    iHvFVv1qb4.UpdateStatus((string)DecryptString(11484), xmlpath);
                    iHvFVv1qb4.UpdateStatus((string)DecryptString(11570), xmlpath);
                    // These statements are added to ListSql_FK rather than run here. They execute
                    // together with the declaration statements after the imports.
                    if (hasDetail)
                    {
                        DataSet dsDetail = (DataSet)iHvFVv1qb4.Query((string)DecryptString(11484), (string)DecryptString(95416) + xmlpath + (string)DecryptString(18492));
                        // The finally disposes the DataSet even if building a statement throws.
                        try
                        {
                            if (dsDetail != null && dsDetail.Tables.Count != 0 && dsDetail.Tables[0].Rows.Count != 0)
                            {
                                foreach (DataRow dr in dsDetail.Tables[0].Rows)
                                {
                                    ListSql_FK.Add((string)iHvFVv1qb4.BuildDetailSql((string)DecryptString(11484), dr[(string)DecryptString(16866)].ToString(), dr[(string)DecryptString(148752)].ToString(), (string)DecryptString(148752)));
                                }
                            }
                        }
                        finally
                        {
                            if (dsDetail != null) dsDetail.Dispose();
                        }

                        DataSet dsItem = (DataSet)iHvFVv1qb4.Query((string)DecryptString(11570), (string)DecryptString(95416) + xmlpath + (string)DecryptString(18492));
                        try
                        {
                            if (dsItem != null && dsItem.Tables.Count != 0 && dsItem.Tables[0].Rows.Count != 0)
                            {
                                foreach (DataRow dr in dsItem.Tables[0].Rows)
                                {
                                    ListSql_FK.Add((string)iHvFVv1qb4.BuildItemSql(dr[(string)DecryptString(16866)].ToString(), dr[(string)DecryptString(16248)].ToString(), dr[(string)DecryptString(148770)].ToString(), (string)DecryptString(148770), (string)DecryptString(11570)));
                                }
                            }
                        }
                        finally
                        {
                            if (dsItem != null) dsItem.Dispose();
                        }
                    }

                    // The import comes before the read-back with the same two arguments, so the
                    // rows read back reflect this import.
                    iHvFVv1qb4.ImportXml(xmlpath, (string)DecryptString(8304), (string)DecryptString(8356));
                    DataSet dsHead = (DataSet)iHvFVv1qb4.GetXmlElementValue(xmlpath, (string)DecryptString(8304), (string)DecryptString(8356));
                    if (dsHead != null && dsHead.Tables.Count > 0 && dsHead.Tables[0].Rows.Count > 0)
                    {
                        // The builder gets an opening piece, one piece per row carrying two column
                        // values, and a closing piece. Nothing is appended when there are no rows.
                        sb.Append((string)DecryptString(149508));
                        foreach (DataRow dr in dsHead.Tables[0].Rows)
                        {
                            sb.Append((string)DecryptString(149530) + dr[(string)DecryptString(19314)].ToString() + (string)DecryptString(149552) + dr[(string)DecryptString(19330)].ToString() + (string)DecryptString(149562));
                        }
                        sb.Append((string)DecryptString(149584));
                    }

                    iHvFVv1qb4.ImportXml(xmlpath, (string)DecryptString(149482), (string)DecryptString(149630));
                    DataSet ds = (DataSet)iHvFVv1qb4.GetXmlElementValue(xmlpath, (string)DecryptString(149482), (string)DecryptString(149630));
                    if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
                    {
                        // This section uses the same wrapper and column layout as the head section
                        // but a different per-row prefix.
                        sb.Append((string)DecryptString(149508));
                        foreach (DataRow dr in ds.Tables[0].Rows)
                        {
                            sb.Append((string)DecryptString(149656) + dr[(string)DecryptString(19314)].ToString() + (string)DecryptString(149552) + dr[(string)DecryptString(19330)].ToString() + (string)DecryptString(149562));
                        }
                        sb.Append((string)DecryptString(149584));
                    }
                }
                else if (EnterpriceCheck.UIBackStatus.listSql_Fk.Count != 0)
                {
                    iHvFVv1qb4.ExecuteSqlList(EnterpriceCheck.UIBackStatus.listSql_Fk.ToArray());
                    EnterpriceCheck.UIBackStatus.listSql_Fk.Clear();
                }
            }

            if (ListSql_FK.Count != 0)
                iHvFVv1qb4.ExecuteSqlList(ListSql_FK.ToArray());

            // This runs whatever the total, so the dictionary can change even for an empty batch.
            DataSet dw = (DataSet)iHvFVv1qb4.toUpCallback(xmlpath);
            if (dw != null && dw.Tables.Count != 0 && dw.Tables[0].Rows.Count != 0)
            {
                // Only the first row is read. Existing keys are overwritten and missing ones
                // added. Non-numeric text throws FormatException, and an empty result leaves the
                // dictionary as it was.
                dic[(string)DecryptString(149682)] = Convert.ToInt32(dw.Tables[0].Rows[0][(string)DecryptString(149682)].ToString());
                dic[(string)DecryptString(149708)] = Convert.ToInt32(dw.Tables[0].Rows[0][(string)DecryptString(149708)].ToString());
            }
        }

    }
}
