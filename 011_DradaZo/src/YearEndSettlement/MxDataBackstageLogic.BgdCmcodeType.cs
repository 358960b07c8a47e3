/*
 * Produces one GetUpdateCol string per selected export declaration ID, choosing the declarations
 * by whether their commodity code is flagged for inspection and quarantine. Declarations are
 * joined against the shared GlobalSystemParam commodity and trade-mode lists and sorted into three
 * dictionaries keyed by declaration ID. Two of those dictionaries are handed to a
 * BgdMappingBuilder along with the unflagged records, so the same instances are read after the
 * builder runs. The arguments passed for each key depend on which dictionary holds it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ETRIMP_Common;
using ETRIMP_BusinessLogic;
using EvmeBex;
using System.Data;
using DradaZo;
using System.Data.SqlClient;
using Entities;
using DetailEntities;
using CylaVio;
using Entities.CustomsDeclaration;
using System.Collections;
using CryptoUtilities;
using BgdModels;

namespace DradaZo.YearEndSettlement
{
    public partial class MxDataBackstageLogic
    {
        /// <summary>
        /// 批量申报
        /// </summary>
        public List<string> UpdateBgdCmcodeType(IList<CustomsDeclarationForExport> data,List<String> tsTdcode)
        {
            // Maps ckbgd_ID to bgd_no for declarations whose commodity code is flagged for
            // inspection and quarantine; only the first query fills it.
            Dictionary<string, string> keyId = new Dictionary<string, string>();
            List<string> result = null;
            // The filter carries the caller's trade-mode codes into the builder.
            CodeFilter codeFilter = new CodeFilter();
            codeFilter.Codes = tsTdcode;
            try
            {
                BgdMappingBuilder builder = new BgdMappingBuilder();
                builder.Filter = codeFilter;
                Dictionary<string, string> keyId1 = new Dictionary<string, string>();
                Dictionary<string, string> keyId2 = new Dictionary<string, string>();
                // The builder holds references to these two dictionaries, so any entries it adds
                // during BuildBgdMappings are the ones read by the keyId1 and keyId2 loops at the
                // end.
                builder.BgdNosById = keyId1;
                builder.BgdNosByAlias = keyId2;
                // Spins until both shared lookup lists are assigned, because every query below
                // joins against them and a null list would make the join throw.
                while (GlobalSystemParam.CmCodeList == null) { }
                while (GlobalSystemParam.TdCodeList == null) { }
                //获取报关单数据
                var queryBgIds = from bgd in data
                                 join cmcode in GlobalSystemParam.CmCodeList on bgd.cmcode equals cmcode.cmcode
                                 where cmcode.IsInspectionQuarantine != 0
                                 select new
                                 {
                                     ckbgd_ID = bgd.ckbgd_ID,
                                     bgd_no = bgd.bgd_no
                                 };
                // Distinct compares the anonymous pairs by value, so three goods rows of one
                // declaration with the same ID and number collapse into one entry.
                var bgIds = queryBgIds.Distinct().ToList();
                if (bgIds.Count > 0)
                {
                    // Add throws ArgumentException if one ckbgd_ID appears with two different
                    // bgd_no values; the catch below logs and rethrows it.
                    foreach (var bg in bgIds)
                        keyId.Add(bg.ckbgd_ID, bg.bgd_no);
                }

                //之前的监管方式
                var queryBgIds1 = from bgd in data
                                  where bgd.tdcode == "0110"
                                  join cmcode in GlobalSystemParam.CmCodeList on bgd.cmcode equals cmcode.cmcode
                                  where cmcode.IsInspectionQuarantine == 0
                                  select new
                                  {
                                      ckbgd_ID = bgd.ckbgd_ID,
                                      bgd_no = bgd.bgd_no
                                  };
                // Covers only rows with trade mode "0110" whose commodity code is not flagged.
                var bgIds1 = queryBgIds1.Distinct().ToList();
                if (bgIds1.Count > 0)
                {
                    foreach (var bg in bgIds1)
                    {
                        if (!keyId1.ContainsKey(bg.bgd_no))
                        {
                            keyId1.Add(bg.ckbgd_ID, bg.bgd_no);
                        }
                    }
                }
                var queryBgIds2 = from bgd in data
                                  where bgd.tdcode == "0110"
                                  join cmcode in GlobalSystemParam.CmCodeList on bgd.cmcode equals cmcode.cmcode
                                  join tm in GlobalSystemParam.TdCodeList on bgd.tdcode equals tm.tdcode
                                  where cmcode.IsInspectionQuarantine == 0
                                  && tm.tdcode != "0110"
                                  select new
                                  {
                                      ckbgd_ID = bgd.ckbgd_ID,
                                      bgd_no = bgd.bgd_no
                                  };
                var bgIds2 = queryBgIds2.Distinct().ToList();
                if (bgIds2.Count > 0)
                {
                    foreach (var bg in bgIds2)
                    {
                        if (!keyId1.ContainsKey(bg.bgd_no))
                        {
                            keyId1.Add(bg.ckbgd_ID, bg.bgd_no);
                        }
                    }
                }
                // A row survives only if its commodity code is unflagged and its trade mode is
                // found in TdCodeList; each becomes a four-field record that also carries the
                // import/export type and amount.
                var queryBgIds3 = from bgd in data
                                  join cmcode in GlobalSystemParam.CmCodeList on bgd.cmcode equals cmcode.cmcode
                                  join tm in GlobalSystemParam.TdCodeList on bgd.tdcode equals tm.tdcode
                                  where 
                                  cmcode.IsInspectionQuarantine == 0
                                  select new BgdRecord<string, string, string, string>(bgd.ckbgd_ID, bgd.bgd_no, bgd.i_e_type, bgd.amount);
                builder.Records = queryBgIds3.Distinct().ToList();
                if (builder.Records.Count > 0)
                {
                    // Each distinct declaration number is passed once, so a declaration with
                    // several records triggers only one BuildBgdMappings call.
                    List<string> bgdNos = builder.Records.Select(data1 => data1.bgd_no).Distinct().ToList();
                    bgdNos.ForEach(builder.BuildBgdMappings);
                }

                // Created only after every query succeeds, so input with no matching rows returns
                // an empty list rather than null.
                result = new List<string>();
                if (keyId.Count > 0)
                {
                    foreach (string id in keyId.Keys)
                    {
                        // The three loops differ only in arguments: keyId uses one decrypted first
                        // argument, keyId1 and keyId2 share another, and keyId2 passes an empty
                        // string in place of the second value.
                        result.Add(GetUpdateCol(CryptoHelpers.DecryptString(227918), CryptoHelpers.DecryptString(25706), CryptoHelpers.DecryptString(322028), id).ToString());
                    }
                }
                if (keyId1.Count > 0)
                {
                    foreach (string id in keyId1.Keys)
                    {
                        result.Add(GetUpdateCol(CryptoHelpers.DecryptString(227948), CryptoHelpers.DecryptString(25706), CryptoHelpers.DecryptString(322028), id).ToString());
                    }
                }
                if (keyId2.Count > 0)
                {
                    foreach (string id in keyId2.Keys)
                    {
                        result.Add(GetUpdateCol(CryptoHelpers.DecryptString(227948), "", CryptoHelpers.DecryptString(322028), id).ToString());
                    }
                }
            }
            catch (Exception ex)
            {
                // Logs with a fixed context text and then rethrows, so callers never receive a
                // partial list.
                CommonFunctions.WriteExceptionLog(ex, "批量申报报关货物编码类型批量修改");
                throw ex;
            }
            return result;



        }
    }
}
