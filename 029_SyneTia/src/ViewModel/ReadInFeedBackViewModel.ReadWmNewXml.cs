/*
 * Processes parsed feedback declarations passed in an object array: it registers each usable
 * declaration's receipt file name, writes each non-empty declaration's first table through
 * Update_vfp, and appends notes about repeated receipts to the caller's StringBuilder. A first
 * pass collects declaration numbers and file names and counts declarations that have rows. A
 * second pass handles only the declarations with rows. The _certificationCollectingQuery field is
 * shared throughout: Get_Sql_Query receives the file names before Get_Tab_Urls is read at the end,
 * and the user is then asked whether to read the new receipts.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;


using EvmeBex;

using ElraDor.Helper;
using ElraDor.WPFWindow;
using MahApps.Metro.Controls;
using MahApps.Metro.Controls.Dialogs;




using ETRIMP_BusinessLogic;

using SyneTiaBizLogic;

namespace SyneTia.ViewModel
{
    public partial class ReadInFeedBackViewModel : ObservableObject
    {
        public void Read_WMNewXML(object[] obj)
        {
            // The array must hold the dictionary, the StringBuilder and a string in that order, or
            // these casts throw InvalidCastException.
            Dictionary<string, Declare> dic = (Dictionary<string, Declare>)obj[0];
            StringBuilder sb = (StringBuilder)obj[1];
            string type = (string)obj[2];

            int res = 0;
            List<string> declareNos = new List<string>();
            List<string> urlFileNames = new List<string>();
            bool _feedBack = false;
            List<string> readDeclareNos = new List<string>();
            foreach (Declare o in dic.Values)
            {
                if (((string)o.property.DeclareNo).Length == 0)
                {
                    continue;
                }
                if ((string)o.property.DeclareNo == "UnKnown")
                {
                    continue;
                }
                // "dq" and "AlreadyRead" entries are kept only when the dictionary entry under
                // that key has a nonzero Type.
                if ((string)o.property.DeclareNo == "dq")
                {
                    if (dic["dq"].Type == 0)
                    {
                        continue;
                    }
                }
                else if ((string)o.property.DeclareNo == "AlreadyRead")
                {
                    if (dic["AlreadyRead"].Type == 0)
                    {
                        continue;
                    }
                }

                // File names are gathered even for declarations without rows, but res counts only
                // those with rows. For example, with three usable declarations and one having
                // rows, res is 1.
                declareNos.Add((string)o.property.DeclareNo);
                urlFileNames.Add(_certificationCollectingQuery.Get_Rec_Url_FileName((string)o.property.DeclareNo));

                if (o.Ds.Tables[0].Rows.Count == 0)
                {
                    continue;
                }
                res++;
            }

            if (urlFileNames != null && urlFileNames.Count() != 0)
            {
                _certificationCollectingQuery.Get_Sql_Query(urlFileNames);
            }

            // The file names are already passed on, but with no rows anywhere, nothing is merged
            // and no prompt appears.
            if (res == 0)
            {
                return;
            }

            foreach (var o in dic.Values)
            {
                if (o.Ds != null && o.Ds.Tables.Count != 0 && o.Ds.Tables[0].Rows.Count != 0)
                {
                    // Clone copies only the schema, so Merge fills it. A table named RecNo is
                    // refilled sorted by its RecNo column.
                    DataTable prjViewSqlTable = o.Ds.Tables[0].Clone();
                    try
                    {
                        if (prjViewSqlTable.TableName.Equals("RecNo"))
                        {
                            prjViewSqlTable.Merge(o.Ds.Tables[0].Select("", "RecNo").CopyToDataTable());
                        }
                        else
                        {
                            prjViewSqlTable.Merge(o.Ds.Tables[0]);
                        }

                        DataTimeColumn_null(prjViewSqlTable);
                        // _feedBack is passed by reference and is not reset between declarations.
                        Update_vfp(prjViewSqlTable, (string)o.property.DeclareNo, ref _feedBack);
                        new OptionXMLManager().However_Update_DataTable(false, "");

                        if (readDeclareNos.Contains((string)o.property.DeclareNo) == false)
                        {
                            readDeclareNos.Add((string)o.property.DeclareNo);
                        }
                    }
                    finally
                    {
                        // Disposal runs even if Update_vfp throws, and the exception still
                        // propagates.
                        if (prjViewSqlTable != null)
                            prjViewSqlTable.Dispose();

                    }


                    if (_feedBack)
                    {
                        // The number is padded to 13 characters with full-width spaces and the row
                        // count to 6 with ASCII spaces, so the lines align.
                        sb.Append("多次回执报关单：" + o.property.DeclareNo.ToString().PadRight(13, '　') + "\r\n" + "回执数为：" + o.Ds.Tables[0].Rows.Count.ToString().PadRight(6, ' ') + "\r\n");
                    }
                }
            }

            DataSet ds = _certificationCollectingQuery.Get_Tab_Urls();

            if (ds == null || ds.Tables.Count == 0 || ds.Tables[0].Rows.Count == 0)
            {
                return;
            }

            bool? result = ETRIMP_MessageBoxWPF.Show((MetroWindow)null, "共有" + ds.Tables[0].Rows.Count + "条新的回执信息，是否读入？", ETRIMP_MessageBoxCaption.Tip, ETRIMP_MessageBoxIcon.Question, ETRIMP_MessageBoxButtons.OKCancel);
            // Only an explicit OK (true) proceeds. Cancel or a null result leaves the receipts
            // untouched.
            if (result == true)
            {
                _certificationCollectingQuery.DeleteRedundance(ds.Tables[0]);
            }
        }
    }
}
