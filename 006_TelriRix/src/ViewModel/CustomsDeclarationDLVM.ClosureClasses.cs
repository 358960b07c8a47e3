/*
 * Provides small helpers for the customs declaration download view model: untyped string
 * replacement, setting the download text on a GdDownloadInfo, and a holder that exposes one named
 * table of a DataSet as rows. It also declares a card-reading delegate.
 */
using System;
using System.Collections.Generic;
using System.Data;
using ElraDor.Helper;
using TelriRix.Helper;
using Resources2;

namespace TelriRix.ViewModel
{
    public partial class CustomsDeclarationDLVM : ObservableObject
    {
        private sealed partial class DownloadInfoAppender
        {
            /// <summary>
            /// Each argument is cast to string, so any non-string object throws
            /// InvalidCastException before the replacement runs.
            /// </summary>
            internal static object ReplaceText(object text, object oldValue, object newValue)
            {
                return ((string)text).Replace((string)oldValue, (string)newValue);
            }

            internal static void AssignGdDownInfo(object info, object value)
            {
                ((GdDownloadInfo)info).GdDownInfo = (string)value;
            }
        }

        private sealed class DataSetHolder
        {
            public DataSet SourceData;

            public IEnumerable<DataRow> GetRows(DataRow row)
            {
                return SourceData.Tables[CryptoHelper.DecryptPayloadText(62360)].AsEnumerable();
            }
        }

    	public delegate void  WBReadCard();
    }
}
