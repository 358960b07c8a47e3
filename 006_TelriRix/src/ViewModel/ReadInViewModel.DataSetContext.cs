/*
 * Holds a DataSet for ReadInViewModel and yields every row of one table, whose name is decrypted
 * on each call.
 */
using System.Collections.Generic;
using System.Data;
using ElraDor.Helper;

namespace TelriRix.ViewModel
{
    public partial class ReadInViewModel : ObservableObject
    {
        private sealed class DataSetContext
        {
            /// <summary>
            /// Must be set before GetRows runs, because GetRows dereferences it.
            /// </summary>
            public DataSet Source;

            public IEnumerable<DataRow> GetRows(DataRow row)
            {
                return Source.Tables[Resources2.CryptoHelper.DecryptPayloadText(62360)].AsEnumerable();
            }
        }
    }
}
