/*
 * Holds the query runner shared by every method of the class, and a routine that writes one row of
 * amounts from a result set as a single SQL command.
 */
namespace DradaZo
{
    using System;
    using System.Data;

    using EvmeBex;

    public partial class IntelligentReportDataCheckLogic
    {
        /// <summary>
        /// Created once when the type initializes and shared by all instances and static methods,
        /// so every query in the class goes through this one object.
        /// </summary>
        private static readonly DataOperate dataOperate = (new DataOperate());
        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private int ValidateReportData(DataSet HaveAboutProcInputOutputDs, string BussID, string StartMonth)
        {
            // Reads only the first row of the first table, so an empty table makes Rows[0] throw.
            // A DBNull cell becomes an empty string, which Convert.ToDecimal rejects with a
            // FormatException.
            DataRow firstRow = HaveAboutProcInputOutputDs.Tables[0].Rows[0];
            decimal firstAmount = Convert.ToDecimal(firstRow[GetResourceString(48004)].ToString());
            decimal secondAmount = Convert.ToDecimal(firstRow[GetResourceString(47260)].ToString());
            decimal thirdAmount = Convert.ToDecimal(firstRow[GetResourceString(49294)].ToString());
            decimal fourthAmount = Convert.ToDecimal(firstRow[GetResourceString(47438)].ToString());
            decimal fifthAmount = Convert.ToDecimal(firstRow[GetResourceString(48076)].ToString());
            decimal computedAmount = SubtractDecimal(0m, thirdAmount) + fourthAmount;

            object separator = GetResourceString(85778);
            // The 21 parts put the separator between consecutive values, framed by an opening and
            // a closing fragment. fifthAmount is written twice, at positions 15 and 19, with
            // computedAmount between them. string.Concat renders each part with its ToString.
            object[] parts = new object[21];
            parts[0] = GetResourceString(398936);
            parts[1] = CreateGuid().ToString(GetResourceString(28594));
            parts[2] = separator;
            parts[3] = EscapeSqlValue(BussID);
            parts[4] = separator;
            parts[5] = EscapeSqlValue(StartMonth);
            parts[6] = separator;
            parts[7] = firstAmount;
            parts[8] = separator;
            parts[9] = secondAmount;
            parts[10] = separator;
            parts[11] = thirdAmount;
            parts[12] = separator;
            parts[13] = fourthAmount;
            parts[14] = separator;
            parts[15] = fifthAmount;
            parts[16] = separator;
            parts[17] = computedAmount;
            parts[18] = separator;
            parts[19] = fifthAmount;
            parts[20] = GetResourceString(94780);

            string Sql = string.Concat(parts);
            return ExecuteSqlCommand(dataOperate, Sql);
        }
    }
}
