/*
 * Fills an enterprise-information object for data binding from the first row of a system-info
 * query, run once when the view model is built. The version text in that row is checked first. If
 * the check fails, a warning box is shown and the enterprise fields keep their defaults. Any
 * exception during the query or parsing is written to the exception log instead of propagating to
 * the caller.
 */
using System;
using System.Linq;
using System.Windows;
using System.Data;

using ElraDor.Helper;
using ETRIMP_IntegrationPlatWPF.Model;
using DradaZo;
using ETRIMP_Common;
using ElraDor.WPFWindow;

namespace ETRIMP_IntegrationPlatWPF.ViewModel
{
    public class BasicInformationViewModel : ObservableObject
    {
        private readonly IntelligentReportDataCheckLogic _intelligentReportDataCheckLogic;
        private EnterpriseInfoEntity enterpriseInfo;
        public BasicInformationViewModel()
        {
            _intelligentReportDataCheckLogic = new IntelligentReportDataCheckLogic();
            enterpriseInfo = new EnterpriseInfoEntity();
            // Check runs synchronously in the constructor, so the fields are filled (or the
            // warning shown) before the caller receives the view model.
            Check();
        }


        public EnterpriseInfoEntity EnterpriseInfo
        {
            get { return enterpriseInfo; }
            set
            {
                enterpriseInfo = value;
                // Only replacing the whole object raises this notification; Check sets the
                // object's individual fields without going through this setter.
                RaisePropertyChanged("EnterpriseInfo");
            }
        }

        private void Check()
        {
            try
            {
                DataRow datarow = null ;
                String strVersionNumber = null;
                using (System.Data.DataSet queryResult = (DataSet)_intelligentReportDataCheckLogic.QueryInstallationPathSysInfo(""))
                {
                    if (queryResult != null && queryResult.Tables.Count > 0 && queryResult.Tables[0].Rows.Count > 0)
                    {
                        datarow = queryResult.Tables[0].Rows[0];
                        Version minimumVersion = new Version("1.0.0.0");
                        strVersionNumber = datarow["VersionNumber"].ToString();

                        string versionText;
                        if (strVersionNumber.Contains("|"))
                        {
                            versionText = strVersionNumber.Substring(0, strVersionNumber.IndexOf("|"));
                        }
                        else
                        {
                            versionText = strVersionNumber;
                        }
                        Version serverQuery = new Version(versionText);

                        int partCount = versionText.Split('.').Length;
                        int minimumPartCount = "1.0.0.0".Split('.').Length;
                        if ((serverQuery < minimumVersion && partCount == minimumPartCount) || partCount < minimumPartCount)
                        {
                            ETRIMP_MessageBoxWPF.Show(null, "报关行未备案！ ", ETRIMP_MessageBoxCaption.Tip, ETRIMP_MessageBoxIcon.Warning, ETRIMP_MessageBoxButtons.OK);
                            return;
                        }

                        // Column-to-property mapping used here: EnterpriseCIQ feeds DutyParagraph
                        // and EnterpriseEmail feeds SocialCreditCode.
                        EnterpriseInfo.CustomsCode = datarow["CustomsCode"].ToString();
                        EnterpriseInfo.EnterpriseName = datarow["EnterpriseName"].ToString();
                        EnterpriseInfo.DutyParagraph = datarow["EnterpriseCIQ"].ToString();
                        EnterpriseInfo.SocialCreditCode = datarow["EnterpriseEmail"].ToString();
                    }
                }

            }
            catch (Exception ex)
            {

                // Version text that Version cannot parse also lands here, so no warning box is
                // shown in that case.
                CommonFunctions.WriteExceptionLog(ex, "基本信息页面加载异常：");
            }

        }

    }
}
