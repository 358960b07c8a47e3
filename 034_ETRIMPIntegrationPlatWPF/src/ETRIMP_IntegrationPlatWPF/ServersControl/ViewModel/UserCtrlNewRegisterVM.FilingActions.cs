/*
 * Runs a filing action in two stages. FilingClick checks the verification input and several
 * EnterpriseInfo values, then calls SetGridVisible(2) and passes fillingMethod to
 * iFQAlO4hEsKi5ceYCPbX as an Action. OpenFileFill reads a chosen file and stores two fixed-width
 * slices of its text into SYC6Wi8Y5e2. OpenFloder either sets HistoricalDataImportPath or clears
 * it along with five EnterpriseInfo values. fillingMethod takes one of two branches on
 * yQw6ny6175q; either branch can stop early with a message and SetGridVisible(1) before a fixed
 * run of follow-up calls.
 */
using System;
using System.Data.SqlClient;
using ElraDor.Helper;
using ETRIMP_BusinessLogic;
using DradaZo;
using ETRIMP_IntegrationPlatWPF.Model;
using EvmeBex;
using ETRIMP_Common;
using ElraDor.WPFWindow;
using ETRIMP_IntegrationPlatWPF.ViewModel;
using ElraDor.CEF;
using System.Windows.Forms;
using DetailEntities;
using System.Data;
using MahApps.Metro.Controls;

namespace ETRIMP_IntegrationPlatWPF.ServersControl.ViewModel
{
    public partial class UserCtrlNewRegisterVM : ObservableObject
    {
        #region 备案
        private void FilingClick()
        {
            // When StatrUpWithArgs.SJZS is set, all validation is skipped and the method goes
            // straight to the same ending as the fully validated path.
            if (StatrUpWithArgs.SJZS)
            {
                SetGridVisible(2);
                iFQAlO4hEsKi5ceYCPbX(DgaJKQ4hlkVm4OyAa4ne(), new Action(fillingMethod));
                return;
            }

            // Lil6WDfeZ4F ends up true only when SelectIndexVerificationType is 0, and every later
            // check keys off that flag.
            if (SelectIndexVerificationType != 0)
            {
                Lil6WDfeZ4F = false;
            }
            else
            {
                Lil6WDfeZ4F = true;
            }

            // With the flag set and VerificationTextIsEnabled false, the method returns silently,
            // with no error text or FillError change.
            if (Lil6WDfeZ4F && !VerificationTextIsEnabled)
                return;

            if (zMgykk4CsX4G5UNXQedS(BsG6WZEDcop))
            {
                VerificationFilePathErrorText = (string)(Lil6WDfeZ4F ? HiddenString(226052) : HiddenString(226734));
                FillError = true;
                return;
            }

            // In the flag-set case, cXahxD4ClquWsVnIPy8d over the transformed value must give
            // exactly 8; any other result sets the error text and FillError.
            if (Lil6WDfeZ4F && cXahxD4ClquWsVnIPy8d(ok6Nqj4F4Q9MPjgW4jDY(BsG6WZEDcop)) != 8)
            {
                VerificationFilePathErrorText = (string)(Lil6WDfeZ4F ? HiddenString(226750) : HiddenString(226734));
                FillError = true;
                return;
            }

            FillError = false;

            if (HistoricalDataImport)
            {
                try
                {
                    // The using block disposes the DataSet; only row 0 of table 0 is read. An
                    // empty or null result skips the version check and lets filing continue.
                    using (DataSet ds = (DataSet)rOeLkO4hJenW1sS03Ghr(G4J6nETq7Jx, OcV6nWj6Jto))
                    {
                        if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
                        {
                            DataRow dr = ds.Tables[0].Rows[0];

                            // xxp6nw2jay3 is passed by ref, so this call can write it;
                            // fillingMethod later passes the same field to wHkOSK4FteMayRproxLq.
                            if (!xnO6nDUGUps.Versionsvergleich(dr[(string)HiddenString(61852)].ToString(), ref xxp6nw2jay3))
                            {
                                ETRIMP_MessageBoxWPF.Show(null, (string)HiddenString(76204), ETRIMP_MessageBoxCaption.Information, ETRIMP_MessageBoxIcon.Warning, ETRIMP_MessageBoxButtons.Ok);
                                HistoricalDataImportPath = "";
                                // On a version mismatch, the same five EnterpriseInfo values are
                                // cleared as in OpenFloder's failure path, and IsEnabled is turned
                                // off.
                                GJy5oI4C10XpQHkb16Jj(EnterpriseInfo, "");
                                l9M0BO4CkBE3lmqqLYSg(EnterpriseInfo, "");
                                loI3ig4CGc3TP8fDGotS(EnterpriseInfo, "");
                                i2YOdO4CPUySfqtTyTA0(EnterpriseInfo, "");
                                IxrhIn4CqoHYgr9Yq8KO(EnterpriseInfo, "");
                                IsEnabled = false;
                                return;
                            }
                        }
                    }
                }
                catch (Exception)
                {
                    ETRIMP_MessageBoxWPF.Show(null, (string)HiddenString(76204), ETRIMP_MessageBoxCaption.Information, ETRIMP_MessageBoxIcon.Warning, ETRIMP_MessageBoxButtons.Ok);
                    return;
                }
            }
            else if (!C5y6yWxREEU())
            {
                return;
            }

            QV1LvX4FXZXUOb9CWyKx(EnterpriseInfo, ProductOrForeign ? HiddenString(98854) : HiddenString(98842));

            if (o8P5u24h4xTGFqiJjWhk(EnterpriseInfo) == null)
                return;

            // Both values with a count of 0 abort. Otherwise the first must be 10 or 18 and the
            // second 18. For example, 10 and 0 pass, while 12 and 0 return here.
            if (cXahxD4ClquWsVnIPy8d(o8P5u24h4xTGFqiJjWhk(EnterpriseInfo)) == 0 && cXahxD4ClquWsVnIPy8d(FfsoOe4hOVVVtVsnJBSS(EnterpriseInfo)) == 0)
                return;

            if (cXahxD4ClquWsVnIPy8d(o8P5u24h4xTGFqiJjWhk(EnterpriseInfo)) > 0
                && cXahxD4ClquWsVnIPy8d(o8P5u24h4xTGFqiJjWhk(EnterpriseInfo)) != 10
                && cXahxD4ClquWsVnIPy8d(o8P5u24h4xTGFqiJjWhk(EnterpriseInfo)) != 18)
                return;

            if (cXahxD4ClquWsVnIPy8d(FfsoOe4hOVVVtVsnJBSS(EnterpriseInfo)) > 0
                && cXahxD4ClquWsVnIPy8d(FfsoOe4hOVVVtVsnJBSS(EnterpriseInfo)) != 18)
                return;

            if (GY8Wyj4h8uv2iKtZdR2S(EnterpriseInfo) == null || cXahxD4ClquWsVnIPy8d(GY8Wyj4h8uv2iKtZdR2S(EnterpriseInfo)) == 0)
                return;

            if (PakThD4h3eIs3NMCaoVj(EnterpriseInfo) == null || cXahxD4ClquWsVnIPy8d(ok6Nqj4F4Q9MPjgW4jDY(PakThD4h3eIs3NMCaoVj(EnterpriseInfo))) == 0)
                return;

            // Only this check sets AddressError; the earlier guards return without flagging
            // anything.
            if (AiDdUo4hj4rcT939OHvC(EnterpriseInfo) == null)
            {
                AddressError = true;
                return;
            }

            AddressError = false;
            SetGridVisible(2);
            iFQAlO4hEsKi5ceYCPbX(DgaJKQ4hlkVm4OyAa4ne(), new Action(fillingMethod));
        }

        private void OpenFileFill()
        {
            OpenFileDialog fileDialog = new OpenFileDialog();
            // If the dialog is cancelled, the path is cleared and the error text reset before
            // anything is read.
            EFBqDa4hQqKBS9hWQVmN(fileDialog, HiddenString(226660));

            if (fileDialog.ShowDialog() != DialogResult.OK)
            {
                VerificationFilePath = "";
                VerificationFilePathErrorText = (string)HiddenString(226734);
                return;
            }

            VerificationFilePath = fileDialog.FileName;

            try
            {
                // A failure here is reported through FAe6DA4Cb82RRUHKOZ5W and clears the path, so
                // no partial slices are stored.
                YIU6WQGiK1V = (string)Roe1XS4hVCuD7BgkrrMK(BsG6WZEDcop);
            }
            catch (Exception ex)
            {
                FAe6DA4Cb82RRUHKOZ5W(ex, HiddenString(60374));
                VerificationFilePath = "";
                return;
            }

            // The text must be at least 38 characters long and non-null: characters 0–15 go to
            // code, 16–35 to path and 36–37 to error. These Substring calls are outside the try,
            // so shorter text throws.
            string code = YIU6WQGiK1V.Substring(0, 16);

            string path = YIU6WQGiK1V.Substring(16, 20);

            string error = YIU6WQGiK1V.Substring(36, 2);

            // When eTpaoA4hxAVXJjyJ2CG6 returns true for the two-character slice, the file is
            // rejected and nothing is stored.
            if (eTpaoA4hxAVXJjyJ2CG6(error, MdOEBu4hCSdPn6ppjEun()))
            {
                VerificationFilePathErrorText = (string)HiddenString(226704);
                VerificationFilePath = "";
                return;
            }

            GJy5oI4C10XpQHkb16Jj(SYC6Wi8Y5e2, code);
            loI3ig4CGc3TP8fDGotS(SYC6Wi8Y5e2, path);
        }
        #endregion

        #region 并发方法
        void fillingMethod()
        {
            HNQdBW4FwslTpg6N2LdZ(2000);

            // IsCheck(false) must pass before any work; returning here leaves the grid as
            // FilingClick set it.
            if (!IsCheck(false))
                return;

            // AiDdUo4hj4rcT939OHvC is checked for null again because the SJZS path in FilingClick
            // reaches here without that validation.
            if (AiDdUo4hj4rcT939OHvC(EnterpriseInfo) != null)
            {
                o97TOO4FrajHBrpd1tGN(new OptionXMLManager(), ETRIMP_Common.GlobalSystemParam.DeclarationWays.ToString(), BALeuP4FI3iFNFUEnNT7(AiDdUo4hj4rcT939OHvC(EnterpriseInfo)));
            }

            if (yQw6ny6175q)
            {
                if (!wMy6yHJeVEF(true))
                    return;

                // wHkOSK4FteMayRproxLq runs only when zMgykk4CsX4G5UNXQedS(OcV6nWj6Jto) is false.
                // The fileType passed depends on TUN6nHb3Lpy, while gCdFCE4FSHHCFCkZkLad runs
                // either way.
                if (!zMgykk4CsX4G5UNXQedS(OcV6nWj6Jto))
                {
                    string fileType = (string)(TUN6nHb3Lpy ? HiddenString(60916) : HiddenString(227302));
                    wHkOSK4FteMayRproxLq(xnO6nDUGUps, OcV6nWj6Jto, xxp6nw2jay3, fileType);
                }
                gCdFCE4FSHHCFCkZkLad(OcV6nWj6Jto);

                // If both conditions hold, the message is posted through CCi2te4Cebk1R8h9gDpA with
                // a delegate, the view returns to grid 1, and the follow-up calls below are
                // skipped.
                if (FkLVQu4h6ZPPgHcakH7V(nv7OI74h07ptx0LGXNb2(ocuBhj4hcFXwc4xUeCRM(TgJLrI4hdOsYEZrCZoCe()), ETRIMP_Common.GlobalSystemParam.LocalBaseName)) && !kvQavr4FA3A21SOrteEu(G4J6nETq7Jx, HiddenString(227302)))
                {
                    Action d_Message = ShowUserMessageSucess;
                    CCi2te4Cebk1R8h9gDpA(QfreJI4CBigF4flADW3L(q2Weh64CgLSidu4i2fyQ()), d_Message, new object[0]);
                    SetGridVisible(1);
                    return;
                }
            }
            else
            {
                if (!wMy6yHJeVEF(false))
                    return;

                if (FkLVQu4h6ZPPgHcakH7V(nv7OI74h07ptx0LGXNb2(ocuBhj4hcFXwc4xUeCRM(TgJLrI4hdOsYEZrCZoCe()), ETRIMP_Common.GlobalSystemParam.LocalBaseName)) && !kvQavr4FA3A21SOrteEu(G4J6nETq7Jx, ""))
                {
                    Action d_Message = ShowUserMessageError;
                    CCi2te4Cebk1R8h9gDpA(QfreJI4CBigF4flADW3L(q2Weh64CgLSidu4i2fyQ()), d_Message, new object[0]);
                    SetGridVisible(1);
                    return;
                }

                // Only this branch passes the four EnterpriseInfo values checked in FilingClick to
                // byLDGx4hIFLLvqyWwWPL.
                byLDGx4hIFLLvqyWwWPL(G4J6nETq7Jx, o8P5u24h4xTGFqiJjWhk(EnterpriseInfo), PakThD4h3eIs3NMCaoVj(EnterpriseInfo), GY8Wyj4h8uv2iKtZdR2S(EnterpriseInfo), FfsoOe4hOVVVtVsnJBSS(EnterpriseInfo));
            }

            // These follow-up calls run after either branch unless it returned early; the two
            // final calls depend on RwUE624FkC7it3iXkymc.
            DvWtjB4Fi5EkULPwnZoO(new EnterpriceBusiness(), TUN6nHb3Lpy, true, HiddenString(227310), true, true, true);
            zdUFMK4FxvoeZqq43lDS(new RiskControlBizLogic());
            t5IuR64FR8OeswgWpEZA(new OptionXMLManager(), HiddenString(185330), HiddenString(179896));
            KFQ6yC0L5l9();
            Jkgfgj4F1eBh8CdiDxqK(xnO6nDUGUps, ETRIMP_Common.GlobalSystemParam.TheAreaCode);

            if (RwUE624FkC7it3iXkymc())
            {
                wmZlnA4FGjnntlSldvRw(CEFManger.Instance);
                nLQJ6E4FPMyU1UYCh1jh(IntegrationPlatViewModel.instance);
            }
        }

        private static void ShowUserMessageSucess()
        {
            // The text is composed by r0ax2o4F76jZTkDr84b0 from three parts and shown with the
            // Success icon and an OK button.
            ETRIMP_MessageBoxWPF.Show(null, (string)r0ax2o4F76jZTkDr84b0(HiddenString(185428), EEXeka4FO8JnP0FhPynM(), HiddenString(185324)), ETRIMP_MessageBoxCaption.Information, ETRIMP_MessageBoxIcon.Success, ETRIMP_MessageBoxButtons.Ok);

        }
        #endregion

        #region 基本信息
        private static void ShowUserMessageError()
        {
            // The message, caption and icon are identical to ShowUserMessageSucess; the
            // non-yQw6ny6175q branch of fillingMethod posts this delegate instead.
            ETRIMP_MessageBoxWPF.Show(null, (string)r0ax2o4F76jZTkDr84b0(HiddenString(185428), EEXeka4FO8JnP0FhPynM(), HiddenString(185324)), ETRIMP_MessageBoxCaption.Information, ETRIMP_MessageBoxIcon.Success, ETRIMP_MessageBoxButtons.Ok);
        }
        #endregion

        #region 打开文件夹
        private void OpenFloder()
        {
            FolderBrowserDialog folderBrowserDialog = new FolderBrowserDialog();
            // The dialog result is ignored; the selected path is judged only by
            // fqiqyM4F5SrZAmdsrHaq, so a cancelled dialog returns here without changes.
            folderBrowserDialog.ShowDialog();

            if (!fqiqyM4F5SrZAmdsrHaq(folderBrowserDialog.SelectedPath))
                return;

            // The check receives bCS6nvnLcCJ and the selected path combined with a fixed name;
            // success keeps the path and calls xhv6ynZ0ES2.
            if (KOhL4o4FltBJYn2jeKeO(bCS6nvnLcCJ, vXHdb34CDjPBhfejiewl(folderBrowserDialog.SelectedPath, HiddenString(1888))))
            {
                HistoricalDataImportPath = folderBrowserDialog.SelectedPath;
                xhv6ynZ0ES2();
                return;
            }

            // A rejected folder clears the import path and the same five EnterpriseInfo values
            // that FilingClick clears on a version mismatch.
            HistoricalDataImportPath = "";
            GJy5oI4C10XpQHkb16Jj(EnterpriseInfo, "");
            l9M0BO4CkBE3lmqqLYSg(EnterpriseInfo, "");
            loI3ig4CGc3TP8fDGotS(EnterpriseInfo, "");
            i2YOdO4CPUySfqtTyTA0(EnterpriseInfo, "");
            IxrhIn4CqoHYgr9Yq8KO(EnterpriseInfo, "");
        }
        #endregion

    }
}
