using ElraDor.WPFWindow;
using ETLibrary;
using ETLibrary.ChannelApi;
using DataAccessHelper;
using Entities;
using Common;
using System.Windows;

namespace ObraRen.ViewModel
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
