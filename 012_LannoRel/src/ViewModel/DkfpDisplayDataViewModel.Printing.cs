/*
 * Print, print-preview and filter-selection handlers for the invoice display view model. Printing
 * passes the selected entries straight to the export view model's print routine. Preview opens a
 * confirmation dialog loaded with the selection. The filter handler adds a display item to
 * ListBoxItems. Each path reloads data with QueryData and clears selection with ClearCheckBox, and
 * logs exceptions rather than rethrowing them.
 */
using System;
using System.Data;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using LannoRel.Model;
using LannoRel.View;
using ElraDor.WPFControl;
using ElraDor.WPFWindow;
using ETRIMP_Common;
using Entities;
using SeldaLix;
using Entities.InvoiceEntities;
using ElraDor.Interactivity;

namespace LannoRel.ViewModel
{
  public partial class DkfpDisplayDataViewModel : ElraDor.Helper.ObservableObject
  {
    /// <summary>
    /// 打印（不针对正在校验的列表，针对发票实体）
    /// </summary>
    private void OnPrint()
    {
      try
      {
        if (SelectedDC != null)
        {
          if (SelectedDC.Count > 0)
          {
            DkfpExportViewModel.instance.printZzFp(false, SelectedDC, null);
            // Reload and selection clearing run only if printZzFp returns without throwing,
            // because the catch below only logs.
            QueryData();
            ClearCheckBox();
          }
          else
          {
            ETRIMP_MessageBoxWPF.Show(null, "请先选择发票!");
          }
        }
        else
        {
					ETRIMP_MessageBoxWPF.Show( null, "请先选择发票!" );
        }
      }
      catch (Exception ex)
      {
        CommonFunctions.WriteExceptionLog(ex, "DkfpDisplayDataViewModel.OnPrint");
      }
    }

    /// <summary>
    /// 预览（不针对正在校验的列表，针对发票实体）
    /// </summary>
    private void OnPrintView()
    {
      WPF_Revocation win = null;
      try
      {
        if (SelectedDC != null && SelectedDC.Count > 0)
        {
          // With IsPtFp set, a single selected entry whose BgdNoShow is empty blocks the preview
          // entirely, shown as the "red-letter invoices cannot be printed" message.
          if (GuidanceOfInvoiceViewModel.instance.IsPtFp && SelectedDC.Values.Count(b => ((GuidanceInvoiceCkbgdFpModel)b).BgdNoShow == "") > 0)
          {
            ETRIMP_MessageBoxWPF.Show(null, "红字发票不能打印");
            return;
          }
          win = new WPF_Revocation();
          // Owner is null when no window is currently active.
          win.Owner = Application.Current.Windows.Cast<Window>().FirstOrDefault(w => w.IsActive);
          RevocationViewModel revocation = (RevocationViewModel)win.DataContext;
          revocation.TitleText = "打印";
          revocation.ConfirmText = "确定";
          // Counts distinct BgdNoShow values, not rows; three selected rows sharing two numbers
          // give 2.
          int invoiceCount = SelectedDC.Values.GroupBy(b => ((GuidanceInvoiceCkbgdFpModel)b).BgdNoShow).Count();
          revocation.ReloadData("提示：本次勾选了" + invoiceCount + "张发票，点击“确定”后即向打印机发送打印任务，请注意！", SelectedDC.Values.ToList(), invoiceCount);
          win.ShowDialog();

          // Only an explicit true result triggers the refresh; closing the dialog leaves the list
          // and checks untouched.
          if (win.DialogResult == true)
          {
            QueryData();
            ClearCheckBox();
          }
        }
        else
        {
          ETRIMP_MessageBoxWPF.Show(null, "请先显示数据!");
        }
      }
      catch (Exception ex)
      {
        CommonFunctions.WriteExceptionLog(ex, "DkfpDisplayDataViewModel.onPrintView");
      }
    }

    /// <summary>
    /// 选择要显示的查询条件
    /// </summary>
    /// <param name="parameter"></param>
    private void ChoiceCondition(ExCommandParameter parameter)
    {
      try
      {
        if (((ListBox)parameter.FirstValue).SelectedItem != null)
        {
          TextBlock textBlock = ((ListBoxItem)((ListBox)parameter.FirstValue).SelectedItem).Content as TextBlock;

          // The channel test runs first. The else branch checks whether "商品" contains the text,
          // not the reverse, so it matches only substrings of that word.
          if (textBlock.Text.Contains("渠道"))
          {
            _dateFilterItem1.ShowText = string.Format("{0}{1}", "渠道商品:", textBlock.Text);
            // The Contains guard keeps each filter item in the list at most once, while its
            // ShowText is still updated.
            if (!ListBoxItems.Contains(_dateFilterItem1))
            {
              ListBoxItems.Add(_dateFilterItem1);
            }
          }
          else if ("商品".Contains(textBlock.Text))
          {
            _dateFilterItem5.ShowText = string.Format("{0}{1}", "商品:", textBlock.Text);
            if (!ListBoxItems.Contains(_dateFilterItem5))
            {
              ListBoxItems.Add(_dateFilterItem5);
            }
          }

          EmptyFilterVisibility = ListBoxItems.Any() ? Visibility.Visible : Visibility.Hidden;
          ClearCheckBox();
          QueryData();
        }
      }
      catch (Exception ex)
      {
        Console.WriteLine(ex);
      }
    }

  }
}
