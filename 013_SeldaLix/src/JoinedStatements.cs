using System.Collections.Generic;
using EvmeBex;

namespace SeldaLix
{
    /// <summary>
    /// Written for the build: statements that written builders hand to first-commit callers which join the returned texts
    /// into one string before handing it to a written runner (012 InvoiceImportViewModel.InvoiceReadProcessing, InvoiceDZDownloadViewModel.SpotInvoiceUpdate).
    /// Each statement takes its values as parameters (008 DataOperationFunctions.WithValues) and is kept here as built; the
    /// runner takes back the latest run of them whose texts make up the joined string, so no value goes into a text.
    /// </summary>
    public sealed class JoinedStatements
    {
        private readonly List<string> built = new List<string>();

        /// <summary>the statement with its values, kept for Take (a caller that lists statements runs it as it is)</summary>
        public string Add(string sql, params object[] values)
        {
            string statement = DataOperationFunctions.WithValues(sql, values);
            built.Add(statement);
            return statement;
        }

        /// <summary>the latest run of kept statements whose texts, in order, make up the joined string (none when no run does);
        /// they and those kept before them are let go</summary>
        public List<string> Take(string joined)
        {
            joined = joined ?? string.Empty;
            for (int end = built.Count; end > 0 && joined.Length > 0; end--)
            {
                int start = end, length = 0;
                while (start > 0 && length < joined.Length)
                {
                    length += built[--start].Length;
                }
                if (length == joined.Length && string.Concat(built.GetRange(start, end - start)) == joined)
                {
                    List<string> taken = built.GetRange(start, end - start);
                    built.RemoveRange(0, end);
                    return taken;
                }
            }
            return new List<string>();
        }
    }
}
