/*
 * Declares, nested in the partial view model, a small mutable holder that pairs one string key
 * with one string value.
 */
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;
using System.Windows.Controls;
using System.Timers;
using Entities.CustomsDeclaration;
using ElraDor.AppWindow;
using ElraDor.WPFControl;
using ElraDor.ViewModel;
using ElraDor.Interactivity;
using ETRIMP_BusinessLogic;

namespace TelriRix.ViewModel
{
    public partial class WelviZoCkmxInfoVM : ScreenViewModel
    {
        #region [ MyRegion Other     Methods        ]

        /// <summary>
        /// Both fields start as null until assigned, and any string, including null or empty, is
        /// stored as given without checks.
        /// </summary>
        public class QueryCondition
        {
            private string key0;
            private string value0;
            /// <summary>
            /// Value and Key only read and write their own backing fields; setting one never
            /// changes the other.
            /// </summary>
            public string Value
            {
                get { return value0; }
                set { value0 = value; }
            }
            public string Key
            {
                get { return key0; }
                set { key0 = value; }
            }
        }
        #endregion
    }
}
