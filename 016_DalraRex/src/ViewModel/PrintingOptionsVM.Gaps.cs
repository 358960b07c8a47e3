using System.Windows;

namespace DalraRex.ViewModel
{
    /// <summary>
    /// What the openers of the print options set (PIMVerificationViewModel.CommandMethods PrintDeclarationForm: IsDeclare, then
    /// Initialize; JHFPLView: Visibility, SetColumns).
    /// </summary>
    public partial class PrintingOptionsVM
    {
        /// <summary>Opened from the declaration tab: the declaration (SB) report is chosen instead of the default BA.</summary>
        public bool IsDeclare { get; set; }

        /// <summary>The grid column the opener had chosen.</summary>
        public string Columns { get; private set; }

        /// <summary>The report choice (TableSelectVisible); the planning allocation screen hides it.</summary>
        public Visibility Visibility
        {
            get { return TableSelectVisible; }
            set { TableSelectVisible = value; }
        }

        public void Initialize()
        {
            if (IsDeclare)
            {
                BaChecked = false;
                SbChecked = true;
            }
            LoadSbym();
        }

        public void SetColumns(string columns)
        {
            Columns = columns;
        }
    }
}
