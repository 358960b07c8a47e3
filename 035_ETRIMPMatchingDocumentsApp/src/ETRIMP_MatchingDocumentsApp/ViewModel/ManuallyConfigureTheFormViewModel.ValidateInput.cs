/*
 * Pre-submit checks for the manual matching form, each returning false after showing a prompt, or
 * true when the data may go ahead. ValidateInput runs hard checks that stop at the first failure.
 * It then asks for up to three confirmations, and a No or Cancel rejects the submission.
 * PrepareSubmit repeats the empty, year and period checks through MessageDialogs on the
 * dispatcher. ValidateDateRange checks the period bounds and the import path.
 */
using ETRIMP_Common;
using static ETRIMP_Common.CommonEnum;
using ElraDor.Helper;
using ElraDor.WPFWindow;
using ETRIMP_MatchingDocumentsApp.Model;
using MahApps.Metro.Controls;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;

namespace ETRIMP_MatchingDocumentsApp.ViewModel
{
    public partial class ManuallyConfigureTheFormViewModel : ObservableObject
    {
		/// <summary>
        /// 校验待匹配的数据
        /// </summary>
        bool ValidateInput(MetroWindow e)
        {
			// The state object carries the year prefix and the flags that its predicate methods
			// use, so it needs a back reference to this view model.
			ValidationState state = new ValidationState();
			state.ViewModel = this;

			if (matchingModels.Count == 0)
			{
				ETRIMP_MessageBoxWPF.Show(e, GetResourceString(14480), ETRIMP_MessageBoxCaption.Prompt, ETRIMP_MessageBoxIcon.None, ETRIMP_MessageBoxButtons.OK);
				return false;
			}

			// The trimmed company code must have at least 10 characters; longer codes are
			// accepted.
			if (CompanyCodeText.Trim().Length < 10)
			{
				ETRIMP_MessageBoxWPF.Show(e, GetResourceString(13548), ETRIMP_MessageBoxCaption.Prompt, ETRIMP_MessageBoxIcon.None, ETRIMP_MessageBoxButtons.OK);
				return false;
			}

			// The year is the first four characters of DifferenceThreshold. For example, "202403"
			// gives "2024", while "202" is kept whole.
			state.YearText = DifferenceThreshold.Length > 3 ? DifferenceThreshold.Substring(0, 4) : DifferenceThreshold;

			if (matchingModels.Where(state.IsDifferentYear).Any())
			{
				ETRIMP_MessageBoxWPF.Show(e, GetResourceString(13630), ETRIMP_MessageBoxCaption.Prompt, ETRIMP_MessageBoxIcon.None, ETRIMP_MessageBoxButtons.OK);
				return false;
			}

			if (matchingModels.Where(IsAfterPeriodCheck).Any())
			{
				ETRIMP_MessageBoxWPF.Show(e, GetResourceString(13684), ETRIMP_MessageBoxCaption.Prompt, ETRIMP_MessageBoxIcon.None, ETRIMP_MessageBoxButtons.OK);
				return false;
			}

			bool needsConfirm = false;
			string messsgae = string.Empty;

			if (matchingModels.Count(HasNoFpItems) > 0)
			{
				ETRIMP_MessageBoxWPF.Show(e, GetResourceString(15462), ETRIMP_MessageBoxCaption.Prompt, ETRIMP_MessageBoxIcon.None, ETRIMP_MessageBoxButtons.OK);
				return false;
			}

			// Both flags are set before every model is passed to ProcessFpItems, and they are read
			// only after that pass has finished.
			state.HasRelatedPages = true;
			state.HasMismatch = false;
			matchingModels.ToList().ForEach(state.ProcessFpItems);

			// The related-pages requirement applies only under this DeclarationWays setting; under
			// other settings the flag is ignored.
			if (GlobalSystemParam.DeclarationWays == DeclarationWays.国际贸易单一窗口 && !state.HasRelatedPages)
			{
				ETRIMP_MessageBoxWPF.Show(e, GetResourceString(15510), ETRIMP_MessageBoxCaption.Prompt, ETRIMP_MessageBoxIcon.None, ETRIMP_MessageBoxButtons.OK);
				return false;
			}

			if (state.HasMismatch)
			{
				ETRIMP_MessageBoxWPF.Show(e, GetResourceString(14782), ETRIMP_MessageBoxCaption.Prompt, ETRIMP_MessageBoxIcon.None, ETRIMP_MessageBoxButtons.OK);
				return false;
			}

			if (matchingModels.Count(HasAmountMismatch) > 0)
			{
				ETRIMP_MessageBoxWPF.Show(e, GetResourceString(15558), ETRIMP_MessageBoxCaption.Prompt, ETRIMP_MessageBoxIcon.None, ETRIMP_MessageBoxButtons.OK);
				return false;
			}

			int ct = matchingModels.Count(IsEligibleByCode);

			if (ct > 0)
			{
				ETRIMP_MessageBoxWPF.Show(e, GetResourceString(15604), ETRIMP_MessageBoxCaption.Prompt, ETRIMP_MessageBoxIcon.None, ETRIMP_MessageBoxButtons.OK);
				return false;
			}

			// Only one Yes/No prompt is shown here. The date-boundary message wins, and
			// HasFpWithCode is checked only when no model falls before the boundary.
			needsConfirm = matchingModels.Count(IsDateBeforeBoundary) > 0;
			if (needsConfirm)
			{
				messsgae = GetResourceString(15640);
			}
			else
			{
				needsConfirm = matchingModels.Count(HasFpWithCode) > 0;
				if (needsConfirm)
				{
					messsgae = GetResourceString(15726);
				}
			}

			if (needsConfirm)
			{
				bool? answer = ETRIMP_MessageBoxWPF.Show(e, messsgae, ETRIMP_MessageBoxCaption.Prompt, ETRIMP_MessageBoxIcon.Question, ETRIMP_MessageBoxButtons.YesNo);
				if (!answer.Value)
				{
					return false;
				}
			}

			// Where is lazy, so the filter is evaluated again by both Any and Count below.
			IEnumerable<MatchingModifyNewModel> readyItems = matchingModels.Where(IsDefaultCodeMatchAlt);

			if (readyItems.Any() && readyItems.Count(HasUnexcludedThreePartCodeAlt) > 0)
			{
				// The prompt has no owner window, and only an explicit false cancels, so a null
				// answer lets validation continue.
				bool? unexcludedCodeAnswer = ETRIMP_MessageBoxWPF.Show(null, GetResourceString(15308), ETRIMP_MessageBoxCaption.Default, ETRIMP_MessageBoxIcon.Question, ETRIMP_MessageBoxButtons.Continue_Cancel);
				if (unexcludedCodeAnswer == false)
				{
					return false;
				}
			}

			if (matchingModels.Count(IsTertiaryTypeMatch) > 0)
			{
				bool? tertiaryTypeAnswer = ETRIMP_MessageBoxWPF.Show(null, GetResourceString(15822), ETRIMP_MessageBoxCaption.Default, ETRIMP_MessageBoxIcon.Question, ETRIMP_MessageBoxButtons.Continue_Cancel);
				if (tertiaryTypeAnswer == false)
				{
					return false;
				}
			}

			return true;
        }
		
		/// <summary>
        /// 提交前检查
        /// </summary>
        bool PrepareSubmit(MetroWindow e)
        {
			MessageDialogs dialogs = new MessageDialogs();
			dialogs.Window = e;
			dialogs.ViewModel = this;

			if (!matchingModels.Any())
			{
				// Dispatcher.Invoke runs the notice on the UI thread and blocks until it returns,
				// so the false result follows the dialog.
				Application.Current.Dispatcher.Invoke(new Action(dialogs.ShowFirstNotice), new object[0]);
				return false;
			}

			// The same four-character year prefix as in ValidateInput is handed to the dialogs
			// object for its HasDifferentYear test.
			dialogs.YearText = DifferenceThreshold.Length > 3 ? DifferenceThreshold.Substring(0, 4) : DifferenceThreshold;

			if (matchingModels.Where(dialogs.HasDifferentYear).Any())
			{
				Application.Current.Dispatcher.Invoke(new Action(dialogs.ShowSecondNotice), new object[0]);
				return false;
			}

			if (matchingModels.Where(IsAfterPeriodBoundary).Any())
			{
				Application.Current.Dispatcher.Invoke(new Action(dialogs.ShowThirdNotice), new object[0]);
				return false;
			}

			return true;
		}

		/// <summary>
        /// 校验期间范围与文件路径
        /// </summary>
        bool ValidateDateRange()
        {
			// Both the period start and RangeEnd must be present before they are parsed as
			// numbers.
			if (string.IsNullOrEmpty(declarationPeriod) || string.IsNullOrEmpty(RangeEnd))
			{
				ETRIMP_MessageBoxWPF.Show(null, GetResourceString(15882), ETRIMP_MessageBoxCaption.Default, ETRIMP_MessageBoxIcon.Information, ETRIMP_MessageBoxButtons.OK);
				return false;
			}

			// The bounds are compared as integers rather than as strings. For example, "202401" is
			// greater than "202312", so that range is rejected.
			if (Convert.ToInt32(declarationPeriod) > Convert.ToInt32(RangeEnd))
			{
				ETRIMP_MessageBoxWPF.Show(null, GetResourceString(15906), ETRIMP_MessageBoxCaption.Default, ETRIMP_MessageBoxIcon.Information, ETRIMP_MessageBoxButtons.OK);
				return false;
			}

			// The import path is checked only for being empty; whether the file exists is not
			// tested here.
			if (string.IsNullOrEmpty(BrowseDataImportPathText))
			{
				ETRIMP_MessageBoxWPF.Show(null, GetResourceString(15936), ETRIMP_MessageBoxCaption.Default, ETRIMP_MessageBoxIcon.Information, ETRIMP_MessageBoxButtons.OK);
				return false;
			}

			return true;
		}
    }
}
