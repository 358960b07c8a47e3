/*
 * Loads export and import declarations and keeps the list of rate currencies offered by
 * ComboBoxCollections_HL up to date. Adv_Query fetches both declaration lists through
 * JXnIIbQooN.GetTable, filtered by the date conditions. From each list it gathers the distinct
 * yb_bz currencies that have a code in ListHlCode with TypeCode HL011. Any currency not already
 * present is added on the UI dispatcher. InsertHLData then turns every collection entry into one
 * statement and runs them as a single batch.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using Entities.CustomsDeclaration;
using System.Linq;
using ETRIMP_InterfaceClassLibraryLogic;
using System.Data;
using System.Data.SqlClient;
using System.Windows.Forms;
using System.Windows.Threading;
using DataAccess_CustomsDeclaration;
using DalraRex.Model;
using WelveLio;
using ElraDor.Helper;
namespace DalraRex.ViewModel
{
   public partial class CustomsDownloadViewModel:ObservableObject
    {
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private   void Adv_Query()
        {
            // The "zzk" key carries DateWhere as the filter for the export query. The import query
            // below uses DateWhere_Import the same way.
            Dictionary<string, List<string>> dictionaryParam = new Dictionary<string, List<string>>();
            dictionaryParam.Add("zzk", DateWhere);
            ListCustomsDeclarationForExport = JXnIIbQooN.GetTable<CustomsDeclarationForExport>("yuJ", dictionaryParam);

            Dictionary<string, List<string>> dictionaryParam2 = new Dictionary<string, List<string>>();
            dictionaryParam2.Add("zzk", DateWhere_Import);
            ListCustomsDeclarationForImport = JXnIIbQooN.GetTable<CustomsDeclarationForImport>("yuJQ", dictionaryParam2);

            // The group join keeps only rows whose yb_bz has an HL011 code. Because the join is on
            // equality, value always equals key. For example, rows with yb_bz X, X and Y, where
            // only X is an HL011 code, give the single pair {X, X} after Distinct.
            var usdHl = (from aud in ListCustomsDeclarationForExport
                         join hl in (from exp in ListCustomsDeclarationForExport
                                     join yy in ListHlCode on exp.yb_bz equals yy.Code
                                     where yy.TypeCode == "HL011"
                                     select new { ExportCode = yy.Code })
                             on aud.yb_bz equals hl.ExportCode into yyGroup
                         where yyGroup.Count() > 0
                         select new { key = aud.yb_bz, value = yyGroup.FirstOrDefault().ExportCode }).Distinct().ToList();
            if (usdHl.Count > 0)
            {
                for (int i = 0; i < usdHl.Count; i++)
                {
                    // A currency whose bicode is already in the collection is skipped, so repeated
                    // queries never create duplicate entries.
                    if (ComboBoxCollections_HL.Where(x => x.bicode == usdHl[i].key).Count() > 0)
                        continue;
                    // Invoke waits for the UI thread to finish, so the loop variable i still has
                    // the current index when Add runs.
                    newDispatcher.Invoke(new Action(() =>
                    {
                        ComboBoxCollections_HL.Add(new DalraRex.Model.HLModelEntity { bicode = usdHl[i].key, biname = usdHl[i].value });
                    }));
                }
            }

            // Same currency extraction for import declarations. Currencies already added from
            // exports are skipped by the bicode check.
            var usdHl_import = (from aud in ListCustomsDeclarationForImport
                                join hl in (from imp in ListCustomsDeclarationForImport
                                            join yy in ListHlCode on imp.yb_bz equals yy.Code
                                            where yy.TypeCode == "HL011"
                                            select new { Code = yy.Code })
                                    on aud.yb_bz equals hl.Code into yyGroup
                                where yyGroup.Count() > 0
                                select new { key = aud.yb_bz, value = yyGroup.FirstOrDefault().Code }).Distinct().ToList();
            if (usdHl_import.Count > 0)
            {
                for (int i = 0; i < usdHl_import.Count; i++)
                {
                    if (ComboBoxCollections_HL.Where(x => x.bicode == usdHl_import[i].key).Count() > 0)
                        continue;
                    newDispatcher.Invoke(new Action(() =>
                    {
                        ComboBoxCollections_HL.Add(new DalraRex.Model.HLModelEntity { bicode = usdHl_import[i].key, biname = usdHl_import[i].value });
                    }));
                }
            }

            // Repeats the import-side extraction. Every currency it finds was already added above,
            // so the bicode check skips them all.
            var yb_bzHl = (from aud in ListCustomsDeclarationForImport
                           join hl in (from imp in ListCustomsDeclarationForImport
                                       join yy in ListHlCode on imp.yb_bz equals yy.Code
                                       where yy.TypeCode == "HL011"
                                       select new { Code = yy.Code })
                               on aud.yb_bz equals hl.Code into yyGroup
                           where yyGroup.Count() > 0
                           select new { key = aud.yb_bz, value = yyGroup.FirstOrDefault().Code }).Distinct().ToList();
            if (yb_bzHl.Count > 0)
            {
                for (int i = 0; i < yb_bzHl.Count; i++)
                {
                    if (ComboBoxCollections_HL.Where(x => x.bicode == yb_bzHl[i].key).Count() > 0)
                        continue;
                    newDispatcher.Invoke(new Action(() =>
                    {
                        ComboBoxCollections_HL.Add(new DalraRex.Model.HLModelEntity { bicode = yb_bzHl[i].key, biname = yb_bzHl[i].value });
                    }));
                }
            }
        }
        /// <summary>
        /// Returns 0 when the batch succeeds or when there is nothing to run. Returns -1 when
        /// UserDefineExecute reports failure or any exception is thrown.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public   int InsertHLData()
        {
            List<string> sqllist;
            try
            {
                sqllist = new List<string>();
                    foreach (DalraRex.Model.HLModelEntity model2 in ComboBoxCollections_HL)
                    {
                        // One statement is built from each entry's bicode, biname, sb_ym and hl.
                        sqllist.Add(DalHLImport.ImportToDemandProject(model2.bicode, model2.biname, model2.sb_ym, model2.hl));
                    }
                    
                    // An empty collection returns 0 without calling UserDefineExecute.
                    if (sqllist.Count > 0 && ! DalHLImport.UserDefineExecute(sqllist))
                    {
                        return -1;
                    }
                    return 0;
            }
            catch (Exception e)
            {
                // The exception is discarded, and the caller sees only -1.
                return -1;
            }
        }
    }
}
