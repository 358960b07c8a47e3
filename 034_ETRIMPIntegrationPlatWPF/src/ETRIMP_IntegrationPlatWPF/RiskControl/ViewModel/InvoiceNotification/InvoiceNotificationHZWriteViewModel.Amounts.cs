/*
 * Loads and totals the rows of the notification grid. SelectDataAgian queries rows with a filter
 * chosen by MenuTag, recomputes each row's tax, resets the invoice fields and then calls CalcAmt.
 * GetFpDetailData fills the same collection from the selected invoice's own rows instead. CalcAmt
 * reads DeclarationsHzdCollection, so it must run after that collection is replaced, and it falls
 * back to ClearAmt when the collection is empty.
 */
using Entities.WM.RiskControlEntities;
using ElraDor.ViewModel;
using DradaZo;
using ETRIMP_IntegrationPlatWPF.RiskControl.Model;
using System;
using System.Collections.ObjectModel;
using System.Linq;

namespace ETRIMP_IntegrationPlatWPF.RiskControl.ViewModel.InvoiceNotification
{
    public partial class InvoiceNotificationHZWriteViewModel : ViewModelBase
    {
        public void SelectDataAgian()
        {
            // Any MenuTag other than the two below leaves the filter empty.
            string strWhere = "";

            if ("tzssb".Equals(MenuTag))
            {
                strWhere = " and tzd_bz='1' and " + sqlWhere;
            }
            else if ("tzd".Equals(MenuTag))
            {
                // Single quotes in Kptzs_id are doubled so the id stays inside its SQL string
                // literal, and a null id becomes empty.
                strWhere = " and tzd_bz='0' and kptzs_id='" + (Kptzs_id ?? "").Replace("'", "''") + "'";
            }

            DeclarationsHzdCollection = new ObservableCollection<kp_tzd_glxx>(_bizLogic.QueryData<kp_tzd_glxx>(strWhere));

            DeclarationsHzdCollection.ToList().ForEach(item => { item.qzbz = "1"; id_display = false; });

            if (DeclarationsHzdCollection != null && DeclarationsHzdCollection.Count > 0)
            {
                SelectItemKp_tzd = DeclarationsHzdCollection[0];

                foreach (var d in DeclarationsHzdCollection)
                {
                    if(d.Je == 0)
                    {
                        continue;
                    }
                    // Tax is the amount times the percent rate, rounded to two places: Je 1000 and
                    // Sl 13 give 130.00. Rows with Je of 0 keep their loaded Ybtse.
                    d.Ybtse = Math.Round(d.Je * d.Sl / 100,2);
                }
            }

            // Code, number and status are blanked and the date is set to now, because no invoice
            // is chosen yet.
            DataEntity.fpzt_dm = "";
            DataEntity.fpdm = "";
            DataEntity.fphm = "";
            DataEntity.kprq_t = DateTime.Now;

            CalcAmt();
        }

        public void CalcAmt()
        {
            if (DeclarationsHzdCollection != null && DeclarationsHzdCollection.Count > 0)
            {
                //计算总金额
                Sum_je = DeclarationsHzdCollection.Sum(p => p.Je);


                Sum_se = DeclarationsHzdCollection.Sum(p => p.Ybtse);


                // Total including tax: one row with Je 1000 and Ybtse 130 gives 1130, and JshjDx
                // is its amount-string form.
                JshjXx = DeclarationsHzdCollection.Sum(p => p.Je + p.Ybtse);
                JshjDx = DataConvert.ConvertToAmountString(JshjXx.ToString());

            }
            else
            {
                ClearAmt();
            }

        }

        private void ClearAmt()
        {
            Sum_je = 0;
            Sum_se = 0;
            JshjXx = 0;
            JshjDx = "";
        }

        public void GetFpDetailData()
        {
            if (SelectFpDetailItem != null)
            {
                // Add mode and errors are cleared before the selected invoice's rows replace the
                // grid.
                _isAddMode = false;
                ErrorEntity = new AddedValueTaxInvoiceEntity();
                DeclarationsHzdCollection = new ObservableCollection<kp_tzd_glxx>(SelectFpDetailItem.glxxList);
                DataEntity.fpdm = SelectFpDetailItem.fpdm;
                DataEntity.fphm = SelectFpDetailItem.fphm;
                DataEntity.kprq_t = Convert.ToDateTime(SelectFpDetailItem.kp_date);

                DataEntity.fpzt_dm = SelectFpDetailItem.fpzt_dm;
                CalcAmt();
            }
        }
    }
}
