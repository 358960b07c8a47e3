/*
 * Adds a date-order check on the view model's exportDetail field.
 */
using ElraDor.WPFWindow;
using Entities;
using System.Windows;

namespace ETRIMP_DetailCollectingApp.ViewModel
{
    public partial class AddUpdExportDetailViewModel : AddUpdBaseVM
    {
        private bool CheckingDate()
        {
            // Equal dates pass; only an exportdate earlier than yjcmrq returns false.
            if (exportDetail.exportdate >= exportDetail.yjcmrq)
                return true;
            else
                return false;

        }
    }
}
