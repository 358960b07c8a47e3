/*
 * Static helpers that each take loosely typed object arguments, cast them to a concrete WPF, data
 * or view-model type, and forward one call or property access. Each cast is a direct cast, so an
 * argument of the wrong runtime type throws InvalidCastException. A null argument fails with
 * NullReferenceException wherever a member is then read or called on it. The helpers share no
 * state and need no call order. The nested QueryCondition class is a plain key and value holder.
 */
using ETRIMP_BusinessLogic;
using ETRIMP_ControlLibrary;
using ElraDor;
using ElraDor.Interactivity;
using ElraDor.ViewModel;
using ElraDor.WPFControl;
using ETRIMP_Common;
using MiroMex;
using SolriRix;
using WelveLio;
using ETRIMP_InterfaceClassLibraryLogic;
using Entities;
using Entities.CustomsDeclaration;
using Microsoft.Reporting.WinForms;
using Newtonsoft.Json;
using System;
using System.Collections.ObjectModel;
using System.Data;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;

namespace TelriRix.ViewModel
{
    /// <summary>
    /// CustomsDeclarationImportVM的摘要说明
    /// </summary>
    public partial class CustomsDeclarationImportVM: ElraDor.ViewModel.ScreenViewModel
    {
        /// <summary>
        /// Blocks the calling thread with Thread.Sleep. On the UI thread the window stops
        /// repainting and responding for the whole delay. Zero only yields the rest of the time
        /// slice, Timeout.Infinite (-1) never returns, and any other negative value throws
        /// ArgumentOutOfRangeException.
        /// </summary>
        internal static void Pause(int milliseconds)
        {
            Thread.Sleep(milliseconds);
        }

        internal static void SetFirstLoadData(object viewModel, bool value)
        {
            ((ScreenViewModel)viewModel).IsFirstLoadData = value;
        }

        internal static int GetDeclarationCount(object collection)
        {
            // Any subclass of Collection<CustomsDeclarationForImport> passes the cast, for example
            // an ObservableCollection of that type.
            return ((Collection<CustomsDeclarationForImport>)collection).Count;
        }

        internal static bool IsProcessRunning(object helper, object processName)
        {
            return ((DeclarationSystemHelper)helper).IsProcessExist((string)processName);
        }

        internal static object GetCurrentDomain()
        {
            return AppDomain.CurrentDomain;
        }

        internal static object GetBaseDirectory(object domain)
        {
            // Returns the application base directory as a string, passed back as object so callers
            // can combine it with a file name.
            return ((AppDomain)domain).BaseDirectory;
        }

        internal static bool StartHelperProcess(object helper, object fileName, object arguments)
        {
            // The arguments must be an object[] or null. A List or other sequence fails the cast
            // before StartProcess is reached.
            return ((DeclarationSystemHelper)helper).StartProcess((string)fileName, (object[])arguments);
        }

        internal static void SetPageCurrent(object pagingControl, int page)
        {
            ((ETRIMP_PagingControlWPF)pagingControl).PageCurrent = page;
        }

        internal static int UpdateCustomerDeclaration(object query, object condition)
        {
            // Returns the int result of Update unchanged, so the caller decides how to treat it.
            return ((CustomerDeclarationQuery)query).Update((string)condition);
        }

        internal static void LogException(object exception, object message)
        {
            CommonFunctions.WriteExceptionLog((Exception)exception, (string)message);
        }

        internal static object GetAppWindows(object application)
        {
            return ((Application)application).Windows;
        }

        /// <summary>
        /// WPF throws InvalidOperationException if a window is made its own owner or the owner has
        /// not been shown yet.
        /// </summary>
        internal static void SetWindowOwner(object window, object owner)
        {
            ((Window)window).Owner = (Window)owner;
        }

        internal static object GetColumns(object table)
        {
            return ((DataTable)table).Columns;
        }

        /// <summary>
        /// Renaming to a name already used by another column of the same table throws
        /// DuplicateNameException.
        /// </summary>
        internal static void SetColumnName(object column, object name)
        {
            ((DataColumn)column).ColumnName = (string)name;
        }

        internal static void SetColumnCaption(object column, object caption)
        {
            ((DataColumn)column).Caption = (string)caption;
        }

        /// <summary>
        /// DataColumnCollection.Add throws DuplicateNameException when a column with the same name
        /// exists, and ArgumentException when the column already belongs to a table.
        /// </summary>
        internal static void AddColumn(object columns, object column)
        {
            ((DataColumnCollection)columns).Add((DataColumn)column);
        }

        internal static object GetDataContext(object element)
        {
            return ((FrameworkElement)element).DataContext;
        }

        internal static bool IsItemSelected(object item)
        {
            return ((CustomsDeclarationForImport)item).Selected;
        }

        internal static object GetEventArgs(object parameter)
        {
            return ((ExCommandParameter)parameter).EventArgs;
        }

        internal static MouseButton GetChangedButton(object args)
        {
            return ((MouseButtonEventArgs)args).ChangedButton;
        }

        internal static object GetOriginalSource(object args)
        {
            // OriginalSource may be an inner element of a template, such as a TextBlock inside a
            // cell, rather than the control that handled the event.
            return ((RoutedEventArgs)args).OriginalSource;
        }

        internal static object GetCommandParameter(object parameter)
        {
            return ((ExCommandParameter)parameter).Parameter;
        }

        internal static object GetSelectedItem(object selector)
        {
            // Yields null when nothing is selected, so callers must check before casting the
            // result.
            return ((Selector)selector).SelectedItem;
        }

        internal static void RefreshDetail(object viewModel)
        {
            ((CustomsDeclarationImportViewModel)viewModel).CollectionConvertAndSetDetail();
        }

        internal static void SetPrintButtonVisibility(object viewModel, Visibility value)
        {
            ((CustomsDeclarationShowViewModel)viewModel).BtnPrintVisibility = value;
        }

        internal static void SetBgdName(object viewModel, object name)
        {
            ((CustomsDeclarationShowViewModel)viewModel).BgdName = (string)name;
        }

        internal static object GetChildren(object panel)
        {
            return ((Panel)panel).Children;
        }

        internal static int AddChild(object children, object element)
        {
            // Returns the index at which the element was inserted. Adding an element that already
            // has a parent throws.
            return ((UIElementCollection)children).Add((UIElement)element);
        }

        internal static object GetVisualParent(object element)
        {
            // Returns null when the element is the root of its visual tree.
            return VisualTreeHelper.GetParent((DependencyObject)element);
        }

        internal static bool IsWindowActive(object window)
        {
            return ((Window)window).IsActive;
        }

        internal static object GetSystemParam(object name)
        {
            return GlobalSystemParam.GetParam((string)name);
        }

        internal static object TrimTrailing(object text, object trimChars)
        {
            // For example, "A,B,," with the characters {','} gives "A,B". A null or empty
            // character array trims white space instead.
            return ((string)text).TrimEnd((char[])trimChars);
        }

        internal static void SetBgdNo(object options, object bgdNo)
        {
            ((ImportPrintingOptionsVM)options).Bgd_no = (string)bgdNo;
        }

        internal static void SetListSelectIndex(object viewModel, int index)
        {
            ((OptionViewModel)viewModel).ListSelectIndex = index;
        }

        internal static WindowState GetWindowState(object window)
        {
            return ((Window)window).WindowState;
        }

        internal static void SetWindowState(object window, WindowState state)
        {
            ((Window)window).WindowState = state;
        }

        internal static bool IsStringDifferent(object first, object second)
        {
            // The string inequality operator compares by value. Two nulls count as equal, while
            // null and "" count as different.
            return (string)first != (string)second;
        }

        internal static int GetListItemCount(object items)
        {
            return ((Collection<ListBoxItemClickWPF>)items).Count;
        }

        internal static object GetItemId(object item)
        {
            return ((ListBoxItemClickWPF)item).ID;
        }

        internal static void ApplySearchFilter(object viewModel)
        {
            ((AdvancedFilterViewModel)viewModel).SearchFilter();
        }

        /// <summary>
        /// Throws ArgumentOutOfRangeException when the index is negative or not less than Count.
        /// </summary>
        internal static void RemoveListItemAt(object items, int index)
        {
            ((Collection<ListBoxItemClickWPF>)items).RemoveAt(index);
        }

        internal static object GetEventColumn(object args)
        {
            return ((DataGridColumnEventArgs)args).Column;
        }

        internal static object GetSortMemberPath(object column)
        {
            return ((DataGridColumn)column).SortMemberPath;
        }

        /// <summary>
        /// Setting Handled to true stops the DataGrid from applying its own sort, so the handler
        /// must sort the data itself.
        /// </summary>
        internal static void SetSortHandled(object args, bool handled)
        {
            ((DataGridSortingEventArgs)args).Handled = handled;
        }

        internal static void ClearListItems(object items)
        {
            ((Collection<ListBoxItemClickWPF>)items).Clear();
        }

        internal static Type ResolveType(RuntimeTypeHandle handle)
        {
            // Turns a runtime handle into its Type object, so AreTypesEqual can compare it with
            // another Type.
            return Type.GetTypeFromHandle(handle);
        }

        internal static bool AreTypesEqual(Type first, Type second)
        {
            // Type objects for the same runtime type compare equal, so this is a plain identity
            // check on types.
            return first == second;
        }

        internal static void ClearDeclarations(object collection)
        {
            ((Collection<CustomsDeclarationForImport>)collection).Clear();
        }

        /// <summary>
        /// Pairs a string key with a string value, and both are null until set. The setters do no
        /// checks, so empty or duplicate keys are kept as given.
        /// </summary>
        public class QueryCondition
        {
            private string _key;
            private string _value;
            public string Value
            {
                get { return _value; }
                set { _value = value; }
            }

            public string Key
            {
                get { return _key; }
                set { _key = value; }
            }
        }
    }
}
