/*
 * Opens the read-in and advanced-filter dialogs, builds filter chips from a typed query or a
 * clicked list entry, blocks sorting on one column, and clears all filters. Every path collects
 * its filter items in the shared ListBoxItems collection, keeps EmptyFilterVisibility in step with
 * it, and then reloads data through CargoOrProductQuery or f_Refresh.
 */
using ElraDor.Interactivity;
using ElraDor.ViewModel;
using ElraDor.WPFControl;
using ElraDor.WPFWindow;
using TelriRix.Model;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
namespace TelriRix.ViewModel
{ 
	public partial class WelviZoCkmxInfoVM : ScreenViewModel
	{
		private void OpenReadInDialog()
		{
			WPF_ReadIn readInWindow = new WPF_ReadIn();
			IEnumerable<Window> windows = ((IEnumerable)GetApplicationWindows(GetCurrentApplication())).Cast<Window>();
			// The owner is the first application window that reports itself active; if none is
			// active, FirstOrDefault passes null.
			SetWindowOwner(readInWindow, windows.FirstOrDefault(IsReadInWindow));
			ReadInViewModel readInViewModel = new ReadInViewModel();
			SetReadInSelectTag(readInViewModel, LookupString(25894));
			// The view model is tagged and loaded before it becomes the DataContext, so the dialog
			// opens with its data already in place.
			ExecuteReadInLoad(readInViewModel);
			SetDataContext(readInWindow, readInViewModel);
			bool? dialogResult = readInWindow.ShowDialog();
			// ShowDialog returns a nullable bool, and only an explicit true clears the selection
			// and reloads from page 1; false or null leaves the screen unchanged.
			if (dialogResult.HasValue && dialogResult.Value)
			{
				ClearSelection();
				PageCurrent = 1;
				CargoOrProductQuery();
			}
		}
		private static bool IsReadInWindow(object window)
		{
			return IsWindowActive(window);
		}
		private void ApplyQuery()
		{
			try
			{
				// Both texts must be non-empty to build the chip. The one reused listBoxItemF gets
				// its text overwritten each time, and the Contains check keeps it in the list only
				// once. The reload runs even when no chip is built.
				if (IsTextNotEqual(ComboBoxQueryText, "") && IsTextNotEqual(TextBoxQueryText, ""))
				{
					SetItemShowText(listBoxItemF, ConcatStrings(ComboBoxQueryText, LookupString(2110), TextBoxQueryText));
					if (!ListBoxItems.Contains(listBoxItemF))
					{
						ListBoxItems.Add(listBoxItemF);
					}
				}
				PageCurrent = 1;
				CargoOrProductQuery();
			}
			catch (Exception exception)
			{
				WriteToConsole(exception);
			}
		}
		private void OpenAdvancedFilter()
		{
			WPF_AdvancedFilter advancedFilter = new WPF_AdvancedFilter();
			IEnumerable<Window> windows = ((IEnumerable)GetApplicationWindows(GetCurrentApplication())).Cast<Window>();
			SetWindowOwner(advancedFilter, windows.FirstOrDefault(IsAdvancedFilterWindow));
			Dictionary<string, string> filterColumns = new Dictionary<string, string>();
			// Every mode other than Inquire.Product uses CargoColumns.
			Dictionary<string, string> sourceColumns = CargoOrProduct != Inquire.Product ? CargoColumns : CustomsDeclarationColumns;
			foreach (KeyValuePair<string, string> column in sourceColumns)
			{
				// A column is dropped when its key, wrapped on both sides in the same lookup
				// string, appears inside another lookup string, which serves as a delimited
				// exclusion list.
				if (StringContains(LookupString(25904), ConcatStrings(LookupString(1048), column.Key, LookupString(1048))))
				{
					continue;
				}
				filterColumns.Add(column.Key, column.Value);
			}
			((AdvancedFilterViewModel)GetDataContext(advancedFilter)).DicFilter = filterColumns;
			bool? dialogResult = advancedFilter.ShowDialog();
			// This is true only for an explicit true result; false or null exits without adding
			// filters.
			if (!(dialogResult.GetValueOrDefault() && dialogResult.HasValue))
			{
				return;
			}
			IEnumerable<ListBoxItemClickWPF> selectedItems = ((AdvancedFilterViewModel)GetDataContext(advancedFilter)).ListBoxItems;
			foreach (ListBoxItemClickWPF item in selectedItems)
			{
				// Each returned item gets the remove handler before it joins the list. Unlike the
				// click path, there is no duplicate check here.
				AddRemoveClickHandler(item, new ListBoxItemClickWPF.RemoveClickHandle(HandleFilterButtonClick));
				ListBoxItems.Add(item);
			}
			// If any chip's text contains the lookup string, a fixed declaration sort is applied.
			if (ListBoxItems.Where(IsCargoItem).Count() > 0)
			{
				DeclarationSorting = (string)LookupString(25594);
			}
			EmptyFilterVisibility = ListBoxItems.Any() ? Visibility.Visible : Visibility.Hidden;
			f_Refresh();
		}
		private static bool IsAdvancedFilterWindow(object window)
		{
			return IsWindowActive(window);
		}
		private static bool IsCargoItem(object item)
		{
			return StringContains(GetItemShowText(item), LookupString(958));
		}
		private void OnListBoxItemClick(ExCommandParameter parameter)
		{
			try
			{
				// The command parameter must be a ListBox. A failed cast throws and is caught
				// below.
				if (GetSelectedItem((ListBox)GetCommandParameter(parameter)) != null)
				{
					TextBlock textBlock = GetContentControlContent((ListBoxItem)GetSelectedItem((ListBox)GetCommandParameter(parameter))) as TextBlock;
					// The branches are tested in order and the first match wins. Each branch
					// reuses its own dedicated item, so clicking again updates the chip's text
					// instead of adding a second one. The first test searches the clicked text,
					// while the later ones search the lookup string for it.
					if (StringContains(GetTextBlockText(textBlock), LookupString(2346)))
					{
						SetItemShowText(listBoxItemA, ConcatStrings(LookupString(25972), GetTextBlockText(textBlock)));
						if (!ListBoxItems.Contains(listBoxItemA))
						{
							ListBoxItems.Add(listBoxItemA);
						}
					}
					else if (StringContains(LookupString(25986), GetTextBlockText(textBlock)))
					{
						SetItemShowText(dateFilterItem, ConcatStrings(LookupString(26024), GetTextBlockText(textBlock)));
						if (!ListBoxItems.Contains(dateFilterItem))
						{
							ListBoxItems.Add(dateFilterItem);
						}
					}
					else if (StringContains(LookupString(26038), GetTextBlockText(textBlock)))
					{
						SetItemShowText(listBoxItemC, ConcatStrings(LookupString(26088), GetTextBlockText(textBlock)));
						if (!ListBoxItems.Contains(listBoxItemC))
						{
							ListBoxItems.Add(listBoxItemC);
						}
					}
					else if (StringContains(LookupString(26102), GetTextBlockText(textBlock)))
					{
						SetItemShowText(checkStateFilterItem, ConcatStrings(LookupString(26126), GetTextBlockText(textBlock)));
						if (!ListBoxItems.Contains(checkStateFilterItem))
						{
							ListBoxItems.Add(checkStateFilterItem);
						}
					}
					EmptyFilterVisibility = ListBoxItems.Any() ? Visibility.Visible : Visibility.Hidden;
					ClearSelection();
					f_Refresh();
				}
			}
			catch (Exception exception)
			{
				WriteToConsole(exception);
			}
		}
		private static void OnSortingChanged(object parameter)
		{
			DataGridSortingEventArgs sortingArgs = (DataGridSortingEventArgs)GetCommandEventArgs(parameter);
			string[] blockedColumns = new string[1]
			{
				(string)LookupString(52416)
			};
			// Marking the event handled cancels the DataGrid's built-in sort for the blocked
			// column.
			if (blockedColumns.Contains((string)GetSortMemberPath(GetEventColumn(sortingArgs))))
			{
				SetSortingHandled(sortingArgs, true);
			}
		}
		private void ResetFilters()
		{
			try
			{
				ClearCollection(ListBoxItems);
				bgdNoFilter = string.Empty;
				// An active filter keeps its current declaration sort.
				if (!filterActive)
				{
					DeclarationSorting = string.Empty;
				}
				EmptyFilterVisibility = Visibility.Hidden;
				// Setting an index to -1 clears the selection in each filter list.
				ListCKDateItemIndex = -1;
				ListBoxTypeItemIndex = -1;
				ListBoxStateItemIndex = -1;
				ListBoxCheckStateItemIndex = -1;
				ComboBoxQueryText = "";
				TextBoxQueryText = "";
				CargoOrProductQuery();
			}
			catch (Exception exception)
			{
				WriteToConsole(exception);
			}
		}
	}
}
