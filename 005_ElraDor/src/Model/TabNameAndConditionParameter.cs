using System.Collections.Generic;
using ElraDor.ViewModel;

namespace ElraDor.Model
{
    /// <summary>
    /// The message a window sends (through ObservableObject.WindowSwitcher) to switch another window to a tab.
    /// </summary>
    public class TabNameAndConditionParameter
    {
        /// <summary>
        /// The tab (left menu tag) to switch to.
        /// </summary>
        public string TabName { get; set; }

        /// <summary>
        /// Quick filters to set on the target tab: view-model property suffix and its value.
        /// </summary>
        public Dictionary<string, string> QuickFilters { get; set; }

        /// <summary>
        /// Filter conditions to apply on the target tab.
        /// </summary>
        public List<Filter> Conditions { get; set; }

        /// <summary>
        /// Whether the target tab selects all rows after the query.
        /// </summary>
        public bool IsAllSelected { get; set; }

        /// <summary>
        /// The entity type (business form) the target screen is to show (029's collection screen).
        /// </summary>
        public string AsEntityType { get; set; }

        /// <summary>
        /// True when the parameter carries quick filters or conditions to apply.
        /// </summary>
        public bool HasFilterCondition { get { return QuickFilters != null || Conditions != null; } }
    }
}
