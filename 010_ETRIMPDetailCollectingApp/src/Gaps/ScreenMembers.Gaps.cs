// Members the main screen's table switch (DetailCollectingViewModel.TableAndGridColumns SetTabIndexAndTable) and the
// subtotal window's view model (SubtotalViewModel.Dialog.cs) use on their neighbours and that no piece
// declares, each doing what its use shows.
using System.Runtime.CompilerServices;

namespace ETRIMP_DetailCollectingApp.ViewModel
{
    public partial class TaxableServicesViewModel
    {
        /// <summary>应税服务页签的表 (the columns follow it): the table the tab lists</summary>
        internal string ProduceIndustryColumns
        {
            get { return TableName; }
        }

        /// <summary>the tab's columns and rows are loaded for the table (EntityName)</summary>
        internal string ProduceIndustryColumnsDict
        {
            set { EntityName = value; }
        }
    }

    public partial class DBTSViewModel
    {
        /// <summary>统计表页签的表头: the table the tab lists</summary>
        internal string GetDBTSHeaderName()
        {
            return EntityName;
        }

        /// <summary>the tab lists the table of the key</summary>
        internal void OnLoadJobFilesGridCommand(string tableKey)
        {
            CheckTable = tableKey;
            EntityName = tableKey;
        }

        /// <summary>the table chosen on the tab</summary>
        internal object SelectedTableObject { get; set; }
    }

    public partial class SubtotalViewModel
    {
        /// <summary>the obfuscator's set-up call of the constructor: the lists are made where first used (Initial)</summary>
        private static void yLyJNGi07Apgpa7uxw(SubtotalViewModel vm)
        {
        }

        /// <summary>the values of the ? marks of FilterCondition (the screen's number search), for the sums' statement</summary>
        internal string[] FilterParameters
        {
            set { dataBizLogic.ConditionParameters = value; }
        }
    }
}

namespace RuntimeSupport
{
    internal partial class RuntimeInitializer
    {
        /// <summary>the obfuscator's per-instance hook: nothing to do in this build</summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void foAU5TgFbIVsM6emvS3k(RuntimeInitializer instance)
        {
        }
    }
}
