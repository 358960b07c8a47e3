/*
 * Fills or clears wk_qnt on linked entries of the selected invoice detail. Both methods find the
 * item in DeclarationsFpDetailCollection equal to SelectFpDetailItem and touch only those glxxList
 * entries whose bgd_no matches SelectItemKp_tzd's bgd_no. Both selections must be set before a
 * call.
 */
using System.Windows.Controls;
using System.Windows;

using WelveLio;
using Entities.WM.RiskControlEntities;

using ETRIMP_BusinessLogic;
using DradaZo;
using ElraDor.ViewModel;
using ETRIMP_IntegrationPlatWPF.RiskControl.Model;
using Entities.PlatFormEntities;
using DetailEntities;
using ElraDor.Model;
using CylaVio;
using ETRIMP_Common;
using System.Data.SqlClient;


namespace ETRIMP_IntegrationPlatWPF.RiskControl.ViewModel.InvoiceNotification
{
    public partial class InvoiceNotificationHZWriteViewModel : ViewModelBase
    {
        #region 属性
        /// <summary>
        /// Sets wk_qnt to 0 on each matching entry; other entries and other details keep their
        /// values.
        /// </summary>
        private void InitAll()
        {
            //初始化报关单明细
            foreach (FpDetailInfo tem in DeclarationsFpDetailCollection)
            {
                if (tem == SelectFpDetailItem)
                {
                    decimal jg = 0;

                    tem.glxxList.ForEach(p =>
                    {
                        if (p.bgd_no == SelectItemKp_tzd.bgd_no)
                        {
                            jg += p.dq_qnt;
                        }
                    });

                    tem.glxxList.ForEach(p =>
                    {
                        if (p.bgd_no == SelectItemKp_tzd.bgd_no)
                        {
                            p.wk_qnt = 0;
                        }
                    });
                }
            }
        }

        private void InitAll1()
        {
            //初始化报关单明细
            foreach (FpDetailInfo tem in DeclarationsFpDetailCollection)
            {
                if (tem == SelectFpDetailItem)
                {
                    decimal jg = 0;

                    // This first pass must finish before the second, so that every matching entry
                    // receives the complete sum.
                    tem.glxxList.ForEach(p =>
                    {
                        if (p.bgd_no == SelectItemKp_tzd.bgd_no)
                        {
                            jg += p.dq_qnt;
                        }
                    });

                    tem.glxxList.ForEach(p =>
                    {
                        if (p.bgd_no == SelectItemKp_tzd.bgd_no)
                        {
                            // Each matching entry gets the same group total, not its own dq_qnt:
                            // entries with dq_qnt 3 and 5 both end with wk_qnt 8.
                            p.wk_qnt = jg;
                        }
                    });
                }
            }
        }
        #endregion
    }
}
