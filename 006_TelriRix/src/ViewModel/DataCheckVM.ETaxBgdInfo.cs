/*
 * Checks customs declaration numbers against the electronic tax service and records the outcome,
 * both in the database and in view-model state. BgdXXInfoETax gets the set of numbers the service
 * knows through downloadService. It turns the found and not-found numbers into quoted SQL value
 * lists and queues the update statements. It then runs them as one batch and sets CheckBgdStatus
 * and the item state. SelnoLixAIUpdBgdInfo chooses its declarations by _cargoOrProduct and pulls
 * each one's key text with ReadKeyText. It passes those keys to declarationQuery.UpdateWebBgdInfo
 * and writes the result message to detailText.
 */
using ElraDor.Helper;
using ElraDor.ResourceDic.Helper;


using MiroMex;
using Entities.CustomsDeclaration;
using TelriRix.Model;
using TelriRix.Helper;
using HtmlAgilityPack;

using System.Windows;
using System.Windows.Controls;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System;
using System.Runtime.CompilerServices;
using System.Data;
using ElraDor.Model;
using ETRIMP_Common;

namespace TelriRix.ViewModel
{
    public partial class DataCheckVM : ObservableObject
    {
        #region  public function
                
        // 电子税务 货物报关查询
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool BgdXXInfoETax(List<string> list)
        {

            // An empty list skips the query and every status change, and the method still returns
            // true.
            if (list.Count > 0)
            {
                ////1.查询不存在的表体备案号

              var  dic = downloadService.BgdExistQueryETax(list);

              // On a service error no SQL runs: the error state and message are set,
              // CaculateUsdAmt(true) is called and the method returns false.
              if (dic.ContainsKey("errorMsg"))
              {
                  CheckBgdStatus = CheckBgdStatus.ErrorState;
                  SetItemState(ItemState.error);
                  ShowResultText = dic["errorMsg"].ToString();
                  hasErrorState = true;
                  CaculateUsdAmt(true);
                  return false;

              }
            
              // The value under existBbNos is cast straight to List<string>; any other type throws
              // here.
              var  existbb = (List<string>) dic["existBbNos"];
              var sqls = new List<string>();

              StringBuilder update_bg_exist = new StringBuilder();
              StringBuilder update_bg_noexist = new StringBuilder();
              StringBuilder update_bg_noexit_last_last = new StringBuilder();
              StringBuilder update_bg_noexit_last = new StringBuilder();

              // Except also drops duplicates, so list [A, B, A] with existbb [B] gives noexist
              // [A]; Intersect below gives [B].
              var noexist = list.Except(existbb);

              if (noexist.Any())
              {
                  // Each number has its single quotes doubled and a null becomes empty text, so
                  // O'K turns into 'O''K',. TrimEnd later removes the last comma, giving 'A','C'.
                  // The same text goes into update_bg_noexit_last_last for the etax step.
                  noexist.ToList().ForEach(c => { update_bg_noexist.Append("'" + (c ?? "").Replace("'", "''") + "',"); update_bg_noexit_last_last.Append("'" + (c ?? "").Replace("'", "''") + "',"); });

                  if (update_bg_noexist.Length > 0)
                      sqls.Add(downloadService.GetUpdateXXJCSql(update_bg_noexist.ToString().TrimEnd(','), "-2"));
              }

              var exist = list.Intersect(existbb);

              if (exist.Any())
              {
                  exist.ToList().ForEach(c =>
                   {
                       update_bg_exist.Append("'" + (c ?? "").Replace("'", "''") + "',");
                   });
                  if (update_bg_exist.Length > 0)
                      sqls.Add(downloadService.GetUpdateXXJCSql(update_bg_exist.ToString().TrimEnd(','), "1"));
              }

              update_bg_noexit_last = new StringBuilder();
              // This list keeps every entry, duplicates included, unlike the Except and Intersect
              // sets above.
              list.ForEach(c => { update_bg_noexit_last.Append("'" + (c ?? "").Replace("'", "''") + "',"); });
              if (update_bg_noexit_last.Length > 0)
                  sqls.Add(downloadService.GetUpdateSbztSql(update_bg_noexit_last.ToString().TrimEnd(',')));

              ////wetax更新 清理已修改的报关单状态
              if (GlobalSystemParam.CurrentSBVersionType == CommonEnum.DeclareSystemType.etax)
              {
                  // This builder holds the not-found numbers, so the option is only read when
                  // it holds text.
                  if (!string.IsNullOrEmpty(update_bg_noexit_last_last.ToString()))
                  {
                      bool showEnableNumber = false;
                      // TryParse leaves showEnableNumber false when the option is missing or is
                      // not a boolean.
                      bool.TryParse(new OptionXmlCommon().GetXmlElementValue("ShowEnableNumber_ByStatus"), out showEnableNumber);
                      if (showEnableNumber)
                      {
                          sqls.Add(downloadService.GetSetUpdateSbztSql(update_bg_noexit_last_last.ToString().TrimEnd(','), "-2"));
                      }
                  }
              }

              // All statements run in one call in the order queued: not-found (-2), found (1),
              // then filing status, then any etax status clearing.
              downloadService.ExecuteNonQueryDataList(sqls);


              // Success is set only when the list was non-empty, so an empty call leaves the
              // earlier status in place.
              this.CheckBgdStatus = CheckBgdStatus.Succeed;
              SetItemState(ItemState.success);
            }


            return true;
        }

        /// <summary>
        /// 海关报关查询
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void SelnoLixAIUpdBgdInfo()
        {
            // The anonymous object only wraps the key list that is sent to UpdateWebBgdInfo.
            var j = new { webBgdQuery = new List<string>() };

            switch (_cargoOrProduct)
            {
                case Inquire.Product:
                    var webBgdQueryDic = new Dictionary<string, List<string>>();
                    // ReadKeyText is the default selector, and it stays assigned for later calls.
                    if (ExportTextAq == null)
                        ExportTextAq = new Func<CustomsDeclarationForExport, string>(ReadKeyText);
                    // All keys go under one empty-string key, looked up in CbBoInfoHB by BbNo.
                    webBgdQueryDic.Add("", _customsDeclarationCopy.Select(ExportTextAq).ToList());
                    this.declarations = declarationQuery.GetTableAsDetails<CustomsDeclarationForExport>("CbBoInfoHB", "BbNo", webBgdQueryDic);
                    break;
                case Inquire.Cargo:
                    this.declarations = _customsDeclarationCopy.ToList<CustomsDeclarationForExport>();
                    break;
                // Any other mode leaves declarations as it was, so its previous contents are sent.
                default:
                    break;
            }

            var bgdInfo = this.declarations.ToList();
            bgdInfo.ForEach(a => j.webBgdQuery.Add(ReadKeyText(a)));

            var dicDetailReturn = declarationQuery.UpdateWebBgdInfo(null, j.webBgdQuery);
            // On an error the message is logged, detailText gets the failure text, and the success
            // text is not set.
            if (dicDetailReturn.ContainsKey("errorMsg"))
            {
                WriteTestLog(dicDetailReturn["errorMsg"].ToString());
                this.detailText = "最近网上报关信息更新异常，请检查客户端报关数据的正确性!";
                return;
            }
            this.detailText = "最近网上报关情况更新成功.";
        }
        #endregion

    }
}
