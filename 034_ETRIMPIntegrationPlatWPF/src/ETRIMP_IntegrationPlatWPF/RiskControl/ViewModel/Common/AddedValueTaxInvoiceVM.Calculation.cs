/*
 * Keeps a detail row's amounts consistent when one of its fields is edited, copies a ticked row
 * into the bottom editor, checks the edited row, recomputes every row and clears the selection.
 * These methods share BottomDoubleSelectItemKp_tzd, SelectedDC and DeclarationsCollection, and
 * CurrentStatus picks the branch, with Hztx and Ywsjpf adding their own rules. The row property is
 * expected to already hold the new value when CalcByChangedField runs, because the value argument
 * is only tested for being blank.
 */
using System;
using System.Collections.Generic;
using ETRIMP_IntegrationPlatWPF.RiskControl.Model;
using ElraDor.WPFWindow;
using Entities.WM.RiskControlEntities;
using ETRIMP_IntegrationPlatWPF.RiskControl.View;
using ElraDor.Helper;

namespace ETRIMP_IntegrationPlatWPF.RiskControl.ViewModel.Common
{
    public partial class AddedValueTaxInvoiceVM : AddUpdBaseVM
    {
        #region DataGridCellEdit

        /// <summary>
        /// 根据修改的字段重新计算金额、税额、价税合计及退税额
        /// </summary>
        private void CalcByChangedField(string propertyName, string value)
        {
            // A blank value, or a propertyName not listed below, leaves the row unchanged. For
            // spsl=4, spdj=2.5, slv=13 and tsl=9 the chain gives spje=10, spse=1.3, jshj=11.3 and
            // tsje=0.9.
            if (propertyName == "spsl" && !string.IsNullOrWhiteSpace(value))
            {
                this.BottomDoubleSelectItemKp_tzd.spje = Math.Round(this.BottomDoubleSelectItemKp_tzd.spsl * this.BottomDoubleSelectItemKp_tzd.spdj, 2);
                // spse, jshj and tsje read the spje rounded one line above, so this order must be
                // kept or they would use the old amount.
                this.BottomDoubleSelectItemKp_tzd.spse = Math.Round(this.BottomDoubleSelectItemKp_tzd.spje * this.BottomDoubleSelectItemKp_tzd.slv / 100, 2);
                this.BottomDoubleSelectItemKp_tzd.jshj = Math.Round(this.BottomDoubleSelectItemKp_tzd.spje + this.BottomDoubleSelectItemKp_tzd.spse, 2);
                this.BottomDoubleSelectItemKp_tzd.tsje = Math.Round(this.BottomDoubleSelectItemKp_tzd.spje * this.BottomDoubleSelectItemKp_tzd.tsl / 100, 2);
            }
            else if (propertyName == "spdj" && !string.IsNullOrWhiteSpace(value))
            {
                // Same chain as the spsl branch, since spje depends on both spsl and spdj.
                this.BottomDoubleSelectItemKp_tzd.spje = Math.Round(this.BottomDoubleSelectItemKp_tzd.spsl * this.BottomDoubleSelectItemKp_tzd.spdj, 2);
                this.BottomDoubleSelectItemKp_tzd.spse = Math.Round(this.BottomDoubleSelectItemKp_tzd.spje * this.BottomDoubleSelectItemKp_tzd.slv / 100, 2);
                this.BottomDoubleSelectItemKp_tzd.jshj = Math.Round(this.BottomDoubleSelectItemKp_tzd.spje + this.BottomDoubleSelectItemKp_tzd.spse, 2);
                this.BottomDoubleSelectItemKp_tzd.tsje = Math.Round(this.BottomDoubleSelectItemKp_tzd.spje * this.BottomDoubleSelectItemKp_tzd.tsl / 100, 2);
            }
            else if (propertyName == "spje" && !string.IsNullOrWhiteSpace(value))
            {
                // A typed spje is kept as entered, and spsl and spdj are not adjusted to match it.
                this.BottomDoubleSelectItemKp_tzd.spse = Math.Round(this.BottomDoubleSelectItemKp_tzd.spje * this.BottomDoubleSelectItemKp_tzd.slv / 100, 2);
                this.BottomDoubleSelectItemKp_tzd.jshj = Math.Round(this.BottomDoubleSelectItemKp_tzd.spje + this.BottomDoubleSelectItemKp_tzd.spse, 2);
                this.BottomDoubleSelectItemKp_tzd.tsje = Math.Round(this.BottomDoubleSelectItemKp_tzd.spje * this.BottomDoubleSelectItemKp_tzd.tsl / 100, 2);
            }
            else if (propertyName == "slv" && !string.IsNullOrWhiteSpace(value))
            {
                // tsje depends only on spje and tsl, so it is left unchanged here.
                this.BottomDoubleSelectItemKp_tzd.spse = Math.Round(this.BottomDoubleSelectItemKp_tzd.spje * this.BottomDoubleSelectItemKp_tzd.slv / 100, 2);
                this.BottomDoubleSelectItemKp_tzd.jshj = Math.Round(this.BottomDoubleSelectItemKp_tzd.spje + this.BottomDoubleSelectItemKp_tzd.spse, 2);
            }
            else if (propertyName == "tsl" && !string.IsNullOrWhiteSpace(value))
            {
                // Only tsje uses tsl, so nothing else is recomputed.
                this.BottomDoubleSelectItemKp_tzd.tsje = Math.Round(this.BottomDoubleSelectItemKp_tzd.spje * this.BottomDoubleSelectItemKp_tzd.tsl / 100, 2);
            }
        }

        #endregion

        /// <summary>
        /// Every ticked entry writes into the same BottomDoubleSelectItem, so when several are
        /// ticked the last one enumerated wins.
        /// </summary>
        public void GiveKp_tzdData()
        {
            foreach (KeyValuePair<string, kp_tzd_glxx> item in SelectedDC)
            {
                if (!item.Value.IsSelected)
                {
                    continue;
                }
                BottomDoubleSelectItem.spmc = item.Value.spmc;
                BottomDoubleSelectItem.ggxh = item.Value.ggxh;
                BottomDoubleSelectItem.jldw = item.Value.jldw;
                BottomDoubleSelectItem.spbm = item.Value.spbm;
                BottomDoubleSelectItem.spsl = item.Value.spsl;
                BottomDoubleSelectItem.spdj = item.Value.spdj;
                BottomDoubleSelectItem.spje = item.Value.spje;
                BottomDoubleSelectItem.slv = item.Value.slv;
                BottomDoubleSelectItem.spse = item.Value.spse;
                BottomDoubleSelectItem.jshj = item.Value.jshj;
                // In Hztx mode spsl is overwritten again: by kchzsl when it is positive, otherwise
                // by yspsl.
                if (this.CurrentStatus == Common.CurrentStatus.Hztx)
                {
                    BottomDoubleSelectItem.yfpmxxh = item.Value.yfpmxxh;
                    if (item.Value.kchzsl > 0)
                    {
                        BottomDoubleSelectItem.spsl = item.Value.kchzsl;
                        // kchzsl is copied only when positive, so otherwise the editor keeps
                        // whatever kchzsl it had before.
                        BottomDoubleSelectItem.kchzsl = item.Value.kchzsl;
                    }
                    else
                    {
                        BottomDoubleSelectItem.spsl = item.Value.yspsl;
                    }
                    BottomDoubleSelectItem.tsl = item.Value.tsl;
                    BottomDoubleSelectItem.tsje = item.Value.tsje;
                    BottomDoubleSelectItem.yspsl = item.Value.yspsl;
                    BottomDoubleSelectItem.hzbz = item.Value.hzbz;
                }
            }
        }
   
        #region General Methods
        protected override void CheckAllValue()
        {
            // A fresh ErrorEntity drops the flags from the previous check before the base field
            // check sets new ones.
            ErrorEntity = new ETRIMP_IntegrationPlatWPF.RiskControl.Model.AddedValueTaxInvoiceEntity();
            BaseAllFiledCheck((BottomDoubleSelectItemKp_tzd), true, ErrorEntity);
            // The message list is emptied here, so only the messages added below stay after this
            // call.
            DataGridOneItemsSource.Clear();
            // Each Hztx rule adds its own message and flag, so one row can collect several, for
            // example spsl above yspsl and a blank spbm.
            if (CurrentStatus == Common.CurrentStatus.Hztx)
            {
                if (BottomDoubleSelectItemKp_tzd.spsl > BottomDoubleSelectItemKp_tzd.yspsl)
                {
                    DataGridOneItemsSource.Add(string.Format("'spsl'（数量）不能大于原发票数量{0}。", BottomDoubleSelectItemKp_tzd.yspsl));
                    ErrorEntity.spsl = true;
                }
                if (string.IsNullOrWhiteSpace(BottomDoubleSelectItemKp_tzd.spbm))
                {
                    DataGridOneItemsSource.Add(@"'spbm'（商品编码）不能为空。");
                    ErrorEntity.spbm = true;
                }
                if (BottomDoubleSelectItemKp_tzd.spsl == 0)
                {
                    DataGridOneItemsSource.Add(@"'spsl'（数量）不能为0。");
                    ErrorEntity.spsl = true;
                }
            }
            if (CurrentStatus == Common.CurrentStatus.Ywsjpf)
            {
                // This cast throws if the shared BaseViewModel is not an
                // InvoiceNotificationViewModel, so Ywsjpf mode needs that screen to be active.
                foreach (var item in ((InvoiceNotificationViewModel)RiskControlViewModel.Instence.BaseViewModel).Bgd_noSumQnt)
                {
                    // Every pair is scanned and only the key equal to bgd_no counts. With a
                    // remaining 50 and spsl 60, the message is added and spsl is flagged.
                    if (item.Key == BottomDoubleSelectItemKp_tzd.bgd_no && BottomDoubleSelectItemKp_tzd.spsl > item.Value)
                    {
                        DataGridOneItemsSource.Add(string.Format("'spsl'（数量）不能大于报关单剩余数量{0}。", item.Value));
                        ErrorEntity.spsl = true;
                    }
                }
            }
        }
    

        /// <summary>
        /// 重新计算各明细的金额、税额、价税合计及退税额
        /// </summary>
        public void CalcAllFieldData()
        {

            foreach (kp_tzd_glxx Entity in DeclarationsCollection)
            {
                // In Hztx mode the amount is built from kchzsl, not spsl, so spsl may differ from
                // the quantity that is priced.
                if (this.CurrentStatus == Common.CurrentStatus.Hztx)
                {
                    Entity.spje = Math.Round(Entity.kchzsl * Entity.spdj, 2);
                }
                else
                {
                    Entity.spje = Math.Round(Entity.spsl * Entity.spdj, 2);
                }
                // Uses the same order as CalcByChangedField: spje is rounded first, then the other
                // three values are derived from it.
                Entity.spse = Math.Round(Entity.spje * Entity.slv / 100, 2);
                Entity.jshj = Math.Round(Entity.spje + Entity.spse, 2);
                Entity.tsje = Math.Round(Entity.spje * Entity.tsl / 100, 2);
            }
            // CalcAmt runs once, after all rows have been updated.
            CalcAmt();
        }

        /// <summary>
        /// 清空所有选择状态
        /// </summary>
        public void ClearCheckBox()
        {
            IsAllSelected = false;
            // A new dictionary replaces the old one, so any code still holding the old SelectedDC
            // keeps its entries.
            SelectedDC = new Dictionary<string, kp_tzd_glxx>();
            // The rows are unticked here. IfAllSelectMethod(false) calls this method, so calling
            // it from here would recurse without end.
            DeclarationsCollection.ForEach(o => o.Zj = false);
        }
        #endregion
        /// <summary>
        /// DeclarationColumns, EntityXml and EntityAttribute raise no change notice, so a bound
        /// view does not see a new dictionary assigned to them.
        /// </summary>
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

        public bool IsAllSelected
        {
            get
            {
                return _isAllSelected;
            }

            set
            {
                // The notice is raised on every set, even when the value is unchanged.
                _isAllSelected = value;
                RaisePropertyChanged("IsAllSelected");
            }
        }
    }
}
