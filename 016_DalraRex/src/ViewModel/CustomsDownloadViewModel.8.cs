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
            Dictionary<string, List<string>> dictionaryParam = new Dictionary<string, List<string>>();
            dictionaryParam.Add("zzk", DateWhere);
            ListCustomsDeclarationForExport = dbHelper.GetTable<CustomsDeclarationForExport>("yuJ", dictionaryParam);

            Dictionary<string, List<string>> dictionaryParam2 = new Dictionary<string, List<string>>();
            dictionaryParam2.Add("zzk", DateWhere_Import);
            ListCustomsDeclarationForImport = dbHelper.GetTable<CustomsDeclarationForImport>("yuJQ", dictionaryParam2);

            var usdHl = (from aud in ListCustomsDeclarationForExport
                         join hl in (from exp in ListCustomsDeclarationForExport
                                     join yy in ListHlCode on exp.Currency equals yy.Code
                                     where yy.TypeCode == "HL011"
                                     select new { ExportCode = yy.Code })
                             on aud.Currency equals hl.ExportCode into yyGroup
                         where yyGroup.Count() > 0
                         select new { key = aud.Currency, value = yyGroup.FirstOrDefault().ExportCode }).Distinct().ToList();
            if (usdHl.Count > 0)
            {
                for (int i = 0; i < usdHl.Count; i++)
                {
                    if (ComboBoxCollections_HL.Where(x => x.Code == usdHl[i].key).Count() > 0)
                        continue;
                    newDispatcher.Invoke(new Action(() =>
                    {
                        ComboBoxCollections_HL.Add(new DalraRex.Model.HLModelEntity { Code = usdHl[i].key, Name = usdHl[i].value });
                    }));
                }
            }

            var usdHl_import = (from aud in ListCustomsDeclarationForImport
                                join hl in (from imp in ListCustomsDeclarationForImport
                                            join yy in ListHlCode on imp.Currency equals yy.Code
                                            where yy.TypeCode == "HL011"
                                            select new { Code = yy.Code })
                                    on aud.Currency equals hl.Code into yyGroup
                                where yyGroup.Count() > 0
                                select new { key = aud.Currency, value = yyGroup.FirstOrDefault().Code }).Distinct().ToList();
            if (usdHl_import.Count > 0)
            {
                for (int i = 0; i < usdHl_import.Count; i++)
                {
                    if (ComboBoxCollections_HL.Where(x => x.Code == usdHl_import[i].key).Count() > 0)
                        continue;
                    newDispatcher.Invoke(new Action(() =>
                    {
                        ComboBoxCollections_HL.Add(new DalraRex.Model.HLModelEntity { Code = usdHl_import[i].key, Name = usdHl_import[i].value });
                    }));
                }
            }

            var yb_bzHl = (from aud in ListCustomsDeclarationForImport
                           join hl in (from imp in ListCustomsDeclarationForImport
                                       join yy in ListHlCode on imp.YB_BZ equals yy.Code
                                       where yy.TypeCode == "HL011"
                                       select new { Code = yy.Code })
                               on aud.YB_BZ equals hl.Code into yyGroup
                           where yyGroup.Count() > 0
                           select new { key = aud.YB_BZ, value = yyGroup.FirstOrDefault().Code }).Distinct().ToList();
            if (yb_bzHl.Count > 0)
            {
                for (int i = 0; i < yb_bzHl.Count; i++)
                {
                    if (ComboBoxCollections_HL.Where(x => x.Code == yb_bzHl[i].key).Count() > 0)
                        continue;
                    newDispatcher.Invoke(new Action(() =>
                    {
                        ComboBoxCollections_HL.Add(new DalraRex.Model.HLModelEntity { Code = yb_bzHl[i].key, Name = yb_bzHl[i].value });
                    }));
                }
            }
        }
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public   int InsertHLData()
        {
            List<string> sqllist;
            try
            {
                sqllist = new List<string>();
                    foreach (DalraRex.Model.HLModelEntity model2 in ListHLmodelentity)
                    {
                        sqllist.Add(string.Format(DalHLImport.InsertSql,model2.Code,model2.Name,model2.Sdesc,model2.Remark));
                    }
                    
                    if (sqllist.Count > 0 && ! DalHLImport.UserDefineExecute(sqllist))
                    {
                        return -1;
                    }
                    return 0;
            }
            catch (Exception e)
            {
                return -1;
            }
        }
    }
}
