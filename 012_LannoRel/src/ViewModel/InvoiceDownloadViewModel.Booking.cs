/*
 * Booking_FP asks a query source for booking status and acts on the first key of the returned
 * dictionary. GlobalSystemParam.InvoiceDWType picks the source: BizLogic.Fp_Sel with CompanyCode,
 * or BizLogic.XFSFP_CX with serviceRequestId. Depending on that key, it books a t_fpcz_record for
 * downloadRecordId and refreshes through Search, shows the result, or re-enables BookingTimer. UI
 * work goes through the application dispatcher, and failures are reported through
 * EquipGridDataMsgShow.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SeldaLix;
using ElraDor.Helper;
using Entities.InvoiceEntities;
using System.Windows.Input;
using ETRIMP_Common;
using System.Windows.Controls;
using ETRIMP_BusinessLogic;
using System.Windows.Threading;
using System.Timers;
namespace LannoRel.ViewModel
{
    public partial class InvoiceDownloadViewModel : ObservableObject
    {
        private void Booking_FP()
        {
            try
            {
                // If InvoiceDWType matches neither source, result stays this empty dictionary and
                // the method returns at the empty check.
                Dictionary<String, String> result = new Dictionary<string, string>();

                // Stays null unless ConfirmBooking returns true, which is what keeps YKRLBook from
                // being called.
                t_fpcz_record resultinfo = null;

                if (GlobalSystemParam.InvoiceDWType == CommonEnum.InvoiceDownLoadSource.Netinv)
                {
                    result = BizLogic.Fp_Sel(CompanyCode);
                }
                else if (GlobalSystemParam.InvoiceDWType == CommonEnum.InvoiceDownLoadSource.ZZS)
                {
                    result = BizLogic.XFSFP_CX(serviceRequestId);
                }

                // A null or empty result means there is nothing to act on, and BookingTimer is left
                // unchanged.
                if (result == null)
                {
                    return;
                }

                if (!result.Any())
                {
                    return;
                }

                // Only the key of the first entry decides the branch: "-1" books, "1" shows the
                // result, and any other key re-enables BookingTimer.
                if ("-1".Equals(result.First().Key))
                {
                    // If ConfirmBooking returns false, this method leaves BookingTimer as it was.
                    PrepareBooking();
                    if (ConfirmBooking())
                    {
                        // BookingTimer is disabled before the record is built and booked.
                        this.BookingTimer.Enabled = false;
                        resultinfo = new t_fpcz_record();
                        resultinfo.OP = downloadRecordId;
                        resultinfo.State = 1;
                        resultinfo.ID = 0;
                    }

                    if (resultinfo != null && DataLogic.YKRLBook(resultinfo))
                    {
                        Action action2 = this.Search;
                        // Dispatcher.Invoke blocks until the UI thread has run Search, so the
                        // method does not return before the refresh completes.
                        System.Windows.Application.Current.Dispatcher.Invoke(action2);
                    }
                }
                else if ("1".Equals(result.First().Key))
                {
                    Action action = () => this.ShowBookingResult(result);
                    System.Windows.Application.Current.Dispatcher.Invoke(action);
                }
                else
                {
                    this.BookingTimer.Enabled = true;
                }
            }
            catch (Exception ex)
            {
                // BookingTimer is not touched here, so if it was disabled before booking failed,
                // it stays disabled.
                EquipGridDataMsgShow.SetDataMsg(ex, "Booking_FP");
            }
        }
    }
}
