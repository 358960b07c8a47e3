/*
 * Builds a new enterprise-info entity for binding as soon as the view model is created, then fills
 * it from shared system info after SysLogic.InitSysInfo runs: customs code, enterprise name and
 * two registration numbers. Any exception during this read is logged and swallowed.
 */
using System;
using ElraDor.Helper;
using DradaZo;
using ETRIMP_IntegrationPlatWPF.Model;

namespace ETRIMP_IntegrationPlatWPF.ViewModel
{
    public class EIBasicInfoViewModel : ObservableObject
    {
        private EnterpriseInfoEntity _EnterpriseInfo;
        public EIBasicInfoViewModel()
        {
            _EnterpriseInfo = new EnterpriseInfoEntity();
            // The entity must already exist here because the read writes into its properties
            // instead of replacing it, so the EnterpriseInfo setter and its change notification
            // are not used.
            ReadBasicInfo();
        }

        /// <summary>
        /// 企业基本信息
        /// </summary>
        public EnterpriseInfoEntity EnterpriseInfo
        {
            get { return _EnterpriseInfo; }
            set
            {
                _EnterpriseInfo = value;
                RaisePropertyChanged("EnterpriseInfo");
            }
        }

        private void ReadBasicInfo()
        {
            try
            {
                //从数据库中读取本系统所使用的海关代码：cpcode；
                SysLogic.InitSysInfo();
                this.EnterpriseInfo.CustomsCode = ETRIMP_Common.SysInformation.SysInfo.Cpcode;
                // 读取企业名称：cpname
                this.EnterpriseInfo.EnterpriseName = ETRIMP_Common.SysInformation.SysInfo.Cpname;

                this.EnterpriseInfo.DutyParagraph = ETRIMP_Common.SysInformation.SysInfo.Nsrdj_no;
                this.EnterpriseInfo.SocialCreditCode = ETRIMP_Common.SysInformation.SysInfo.Shxy_no;
            }
            catch (Exception ex)
            {
                // Fields assigned before the failure keep their values and the rest stay as the
                // new entity left them; the exception never reaches the constructor's caller.
                ETRIMP_Common.CommonFunctions.WriteExceptionLog(ex, "ReadBasicInfo");
                return;
            }
        }
    }
}
