using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using ElraDor.Helper;
using ElraDor.Interactivity;
using ElraDor.ResourceDic.DataGridColumns;
using MahApps.Metro.Controls;

namespace ETRIMP_IntegrationPlatWPF.RiskControl.ViewModel
{
  /// <summary>
  /// 风控分析WPF VM基类
  /// </summary>
  public partial class RCBaseViewModel : ObservableObject
  {
    /// <summary>
    /// 不应显示的列名
    /// </summary>
    protected string[] NotVisibleColNames;

    /// <summary>
    /// 重置命令
    /// </summary>
    public virtual ICommand BtnResetCommand
    {
      get
      {
        return new RelayCommand(Reset);
      }
    }

    /// <summary>
    /// 添加记录命令
    /// </summary>
    public virtual ICommand BtnAddCommand
    {
      get
      {
        return new RelayCommand<object>(AddRecord);
      }
    }

    /// <summary>
    /// 修改记录命令
    /// </summary>
    public ICommand BtnModifyCommand
    {
      get
      {
        return new RelayCommand<object>(UpdateSelectedRecord);
      }
    }

    /// <summary>
    /// 删除记录命令
    /// </summary>
    public ICommand BtnDeleteCommand
    {
      get
      {
        return new RelayCommand<MetroWindow>(CheckFurtherAction);
      }
    }

    /// <summary>
    /// 导入Excel命令
    /// </summary>
    public ICommand BtnImportCommand
    {
      get
      {
        return new RelayCommand<object>(DoProcessImportData);
      }
    }

    public virtual ICommand BtnExportCommand
    {
      get
      {
        return new RelayCommand<object>(DoProcessExportData);
      }
    }

    public ICommand BtnSubEditCommand
    {
      get
      {
        return new RelayCommand<object>(QueryHistoryEntryInfo);
      }
    }

    /// <summary>
    /// 树结点命令
    /// </summary>
    public virtual RelayCommand<TreeViewItem> MenuCommand
    {
      get
      {
        return new RelayCommand<TreeViewItem>(QueryHistoryEntryInfoByPolling);
      }
    }

    /// <summary>
    /// 打开树结点对应的VM
    /// </summary>
    /// <param name="item"></param>
    private void OpenMenuItem(TreeViewItem item)
    {
      // Returns without opening anything when GetMenuItemTag yields null for the node, so no
      // tab is added or selected.
      if (GetMenuItemTag(item) == null)
        return;

      //如果当前工作台已经存在相同的VM，则行切换即可
      RCBaseViewModel obj = RiskControlViewModel.Instence.WorkSpaceItemsSource.FirstOrDefault((RCBaseViewModel a) => a == item?.DataContext);
      if (obj != null)
      {
        RiskControlViewModel.Instence.SelectedWorkSpaceItem = obj;
        return;
      }

      obj = GetViewModel(item);
      if (obj == null)
        return;

      // The title and Visibility are set before the view model is added, so the tab shows its
      // final state once it appears in the workspace.
      SetPageHeader(obj, GetMenuItemHeader(item).ToString());
      obj.Visibility = Visibility.Visible;
      RiskControlViewModel.Instence.WorkSpaceItemsSource.Add(obj);
      RiskControlViewModel.Instence.SelectedWorkSpaceItem = obj;
      // The node now carries its view model, so the view model's own MenuCommand (which passes
      // the node back to this method) and a later click on the node only select it again.
      item.DataContext = obj;
      obj.MenuCommand.Execute(item);
    }

    /// <summary>
    /// 将VM添加到工作台
    /// </summary>
    /// <param name="viewModel"></param>
    public void AddMenu(RCBaseViewModel viewModel)
    {
      // The check is by reference, so adding the same instance twice selects the existing tab
      // instead of adding a duplicate.
      var b = RiskControlViewModel.Instence.WorkSpaceItemsSource.FirstOrDefault((RCBaseViewModel a) => a == viewModel);
      if (b == null)
      {
        RiskControlViewModel.Instence.WorkSpaceItemsSource.Add(viewModel);
        RiskControlViewModel.Instence.SelectedWorkSpaceItem = viewModel;
      }
      else
      {
        RiskControlViewModel.Instence.SelectedWorkSpaceItem = b;
      }
    }

    /// <summary>
    /// 当前TAB页面关闭命令
    /// </summary>
    public virtual RelayCommand<object> RemoveTabCommand
    {
      get
      {
        return new RelayCommand<object>(RemoveOrFrozon);
      }
    }

    /// <summary>
    /// 关闭除当前页面外的其他页面
    /// </summary>
    public virtual RelayCommand<object> RemoveTabWithoutSelfCommand
    {
      get
      {
        return new RelayCommand<object>(RemoveOrFrozonViewModels);
      }
    }

    /// <summary>
    /// 关闭所有页面
    /// </summary>
    public virtual RelayCommand<object> RemoveTabAllCommand
    {
      get
      {
        return new RelayCommand<object>(DeleteViewModels);
      }
    }

    /// <summary>
    /// 下载附件
    /// </summary>
    public ICommand DownloadFjCommand
    {
      get
      {
        return new RelayCommand(DownloadAttachments);
      }
    }

    public ICommand BtnGLCommand
    {
      get
      {
        return new RelayCommand<object>(EditVerifyCheckUnSuccess);
      }
    }

    public ICommand TextBlock_OnMouseLeftButtonDown
    {
      get
      {
        return new RelayCommand<ExCommandParameter>(AddToQuerry);
      }
    }

    /// <summary>
    /// 筛选条件清空
    /// </summary>
    public ICommand EmptyFilter_OnMouseLeftButtonDown
    {
      get
      {
        return new RelayCommand(ModifyQueryCondition);
      }
    }

    /// <summary>
    /// 高级筛选页面
    /// </summary>
    public ICommand AdvancedFilterCommand
    {
      get
      {
        return new RelayCommand(AdvancedConditionSet);
      }
    }

    /// <summary>
    /// 获得表名，表中文名与对应的列名及列属性（备注，类型）
    /// </summary>
    /// <returns></returns>
    private bool InitDeclarationColumns()
    {
      _entityXml = _bizLogic.GetEntityProperty();

      var dc = _platformLogic.GetEntityProperty((string)HiddenString(42824));

      foreach (var kvp in dc)
      {
        // Entries from _bizLogic win: a key that is also returned by _platformLogic is skipped, so
        // Add never throws on a duplicate key.
        if (_entityXml.Keys.Contains(kvp.Key))
        {
          continue;
        }
        _entityXml.Add(kvp.Key, kvp.Value);
      }

      // This check runs after _entityXml has already been used above, so a null result from
      // GetEntityProperty fails there first.
      return _entityXml != null;
    }

    /// <summary>
    /// 初始化显示的表头
    /// </summary>
    private void InitGridColumns()
    {
      //动态生成的表头，所以需要自定义DataGridCheckBoxColumn
      DefinedDataGridCheckBoxColumn definedDataGridCheckBoxColumn = new DefinedDataGridCheckBoxColumn();
      // Two-way binding with PropertyChanged pushes each checkbox click to the row right away, not
      // when the cell loses focus.
      definedDataGridCheckBoxColumn.Binding = new Binding((string)HiddenString(42834))
      {
        Mode = BindingMode.TwoWay,
        UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged,
        NotifyOnValidationError = true
      };

      //命令参数绑定到当前对象
      Binding commandParameter = new Binding((string)HiddenString(3884))
      {
        Source = this
      };
      definedDataGridCheckBoxColumn.CommandParameter = commandParameter;

      definedDataGridCheckBoxColumn.CommandBinding = CheckAll;

      GridColumnsCollection.Add(definedDataGridCheckBoxColumn);
    }

    /// <summary>
    /// 加载表头
    /// </summary>
    /// <param name="msic">代表哪一张表</param>
    private void LoadDeclarationColumns(string msic = "ghs")
    {
      // The dictionary is reused and cleared when it exists, so callers holding a reference see it
      // emptied, not replaced.
      if (MNqcqP8o7y != null)
      {
        MNqcqP8o7y.Clear();
      }
      else
      {
        MNqcqP8o7y = new Dictionary<string, string>();
      }

      //根据关联配置获取指定信息化表中的关联字段（表头）
      _entityColumns = _bizLogic.GetEntityColums(_entityXml, msic);

      // Rows whose flag entry does not match the expected value are skipped. A missing key in a
      // row's inner dictionary throws instead of being skipped.
      foreach (var columnName in _entityColumns.Keys)
      {
        //只加载需要显示的列
        if (!string.Equals(_entityColumns[columnName][(string)HiddenString(37264)], (string)HiddenString(37252)))
        {
          continue;
        }

        // Add throws if two shown columns produce the same key, and entries from earlier loads are
        // never cleared here, so they remain.
        DeclarationColumns.Add(_entityColumns[columnName][(string)HiddenString(33646)].ToString(), _entityColumns[columnName][(string)HiddenString(36660)]);
      }

      if (NotVisibleColNames != null)
      {
        // Filters DeclarationColumns through IsVisibleColumn only when NotVisibleColNames is set; the
        // filtered pairs become a new dictionary, so the old instance is replaced rather than
        // edited.
        DeclarationColumns = DeclarationColumns.Where(IsVisibleColumn).ToDictionary(GetColumnKey, GetColumnValue);
      }
    }
  }
}
