 /*
  * Opens the edit dialog that matches the kind of certificate entity the screen is showing, either
  * for a selected record or for a new one. Modify reads the runtime class name of AsEntity and
  * picks one of fifteen switch cases, each pairing a dialog window class with an add/update view
  * model. Each case gets or creates the view model, passes it the primary key of the selected
  * record when there is one, and calls Initial. It then gives the view model its window, sets the
  * dialog's owner to the collecting window and shows it modally. Any exception thrown inside is
  * passed to DoError instead of propagating.
  */
 #region

 using System;
 using System.Data;
 using System.Linq;
 using System.Windows;
 using System.Windows.Controls;
 using SyneTiaBizLogic;
 using WelveLio;
 using ElraDor.Helper;
 using ETRIMP_Common;
 using EvmeBex;
 using System.Reflection.Emit;
 using System.Windows.Threading;

 #endregion

 namespace SyneTia.ViewModel
 {
	public partial class CertificationCollectingViewModel : ObservableObject
	{
		/// <summary>
		/// Takes no arguments and returns nothing. Its inputs are the shared members AsEntity,
		/// _addNew, SelectedDC and SelectItem, and its only effect is the dialog it opens. Because
		/// ShowDialog blocks, the method returns only after the user closes that dialog, so a
		/// caller's next step runs after the edit is finished.
		/// </summary>
		private void Modify()
		{
			try
			{
				// With no AsEntity there is no certificate kind to choose a dialog for, so the
				// method does nothing.
				if (AsEntity != null)
				{
					// This is the entity's runtime class name, not a method name, and it is the
					// key for the switch below. Names are compared exactly, so a class whose name
					// matches no case label opens no dialog.
					string methodName = AsEntity.GetType().Name;

					// Stays null when a new record is being added; each case below sets KeyValue
					// only when this is non-null.
					CertificationEntities.IDataInfo dataInfo = null;
					// A record is edited only when add mode is off and something is selected.
					// Example: with _addNew false, SelectItem null and one entry in SelectedDC,
					// the condition holds and that entry is used. With _addNew true, any selection
					// is ignored.
					if (!_addNew && (SelectItem != null || SelectedDC.Count != 0))
					{
						// A selection in SelectedDC takes precedence over SelectItem. Only one
						// entry is edited, and which entry comes first depends on the enumeration
						// order of SelectedDC.
						if (SelectedDC.Any())
						{
							dataInfo = SelectedDC.First().Value;
						}
						else
						{
							// Reached only when SelectedDC is empty, so by the condition above
							// SelectItem is non-null here.
							dataInfo = SelectItem;
						}
					}

					switch (methodName)
					{
						// In every case the selected record is cast to the entity class named by
						// the case label. If the selection holds a record of another class, the
						// cast throws InvalidCastException. The catch below hands that exception
						// to DoError, and no dialog is shown.
						case "tgbs_info":
							var ReturnedCargoTaxWin = new ModifyOrAddReturnedCargoTax();

							// This window supplies its own view model as DataContext, so the cast
							// assumes it is an AddUpdSCReturnedCargoTaxVM; any other type throws
							// here. Cases that create their view model with new assign DataContext
							// themselves instead.
							var AddUpdSCReturnedCargoTaxViewModel = (AddUpdSCReturnedCargoTaxVM)ReturnedCargoTaxWin.DataContext;

							if (dataInfo != null)
							{
								AddUpdSCReturnedCargoTaxViewModel.KeyValue = ((CertificationEntities.SC.tgbs_info)dataInfo).GetPrimaryKeyValue();
							}

							// KeyValue (the key the dialogs' Initial and the screen's RefreshCollection read to edit a
							// record) is set before Init, so Init loads that record. With no selection it stays unset
							// and Init starts a new one.
							AddUpdSCReturnedCargoTaxViewModel.Initial();
							// ThisWin is set only after Initial, so Initial runs before the view
							// model holds a reference to its window.
							AddUpdSCReturnedCargoTaxViewModel.ThisWin = ReturnedCargoTaxWin;
							// The owner is found by the Name property among the application's open
							// windows. FirstOrDefault gives null when no window has that name, and
							// the dialog then opens without an owner.
							ReturnedCargoTaxWin.Owner = Application.Current.Windows.Cast<Window>().FirstOrDefault(current => current.Name == "CertificationColloectingWindow");
							// ShowDialog is modal: execution waits here until the dialog closes,
							// then the case breaks.
							ReturnedCargoTaxWin.ShowDialog();

							break;
						// Same flow as the case above, with the view model again taken from the
						// window's own DataContext.
						case "ReturnShipmentBackTaxesCertificateEntity":
							var WMReturnedCargoTaxWin = new ModifyOrAddWMReturnedCargoTax();

							var AddUpdReturnedCargoTaxForZzViewModel = (AddUpdReturnedCargoTaxVM)WMReturnedCargoTaxWin.DataContext;

							if (dataInfo != null)
							{
								AddUpdReturnedCargoTaxForZzViewModel.KeyValue = ((CertificationEntities.WM.ReturnShipmentBackTaxesCertificateEntity)dataInfo).GetPrimaryKeyValue();
							}

							AddUpdReturnedCargoTaxForZzViewModel.Initial();
							AddUpdReturnedCargoTaxForZzViewModel.ThisWin = WMReturnedCargoTaxWin;
							WMReturnedCargoTaxWin.Owner = Application.Current.Windows.Cast<Window>().FirstOrDefault(current => current.Name == "CertificationColloectingWindow");
							WMReturnedCargoTaxWin.ShowDialog();
							break;
						case "wtck_info":
							var AuthorizeExportCargoWin = new ModifyOrAddSCAuthorizeExportCargo();

							// Here the view model is created in code and assigned as DataContext
							// before KeyValue and Initial, so the window binds to this instance.
							var AddUpdWtckInfoViewModel = new AddUpdSCWtckInfoVM();

							AuthorizeExportCargoWin.DataContext = AddUpdWtckInfoViewModel;

							if (dataInfo != null)
							{
								AddUpdWtckInfoViewModel.KeyValue = ((CertificationEntities.SC.wtck_info)dataInfo).GetPrimaryKeyValue();
							}

							AddUpdWtckInfoViewModel.Initial();
							AddUpdWtckInfoViewModel.ThisWin = AuthorizeExportCargoWin;
							AuthorizeExportCargoWin.Owner = Application.Current.Windows.Cast<Window>().FirstOrDefault(current => current.Name == "CertificationColloectingWindow");
							AuthorizeExportCargoWin.ShowDialog();
							break;
						// Shares the ModifyOrAddSCAgencyExportCargo window class with
						// DelegateExportCertificateEntity, but each case binds a different view
						// model and casts to a different entity class.
						case "kjdl_info":
							var AgencyExportCargoWin = new ModifyOrAddSCAgencyExportCargo();

							var AddUpdKjdlInfoViewModel = new AddUpdateSCKjdlInfoVM();

							AgencyExportCargoWin.DataContext = AddUpdKjdlInfoViewModel;

							if (dataInfo != null)
							{
								AddUpdKjdlInfoViewModel.KeyValue = ((CertificationEntities.SC.kjdl_info)dataInfo).GetPrimaryKeyValue();
							}

							AddUpdKjdlInfoViewModel.Initial();
							AddUpdKjdlInfoViewModel.ThisWin = AgencyExportCargoWin;
							AgencyExportCargoWin.Owner = Application.Current.Windows.Cast<Window>().FirstOrDefault(current => current.Name == "CertificationColloectingWindow");
							AgencyExportCargoWin.ShowDialog();
							break;
						case "ckts_sb_wmqyjljgmymszmsqb":
							var MaterialsProcessingWin = new ModifyOrAddSCMaterialsProcessing();

							var AddUpdlljgmszmViewModel = new AddUpdatelljgmszmVM();

							MaterialsProcessingWin.DataContext = AddUpdlljgmszmViewModel;

							if (dataInfo != null)
							{
								AddUpdlljgmszmViewModel.KeyValue = ((CertificationEntities.SC.ckts_sb_wmqyjljgmymszmsqb)dataInfo).GetPrimaryKeyValue();
							}

							AddUpdlljgmszmViewModel.Initial();
							AddUpdlljgmszmViewModel.ThisWin = MaterialsProcessingWin;
							MaterialsProcessingWin.Owner = Application.Current.Windows.Cast<Window>().FirstOrDefault(current => current.Name == "CertificationColloectingWindow");
							MaterialsProcessingWin.ShowDialog();
							break;
						case "ckts_sb_lljgmymshxzmsqb":
							var MaterialsProcessingVerificationWin = new ModifyOrAddSCMaterialsProcessingVerification();

							var AddUpdlljgmshxViewModel = new AddUpdatelljgmshxVM();

							MaterialsProcessingVerificationWin.DataContext = AddUpdlljgmshxViewModel;

							if (dataInfo != null)
							{
								AddUpdlljgmshxViewModel.KeyValue = ((CertificationEntities.SC.ckts_sb_lljgmymshxzmsqb)dataInfo).GetPrimaryKeyValue();
							}

							AddUpdlljgmshxViewModel.Initial();
							AddUpdlljgmshxViewModel.ThisWin = MaterialsProcessingVerificationWin;
							MaterialsProcessingVerificationWin.Owner = Application.Current.Windows.Cast<Window>().FirstOrDefault(current => current.Name == "CertificationColloectingWindow");
							MaterialsProcessingVerificationWin.ShowDialog();
							break;
						// Like the first two cases, this reads the view model from the window's
						// DataContext instead of creating one.
						case "ExportGoodsToDomesticSalesCertificateEntity":
							var ExportCargoToDomesticWin = new ModifyOrAddWMExportCargoToDomestic();

							var AddUpdCkznxInfoViewModel = (AddUpdCkznxInfoVM)ExportCargoToDomesticWin.DataContext;

							if (dataInfo != null)
							{
								AddUpdCkznxInfoViewModel.KeyValue = ((CertificationEntities.WM.ExportGoodsToDomesticSalesCertificateEntity)dataInfo).GetPrimaryKeyValue();
							}

							AddUpdCkznxInfoViewModel.Initial();
							AddUpdCkznxInfoViewModel.ThisWin = ExportCargoToDomesticWin;
							ExportCargoToDomesticWin.Owner = Application.Current.Windows.Cast<Window>().FirstOrDefault(current => current.Name == "CertificationColloectingWindow");
							ExportCargoToDomesticWin.ShowDialog();
							break;
						// Same window class as kjdl_info with a separate view model, so one window
						// class hosts two view models depending on the entity kind.
						case "DelegateExportCertificateEntity":
							var DelegateExportCargoWin = new ModifyOrAddSCAgencyExportCargo();

							var AddUpdateExportCertificateViewModel = new AddDelegateExportCertificateVM();

							DelegateExportCargoWin.DataContext = AddUpdateExportCertificateViewModel;

							if (dataInfo != null)
							{
								AddUpdateExportCertificateViewModel.KeyValue = ((CertificationEntities.WM.DelegateExportCertificateEntity)dataInfo).GetPrimaryKeyValue();
							}

							AddUpdateExportCertificateViewModel.Initial();
							// Here the owner is set before ThisWin, the reverse of the other
							// cases; both still happen after Initial and before ShowDialog.
							DelegateExportCargoWin.Owner = Application.Current.Windows.Cast<Window>().FirstOrDefault(current => current.Name == "CertificationColloectingWindow");
							AddUpdateExportCertificateViewModel.ThisWin = DelegateExportCargoWin;
							DelegateExportCargoWin.ShowDialog();
							break;
						case "ProcessingOfMaterialsExemptionCertificateEntity":
							var ExemptionCertificateWin = new ModifyOrAddSCMaterialsProcessing();

							var AddUpdlljgmszmoftvViewModel = new AddUpdProcessingOfMaterialsExemptionCertificateVM();

							ExemptionCertificateWin.DataContext = AddUpdlljgmszmoftvViewModel;

							if (dataInfo != null)
							{
								AddUpdlljgmszmoftvViewModel.KeyValue = ((CertificationEntities.WM.ProcessingOfMaterialsExemptionCertificateEntity)dataInfo).GetPrimaryKeyValue();
							}

							AddUpdlljgmszmoftvViewModel.Initial();
							AddUpdlljgmszmoftvViewModel.ThisWin = ExemptionCertificateWin;
							ExemptionCertificateWin.Owner = Application.Current.Windows.Cast<Window>().FirstOrDefault(current => current.Name == "CertificationColloectingWindow");
							ExemptionCertificateWin.ShowDialog();
							break;
						// Uses the same window class as ckts_sb_lljgmymshxzmsqb.
						// ProcessingOfMaterialsExemptionCertificateEntity likewise shares
						// ModifyOrAddSCMaterialsProcessing with ckts_sb_wmqyjljgmymszmsqb.
						case "ProcessingOfMaterialsExemptionCertificateToWriteOffEntity":
							var ExemptionWriteOffWin = new ModifyOrAddSCMaterialsProcessingVerification();

							AddUpdProcessingOfMaterialsExemptionCertificateWriteOffVM proExemCert = new AddUpdProcessingOfMaterialsExemptionCertificateWriteOffVM();

							ExemptionWriteOffWin.DataContext = proExemCert;

							if (dataInfo != null)
							{
								proExemCert.KeyValue = ((CertificationEntities.WM.ProcessingOfMaterialsExemptionCertificateToWriteOffEntity)dataInfo).GetPrimaryKeyValue();
							}

							proExemCert.Initial();
							proExemCert.ThisWin = ExemptionWriteOffWin;
							ExemptionWriteOffWin.Owner = Application.Current.Windows.Cast<Window>().FirstOrDefault(current => current.Name == "CertificationColloectingWindow");
							ExemptionWriteOffWin.ShowDialog();

							break;
						// Pairs with wtck_info: both open ModifyOrAddSCAuthorizeExportCargo, each
						// with its own view model and entity cast.
						case "EntrustExportCertificateEntity":
							var EntrustExportCargoWin = new ModifyOrAddSCAuthorizeExportCargo();

							var AddUpdateEntrustExportCertificateViewModel = new AddUpdEntrustExportCertificateEntityVM();

							EntrustExportCargoWin.DataContext = AddUpdateEntrustExportCertificateViewModel;

							if (dataInfo != null)
							{
								AddUpdateEntrustExportCertificateViewModel.KeyValue = ((CertificationEntities.WM.EntrustExportCertificateEntity)dataInfo).GetPrimaryKeyValue();
							}

							AddUpdateEntrustExportCertificateViewModel.Initial();
							AddUpdateEntrustExportCertificateViewModel.ThisWin = EntrustExportCargoWin;
							EntrustExportCargoWin.Owner = Application.Current.Windows.Cast<Window>().FirstOrDefault(current => current.Name == "CertificationColloectingWindow");
							EntrustExportCargoWin.ShowDialog();
							break;
						// Shares ModifyOrAddSCCigaretteTaxFreeVerification with
						// DeclarationOfTaxExemptionForExportCigarettesEntity.
						case "jyhx_info":
							var CigaretteTaxFreeWin = new ModifyOrAddSCCigaretteTaxFreeVerification();

							var AddUpdateJyhxInfoViewModel = new AddUpdateJyhxInfoVM();

							CigaretteTaxFreeWin.DataContext = AddUpdateJyhxInfoViewModel;

							if (dataInfo != null)
							{
								AddUpdateJyhxInfoViewModel.KeyValue = ((CertificationEntities.SC.jyhx_info)dataInfo).GetPrimaryKeyValue();
							}

							AddUpdateJyhxInfoViewModel.Initial();
							AddUpdateJyhxInfoViewModel.ThisWin = CigaretteTaxFreeWin;
							CigaretteTaxFreeWin.Owner = Application.Current.Windows.Cast<Window>().FirstOrDefault(current => current.Name == "CertificationColloectingWindow");
							CigaretteTaxFreeWin.ShowDialog();

							break;
						// Uses the ModifyOrAddWMDutyFreepurchaseCigarette window that
						// DutyFreePurchaseCigarettesEntity also uses, bound here to
						// AddUpdateZyjyInfoSCVM.
						case "zyjy_info":
							var ZyjyInfoSCWin = new ModifyOrAddWMDutyFreepurchaseCigarette();

							var AddUpdateZyjyInfoSCViewModel = new AddUpdateZyjyInfoSCVM();

							ZyjyInfoSCWin.DataContext = AddUpdateZyjyInfoSCViewModel;

							if (dataInfo != null)
							{
								AddUpdateZyjyInfoSCViewModel.KeyValue = ((CertificationEntities.SC.zyjy_info)dataInfo).GetPrimaryKeyValue();
							}

							AddUpdateZyjyInfoSCViewModel.Initial();
							AddUpdateZyjyInfoSCViewModel.ThisWin = ZyjyInfoSCWin;
							ZyjyInfoSCWin.Owner = Application.Current.Windows.Cast<Window>().FirstOrDefault(current => current.Name == "CertificationColloectingWindow");
							ZyjyInfoSCWin.ShowDialog();

							break;
						// Same window class as jyhx_info, with AddUpdateJyhxInfoWmVM and a cast to
						// DeclarationOfTaxExemptionForExportCigarettesEntity.
						case "DeclarationOfTaxExemptionForExportCigarettesEntity":
							var JyhxInfoWmWin = new ModifyOrAddSCCigaretteTaxFreeVerification();

							var AddUpdateJyhxInfoWmViewModel = new AddUpdateJyhxInfoWmVM();

							JyhxInfoWmWin.DataContext = AddUpdateJyhxInfoWmViewModel;

							if (dataInfo != null)
							{
								AddUpdateJyhxInfoWmViewModel.KeyValue = ((CertificationEntities.WM.DeclarationOfTaxExemptionForExportCigarettesEntity)dataInfo).GetPrimaryKeyValue();
							}

							AddUpdateJyhxInfoWmViewModel.Initial();
							AddUpdateJyhxInfoWmViewModel.ThisWin = JyhxInfoWmWin;
							JyhxInfoWmWin.Owner = Application.Current.Windows.Cast<Window>().FirstOrDefault(current => current.Name == "CertificationColloectingWindow");
							JyhxInfoWmWin.ShowDialog();

							break;
						// Same window class as zyjy_info, with AddUpdateZyjyInfoVM and a cast to
						// DutyFreePurchaseCigarettesEntity.
						case "DutyFreePurchaseCigarettesEntity":
							var DutyFreepurchaseCigaretteWin = new ModifyOrAddWMDutyFreepurchaseCigarette();

							var AddUpdateZyjyInfoViewModel = new AddUpdateZyjyInfoVM();

							DutyFreepurchaseCigaretteWin.DataContext = AddUpdateZyjyInfoViewModel;

							if (dataInfo != null)
							{
								AddUpdateZyjyInfoViewModel.KeyValue = ((CertificationEntities.WM.DutyFreePurchaseCigarettesEntity)dataInfo).GetPrimaryKeyValue();
							}

							AddUpdateZyjyInfoViewModel.Initial();
							AddUpdateZyjyInfoViewModel.ThisWin = DutyFreepurchaseCigaretteWin;
							DutyFreepurchaseCigaretteWin.Owner = Application.Current.Windows.Cast<Window>().FirstOrDefault(current => current.Name == "CertificationColloectingWindow");
							DutyFreepurchaseCigaretteWin.ShowDialog();

							// This is the last case. The switch has no default, so an unmatched
							// class name leaves it without any message.
							break;
					}
				}
			}
			catch (Exception Err)
			{
				// Exceptions from any step end here, including window construction, the
				// DataContext and entity casts, Initial and ShowDialog. The string names this
				// method's location for DoError, and Modify then returns normally.
				DoError(Err, "ViewModel.CertificationCollectingViewModel.Modify");
			}
		}
	}
 }
