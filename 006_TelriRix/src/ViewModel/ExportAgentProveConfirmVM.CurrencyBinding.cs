/*
 * Builds the data behind the commodity-code check list and the exchange-rate combo box for the
 * current export record, and refreshes the displayed rates. SynchronizeCmcodeInformation groups
 * the record's kjdl_infos by cmcode and takes each code's tsl from GlobalSystemParam.CmCodeList.
 * TransBiCode loads currency codes for ExportDate and stores the converted table in
 * declarationTable. RefreshCurrency reads row 0 of that table, so TransBiCode must run before it.
 * BindingCurrency adds entries only for the item at _currentIndex.
 */
using System;
using System.Linq;
using System.Data;
using System.Data.SqlClient;
using System.Collections.Generic;
using System.Windows.Controls;
using TelriRix.Model;
using ElraDor.Helper;
using Entities;
using System.Collections;
using System.Windows;
using ETRIMP_Common;
using Entities.CustomsDeclaration;
using ETRIMP_BusinessLogic;
using ETRIMP_InterfaceClassLibraryLogic;
using Entities.ExchangeRateEntities;
using MiroMex;

namespace TelriRix.ViewModel
{
    public partial class ExportAgentProveConfirmVM : ObservableObject
    {

        /// <summary>
        /// Replaces the whole collection on each call, so any effective code picked earlier in the
        /// list is lost.
        /// </summary>
        private void SynchronizeCmcodeInformation()
        {
            //1.取消现有的CmcodeControlCollection
            CollectionsCmdy_Cmcode = new System.Collections.ObjectModel.ObservableCollection<CustomsDeclarationForCheckCmcode>();

            //2.生成新的CmcodeControlCollection
            Dictionary<string, string> bgd_no = null;
            IList<kjdl_info> declarationItems = this._thisExport.kjdl_infos;

            for (int index = 0; index < declarationItems.Count; index++)
            {
                kjdl_info entity = declarationItems[index];
                // The key combines kjdl_ID, 1048 and ycj_no; if a key is already present under the
                // same cmcode, it is skipped, so its first item_no is kept.
                string key = entity.kjdl_ID + 1048 + entity.ycj_no;

                // Items sharing a cmcode are merged into the existing entry's bgd_no instead of
                // adding another row.
                var sameCmcode = CollectionsCmdy_Cmcode.Where(e => e.cmcode_Invalid == entity.cmcode);
                if (sameCmcode.Any())
                {
                    if (sameCmcode.First().bgd_no != null && !sameCmcode.First().bgd_no.ContainsKey(key))
                    {
                        sameCmcode.First().bgd_no.Add(key, entity.item_no);
                    }
                    continue;
                }

                bgd_no = new Dictionary<string, string>();
                bgd_no.Add(key, entity.item_no);

                // Stays 1 when the cmcode is not found in CmCodeList.
                decimal cmtsl = new decimal(1);
                var expanseCurrent = from e in GlobalSystemParam.CmCodeList where e.cmcode == entity.cmcode select e;
                if (expanseCurrent.Any())
                {
                    // With several matches, the entry with the latest end_date wins; ties go to
                    // the first in list order.
                    if (expanseCurrent.Count() > 1)
                    {
                        DateTime endDate = expanseCurrent.Max(e => e.end_date);
                        cmtsl = expanseCurrent.Where(e => e.end_date == endDate).First().cmtsl;
                    }
                    else
                    {
                        cmtsl = expanseCurrent.First().cmtsl;
                    }
                }

                CollectionsCmdy_Cmcode.Add(new CustomsDeclarationForCheckCmcode
                {
                    bgd_no = bgd_no,
                    cmcode_Invalid = entity.cmcode,
                    customs_name_Invalid = entity.customs_name,
                    tsl_Invalid = cmtsl,
                    lj_date = entity.lj_date.ToString("0.0#####"),
                    cmcode_EffectiveSelected = "",
                    cmname_EffectiveSelected = "",
                    tsl_EffectiveSelected = new decimal(0)
                });
            }
        }

        /// <summary>
        /// 专门用来转换币制
        /// </summary>
        private void TransBiCode()
        {
            //1.获取所有币制编码
            DataTable dtAll = new DataTable();
            ExchangeRateHelperLogic rateLogic = new ExchangeRateHelperLogic();
            // Passing ExportDate as both bounds limits the lookup to that single date.
            rateLogic.Serial_SelectAllBicodes(ExportDate, ExportDate, ref dtAll);

            //2.开始转换
            declarationTable = rateLogic.TransDT(dtAll, this.ExportDate, this.ExportDate);
        }

        /// <summary>
        /// 专门用来生成币种控件所需的Collection
        /// </summary>
        private void BindingCurrency()
        {
            //为汇率控件产生集合
            foreach (CurrencyType entity in currencyTypes.Where(e => e.bicode == _thisExport.kjdl_infos[_currentIndex].bicode))
            {
                // Adds one entry per matching currency type. biname comes from the first matching
                // type, and HlValue from the first rate with the same bicode and sb_ym. First()
                // throws if no such rate exists.
                ComboBoxCollections_HL.Add(new HLModelEntity()
                {
                    SbYmCode = _thisExport.kjdl_infos[_currentIndex].sb_ym,
                    bicode = _thisExport.kjdl_infos[_currentIndex].bicode,
                    biname = currencyTypes.Where(e => e.bicode == _thisExport.kjdl_infos[_currentIndex].bicode).ToList()[0].biname,
                    HlValue = exchangeRates.Where(e => e.bicode == _thisExport.kjdl_infos[_currentIndex].bicode
                        && e.sb_ym == _thisExport.kjdl_infos[_currentIndex].sb_ym).First().hl
                });
            }
        }

        /// <summary>
        /// 专门用来刷新币种控件的汇率
        /// </summary>
        private void RefreshCurrency()
        {
            foreach (HLModelEntity e in ComboBoxCollections_HL)
            {
                // The rate is looked up in the column named by the entry's bicode.
                e.HlValue = CommonFunctions.ToDecimal(this.declarationTable.Rows[0][e.bicode].ToString());
            }
        }
    }
}
