using System;
using System.Collections.Generic;
using Entities;
using ETRIMP_BusinessLogic;
using TalviFen;
using DalraRex.Model;

namespace DalraRex.ViewModel
{
    /// <summary>
    /// Fields the other pieces use under their obfuscated names.
    /// </summary>
    public partial class JhfplViewModel
    {
        private readonly BizLogic Sk2YbNhyuJ = new BizLogic();
        private readonly BizXMLLogic z0cY2cJeFL = new BizXMLLogic();
        private Dictionary<string, Dictionary<string, object>> rftYsVIbCL;
        private Dictionary<string, Dictionary<string, string>> dJ6YxDKMiI;
        private Dictionary<string, string> P30Ycm4otK;
        private System.Collections.ObjectModel.ObservableCollection<ParentClass> LSYYrY4RbX;
        private bool CTIYMI74Ea;
        private ParentClass pTJYlAWjQ3;
        private object dWdY3Bh6sp;
        private Dictionary<string, ParentClass> WnNYEL2ckb = new Dictionary<string, ParentClass>();
        /// <summary>The declaration month of the chosen BA / BG record (the delete and save checks count that month's rows).</summary>
        private string m7uYwMhF1o;
        private string bd4YQlJo5R;

        /// <summary>
        /// The filter of a month column (ColumnCode holds the month, as the columns are built in JhfplViewModel.3).
        /// </summary>
        private static string WhereCase(ColumnTemp item)
        {
            return "sb_ym = '" + (item.ColumnCode ?? string.Empty).Replace("'", "''") + "'";
        }

        /// <summary>
        /// Writes a caught exception to the program's exception log under the job's name.
        /// </summary>
        private static void Alert(System.Exception e, string jobName)
        {
            ETRIMP_Common.CommonFunctions.WriteExceptionLog(e, jobName);
        }
    }
}
