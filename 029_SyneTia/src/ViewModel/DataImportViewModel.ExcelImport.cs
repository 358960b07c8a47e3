/*
 * Imports certificate data from an Excel sheet into this view model. Choosing an item in the combo
 * box sets the entity type to import into (AsEntity) and prepares the convert option and
 * zcIqXdchXw. The browse command stores a chosen .xls path, and the convert command checks that a
 * type and a path are set before starting the import. ImportExcelData reads a DataSet, picks a
 * generic DataImport call by the entity's class name, and collects row errors into importErrors:
 * errors open the error flyout, otherwise ImportByEntityType continues. VBXUJktYR acts as a busy
 * flag: the convert command sets it, and the error and exception paths clear it so a failed run
 * doesn't block the next attempt.
 */
using CertificationEntities.SC;
using CertificationEntities.WM;
using SyneTia.Model;
using SyneTiaBizLogic;
using ETRIMP_Common;
using static ETRIMP_Common.CommonEnum;//引入Common中的枚举类
using ElraDor.Helper;
using WelveLio;
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows;

namespace SyneTia.ViewModel
{
    public partial class DataImportViewModel : ObservableObject
    {
        /// <summary>
        /// Runs when the certificate type combo box changes; GlobalSystemParam.CurrentSBVersionType
        /// and cob.ID together choose which entity instance becomes AsEntity, whose class name
        /// ImportExcelData later switches on.
        /// </summary>
        private void SelectionChanged(ComboxModel cob)
        {
            // Old error text is cleared and the convert option shown again, so the two cases below
            // that hide it start from a known state.
            ErrowText = "";
            IsConverVisibility = System.Windows.Visibility.Visible;
            // A fresh list on every selection keeps entries from an earlier choice from piling up;
            // most cases below add two entries to it.
            zcIqXdchXw = new List<string>();

            switch (GlobalSystemParam.CurrentSBVersionType)
            {
                // Each ID here matches an entity class name under the ForeignTrade system; an ID
                // matching no case hits default, which leaves AsEntity at its previous value.
                case DeclareSystemType.ForeignTrade:
                    switch (cob.ID)
                    {
                        case "ProcessingOfMaterialsExemptionCertificateEntity":
                            zcIqXdchXw.Add("");
                            zcIqXdchXw.Add("");
                            AsEntity = new ProcessingOfMaterialsExemptionCertificateEntity();
                            break;
                        case "ProcessingOfMaterialsExemptionCertificateToWriteOffEntity":
                            zcIqXdchXw.Add("");
                            zcIqXdchXw.Add("");
                            AsEntity = new ProcessingOfMaterialsExemptionCertificateToWriteOffEntity();
                            break;
                        case "ReturnShipmentBackTaxesCertificateEntity":
                            zcIqXdchXw.Add("");
                            zcIqXdchXw.Add("");
                            AsEntity = new ReturnShipmentBackTaxesCertificateEntity();
                            break;
                        case "EntrustExportCertificateEntity":
                            zcIqXdchXw.Add("");
                            zcIqXdchXw.Add("");
                            AsEntity = new EntrustExportCertificateEntity();
                            break;
                        case "DelegateExportCertificateEntity":
                            zcIqXdchXw.Add("");
                            zcIqXdchXw.Add("");
                            AsEntity = new DelegateExportCertificateEntity();
                            break;
                        case "ExportGoodsToDomesticSalesCertificateEntity":
                            zcIqXdchXw.Add("");
                            zcIqXdchXw.Add("");
                            AsEntity = new ExportGoodsToDomesticSalesCertificateEntity();
                            break;
                        // This type has no convert option: IsConver is forced false, the option is
                        // hidden and zcIqXdchXw stays empty. The other cases never set IsConver,
                        // so it keeps whatever value it had before.
                        case "DeclarationOfTaxExemptionForExportCigarettesEntity":
                            IsConver = false;
                            IsConverVisibility = System.Windows.Visibility.Collapsed;
                            AsEntity = new DeclarationOfTaxExemptionForExportCigarettesEntity();
                            break;
                        case "DutyFreePurchaseCigarettesEntity":
                            zcIqXdchXw.Add("");
                            zcIqXdchXw.Add("");
                            AsEntity = new DutyFreePurchaseCigarettesEntity();
                            break;
                        default:
                            break;
                    }
                    break;
                // Same pattern for the Manufacturing system, using its own set of class names.
                case DeclareSystemType.Manufacturing:
                    switch (cob.ID)
                    {
                        case "ckts_sb_wmqyjljgmymszmsqb":
                            zcIqXdchXw.Add("");
                            zcIqXdchXw.Add("");
                            AsEntity = new ckts_sb_wmqyjljgmymszmsqb();
                            break;
                        case "ckts_sb_lljgmymshxzmsqb":
                            zcIqXdchXw.Add("");
                            zcIqXdchXw.Add("");
                            AsEntity = new ckts_sb_lljgmymshxzmsqb();
                            break;
                        case "tgbs_info":
                            zcIqXdchXw.Add("");
                            zcIqXdchXw.Add("");
                            AsEntity = new tgbs_info();
                            break;
                        case "wtck_info":
                            zcIqXdchXw.Add("");
                            zcIqXdchXw.Add("");
                            AsEntity = new wtck_info();
                            break;
                        case "kjdl_info":
                            zcIqXdchXw.Add("");
                            zcIqXdchXw.Add("");
                            AsEntity = new kjdl_info();
                            break;
                        // Like the cigarette declaration case above, this type hides the convert
                        // option and leaves zcIqXdchXw empty.
                        case "jyhx_info":
                            IsConver = false;
                            IsConverVisibility = System.Windows.Visibility.Collapsed;
                            AsEntity = new jyhx_info();
                            break;
                        case "zyjy_info":
                            zcIqXdchXw.Add("");
                            zcIqXdchXw.Add("");
                            AsEntity = new zyjy_info();
                            break;
                        default:
                            break;
                    }
                    break;
                // For any other system type the list stays empty and AsEntity keeps its earlier
                // value.
                default:
                    break;
            }
        }

        /// <summary>
        /// 浏览按钮事件方法
        /// </summary>
        private void ResearchClickCommand()
        {
            // The error text is cleared even if the dialog is then cancelled.
            ErrowText = "";
            OpenFileDialog fileDialog = new OpenFileDialog();

            // Only the .xls format is offered, and only one file can be picked.
            fileDialog.Filter = "Excel Files|*.xls";
            fileDialog.Multiselect = false;
            // ShowDialog returns a nullable bool, so comparing with true treats both false and
            // null as no selection and leaves the stored path unchanged.
            if (fileDialog.ShowDialog() == true)
            {
                BrowseDataImportPathText = fileDialog.FileName;
                // Hiding the error detail here matters: ImportExcelData stops early and reopens
                // the error flyout while this is still Visible.
                ErrowDetailVisibility = System.Windows.Visibility.Collapsed;
            }
        }

        /// <summary>
        /// 进行数据转换方法
        /// </summary>
        private void DataConvertCommand()
        {
            // A busy importWorker means a conversion is already running, so the request is dropped
            // instead of being queued.
            if (importWorker != null)
            {
                if (importWorker.IsBusy)
                {
                    return;
                }
            }

            // There is nothing to import until a certificate type has been chosen and a file
            // (BrowseDataImportPathText, which the browse button sets) is given.
            if (AsEntity == null)
            {
                return;
            }

            if (string.IsNullOrEmpty(BrowseDataImportPathText))
            {
                return;
            }

            // Filled from the global collection on the first conversion only and kept after that.
            if (Collections_Cmcode == null)
            {
                Collections_Cmcode = GlobalSystemParam.CollectionCmcodeInfo;
            }

            // VBXUJktYR is set before StartImport, so a second click during the same run returns
            // here; ImportExcelData clears it on its error and exception paths.
            if (VBXUJktYR == true)
            {
                return;
            }
            else
            {
                VBXUJktYR = true;
            }

            StartImport();
        }

        /// <summary>
        /// Reads the sheet, turns its rows into entities of AsEntity's type, and then either
        /// reports errors or hands off to ImportByEntityType; each early exit resets VBXUJktYR.
        /// </summary>
        private void ImportExcelData()
        {
            try
            {
                // importErrors and importedDataItems are reset so results from a previous run
                // can't mix into this one.
                CommInInfoCheckHelper.ClearString(importErrors);
                importedDataItems = null;
                // Error detail left over from an earlier run blocks a new import: the flyout is
                // reopened and the busy flag cleared instead of reading the file.
                if (ErrowDetailVisibility == System.Windows.Visibility.Visible)
                {
                    BorderThicknessVisibility = System.Windows.Visibility.Collapsed;
                    IsOpenFlyImportDataErrow = true;
                    VBXUJktYR = false;
                    return;
                }
                IList<ExcelImportErrorInfo> eeinfo = new List<ExcelImportErrorInfo>();
                // Looked up by the class name of AsEntity, the same key used for the column map
                // below.
                ueQqf6wOUX = CertificationCollectingViewModel.instance.GetNotImportFields(AsEntity.GetType().Name);
                // The using block disposes the DataSet when it ends; only its first table is read.
                using (DataSet myds = ExcelHelpers.ReadExcelToDataTable(""))
                {

                    // When nothing comes back or there are no tables, no rows are parsed, eeinfo
                    // stays empty and only the error check below decides what happens next.
                    if (myds != null && myds.Tables.Count > 0)
                    {
                        // IIfNQjrDI gets the first table before the row count is tested, so it
                        // runs even when the table has no rows.
                        IIfNQjrDI(myds.Tables[0]);
                        if (myds.Tables[0].Rows.Count > 0)
                        {
                            // The column map comes from kh3qlfKydd and the entity's class name,
                            // and every DataImport call below receives it.
                            Dictionary<string, Dictionary<string, string>> entityColums = new CertificationCollectingBizLogic().GetEntityColums(kh3qlfKydd, AsEntity.GetType().Name);
                            // Created fresh and passed by ref, so DataImport can fill it together
                            // with eeinfo.
                            importColumnVisible = new Dictionary<string, string>();
                            switch (GlobalSystemParam.CurrentSBVersionType)
                            {
                                case DeclareSystemType.ForeignTrade:
                                    // The class name of AsEntity picks the generic DataImport
                                    // call. A new certificate type must be added both here and in
                                    // SelectionChanged, otherwise importedDataItems stays null.
                                    switch (AsEntity.GetType().Name)
                                    {
                                        case "ProcessingOfMaterialsExemptionCertificateEntity":
                                            importedDataItems = this.DataImport<ProcessingOfMaterialsExemptionCertificateEntity>(myds, entityColums, ref eeinfo, ref importColumnVisible);
                                            break;
                                        case "ProcessingOfMaterialsExemptionCertificateToWriteOffEntity":
                                            importedDataItems = this.DataImport<ProcessingOfMaterialsExemptionCertificateToWriteOffEntity>(myds, entityColums, ref eeinfo, ref importColumnVisible);
                                            break;
                                        case "ReturnShipmentBackTaxesCertificateEntity":
                                            importedDataItems = this.DataImport<ReturnShipmentBackTaxesCertificateEntity>(myds, entityColums, ref eeinfo, ref importColumnVisible);
                                            break;
                                        case "EntrustExportCertificateEntity":
                                            importedDataItems = this.DataImport<EntrustExportCertificateEntity>(myds, entityColums, ref eeinfo, ref importColumnVisible);
                                            break;
                                        case "DelegateExportCertificateEntity":
                                            importedDataItems = this.DataImport<DelegateExportCertificateEntity>(myds, entityColums, ref eeinfo, ref importColumnVisible);
                                            break;
                                        case "ExportGoodsToDomesticSalesCertificateEntity":
                                            importedDataItems = this.DataImport<ExportGoodsToDomesticSalesCertificateEntity>(myds, entityColums, ref eeinfo, ref importColumnVisible);
                                            break;
                                        case "DeclarationOfTaxExemptionForExportCigarettesEntity":
                                            importedDataItems = this.DataImport<DeclarationOfTaxExemptionForExportCigarettesEntity>(myds, entityColums, ref eeinfo, ref importColumnVisible);
                                            break;
                                        case "DutyFreePurchaseCigarettesEntity":
                                            importedDataItems = this.DataImport<DutyFreePurchaseCigarettesEntity>(myds, entityColums, ref eeinfo, ref importColumnVisible);
                                            break;
                                        default:
                                            break;
                                    }
                                    break;
                                case DeclareSystemType.Manufacturing:
                                    switch (AsEntity.GetType().Name)
                                    {
                                        case "ckts_sb_wmqyjljgmymszmsqb":
                                            importedDataItems = this.DataImport<ckts_sb_wmqyjljgmymszmsqb>(myds, entityColums, ref eeinfo, ref importColumnVisible);
                                            break;
                                        case "ckts_sb_lljgmymshxzmsqb":
                                            importedDataItems = this.DataImport<ckts_sb_lljgmymshxzmsqb>(myds, entityColums, ref eeinfo, ref importColumnVisible);
                                            break;
                                        case "tgbs_info":
                                            importedDataItems = this.DataImport<tgbs_info>(myds, entityColums, ref eeinfo, ref importColumnVisible);
                                            break;
                                        case "wtck_info":
                                            importedDataItems = this.DataImport<wtck_info>(myds, entityColums, ref eeinfo, ref importColumnVisible);
                                            break;
                                        case "kjdl_info":
                                            importedDataItems = this.DataImport<kjdl_info>(myds, entityColums, ref eeinfo, ref importColumnVisible);
                                            break;
                                        case "jyhx_info":
                                            importedDataItems = this.DataImport<jyhx_info>(myds, entityColums, ref eeinfo, ref importColumnVisible);
                                            break;
                                        case "zyjy_info":
                                            importedDataItems = this.DataImport<zyjy_info>(myds, entityColums, ref eeinfo, ref importColumnVisible);
                                            break;
                                        default:
                                            break;
                                    }
                                    break;
                                default:
                                    break;
                            }
                        }
                        else
                        {
                            // A first table with no rows takes this branch instead of any
                            // DataImport call.
                            importErrors.Append("");
                        }
                    }
                }

                // Row errors are joined into one string. With Remarks "A" and "B" and importErrors
                // empty, the result is "A、\nB", because the separator is added only once
                // importErrors already holds text.
                foreach (ExcelImportErrorInfo item in eeinfo)
                {
                    if (importErrors.Length > 0)
                    {
                        importErrors.Append("、\n");
                    }
                    importErrors.Append(item.Remark);
                }

                // Any text in importErrors shows the flyout and frees the busy flag; only a run
                // without errors goes on to ImportByEntityType.
                if (importErrors.Length > 0)
                {
                    BorderThicknessVisibility = System.Windows.Visibility.Collapsed;
                    ImportDataErrowString = importErrors.ToString();
                    IsOpenFlyImportDataErrow = true;
                    VBXUJktYR = false;
                }
                else
                {
                    // VBXUJktYR stays set on this path; this method does not clear it here.
                    ImportByEntityType();
                }
            }
            catch (Exception ex)
            {
                // Any failure while reading or parsing is logged, and a general message is
                // appended to importErrors.
                FileWrite.MessageWrite(ex, "ImportExceldata   in DataImportViewModel");
                importErrors.Append("、\n");
                importErrors.Append("数据导入出现异常，检查数据是否规范！" + "\n");
                BorderThicknessVisibility = System.Windows.Visibility.Collapsed;
                // Clearing the flag lets the user start the conversion again after an exception.
                VBXUJktYR = false;
            }
        }
    }
}
