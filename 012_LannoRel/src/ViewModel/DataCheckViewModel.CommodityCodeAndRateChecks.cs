/*
 * Runs three data checks on view-model state. UpdateDbfCode splits rows of _infoCollections into
 * groups, passes each row to a ChecdbfCodeDb collector, and sends any gathered SQL to
 * Fl3YFqmwFr.ExcuteSql in one batch. CheckCmcode walks the entries of wP9Y5fqPmE, queues progress
 * and report text onto newDispatcher, and records handled ids in bFiYsLv1o7. CheckRates calls
 * CheckRatesing, then derives XBNYv0x1oD before calling CompareExchangeRate. Each method reports
 * its outcome through CheckBgdStatus.
 */
namespace LannoRel.ViewModel
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading;
    using System.Windows;
    using System.Windows.Threading;
    using ElraDor.Model;
    using LannoRel.Model;
    using SeldaLix;
    using Entities.InvoiceEntities;
    using ControlLibraryWPF = ElraDor.Helper;
    using ElraDor.Helper;
    /// <summary>
    /// 税收预演模式ViewModel
    /// </summary>
    public partial class DataCheckViewModel : ControlLibraryWPF.ObservableObject
    {
        /// <summary>
        /// 主动更新数据库对比方法
        /// </summary>
        public void UpdateDbfCode()
        {
            try
            {
                // The save button stays disabled for the run; the early return, the normal end and
                // the catch all re-enable it, so any new exit path must do the same.
                BtnSaveClickIsEnable = false;
                // Only rows with ItemIsOs false are split below; if there are none the method
                // returns before listIncrease is built, so even rows with vg_ID 0 are not passed
                // on.
                var listData = _infoCollections.Where(t => t.ItemIsOs == false)
                    .ToList();
                if (listData.Count <= 0)
                {
                    BtnSaveClickIsEnable = true;
                    return;
                }
                // This filter and the next are exact complements over listData, so each row lands
                // in one of them; a row whose Item is _XH goes to listRenew, any other Item to
                // listRemove.
                var listRemove = listData.Where(t => t.Item != ItemPlywood._XH
                                                     && t.Item != ItemPlywood._ZPH
                                                     && t.Item != ItemPlywood._ZZ
                                                     && t.Item != ItemPlywood._GD).ToList();
                var listRenew = listData.Where(t => t.Item == ItemPlywood._XH
                                                    || t.Item == ItemPlywood._ZPH
                                                    || t.Item == ItemPlywood._ZZ
                                                    || t.Item == ItemPlywood._GD).ToList();
                // Drawn from the whole collection, ignoring ItemIsOs, so a row with vg_ID 0 and
                // ItemIsOs false is passed both to ahr or ahs and to aht.
                var listIncrease = _infoCollections.Where(t => t.vg_ID == 0).ToList();
                // Both lists start empty, so the count checked before ExcuteSql reflects only this
                // run.
                ChecdbfCodeDb checkDb = new ChecdbfCodeDb
                              {
                                  ahm = this,
                                  sbrSQL = new List<string>(),
                                  strId = new List<string>(),
                              };

                // The three passes run in the order remove, renew, increase, and sbrSQL is read
                // only after all three finish.
                if (listRemove?.Count > 0)
                    listRemove.ForEach(checkDb.ahr);

                if (listRenew?.Count > 0)
                    listRenew.ForEach(checkDb.ahs);

                if (listIncrease?.Count > 0)
                    listIncrease.ForEach(checkDb.aht);

                // ExcuteSql is called once with the whole list, and only when at least one
                // statement was collected.
                if (checkDb.sbrSQL.Count() > 0)
                    Fl3YFqmwFr.ExcuteSql(checkDb.sbrSQL);

                BtnSaveClickIsEnable = true;
            }
            catch (Exception ex)
            {
                BtnSaveClickIsEnable = true;
                CheckBgdStatus = CheckBgdStatus.Error;
                LoggerManager.WriteLog(Logger.ApplicationLog, ex, "DataCheckViewModel.CheckRates");
            }
        }
        /// <summary>
        /// 检查国内商品码
        /// </summary>
        public void CheckCmcode()
        {
            try
            {
                // Clearing the seen-id set lets every id be reported again on each run.
                bFiYsLv1o7?.Clear();
                IsOpen_FlyCommodityCode = false;
                CmcodeNullVisibility = Visibility.Collapsed;
                CmcodeNotHaveVisibility = Visibility.Collapsed;
                CheckBgdItem = CheckBgdItem.商品码配置;
                // Popups and warnings are reset and the status set to Proceed before any work
                // starts.
                CheckBgdStatus = CheckBgdStatus.Proceed;
                ShowCheckText = "正在读取配置文件...";
                // Pauses the calling thread for KyPYa0hskT before reading begins.
                Thread.Sleep(KyPYa0hskT);
                Action Progress = () =>
                {
                    // BeginInvoke returns at once; the progress update runs later on newDispatcher
                    // at Background priority.
                    newDispatcher.BeginInvoke(DispatcherPriority.Background, new Action(delegate
                    {
                        ProcessUtil.BackgroundWorkProgress('-', '#');
                        ProcessUtil.ShowText = "进度：" + ProcessUtil.CurrentProgress + "% 正在读取配置文件...";
                    }));
                };
                Progress.Invoke();
                // With no entries the check passes straight away and no popup opens.
                if (wP9Y5fqPmE.Count() == 0)
                {
                    CheckBgdStatus = CheckBgdStatus.Succeed;
                    return;
                }

                // Entries whose ckbgd_ID is null or empty are dropped; Key carries the number and
                // Value the id used for all lookups below.
                var list = wP9Y5fqPmE.Where(t => !string.IsNullOrEmpty(t.ckbgd_ID)).Select(t => new kp<string, string, string>
                {
                    Key = t.ckbgd_NO,
                    Value = t.ckbgd_ID,
                    ckbgd_dnprefix = t.ckbgd_dnprefix
                })
                    .ToList();
                if (list != null)
                {
                    foreach (var item in list)
                    {
                        //为了防止界面卡顿
                        Action Schedul = () =>
                            {
                                newDispatcher.BeginInvoke(DispatcherPriority.Background, new Action(delegate
                                {
                                    ProcessUtil.BackgroundWorkProgress('-', '#');
                                    ProcessUtil.ShowText = "进度：" + ProcessUtil.CurrentProgress + "% 正在读取报关单" + item.Key + "下的归类代码及资质认证信息";
                                }));
                            };

                        // The progress message is queued only the first time an id appears, so
                        // with two entries sharing id A the second posts neither progress nor
                        // report.
                        if (!bFiYsLv1o7.Contains(item.Value))
                        {
                            Schedul.Invoke();
                        }

                        //企业确认无商品码的时候检查，跳过对这个报关单的检查
                        if (Globals.lstNotNeedCheckBgdId.Contains(item.Value))
                        {
                            // Ids the user has confirmed as needing no commodity code are skipped
                            // and not added to the seen set.
                            continue;
                        }
                        //检查报关单HC行是否有对应商品码（有点多余）
                        if (Collections_Cmcode != null && !Collections_Cmcode.Any(t => !string.IsNullOrEmpty(t.Text) && t.ckbgd_ID == item.Value))
                        {
                            // Skips the id when Collections_Cmcode exists but holds no entry with
                            // non-empty Text for it; a null Collections_Cmcode skips nothing.
                            continue;
                        }

                        Action CmcodeCheck = () =>
                        {
                            // The report is built inside the callback, so _infoCollections and
                            // CmcodeNotHaveVisibility are read when it runs, which may be after
                            // CmcodeNotHaveVisibility has been set Visible below.
                            newDispatcher.BeginInvoke(DispatcherPriority.Background,
                                new Action(delegate
                                 {
                                     //归类代码不存在
                                     if (_infoCollections.Count(t => t.FID == "4") <= 0)
                                     {
                                         // The header names the current id's number, but the loop
                                         // then lists every entry of wP9Y5fqPmE, not only those
                                         // for this id.
                                         L2hYCO8Xgt.Append(XmlFunc.WhatFileInfo("商品码在报关单" + wP9Y5fqPmE.First(p => p.ckbgd_ID == item.Value).ckbgd_NO + "情况如下") + "\r\n");
                                         foreach (var bgd in wP9Y5fqPmE)
                                         {
                                             //采用devexpress grid卡顿严重 只能采用这种方法来实现
                                             if (bgd.vg_ID == 0)
                                             {
                                                 L2hYCO8Xgt.Append(XmlFunc.WhatFileInfo(string.Format("DN{0}未配置商品码", bgd.vg_ItemNo)) + "\r\n");
                                             }
                                             else
                                             {
                                                 L2hYCO8Xgt.Append(XmlFunc.WhatFileInfo(string.Format("DN{0} 商品码为{1} ", bgd.vg_ItemNo, bgd.Cmcode)) + "\r\n");
                                             }
                                         }
                                     }
                                     //CmcodeNotHaveVisibility会判断报关单至少有一个HC行归类代码正确
                                     else if (CmcodeNotHaveVisibility == Visibility.Visible)
                                     {
                                         //税收分类编码错误或者缺失
                                         L2hYCO8Xgt.Append(XmlFunc.WhatFileInfo("正确的商品码在报关单" + wP9Y5fqPmE.First(p => p.ckbgd_ID == item.Value).ckbgd_NO + "情况如下") + "\r\n");

                                         //采用devexpress grid卡顿严重 只能采用这种方法来实现
                                         foreach (var bgd in wP9Y5fqPmE)
                                         {
                                             // Each line is queued as its own Background callback;
                                             // callbacks at one priority run in queue order, so
                                             // lines follow the header in loop order.
                                             if (bgd.vg_ID == 0)
                                             {
                                                 Action action = () =>
                                                       {
                                                           L2hYCO8Xgt.Append(XmlFunc.WhatFileInfo(string.Format("{0}未配置商品码", bgd.vg_ItemNo)) + "\r\n");
                                                       };
                                                 newDispatcher.BeginInvoke(DispatcherPriority.Background, action);
                                             }
                                             else
                                             {
                                                 Action action = () =>
                                                   {
                                                       L2hYCO8Xgt.Append(XmlFunc.WhatFileInfo(string.Format("{0} 商品码为{1} ", bgd.vg_ItemNo, bgd.Cmcode)) + "\r\n");
                                                   };
                                                 newDispatcher.BeginInvoke(DispatcherPriority.Background, action);
                                             }
                                         }
                                     }
                                 }));
                        };

                        if (!bFiYsLv1o7.Contains(item.Value))
                        {
                            CmcodeCheck.Invoke();
                        }

                        // Marking the id after the checks means later entries with the same id
                        // post no further report.
                        bFiYsLv1o7.Add(item.Value);
                    }

                    // Visibility is set once after the loop, whenever any row remains in
                    // _infoCollections.
                    if (_infoCollections.Count > 0) CmcodeNotHaveVisibility = Visibility.Visible;
                }
                else
                {
                    CmcodeNullVisibility = Visibility.Visible;
                }

                // The outcome depends only on whether _infoCollections has rows: any row opens the
                // popup and sets Error.
                if (_infoCollections.Count() > 0)
                {
                    IsOpen_FlyCommodityCode = true;
                    CheckBgdStatus = CheckBgdStatus.Error;
                }
                else
                {
                    CheckBgdStatus = CheckBgdStatus.Succeed;
                }
            }
            catch (Exception ex)
            {
                // On failure the popup and visibility flags keep whatever values were set before
                // the exception.
                CheckBgdStatus = CheckBgdStatus.Error;
                LoggerManager.WriteLog(Logger.ApplicationLog, ex, "DataCheckViewModel.CheckRates");
            }
        }
        /// <summary>
        /// 检查汇率
        /// </summary>
        public void CheckRates()
        {
            // No try/catch here, so exceptions from CheckRatesing or the currency conversion reach
            // the caller.
            CheckBgdItem = CheckBgdItem.汇率配置;
            CheckBgdStatus = CheckBgdStatus.Proceed;
            ShowCheckText = "";
            Thread.Sleep(KyPYa0hskT);
            IsOpen_FlyExchangeRate = false;
            CheckRatesing();
            // A null or empty ComboBoxCollections_HL after CheckRatesing means success, and the
            // popup stays closed.
            if (ComboBoxCollections_HL == null || ComboBoxCollections_HL.Count == 0)
            {
                this.CheckBgdStatus = CheckBgdStatus.Succeed;
                return;
            }

            string ckbgd_ExchangeRate = (string)Utils.指定币种基本转换((string)DkfpExportViewModel.instance.goodsDetailsTop.dabm, new OptionXmlCommon());

            // Null or empty becomes "0"; otherwise the value is left-padded to two characters: "5"
            // becomes "05", while "12" and "123" are unchanged.
            XBNYv0x1oD = string.IsNullOrEmpty(ckbgd_ExchangeRate) ? "0" : ckbgd_ExchangeRate.PadLeft(2, '0');
            CompareExchangeRate();

            // The popup opens and the status becomes Error whenever CompareExchangeRate returns,
            // whatever the comparison found.
            IsOpen_FlyExchangeRate = true;

            this.CheckBgdStatus = CheckBgdStatus.Error;
        }
    }
}
