/*
 * Handles one audit feedback in either of two flows that share the same core sequence. First it
 * reads the feedback, through Read_SCNewXML when isNoteDeclarationSystem is set or through
 * Read_WMNewXML otherwise. Next it checks errflag, then updates stored results and counts through
 * LICSzjNSqt. The non-1 flow also drives CertificationFeedbackViewModel.instance to show a waiting
 * flyout and pick a result view. The fields errflag, tshzWMCount and ckbainfoCount carry state
 * into and out of the call, and the finally block resets them on every exit path.
 */
using System;
using System.Text;
using Entities;
using Entities.PlatFormEntities;
using ETRIMP_BusinessLogic;
using ETRIMP_Common;
using ElraDor.Helper;
using ElraDor.WPFWindow;
using EvmeBex;
using DradaZo;
using ETRIMP_IntegrationPlatWPF;
using ETRIMP_IntegrationPlatWPF.Helper;

namespace ETRIMP_IntegrationPlatWPF.ViewModel
{
    /// <summary>
    /// 审核反馈实体
    /// </summary>
    public partial class AuditingFeedbackViewModel : ObservableObject
    {
        /// <summary>
        /// Callers set the reading inputs (readScNewXmlArguments, textFlowDeclares, mKeAryuRDc,
        /// fk_path) beforehand. Any exception escaping either flow is caught and logged at the end,
        /// so the caller never sees it.
        /// </summary>
        private void ProcessAuditFeedback()
        {
            try
            {
                // Value 1 takes the short path, which only flags the flyout panel. Every other
                // value takes the longer path, where 2 and 5 get extra handling further down.
                if (IndexOfFeedBack == 1)//智能审核
                {
                    if (isNoteDeclarationSystem)
                    {
                        // If both declarerPhone and declarerEmail are empty, the stored declarer
                        // contact is left untouched.
                        if (declarerPhone != "" || declarerEmail != "")
                        {
                            // Writes phone and e-mail only when either differs from the first row
                            // of GetDeclarerInfo. That result must therefore have at least one row and
                            // both columns, or this line throws.
                            if (GetDeclarerInfo().Tables[0].Rows[0][kcJG7Bb69E("201599933011")].ToString() != declarerPhone || GetDeclarerInfo().Tables[0].Rows[0][kcJG7Bb69E("201599933201")].ToString() != declarerEmail)
                            {
                                LICSzjNSqt.UpdateSbrInfoByPhoneEmail(declarerPhone, declarerEmail);//修改申报人的固定电话和电子邮箱
                            }

                        }
                        // The mail text is written only when it is not blank and
                        // CheckNeedUpdataMailTxt returns 0 for it.
                        if (mailText.Trim() != "")
                        {
                            if (LICSzjNSqt.CheckNeedUpdataMailTxt(mailText, mailTextCode) == 0)
                            {
                                LICSzjNSqt.UpdateMailTxt(mailTextCode, mailText, kcJG7Bb69E("201599933221"));
                            }
                        }
                        // Sets slot 3 of readScNewXmlArguments to true before Read_SCNewXML reads the array,
                        // so the array needs at least four elements.
                        readScNewXmlArguments[3] = true;
                        Read_SCNewXML(readScNewXmlArguments);
                    }
                    else//文本处理流程
                    {
                        // The argument array passes textFlowDeclares, a new empty StringBuilder
                        // and mKeAryuRDc, in that order.
                        object[] argree3 = new object[] { textFlowDeclares, new StringBuilder(), mKeAryuRDc };
                        Read_WMNewXML(argree3);

                        
                    }
                    // errflag is tested after the read call has run. When it is false, a message
                    // is shown and the method returns early, and the finally block still runs.
                    if (!errflag)
                    {
                        ETRIMP_MessageBoxWPF.Show(kcJG7Bb69E("201599933231"));
                        return;
                    }
                    bool IsOptionUpdateSccount = false;
                    // If Upd_fk_rdxx_xml or GetxjArray throws, the exception is swallowed and
                    // IsOptionUpdateSccount becomes false, even if Upd_fk_rdxx_xml had already
                    // returned true. The steps after this block then continue.
                    try
                    {

                        IsOptionUpdateSccount = Upd_fk_rdxx_xml(fk_path, false);
                        new PlatformProcessing().GetxjArray();
                    }
                    catch (Exception)
                    {
                        IsOptionUpdateSccount = false;
                    }
                    // The global list is reloaded on every successful read, whatever happened in
                    // the block above.
                    GlobalSystemParam.SysinfKZList = KShA9d31Gu.QueryFieldTableSql<EnterpriseKZEntity>(kcJG7Bb69E("201599933711"));
                    LICSzjNSqt.UpdateSubByCode(mKeAryuRDc, resultSubmitTime);
                    // GetDeclarerInfo is queried again here, in both reading modes. Its first
                    // table must have a row with a "result" column, or the outer catch ends
                    // processing.
                    if (QTZPublicClass.IsNotEmptyString(GetDeclarerInfo().Tables[0].Rows[0]["result"].ToString().Trim()))
                        LICSzjNSqt.UpdateIntelligentResult(intelligentAuditResult);
                    // Runs only in text flow, and only when both columns exist. Its table must
                    // also hold at least one row, because Rows[0] is read.
                    if (isNoteDeclarationSystem == false && resultDataSet.Tables[kcJG7Bb69E("201599933252")].Columns.Contains(kcJG7Bb69E("201599933261")) && resultDataSet.Tables[kcJG7Bb69E("201599933252")].Columns.Contains(kcJG7Bb69E("201599933271")))
                    {
                        string a1 = resultDataSet.Tables[kcJG7Bb69E("201599933252")].Rows[0][kcJG7Bb69E("201599933261")].ToString();
                        string b2 = resultDataSet.Tables[kcJG7Bb69E("201599933252")].Rows[0][kcJG7Bb69E("201599933271")].ToString();
                        LICSzjNSqt.SCInformationFeedbackResult(a1, b2);

                    }
                    



                        // The non-short-circuit | always calls IsReqUpdateSCCount, even when
                        // IsOptionUpdateSccount is already true. The counts are refreshed if
                        // either one is true.
                        bool flag = IsOptionUpdateSccount | LICSzjNSqt.IsReqUpdateSCCount();
                    if (flag)
                    {
                        lEmS2F0Ulc(LICSzjNSqt.GetSCCountDataSet());
                    }

                    // This is the only result display in flow 1: it just sets the flyout property.
                    if (showResultAfterRead)
                    {
                        IsSecuessReadInFlyoutPanel = true;
                    }


                }
                else//其他
                {
         #region    无纸化流程
                    // The waiting flyout is called with false here and with true in the finally
                    // block, so every exit, including the early return, makes the second call.
                    CertificationFeedbackViewModel.instance.SetWaitingFlyoutHide(false);

                    if (isNoteDeclarationSystem)
                    {
                        if (declarerPhone != "" || declarerEmail != "")
                        {
                            if (GetDeclarerInfo().Tables[0].Rows[0][kcJG7Bb69E("201599933011")].ToString() != declarerPhone || GetDeclarerInfo().Tables[0].Rows[0][kcJG7Bb69E("201599933201")].ToString() != declarerEmail)
                            {
                                LICSzjNSqt.UpdateSbrInfoByPhoneEmail(declarerPhone, declarerEmail);//修改申报人的固定电话和电子邮箱
                            }

                        }
                        if (mailText.Trim() != "")
                        {
                            if (LICSzjNSqt.CheckNeedUpdataMailTxt(mailText, mailTextCode) == 0)
                            {
                                LICSzjNSqt.UpdateMailTxt(mailTextCode, mailText, kcJG7Bb69E("201599933221"));
                            }
                        }
                        readScNewXmlArguments[3]=true;
                        Read_SCNewXML(readScNewXmlArguments);
                    }
                    else//文本处理流程
                    {
                        object[] argi = new object[] { textFlowDeclares, new StringBuilder(), mKeAryuRDc };
                        Read_WMNewXML(argi);

                    }
                    if (!errflag)
                    {
                        ETRIMP_MessageBoxWPF.Show(kcJG7Bb69E("201599933231"));
                        return;
                    }
                    bool IsOptionUpdateSccount = false;
                    try
                    {

                        IsOptionUpdateSccount = Upd_fk_rdxx_xml(fk_path, false);
                        new PlatformProcessing().GetxjArray();
                    }
                    catch (Exception)
                    {
                        IsOptionUpdateSccount = false;
                    }
                    GlobalSystemParam.SysinfKZList = KShA9d31Gu.QueryFieldTableSql<EnterpriseKZEntity>(kcJG7Bb69E("201599933711"));
                    LICSzjNSqt.UpdateSubByCode(mKeAryuRDc, resultSubmitTime);
                    if (QTZPublicClass.IsNotEmptyString(GetDeclarerInfo().Tables[0].Rows[0]["result"].ToString().Trim()))
                        LICSzjNSqt.UpdateIntelligentResult(intelligentAuditResult);
                    if (isNoteDeclarationSystem == false && resultDataSet.Tables[kcJG7Bb69E("201599933252")].Columns.Contains(kcJG7Bb69E("201599933261")) && resultDataSet.Tables[kcJG7Bb69E("201599933252")].Columns.Contains(kcJG7Bb69E("201599933271")))
                    {
                        string a1 = resultDataSet.Tables[kcJG7Bb69E("201599933252")].Rows[0][kcJG7Bb69E("201599933261")].ToString();
                        string b2 = resultDataSet.Tables[kcJG7Bb69E("201599933252")].Rows[0][kcJG7Bb69E("201599933271")].ToString();
                        LICSzjNSqt.SCInformationFeedbackResult(a1, b2);

                    }




                    bool flag = IsOptionUpdateSccount | LICSzjNSqt.IsReqUpdateSCCount();
                    if (flag)
                    {
                        lEmS2F0Ulc(LICSzjNSqt.GetSCCountDataSet());
                    }

                    // The string used as a fallback check below gets a second piece appended when
                    // IsHaveJyhxFunction is set.
                    StringBuilder sbbgdhtext = new StringBuilder(kcJG7Bb69E("201599933316"));
                    if (GlobalSystemParam.IsHaveJyhxFunction)
                    {

                        sbbgdhtext.Append(kcJG7Bb69E("201599933326"));
                    }
                    // Only feedback index 2 calls ChangeStateTOauditOK, with true and an empty
                    // string.
                    if (IndexOfFeedBack == 2)
                    {
                        new OptionXMLManager().ChangeStateTOauditOK(true, "");
                    }
                    // In each mode, the first check that passes picks the handler. The sbbgdhtext
                    // check is reached only when the first check fails, and if neither passes
                    // nothing is shown.
                    if (showResultAfterRead)
                    {
                        if (isNoteDeclarationSystem)
                        {
                            if (QTZPublicClass.IsNotEmptyString(kcJG7Bb69E("201599933341"), mKeAryuRDc))
                            {
                                CertificationFeedbackViewModel.instance.ReadXMLFeedBack(ownerWindow, IndexOfFeedBack);
                            }
                            else if (QTZPublicClass.IsNotEmptyString(sbbgdhtext.ToString(), mKeAryuRDc))
                                CertificationFeedbackViewModel.instance.IntelligenWords(ownerWindow);
                        }
                        else
                        {
                            // The text-flow handler also receives tshzWMCount and ckbainfoCount,
                            // which the finally block zeroes afterwards.
                            if (QTZPublicClass.IsNotEmptyString(kcJG7Bb69E("201599933405"), mKeAryuRDc))
                                CertificationFeedbackViewModel.instance.HandleSuccessResultWanInfor(ownerWindow, tshzWMCount, ckbainfoCount, IndexOfFeedBack);
                            else if (QTZPublicClass.IsNotEmptyString(sbbgdhtext.ToString(), mKeAryuRDc))
                                CertificationFeedbackViewModel.instance.IntelligenWords(ownerWindow);
                        }
                    }

                    // Navigation to the detail view is skipped for feedback index 5, even when the
                    // string check passes.
                    if ((QTZPublicClass.IsNotEmptyString(mKeAryuRDc, kcJG7Bb69E("201599933441"))&& IndexOfFeedBack!=5))
                    {
                        CertificationFeedbackViewModel.instance.NavigateDetailInformation(ownerWindow);
                    }
                    QTZPublicClass.IsNotEmptyString(mKeAryuRDc, kcJG7Bb69E("201599933454"));
            #endregion
                }
            }
            catch (Exception ex)
            {

                // Any exception from either flow, including missing rows or columns, is logged
                // here and not rethrown.
                LogErrorHandler.DoExpHandle(ex, "审核过程失败");
            }
            finally
            {
                // The reset runs after success, early return or exception, so the next call starts
                // with errflag true and both counts at 0, e.g. tshzWMCount 3 becomes 0.
                errflag = true;//防止处理完成的结果不准确
                tshzWMCount = ckbainfoCount = 0;
                CertificationFeedbackViewModel.instance.SetWaitingFlyoutHide(true);
            }
        }

    }
}
