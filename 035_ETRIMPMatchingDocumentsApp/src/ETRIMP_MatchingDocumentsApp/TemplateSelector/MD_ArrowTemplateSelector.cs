/*
 * Picks one of three data templates for an item by turning the item into text and comparing it
 * with three strings fetched by integer key through the resource helper. SelectTemplate drives the
 * flow, calling ToText, BoxKey and AreStringsEqual for each test in turn. The constructor runs the
 * static bootstrap before the per-instance setup.
 */
using System.Windows;
using System.Windows.Controls;
using System.Runtime.CompilerServices;

namespace ETRIMP_MatchingDocumentsApp.TemplateSelector
{
    public partial class MD_ArrowTemplateSelector : DataTemplateSelector
    {
        public DataTemplate DownArrow
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set;
        }

        public DataTemplate UpArrow
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set;
        }

        /// <summary>
        /// Returned for the third key and for any unmatched item; if never set, SelectTemplate
        /// hands back null.
        /// </summary>
        public DataTemplate None
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            // Tests run in order and stop at the first match, and each test converts the item and
            // fetches its key string again.
            if (AreStringsEqual(ToText(item), BoxKey(3642)))
            {
                return UpArrow;
            }
            else if (AreStringsEqual(ToText(item), BoxKey(3648)))
            {
                return DownArrow;
            }
            else if (AreStringsEqual(ToText(item), BoxKey(3654)))
            {
                return None;
            }
            else
            {
                return None;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public MD_ArrowTemplateSelector() : base()
        {
            InitializeStaticData();
            InitializeInstance(this);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static string ToText(object value)
        {
            // string.Concat turns null into an empty string and otherwise uses ToString, so the
            // result is never null and the comparisons below cannot throw on a null item.
            return string.Concat(value);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static string BoxKey(int key)
        {
            return (string)Formatting.CryptoHelper.DecryptResourceString(key);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool AreStringsEqual(string first, string second)
        {
            // An ordinal, case-sensitive comparison.
            return first.Equals(second);
        }

        /// <summary>
        /// The obfuscator's per-instance set-up call; there is nothing to set up.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void InitializeInstance(MD_ArrowTemplateSelector instance)
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void InitializeStaticData()
        {
            // Runs on every construction, before InitializeInstance.
            Bootstrap.Bootstrapper.Initialize();
        }
    }
}
