/*
 * Validates the enterprise registration form held in EnterpriseInfo and runs the registration
 * check. IsCheck can first reload enterprise details from G4J6nETq7Jx, then runs
 * CheckEnterpriseInfo, then either IsEffectiveVerificationCode or RegistrationVerification; on a
 * rejection it calls SetGridVisible(3) to return to that page. Results reach the view only through
 * bound error-text and border-brush properties, and each check method stops at the first failing
 * field. IsEffectiveVerificationCode writes the fetched certificate list into
 * ETRIMP_Common.GlobalSystemParam, and NotifyFileEffectiveVerificationCode copies a local base
 * file into the application directory, either from OcV6nWj6Jto or from a template.
 */
using ElraDor.Helper;
using EvmeBex;
using DradaZo;
using ETRIMP_InterfaceClassLibraryLogic;
using System;
using System.Data;
using System.IO;
using System.Windows;
using System.Windows.Media;

namespace ETRIMP_IntegrationPlatWPF.ServersControl.ViewModel
{
    public partial class UserCtrlNewRegisterVM : ObservableObject
    {
        /// <summary>
        /// Checks fields in a fixed order: customs code, social credit code, duty paragraph, name,
        /// then the radio choice. It returns false at the first failure, so only one error shows at
        /// a time; for example, a customs code "ABC" (length 3) sets CustomsCodeErrorText and
        /// leaves the later fields unchecked.
        /// </summary>
        private bool CheckEnterpriseInfo()
        {
            // Every error text is cleared first, so a message left over from an earlier call never
            // stays next to a field that now passes.
            EnterpriseNameErrorText = string.Empty;
            SocialCreditCodeErrorText = string.Empty;
            DutyParagraphErrorText = string.Empty;
            CustomsCodeErrorText = string.Empty;
            // The border brush is reset to its default color here and only replaced when neither
            // radio option is selected.
            RadioButtonBorderColor = new SolidColorBrush(Color.FromRgb(0x35, 0x98, 0xdb));
            #region
            if (string.IsNullOrEmpty(EnterpriseInfo.CustomsCode))
            {
                CustomsCodeErrorText = "必填项";
                return false;
            }
            else if (EnterpriseInfo.CustomsCode.Length != 10 && EnterpriseInfo.CustomsCode.Length != 18)
            {
                CustomsCodeErrorText = "应为18位字母数字组合！";
                return false;
            }
            #endregion
            #region
            // The social credit code is optional: empty passes, otherwise it must be exactly 18
            // characters.
            if (EnterpriseInfo.SocialCreditCode.Length != 0 && EnterpriseInfo.SocialCreditCode.Length != 18)
            {
                SocialCreditCodeErrorText = "应为18位字母数字组合！";
                return false;
            }
            #endregion
            #region
            if (string.IsNullOrEmpty(EnterpriseInfo.DutyParagraph))
            {
                DutyParagraphErrorText = "必填项";
                return false;
            }
            else if (EnterpriseInfo.DutyParagraph.Length != 15 && EnterpriseInfo.DutyParagraph.Length != 18)
            {
                DutyParagraphErrorText = "须输入小于20个字符！";
                return false;
            }
            #endregion
            #region
            if (string.IsNullOrEmpty(EnterpriseInfo.EnterpriseName))
            {
                EnterpriseNameErrorText = "必填项";
                return false;
            }
            else if (EnterpriseInfo.EnterpriseName.Length > 80)
            {
                EnterpriseNameErrorText = "须输入小于80个字符！";
                return false;
            }
            #endregion
            #region
            // Fails when neither ProductRadio nor ProductOrForeign is set, and marks the failure
            // only by recoloring the radio button border.
            if (ProductRadio == false && ProductOrForeign == false)
            {
                RadioButtonBorderColor = new SolidColorBrush(Color.FromRgb(0xD0, 0x28, 0x2D));
                return false;
            }
            #endregion

            return true;
        }

        /// <summary>
        /// Runs the same checks as CheckEnterpriseInfo but writes to the DL-suffixed properties. It
        /// does not check the customs code or the radio choice, even though it also clears
        /// CustomsCodeErrorTextDL and resets RadioButtonBorderColorDL.
        /// </summary>
        private bool CheckDataLogic()
        {
            EnterpriseNameErrorTextDL = string.Empty;
            SocialCreditCodeErrorTextDL = string.Empty;
            DutyParagraphErrorTextDL = string.Empty;
            CustomsCodeErrorTextDL = string.Empty;
            RadioButtonBorderColorDL = new SolidColorBrush(Color.FromRgb(0x35, 0x98, 0xdb));
            #region 错误文字提示
            if (EnterpriseInfo.SocialCreditCode.Length != 0 && EnterpriseInfo.SocialCreditCode.Length != 18)
            {
                SocialCreditCodeErrorTextDL = "应为18位字母数字组合！";
                return false;
            }
            if (string.IsNullOrEmpty(EnterpriseInfo.DutyParagraph))
            {
                DutyParagraphErrorTextDL = "必填项";
                return false;
            }
            else if (EnterpriseInfo.DutyParagraph.Length != 15 && EnterpriseInfo.DutyParagraph.Length != 18)
            {
                DutyParagraphErrorTextDL = "须输入小于20个字符！";
                return false;
            }
            if (string.IsNullOrEmpty(EnterpriseInfo.EnterpriseName))
            {
                EnterpriseNameErrorTextDL = "必填项";
                return false;
            }
            else if (EnterpriseInfo.EnterpriseName.Length > 80)
            {
                EnterpriseNameErrorTextDL = "须输入小于80个字符！";
                return false;
            }
            #endregion

            return true;
        }

        /// <summary>
        /// Queued with BeginInvoke, so the page number and spinner state change later on the UI
        /// thread; callers such as IsCheck return before the switch is visible.
        /// </summary>
        public void SetGridVisible(int page)
        {
            Application.Current.Dispatcher.BeginInvoke(new Action(() => {
                this.SpeenMax = false;
                this.PageNumber = page;
                this.SpeenVisible = Visibility.Collapsed;
            }));
        }

        /// <summary>
        /// Returns true only when the form passes and the chosen verification succeeds. Any
        /// exception outside the inner reload block returns false without calling SetGridVisible.
        /// </summary>
        public bool IsCheck(bool isSecond)
        {
            try
            {
                // On a second check, EnterpriseInfo is refilled from stored data before
                // validation. Failures in this reload are swallowed, so validation still runs on
                // whatever EnterpriseInfo already holds.
                if (isSecond)
                {
                    try
                    {
                        using (DataSet ds = (DataSet)G4J6nETq7Jx.GetEnterpriseBaseInfo(""))
                        {
                            if (ds != null && ds.Tables.Count > 0)
                            {
                                DataRow dr;
                                // Only the first row is used. Historical import is cleared and
                                // IsEnabled is set only when a row exists.
                                if (ds.Tables[0].Rows.Count > 0)
                                {
                                    HistoricalDataImport = false;
                                    HistoricalDataImportPath = "";
                                    dr = ds.Tables[0].Rows[0];
                                    EnterpriseInfo.EnterpriseName = dr["Name"].ToString();
                                    EnterpriseInfo.DutyParagraph = dr["DutyParagraph"].ToString();
                                    EnterpriseInfo.CustomsCode = dr["CustomsCode"].ToString();
                                    EnterpriseInfo.SocialCreditCode = dr["LegalCode"].ToString();
                                    IsEnabled = true;
                                }
                                // A non-empty value of "2" selects ProductOrForeign and "3"
                                // selects ProductRadio. Any other non-empty value clears both,
                                // which then fails the radio check in CheckEnterpriseInfo.
                                string NameOrForeign = G4J6nETq7Jx.GetNameOrForeign(OcV6nWj6Jto);
                                if (!string.IsNullOrEmpty(NameOrForeign))
                                {
                                    ProductOrForeign = NameOrForeign == "2" ? true : false;
                                    ProductRadio = NameOrForeign == "3" ? true : false;
                                }
                            }
                        }
                    }
                    catch (Exception ex)
                    {

                    }
                }
                if (!CheckEnterpriseInfo())
                {
                    SetGridVisible(3);                    
                    return false;
                }
                // Because of operator precedence, this reads (!SJZS) == true. The first branch
                // therefore runs only when isSecond is false and SJZS is false; every other
                // combination goes to RegistrationVerification.
                if (!isSecond&& !DradaZo.StatrUpWithArgs.SJZS == true)
                {
                    if (!IsEffectiveVerificationCode())
                    {
                        SetGridVisible(3);
                        return false;
                    }
                    else
                        return true;
                }
                else
                {
                    if (!RegistrationVerification(isSecond))
                    {
                        SetGridVisible(3);
                        return false;
                    }
                    else
                        return true;
                }
            }
            catch (Exception ex)
            {
                return false;
            }
        }

        /// <summary>
        /// 验证基本信息证书配置
        /// </summary>
        /// <returns></returns>
        public bool IsEffectiveVerificationCode()
        {
            // Returns true only when a non-empty certificate serial list is fetched and the
            // follow-up IsEffectiveVerificationCode call succeeds. Exceptions are logged and give
            // false.
            string ErrorLog = string.Empty;
            string ErrReturnInfo = string.Empty;
            bool returnFalg = false;
            try
            {
                //判断是否首次加载
                if (Lil6WDfeZ4F)
                {
                    ErrorLog = string.Empty;
                    // The global SerialCertificateList is overwritten even when the fetch returns
                    // null or an empty list, so earlier contents are lost on failure.
                    ETRIMP_Common.GlobalSystemParam.SerialCertificateList = new InterfaceClassLibrary().GetVerificationSerial(EnterpriseInfo.CustomsCode, EnterpriseInfo.DutyParagraph, EnterpriseInfo.SocialCreditCode, ref ErrorLog);
                    if (ETRIMP_Common.GlobalSystemParam.SerialCertificateList == null)
                    {
                        returnFalg = false;
                    }
                    else if (ETRIMP_Common.GlobalSystemParam.SerialCertificateList.Count == 0)
                    {
                        returnFalg = false;
                    }
                    else
                    {
                        T5n6WLC1qMb = new InterfaceClassLibrary().IsEffectiveVerificationCode(BsG6WZEDcop);
                        returnFalg = T5n6WLC1qMb;
                    }
                }
                else
                {
                    // The entered customs code is left-padded with '0' to the stored length before
                    // the comparison; for example, "12345678" against a 10-character stored code
                    // becomes "0012345678". PadLeft never shortens, so a longer entry cannot
                    // match.
                    if (!EnterpriseInfo.CustomsCode.PadLeft(SYC6Wi8Y5e2.CustomsCode.Length, '0').Equals(SYC6Wi8Y5e2.CustomsCode))
                    {
                        return false;
                    }
                    // Rejects only when neither the duty paragraph nor the social credit code,
                    // each padded to the stored duty paragraph's length, equals the stored duty
                    // paragraph.
                    if (!EnterpriseInfo.DutyParagraph.PadLeft(SYC6Wi8Y5e2.DutyParagraph.Length, '0').Equals(SYC6Wi8Y5e2.DutyParagraph)
                        && !EnterpriseInfo.SocialCreditCode.PadLeft(SYC6Wi8Y5e2.DutyParagraph.Length, '0').Equals(SYC6Wi8Y5e2.DutyParagraph))
                    {
                        return false;
                    }

                    ErrReturnInfo = string.Empty;
                    ETRIMP_Common.GlobalSystemParam.SerialCertificateList = new InterfaceClassLibrary().GetVerificationSerial(EnterpriseInfo.CustomsCode, EnterpriseInfo.DutyParagraph, EnterpriseInfo.SocialCreditCode, ref ErrReturnInfo);
                    if (ETRIMP_Common.GlobalSystemParam.SerialCertificateList == null)
                    {
                        returnFalg = false;
                    }
                    else if (ETRIMP_Common.GlobalSystemParam.SerialCertificateList.Count == 0)
                    {
                        returnFalg = false;
                    }
                    else
                    {
                        // The first serial in the list becomes the current certificate before the
                        // check runs.
                        ETRIMP_Common.GlobalSystemParam.CurrentSerialCertificate = ETRIMP_Common.GlobalSystemParam.SerialCertificateList[0];
                        returnFalg = new InterfaceClassLibrary().IsEffectiveVerificationCode("");
                    }
                }
            }
            catch (Exception e)
            {
                LogHelper.WriteError(e, "检查保存数据库");
                returnFalg = false;
            }
            return returnFalg;
        }

        /// <summary>
        /// When b is true, copies the local base file from OcV6nWj6Jto into the application
        /// directory, overwriting any existing file. Otherwise it copies template A or template B,
        /// chosen by ProductOrForeign.
        /// </summary>
        private bool NotifyFileEffectiveVerificationCode(bool b)
        {
            try
            {
                if (b)
                {
                    File.Copy(Path.Combine(OcV6nWj6Jto, ETRIMP_Common.GlobalSystemParam.LocalBaseName), Path.Combine(AppDomain.CurrentDomain.BaseDirectory, ETRIMP_Common.GlobalSystemParam.LocalBaseName), true);
                }
                else
                {
                    if (ProductOrForeign)
                    {
                        // A missing template returns false without copying, so any existing local
                        // base file is left as it was.
                        if (File.Exists(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "TemplateDir", "TemplateA_" + ETRIMP_Common.GlobalSystemParam.LocalBaseName)))
                        {
                            File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "TemplateDir", "TemplateA_" + ETRIMP_Common.GlobalSystemParam.LocalBaseName), Path.Combine(AppDomain.CurrentDomain.BaseDirectory, ETRIMP_Common.GlobalSystemParam.LocalBaseName), true);
                        }
                        else
                        {
                            return false;
                        }
                    }
                    else
                    {
                        if (File.Exists(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "TemplateDir", "TemplateB_" + ETRIMP_Common.GlobalSystemParam.LocalBaseName)))
                        {
                            File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "TemplateDir", "TemplateB_" + ETRIMP_Common.GlobalSystemParam.LocalBaseName), Path.Combine(AppDomain.CurrentDomain.BaseDirectory, ETRIMP_Common.GlobalSystemParam.LocalBaseName), true);
                        }
                        else
                        {
                            return false;
                        }
                    }                    
                }
            }
            catch (Exception e)
            {
                LogHelper.WriteError(e, "通知单");
                return false;
            }
            return true;
        }
    }
}
