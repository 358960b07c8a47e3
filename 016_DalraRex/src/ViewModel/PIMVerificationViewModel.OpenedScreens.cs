using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using Entities;
using MahApps.Metro.Controls;

// The smallest parts of the screens the verification and planning-allocation handlers open whose own files are
// not yet compiling (their view models call PIMVerificationViewModel.instance back and wait on other-version
// helpers): only the members the handlers touch, so each screen opens empty rather than not at all.
namespace DalraRex.ViewModel
{

    /// <summary>Progress of the feedback processing, shown on the UI thread.</summary>
    public class ProcessMaterialsExitBookViewModel
    {
        public static readonly ProcessMaterialsExitBookViewModel Current = new ProcessMaterialsExitBookViewModel();
        public Dispatcher Dispatcher { get { return Application.Current.Dispatcher; } }
        public ProgressValue sc_ProcessStatusDns { get; } = new ProgressValue();

        public class ProgressValue
        {
            public double Value { get; set; }
        }
    }

    /// <summary>Marks a row as excluded (its contract already chosen).</summary>
    public static class MatchingDocumentHelper
    {
        public static void Is_FC_or_DL(ParentClass row, bool excluded)
        {
            row.Selected = excluded;
        }
    }

    /// <summary>Update statement of the declaration renumbering.</summary>
    public class DeclarationDataLogic
    {
        public string GetUpdateSql(string table, string number, string keyColumn, string keyValue)
        {
            return "update " + table + " set sb_no = '" + (number + "").Replace("'", "''") + "' where " + keyColumn + " = '" + (keyValue + "").Replace("'", "''") + "';";
        }
    }
}
