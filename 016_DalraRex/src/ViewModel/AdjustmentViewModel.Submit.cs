/*
 * Gathers the customs declarations linked to the first selected contract and groups them under one
 * check row per commodity code and arrival date, reusing the imported product BOM rows where they
 * match. The rows end up in CollectionsCmdy_Cmcode, keyed by the ckbgd_ID and bgd_no pair. Any
 * exception, including having no selected contract, turns off the wait indicator and is written to
 * the database log.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows;
using DalraRex.Model;

using ETRIMP_BusinessLogic;
using Newtonsoft.Json;
using System.Collections;
using TalviFen;
using ElraDor;
using ElraDor.Helper;
using Microsoft.Win32;
using System.Windows.Interop;
using ETRIMP_Common;
using System.Windows.Controls;
using System.Windows.Threading;
using System.Xml.Xsl;
using System.Security.Cryptography;
using System.Data.OleDb;

namespace DalraRex.ViewModel
{
    /// <summary>
    /// 调整单ViewModel
    /// </summary>
    public partial class AdjustmentViewModel : ObservableObject
    {
        #region 初始化导入BOM有关功能

        #region 提交

        /// <summary>
        /// 提交
        /// </summary>
        /// <param name="parameter"></param>
        public void Execute_Submit(object parameter)
        {
            // First() throws when no contract is selected, and that case ends up in the catch
            // below.
            try
            {
                #region 校验是否填报或者导入成品BOM单耗申报
                Dictionary<string, string[]> cmcode = new Dictionary<string, string[]>();
                Dictionary<string, string> bgd_no = new Dictionary<string, string>();
                IList<CkbgdAndJkbgdEntity> cmdy = new List<CkbgdAndJkbgdEntity>();

                // Only the first selected row is used, even if more than one has isSelected set.
                cmdy = adjustmentModel.GetAllCkbgdAndJkbgd(CollectionsAdjustment_BgdContractNO.Where(p => p.isSelected == true).First().bgd_no);

                // The collection is replaced here, so rows grouped in earlier submits are dropped
                // before this loop adds new ones.
                CollectionsCmdy_Cmcode = adjustmentModel.GetImportedProducrBomListByContractNo(CollectionsAdjustment_BgdContractNO.Where(p => p.isSelected == true).First().bgd_no);

                //按商品编码和日期，将出口报关单与进口报关单BOM单耗归集到CollectionsCmdy_Cmcode
                for (int i = 0; i < cmdy.Count; i++)
                {
                    // Dates are matched as yyyy/MM/dd text, so different times on the same day
                    // share one row. A match adds a new key only when the row's dictionary exists
                    // and lacks that key, so a duplicate keeps its first spxh value.
                    if (CollectionsCmdy_Cmcode.Where(p => p.cmcode_Invalid == cmdy[i].cmcode && p.lj_date == cmdy[i].lj_date.ToString("yyyy/MM/dd")).ToList().Count > 0)
                    {
                        //key为报关单号
                        if (CollectionsCmdy_Cmcode.Where(p => p.cmcode_Invalid == cmdy[i].cmcode && p.lj_date == cmdy[i].lj_date.ToString("yyyy/MM/dd")).ToList().First().bgd_no != null && !CollectionsCmdy_Cmcode.Where(p => p.cmcode_Invalid == cmdy[i].cmcode && p.lj_date == cmdy[i].lj_date.ToString("yyyy/MM/dd")).ToList().First().bgd_no.ContainsKey(cmdy[i].ckbgd_ID + "," + cmdy[i].bgd_no))
                            CollectionsCmdy_Cmcode.Where(p => p.cmcode_Invalid == cmdy[i].cmcode && p.lj_date == cmdy[i].lj_date.ToString("yyyy/MM/dd")).ToList().First().bgd_no.Add(cmdy[i].ckbgd_ID + "," + cmdy[i].bgd_no, cmdy[i].spxh);
                    }
                    else
                    {
                        // Each new row gets its own dictionary, so rows never share one bgd_no
                        // map.
                        bgd_no = new Dictionary<string, string>();
                        // The key joins the two ids with a comma, so ckbgd_ID 12 and bgd_no A1
                        // give the key 12,A1, mapped to spxh.
                        bgd_no.Add(cmdy[i].ckbgd_ID + "," + cmdy.ToArray()[i].bgd_no, cmdy[i].spxh);
                        CustomsDeclarationForCheckCmcode tmpModel = new CustomsDeclarationForCheckCmcode();
                        tmpModel.bgd_no = bgd_no;
                        tmpModel.cmcode_Invalid = cmdy[i].cmcode;
                        tmpModel.cmname_Invalid = cmdy[i].cmname;
                        tmpModel.lj_date = cmdy[i].lj_date.ToString("yyyy/MM/dd");
                        tmpModel.sb_date = string.IsNullOrEmpty(cmdy[i].sb_date.ToString("yyyy/MM/dd")) ? cmdy[i].lj_date.ToString("yyyy/MM/dd") : cmdy[i].sb_date.ToString("yyyy/MM/dd");
                        // New rows start with no effective code or name selected and a zero tsl
                        // value.
                        tmpModel.cmcode_EffectiveSelected = "";
                        tmpModel.cmname_EffectiveSelected = "";
                        tmpModel.tsl_EffectiveSelected = 0;
                        CollectionsCmdy_Cmcode.Add(tmpModel);
                    }
                }

                #endregion

            }
            catch (Exception ex)
            {
                // The wait indicator is turned off here, so a failure does not leave it showing.
                uc.UpdateWait(false);
                LogHelper.LogWriter.Instance.WriteLog_Databased(ex.Message.ToString(), LogHelper.EventArgsEnums.LogLevelEnums.错误日志.ToString(), this.myModuleType, new Thickness { Top = 5 }, btnSubmit_DataReview);
            }
        }

        #endregion

        #endregion
    }
}
