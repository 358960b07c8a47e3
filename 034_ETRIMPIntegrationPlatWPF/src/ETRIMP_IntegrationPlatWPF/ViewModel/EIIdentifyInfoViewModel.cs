/*
 * Loads the enterprise's filing record once, during construction, and exposes it to the view with
 * change notification. The two date strings are rewritten as year-month-day, and for the Consignor
 * declare system type the wzfqy field is also mapped into wzfqyChinese and shown. Any failure
 * while loading is logged rather than rethrown.
 */
using System;
using DradaZo;
using Entities.PlatFormEntities;
using ElraDor.Helper;
using System.Windows;

namespace ETRIMP_IntegrationPlatWPF.ViewModel
{
    public class EIIdentifyInfoViewModel : ObservableObject
     {
         private readonly EnterpriseLogic _enterpriseLogicAccess;

         private Entities.PlatFormEntities.EnterpriceRDXXEntity enterpriseRDXXInfo;

         public Entities.PlatFormEntities.EnterpriceRDXXEntity EnterpriseRDXXInfo
         {
             get { return enterpriseRDXXInfo; }
             set
             {
                 enterpriseRDXXInfo = value;
                 RaisePropertyChanged("EnterpriseRDXXInfo");
             }
         }

		 private Visibility _wzfqyChineseVisibility;

		 public Visibility wzfqyChineseVisibility
		 {
			 get { return _wzfqyChineseVisibility; }
			 set
			 {
				 _wzfqyChineseVisibility = value;
				 RaisePropertyChanged("wzfqyChineseVisibility");
			 }
		 }

         public EIIdentifyInfoViewModel()
         {
             _enterpriseLogicAccess = new EnterpriseLogic();
			 // Hidden by default; only LoadData makes it visible, and only for Consignor.
			 _wzfqyChineseVisibility = Visibility.Collapsed;
             // The empty entity stays bound if the query throws before assignment; a null query
             // result replaces it with null.
             enterpriseRDXXInfo = new Entities.PlatFormEntities.EnterpriceRDXXEntity();
             // Runs synchronously, so the query blocks construction.
             LoadData();
         }

         /// <summary>
         /// 加载企业备案信息
         /// </summary>
         private void LoadData()
         {
            try
             {
				 if (ETRIMP_Common.GlobalSystemParam.CurrentSBVersionType == ETRIMP_Common.CommonEnum.DeclareSystemType.Consignor)
				 {
					 wzfqyChineseVisibility = Visibility.Visible;
				 }

				 EnterpriseRDXXInfo = _enterpriseLogicAccess.QueryEnterpriceRDXX();
				 if (EnterpriseRDXXInfo != null)
				 {
					 if (!string.IsNullOrEmpty(EnterpriseRDXXInfo.sq_date))
					 {
						 // Parsing uses the current culture, e.g. "2020/3/5 0:00:00" becomes
						 // "2020-03-05"; an unparsable value throws to the catch, skipping the
						 // remaining steps.
						 EnterpriseRDXXInfo.sq_date = Convert.ToDateTime(EnterpriseRDXXInfo.sq_date).ToString("yyyy-MM-dd");
					 }

					 if (!string.IsNullOrEmpty(EnterpriseRDXXInfo.gsdjz_fzrq))
					 {
						 EnterpriseRDXXInfo.gsdjz_fzrq = Convert.ToDateTime(EnterpriseRDXXInfo.gsdjz_fzrq).ToString("yyyy-MM-dd");
					 }

					 if (ETRIMP_Common.GlobalSystemParam.CurrentSBVersionType == ETRIMP_Common.CommonEnum.DeclareSystemType.Consignor)
					 {
						 // Only these two values carry over; any other value, including null,
						 // yields an empty string.
						 if (EnterpriseRDXXInfo.wzfqy == "无限公司")
						 {
							 EnterpriseRDXXInfo.wzfqyChinese = "无限公司";
						 }
						 else if (EnterpriseRDXXInfo.wzfqy == "否")
						 {
							 EnterpriseRDXXInfo.wzfqyChinese = "否";
						 }
						 else
						 {
							 EnterpriseRDXXInfo.wzfqyChinese = "";
						 }
					 }
				 }
             }
             catch (Exception ex)
             {
                 ETRIMP_Common.CommonFunctions.WriteExceptionLog(ex, "载入加载企业备案信息");
             }
         }


     }
}
