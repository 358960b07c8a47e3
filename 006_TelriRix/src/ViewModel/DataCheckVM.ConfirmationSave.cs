/*
 * Prepares and saves the data-check results. MarkConfirmationData sets a zero count text on
 * confirmation rows whose Dbfcode matches one of five resource strings, then drops rows that have
 * no Bgd_no. While isBusy is set, OrderDuplicateData calls Order_sbno_ssym once for each distinct
 * TabName in DuplicateData. SaveData starts backgroundWorker only after SaveCheck and then
 * UpdateCmcodeData both return true.
 */
using System;
using System.Text;
using ElraDor.Helper;
using ElraDor.WPFWindow;
using TelriRix.Model;

namespace TelriRix.ViewModel
{
    public partial class DataCheckVM : ObservableObject
    {
        // Named DataCheck in the first commit, as the check loop of .ConstructorAndWorker is: renamed so that both build. The
        // entity members of another version read the built ones, as .AmountAndDuplicateClosures's BgdCountUpdater does: the table
        // code Remain004 -> Dbfcode, its count -> BgdCount; DYN004/DYC006 -> TabName/SbYearName.
        private void MarkConfirmationData()
        {
            //注意事项,由于没有其他更好的方法,所以挨个进行比较
            foreach (CustomsDeclarationForDataConfirmation ext in ConfirmationData)
            {
                // Each of the five codes gets the same text, "0" followed by resource 49192;
                // continue skips the remaining tests for a row that matched, and rows matching no
                // code keep their BgdCount.
                if (ext.Dbfcode == (string)GetResourceString(15910))
                {
                    ext.BgdCount = "0" + GetResourceString(49192);
                    continue;
                }

                if (ext.Dbfcode == (string)GetResourceString(46194))
                {
                    ext.BgdCount = "0" + GetResourceString(49192);
                    continue;
                }

                if (ext.Dbfcode == (string)GetResourceString(5250))
                {
                    ext.BgdCount = "0" + GetResourceString(49192);
                    continue;
                }

                if (ext.Dbfcode == (string)GetResourceString(46202))
                {
                    ext.BgdCount = "0" + GetResourceString(49192);
                    continue;
                }

                if (ext.Dbfcode == (string)GetResourceString(46210))
                {
                    ext.BgdCount = "0" + GetResourceString(49192);
                    continue;
                }
            }

            // Walking backwards means RemoveAt only shifts rows already checked, so no row is
            // skipped.
            for (int i = ConfirmationData.Count - 1; i >= 0; i--)
            {
                // This loop runs after the marking loop, so rows with a null Bgd_no are marked
                // before they are removed.
                if (ConfirmationData[i].Bgd_no == null)
                {
                    ConfirmationData.RemoveAt(i);
                }
            }
        }

        private void OrderDuplicateData()
        {
            // When isBusy is false, nothing is ordered.
            if (!isBusy)
            {
                return;
            }

            // code1 holds each handled TabName with resource 1048 on both sides. For rows with
            // TabName A, B, A, Order_sbno_ssym runs for A and for B, using the SbYearName of the
            // first row that has each name.
            StringBuilder code1 = new StringBuilder();

            foreach (CustomsDeclarationForInsertDbfTable ext in DuplicateData)
            {
                string col = (string)GetResourceString(1048) + ext.TabName + (string)GetResourceString(1048);
                if (!code1.ToString().Contains(col))
                {
                    Order_sbno_ssym(ext.TabName, ext.SbYearName);
                    code1.Append(col);
                }
            }
        }

        private void SaveData()
        {
            try
            {
                // UpdateCmcodeData runs only when SaveCheck passes, and each failure shows its own
                // resource message.
                if (SaveCheck())
                {
                    if (UpdateCmcodeData())
                    {
                        backgroundWorker.RunWorkerAsync();
                    }
                    else
                    {
                        ETRIMP_MessageBoxWPF.Show(null, (string)GetResourceString(16922), ETRIMP_MessageBoxCaption.Prompt, ETRIMP_MessageBoxIcon.Information, ETRIMP_MessageBoxButtons.OK);
                    }
                }
                else
                {
                    ETRIMP_MessageBoxWPF.Show(null, (string)GetResourceString(16950), ETRIMP_MessageBoxCaption.Prompt, ETRIMP_MessageBoxIcon.Information, ETRIMP_MessageBoxButtons.OK);
                }
            }
            catch (Exception ex)
            {
                ETRIMP_MessageBoxWPF.Show(null, ex.Message, ETRIMP_MessageBoxCaption.Prompt, ETRIMP_MessageBoxIcon.Information, ETRIMP_MessageBoxButtons.OK);
            }
        }
    }
}
