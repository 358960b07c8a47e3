/*
 * Keeps the declaration line item being edited consistent and valid. AutoCalc recomputes its
 * rounded amount and tax fields after one input changes, and CheckAllValue rebuilds ErrorEntity
 * and the message list in DataGridOneItemsSource according to CurrentStatus. GiveKp_tzdData copies
 * checked entries of SelectedDC into BottomDoubleSelectItem, and ClearCheckBox resets that
 * selection together with the IsAllSelected flag.
 */
using ElraDor.Helper;
using ElraDor.WPFWindow;
using LannoRel.Model;
using SeldaLix;
using System;
using System.Collections.Generic;
using System.Windows;
using Entities.WM.RiskControlEntities;
using ETRIMP_Common;
using ETRIMP_BusinessLogic;
using Entities.InvoiceEntities;
using Entities;
using System.Windows.Controls.Primitives;
using System.Windows.Controls;
using System.Windows.Threading;
using SolriRix;
using CylaVio;
using Newtonsoft.Json;

namespace LannoRel.ViewModel
{
    public partial class AddedValuetaxKpTzdViewModel : AddUpdBaseVM
    {
        /// <summary>
        /// Recomputes derived fields of BottomDoubleSelectItemKp_tzd, each rounded to two decimals
        /// with Decimal.Round's default banker's rounding. A blank skey or an unmatched type
        /// changes nothing. For "sl" and "j": dzsl 3 × zdjg 10.005 = 30.015, which rounds to bgd_je
        /// 30.02. With zdsl 13, bgd_ybse is 30.02 × 13 / 100 = 3.9026, giving 3.90, and bgd_ybtse
        /// is 33.92.
        /// </summary>
        void AutoCalc(string type, string skey)
        {
            if (type == "sl")
            {
                if (!string.IsNullOrWhiteSpace(skey))
                {
                    BottomDoubleSelectItemKp_tzd.bgd_je = Decimal.Round(BottomDoubleSelectItemKp_tzd.bgd_dzsl * BottomDoubleSelectItemKp_tzd.bgd_zdjg, 2);
                    BottomDoubleSelectItemKp_tzd.bgd_ybse = Decimal.Round(BottomDoubleSelectItemKp_tzd.bgd_je * BottomDoubleSelectItemKp_tzd.bgd_zdsl / 100, 2);
                    BottomDoubleSelectItemKp_tzd.bgd_ybtse = Decimal.Round(BottomDoubleSelectItemKp_tzd.bgd_je + BottomDoubleSelectItemKp_tzd.bgd_ybse, 2);
                    BottomDoubleSelectItemKp_tzd.bgd_se = Decimal.Round(BottomDoubleSelectItemKp_tzd.bgd_je * BottomDoubleSelectItemKp_tzd.bgd_sl / 100, 2);
                    return;
                }
            }
            else if (type == "j")
            {
                if (!string.IsNullOrWhiteSpace(skey))
                {
                    BottomDoubleSelectItemKp_tzd.bgd_je = Decimal.Round(BottomDoubleSelectItemKp_tzd.bgd_dzsl * BottomDoubleSelectItemKp_tzd.bgd_zdjg, 2);
                    BottomDoubleSelectItemKp_tzd.bgd_ybse = Decimal.Round(BottomDoubleSelectItemKp_tzd.bgd_je * BottomDoubleSelectItemKp_tzd.bgd_zdsl / 100, 2);
                    BottomDoubleSelectItemKp_tzd.bgd_ybtse = Decimal.Round(BottomDoubleSelectItemKp_tzd.bgd_je + BottomDoubleSelectItemKp_tzd.bgd_ybse, 2);
                    BottomDoubleSelectItemKp_tzd.bgd_se = Decimal.Round(BottomDoubleSelectItemKp_tzd.bgd_je * BottomDoubleSelectItemKp_tzd.bgd_sl / 100, 2);
                    return;
                }
            }
            else if (type == "je")
            {
                if (!string.IsNullOrWhiteSpace(skey))
                {
                    BottomDoubleSelectItemKp_tzd.bgd_ybse = Decimal.Round(BottomDoubleSelectItemKp_tzd.bgd_je * BottomDoubleSelectItemKp_tzd.bgd_zdsl / 100, 2);
                    BottomDoubleSelectItemKp_tzd.bgd_ybtse = Decimal.Round(BottomDoubleSelectItemKp_tzd.bgd_je + BottomDoubleSelectItemKp_tzd.bgd_ybse, 2);
                    BottomDoubleSelectItemKp_tzd.bgd_se = Decimal.Round(BottomDoubleSelectItemKp_tzd.bgd_je * BottomDoubleSelectItemKp_tzd.bgd_sl / 100, 2);
                    return;
                }
            }
            else if (type == "Sbsl")
            {
                if (!string.IsNullOrWhiteSpace(skey))
                {
                    BottomDoubleSelectItemKp_tzd.bgd_ybse = Decimal.Round(BottomDoubleSelectItemKp_tzd.bgd_je * BottomDoubleSelectItemKp_tzd.bgd_zdsl / 100, 2);
                    BottomDoubleSelectItemKp_tzd.bgd_ybtse = Decimal.Round(BottomDoubleSelectItemKp_tzd.bgd_je + BottomDoubleSelectItemKp_tzd.bgd_ybse, 2);
                    return;
                }
            }
            else if (type == "Sbzs")
            {
                if (!string.IsNullOrWhiteSpace(skey))
                {
                    BottomDoubleSelectItemKp_tzd.bgd_se = Decimal.Round(BottomDoubleSelectItemKp_tzd.bgd_je * BottomDoubleSelectItemKp_tzd.bgd_sl / 100, 2);
                    return;
                }
            }
        }
        /// <summary>
        /// Starts from a fresh ErrorEntity and an emptied message list, so flags and messages from
        /// an earlier run never carry over. The base field check runs first, and its results are
        /// then cleared from DataGridOneItemsSource before the status-specific rules add their
        /// messages.
        /// </summary>
        protected override void CheckAllValue()
        {
            ErrorEntity = new AddedValueTaxInvoiceEntity();
            base.BaseAllFiledCheck(this.BottomDoubleSelectItemKp_tzd, true, ErrorEntity);
            base.DataGridOneItemsSource.Clear();

            if (this.CurrentStatus == CurrentStatus.EditInvoice)
            {
                // In edit mode the quantity must exactly match bgd_bscslimit.
                if (this.BottomDoubleSelectItemKp_tzd.bgd_dzsl != this.BottomDoubleSelectItemKp_tzd.bgd_bscslimit)
                {
                    base.DataGridOneItemsSource.Add("数量应等于报关单数量：" + this.BottomDoubleSelectItemKp_tzd.bgd_bscslimit);
                    ErrorEntity.bgd_dzsl = true;
                }
                if (string.IsNullOrWhiteSpace(this.BottomDoubleSelectItemKp_tzd.bgd_spbm))
                {
                    base.DataGridOneItemsSource.Add("商品编码不能为空！");
                    ErrorEntity.bgd_spbm = true;
                }
                // This rule and the limit check both flag bgd_dzsl. With dzsl 0 and a limit of 5,
                // both messages are added.
                if (this.BottomDoubleSelectItemKp_tzd.bgd_dzsl <= 0)
                {
                    base.DataGridOneItemsSource.Add("行业北上征税金额应大于0！");
                    ErrorEntity.bgd_dzsl = true;
                }
            }

            if (this.CurrentStatus == CurrentStatus.CreatePaperFormInvoice)
            {
                // Compares the item's quantity with the entry whose key equals its bgd_bgdhm. No
                // matching key means no error. Each matching entry with a different value adds its
                // own message.
                foreach (var item in InvoiceNotificationCreateViewModel.instance.Bgd_noSumQnt)
                {
                    if (item.Key == this.BottomDoubleSelectItemKp_tzd.bgd_bgdhm)
                    {
                        if (this.BottomDoubleSelectItemKp_tzd.bgd_dzsl == item.Value)
                        {
                            continue;
                        }
                        ErrorEntity.bgd_dzsl = true;
                        base.DataGridOneItemsSource.Add("报关单过卡数量为：" + item.Value);
                    }
                }
            }
        }
        /// <summary>
        /// Each checked entry overwrites the same fields, so when several are checked the last one
        /// visited wins. Unchecked entries are skipped.
        /// </summary>
        public void GiveKp_tzdData()
        {
            foreach (var Item1 in this.SelectedDC)
            {
                if (!Item1.Value.IsChecked)
                {
                    continue;
                }
                BottomDoubleSelectItem.bgd_bjsl = Item1.Value.bjsl;
                BottomDoubleSelectItem.bgd_kpzd = Item1.Value.bgd_kpzd;
                BottomDoubleSelectItem.bgd_spmc = Item1.Value.bgd_spmc;
                BottomDoubleSelectItem.bgd_spbm = Item1.Value.bgd_spbm;
                BottomDoubleSelectItem.bgd_dzsl = Item1.Value.bgd_dzsl;
                BottomDoubleSelectItem.bgd_zdjg = Item1.Value.bgd_zdjg;
                BottomDoubleSelectItem.bgd_je = Item1.Value.bgd_je;
                BottomDoubleSelectItem.bgd_zdsl = Item1.Value.bgd_zdsl;
                BottomDoubleSelectItem.bgd_ybse = Item1.Value.bgd_ybse;
                BottomDoubleSelectItem.bgd_ybtse = Item1.Value.bgd_ybtse;
                BottomDoubleSelectItem.bgd_ggxh = Item1.Value.bgd_ggxh;
                // The remaining fields are copied only while editing an invoice. In other modes
                // bgd_dzsl keeps the value just copied.
                if (CurrentStatus != CurrentStatus.EditInvoice)
                {
                    continue;
                }
                BottomDoubleSelectItem.bgd_jldw = Item1.Value.bgd_jldw;
                // A nonzero bgd_tzsl replaces the quantity copied above. Otherwise the quantity
                // falls back to the limit: with tzsl 0 and bscslimit 8, bgd_dzsl becomes 8.
                // bgd_tzsl is assigned only in the nonzero case, so otherwise the target keeps its
                // previous tzsl.
                if (Item1.Value.bgd_tzsl != 0)
                {
                    BottomDoubleSelectItem.bgd_dzsl = Item1.Value.bgd_tzsl;
                    BottomDoubleSelectItem.bgd_tzsl = Item1.Value.bgd_tzsl;
                }
                else
                {
                    BottomDoubleSelectItem.bgd_dzsl = Item1.Value.bgd_bscslimit;
                }
                BottomDoubleSelectItem.bgd_sl = Item1.Value.bgd_sl;
                BottomDoubleSelectItem.bgd_se = Item1.Value.bgd_se;
                BottomDoubleSelectItem.bgd_bscslimit = Item1.Value.bgd_bscslimit;
                BottomDoubleSelectItem.bgd_bz = Item1.Value.bgd_bz;
            }
        }
        public Dictionary<string, string> DeclarationColumns
        {
            get
            {
                return _declarationColumns;
            }
            set
            {
                _declarationColumns = value;
            }
        }
        public Dictionary<string, Dictionary<string, object>> EntityXml
        {
            get
            {
                return _entityXml;
            }
            set
            {
                _entityXml = value;
            }
        }
        public Dictionary<string, Dictionary<string, string>> EntityAttribute
        {
            get
            {
                return _entityAttribute;
            }
            set
            {
                _entityAttribute = value;
            }
        }
        /// <summary>
        /// The setter raises the change notification on every assignment, including one that sets
        /// the value it already holds.
        /// </summary>
        public bool IsAllSelected
        {
            get
            {
                return _isAllSelected;
            }
            set
            {
                this._isAllSelected = value;
                base.OnPropertyChanged("IsAllSelected");
            }
        }

        /// <summary>
        /// Sets the flag through the property so the notification fires, and replaces SelectedDC
        /// with a new empty dictionary instead of clearing the old one. IfAllSelectMethod is then
        /// called with false.
        /// </summary>
        public void ClearCheckBox()
        {
            this.IsAllSelected = false;
            this.SelectedDC = new Dictionary<string, kp_tzd_glxx>();
            IfAllSelectMethod(false);
        }
    }
}
