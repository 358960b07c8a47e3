/*
 * A TabControl that builds its own TabItem for each view-model in VmSource and keeps vmDic as a
 * map from each view-model to its tab. Setting VmSource rebuilds the tabs and the map. It also
 * hooks the collection's change events so that adds, moves, removes, replaces and resets are
 * mirrored into the tab list and the map. Each tab gets its header from CreateTemplate and its
 * content from a layout control found by reflection from the view-model's type name. Selection
 * syncs both ways through vmDic: the VmSelectedItem callback selects the matching tab, and
 * OnSelectionChanged writes back the view-model of the chosen tab.
 */
using ETRIMP_IntegrationPlatWPF.RiskControl.ViewModel;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace ETRIMP_IntegrationPlatWPF.RiskControl.RCUI
{
    public class DefinedTabControl : TabControl
    {
        #region 
        /// <summary>
        /// Binds two-way by default. The callback only acts when the new value is an
        /// RCBaseViewModel that already has a tab in vmDic; null or unknown values leave the
        /// current selection as it is.
        /// </summary>
        public static readonly DependencyProperty VmSelectedItemProperty =
          DependencyProperty.Register("VmSelectedItem", typeof(object), typeof(DefinedTabControl),
          new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, VmSelectedItemsPropertyChanged));

        public object VmSelectedItem
        {
            get { return this.GetValue(VmSelectedItemProperty); }
            set { this.SetValue(VmSelectedItemProperty, value); }
        }
        /// <summary>
        /// Created in the constructor. Both selection paths and the VmSource handlers read and
        /// change this same instance.
        /// </summary>
        private Dictionary<RCBaseViewModel, TabItem> vmDic;
        private static void VmSelectedItemsPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            DefinedTabControl tabcontrol = d as DefinedTabControl;
            // The is check runs first, so the as casts below never hand null to the dictionary.
            if (e.NewValue is RCBaseViewModel && tabcontrol.vmDic.ContainsKey(e.NewValue as RCBaseViewModel))
            {
                // Skipping an assignment that changes nothing avoids raising OnSelectionChanged
                // again, which would write VmSelectedItem back into this callback.
                if (tabcontrol.SelectedItem != tabcontrol.vmDic[e.NewValue as RCBaseViewModel])
                {
                    tabcontrol.SelectedItem = tabcontrol.vmDic[e.NewValue as RCBaseViewModel];
                }
            }
        }

        /// <summary>
        /// OnSelectionChanged
        /// </summary>
        protected override void OnSelectionChanged(SelectionChangedEventArgs e)
        {
            // Stays null if the selected tab has no entry in vmDic, and VmSelectedItem is then set
            // to null.
            RCBaseViewModel vmItem = null;
            // Changes that only remove a selection leave VmSelectedItem alone. Only the first
            // added item is considered.
            if (e.AddedItems.Count > 0)
            {

                // A reverse lookup that scans every entry and matches the tab by reference.
                foreach (var item in vmDic)
                {
                    if (item.Value == e.AddedItems[0])
                    {
                        vmItem = item.Key;
                        break;
                    }
                }

                // This guard pairs with the one in the property callback, so a selection round
                // trip stops after one pass.
                if (VmSelectedItem != vmItem)
                {

                    VmSelectedItem = vmItem;
                }
            }

            // The base call comes after the update, so handlers of the SelectionChanged event
            // raised by the base already see the new VmSelectedItem.
            base.OnSelectionChanged(e);
        }

        public static readonly System.Windows.DependencyProperty VmSourceProperty =
            System.Windows.DependencyProperty.Register("VmSource", typeof(System.Collections.IEnumerable), typeof(DefinedTabControl),
            new System.Windows.FrameworkPropertyMetadata(null, System.Windows.FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, VmSourcePropertyChanged));

        public System.Collections.IEnumerable VmSource
        {
            get { return (System.Collections.IEnumerable)this.GetValue(VmSourceProperty); }
            set { this.SetValue(VmSourceProperty, value); }
        }
        /// <summary>
        /// PropertyChanged
        /// </summary>
        private static void VmSourcePropertyChanged(System.Windows.DependencyObject d, System.Windows.DependencyPropertyChangedEventArgs e)
        {
            // A fresh tab collection for every new VmSource. The previous tabs are dropped along
            // with the old collection once ItemsSource is replaced below.
            ObservableCollection<TabItem> itemsSource = new ObservableCollection<TabItem>();
            TabItem newTabItem = null;
            var tabcontrol = d as DefinedTabControl;
            tabcontrol.vmDic.Clear();
            ObservableCollection<RCBaseViewModel> vmSource = e.NewValue as ObservableCollection<RCBaseViewModel>;
            // The handler is attached to each new collection and never detached from the previous
            // one, so an old collection keeps raising changes into this control. The cast also
            // requires an ObservableCollection<RCBaseViewModel>; any other IEnumerable or null
            // gets no change handler.
            if (vmSource != null)
            vmSource.CollectionChanged += new System.Collections.Specialized.NotifyCollectionChangedEventHandler(
                (s, a) =>
                {
                    // Reads the ItemsSource current when the event fires rather than the
                    // collection captured at subscription time.
                    itemsSource = tabcontrol.ItemsSource as ObservableCollection<TabItem>;
                    switch (a.Action)
                    {
                        case System.Collections.Specialized.NotifyCollectionChangedAction.Add:
                            // Each added view-model gets a new tab appended at the end and a map
                            // entry. Dictionary.Add throws if that view-model already has a tab.
                            foreach (RCBaseViewModel item in a.NewItems)
                            {
                                newTabItem = GetTabItem(tabcontrol, item);
                                itemsSource.Add(newTabItem);
                                tabcontrol.VmDic.Add(item, newTabItem);
                            }
                            break;
                        case System.Collections.Specialized.NotifyCollectionChangedAction.Move:
                            // Reorders tabs by the source's indices, which relies on the tab order
                            // matching the source order.
                            itemsSource.Move(a.OldStartingIndex, a.NewStartingIndex);
                            break;
                        case System.Collections.Specialized.NotifyCollectionChangedAction.Remove:
                            foreach (RCBaseViewModel item in a.OldItems)
                            {
                                // The dictionary indexer throws KeyNotFoundException for a
                                // view-model with no tab.
                                itemsSource.Remove(tabcontrol.VmDic[item]);
                                tabcontrol.VmDic.Remove(item);
                            }
                            break;
                        case System.Collections.Specialized.NotifyCollectionChangedAction.Replace:
                            // Only the first new and first old item are handled. The new tab
                            // overwrites the tab at NewStartingIndex in place.
                            newTabItem = GetTabItem(tabcontrol, a.NewItems[0]);
                            itemsSource[a.NewStartingIndex] = newTabItem;
                            tabcontrol.VmDic.Remove(a.OldItems[0] as RCBaseViewModel);
                            tabcontrol.VmDic.Add(a.NewItems[0] as RCBaseViewModel, newTabItem);
                            break;

                        case System.Collections.Specialized.NotifyCollectionChangedAction.Reset:
                            // Reset empties both the tabs and the map, so they stay consistent
                            // with each other.
                            itemsSource.Clear();
                            tabcontrol.VmDic.Clear();
                            break;
                        default:
                            break;
                    }
                });
            // Builds the initial tabs. Each element is cast to RCBaseViewModel, so any other
            // element type throws InvalidCastException. A null VmSource leaves an empty
            // collection, and assigning it removes all tabs.
            if (e.NewValue != null)
            foreach (RCBaseViewModel i in e.NewValue as System.Collections.IEnumerable)
            {
                newTabItem = GetTabItem(tabcontrol, i);
                itemsSource.Add(newTabItem);
                tabcontrol.vmDic.Add(i, newTabItem);
            }
            // Assigned only after the collection is filled.
            tabcontrol.ItemsSource = itemsSource;
        }

        /// <summary>
        /// The accessor used inside the change handler; it returns the same dictionary as vmDic.
        /// </summary>
        private Dictionary<RCBaseViewModel, TabItem> VmDic
        {
            get
            { return this.vmDic; }
        }

        /// <summary>
        /// The view-model becomes both the DataContext and the Header, so the header template's
        /// bindings (CommandName, CloseCommand, IsSetToolTip) resolve against it.
        /// </summary>
        private static TabItem GetTabItem(object b, object c)
        {
            TabItem d = new TabItem();
            d.DataContext = c;
            d.Foreground = new SolidColorBrush(Colors.Black);
            // A resource reference, so the style is looked up through the resource tree when the
            // tab is loaded, not now.
            d.SetResourceReference(FrameworkElement.StyleProperty, "TabControlItemStyle");
            // A template is built for each tab because its trigger binds to this particular tab's
            // IsSelected.
            DataTemplate tabItemControlTemplate = CreateTemplate(d);
            d.HeaderTemplate = tabItemControlTemplate;
            d.Header = c;
            UserControl uc = null;
            string viewType = c.GetType().Name;
            // Strips the last 9 characters of the view-model type name, so a type name shorter
            // than 9 characters throws here. "CustomerViewModel" gives "Customer", then
            // "CustomerLayout" is looked up in this assembly's RiskControl.View.UserControl.
            string viewTypeShort = viewType.Substring(0, viewType.Length - 9);
            // The namespace of HomePageLayout is used as the prefix for every layout type name.
            string viewTypeFullName = typeof(ETRIMP_IntegrationPlatWPF.RiskControl.View.UserControl.HomePageLayout).Namespace;
            string viewTypeName = viewTypeFullName + "." + viewTypeShort + "Layout";
            // Assembly.CreateInstance needs a public parameterless constructor and returns null
            // when no type has that name. A non-UserControl instance also becomes null through the
            // as cast; in either case the tab has no content.
            uc = Assembly.GetExecutingAssembly().CreateInstance(viewTypeName) as UserControl;
            d.Content = uc;
            return d;
        }

        /// <summary>
        /// b is the TabItem the template belongs to and serves as the trigger's binding source.
        /// </summary>
        private static DataTemplate CreateTemplate(object b)
        {
            DataTemplate c = new DataTemplate();
            FrameworkElementFactory d = new FrameworkElementFactory(typeof(Border));
            //TabItem
            ContextMenu contextmenu = new ContextMenu();
            MenuItem closeselfmenuItem = new MenuItem();
            closeselfmenuItem.Header = "";
            // The command parameter is bound to the menu item itself through RelativeSource.Self.
            closeselfmenuItem.SetBinding(MenuItem.CommandProperty, new System.Windows.Data.Binding("CloseCommand"));
            closeselfmenuItem.SetBinding(MenuItem.CommandParameterProperty, new System.Windows.Data.Binding() { RelativeSource = System.Windows.Data.RelativeSource.Self });
            // ToolTip.VisibilityProperty is the inherited UIElement.VisibilityProperty. This menu
            // item's visibility follows IsSetToolTip through the same converter as the close
            // button.
            closeselfmenuItem.SetBinding(System.Windows.Controls.ToolTip.VisibilityProperty, new System.Windows.Data.Binding() { Path = new System.Windows.PropertyPath("IsSetToolTip"), Converter = new ElraDor.Converters.BoolToVisibilityConverter() });

            MenuItem closeothermenuItem = new MenuItem();
            closeothermenuItem.Header = "";
            closeothermenuItem.SetBinding(MenuItem.CommandProperty, new System.Windows.Data.Binding("ChangeTabCommand"));
            closeothermenuItem.SetBinding(MenuItem.CommandParameterProperty, new System.Windows.Data.Binding() { RelativeSource = System.Windows.Data.RelativeSource.Self });

            MenuItem closeallmenuItem = new MenuItem();
            closeallmenuItem.Header = "";
            closeallmenuItem.SetBinding(MenuItem.CommandProperty, new System.Windows.Data.Binding("CloseAllTabCommand"));

            contextmenu.ItemsSource = new List<MenuItem> { closeselfmenuItem, closeothermenuItem, closeallmenuItem };

            //Trigger
            DataTrigger istrigger = new DataTrigger();
            // The Source is explicit because the template's data context is the view-model, not
            // the tab.
            istrigger.Binding = new System.Windows.Data.Binding("IsSelected") { Source = b };
            istrigger.Value = true;

            //Grid
            FrameworkElementFactory grid = new FrameworkElementFactory(typeof(Grid));
            // Two columns: the title takes the remaining width (star) and the close button sizes
            // to its content (auto).
            FrameworkElementFactory gd1 = new FrameworkElementFactory(typeof(ColumnDefinition));
            gd1.SetValue(ColumnDefinition.WidthProperty, new GridLength(1, GridUnitType.Star));
            FrameworkElementFactory gd2 = new FrameworkElementFactory(typeof(ColumnDefinition));
            gd2.SetValue(ColumnDefinition.WidthProperty, new GridLength(1, GridUnitType.Auto));
            grid.SetValue(Grid.VerticalAlignmentProperty, VerticalAlignment.Center);
            grid.AppendChild(gd1);
            grid.AppendChild(gd2);


            //Closeimage
            FrameworkElementFactory closeImage = new FrameworkElementFactory(typeof(Button), "closeImage");
            closeImage.SetValue(Grid.ColumnProperty, 1);
            closeImage.SetResourceReference(Button.ForegroundProperty, "controlForeground");
            closeImage.SetBinding(Button.CommandProperty, new System.Windows.Data.Binding("CloseCommand"));
            closeImage.SetBinding(Button.CommandParameterProperty, new System.Windows.Data.Binding() { RelativeSource = System.Windows.Data.RelativeSource.Self });
            closeImage.SetBinding(UIElement.VisibilityProperty, new System.Windows.Data.Binding("IsSetToolTip") { Converter = new ElraDor.Converters.BoolToVisibilityConverter() });

            closeImage.SetResourceReference(FrameworkElement.StyleProperty, "moduleTabItemCloseButton");



            // Named "textBlock" for the trigger's foreground setter. Long titles are cut with a
            // character ellipsis.
            FrameworkElementFactory fe = new FrameworkElementFactory(typeof(TextBlock), "textBlock");
            fe.SetValue(TextBlock.TextTrimmingProperty, TextTrimming.CharacterEllipsis);
            fe.SetValue(TextBlock.HorizontalAlignmentProperty, HorizontalAlignment.Center);
            fe.SetValue(TextBlock.VerticalAlignmentProperty, VerticalAlignment.Center);
            fe.SetResourceReference(TextBlock.ForegroundProperty, "controlForeground");
            // While the tab is selected, both the title and the close button turn white,
            // overriding the controlForeground resource.
            Setter fgsetter = new Setter();
            fgsetter.Property = System.Windows.Controls.TextBlock.ForegroundProperty;
            fgsetter.Value = new SolidColorBrush(Colors.White);
            fgsetter.TargetName = "textBlock";
            istrigger.Setters.Add(fgsetter);
            Setter closefgsetter = new Setter();
            closefgsetter.Property = System.Windows.Controls.Control.ForegroundProperty;
            closefgsetter.Value = new SolidColorBrush(Colors.White);
            closefgsetter.TargetName = "closeImage";
            istrigger.Setters.Add(closefgsetter);
            fe.SetBinding(TextBlock.TextProperty, new System.Windows.Data.Binding("CommandName"));
            fe.SetValue(TextBlock.FontWeightProperty, FontWeights.Bold);


            grid.AppendChild(fe);
            grid.AppendChild(closeImage);
            d.SetValue(Border.BackgroundProperty, new SolidColorBrush(Colors.Transparent));
            d.SetValue(FrameworkElement.ContextMenuProperty, contextmenu);
            d.AppendChild(grid);
            // Seal makes the template read-only, so the trigger and visual tree must be attached
            // before it.
            c.Triggers.Add(istrigger);
            c.VisualTree = d;
            c.Seal();

            return c;
        }
        #endregion

        public DefinedTabControl()
            : base()
        {

            // Must exist before any VmSource or VmSelectedItem change, because both callbacks use
            // it without a null check.
            vmDic = new Dictionary<RCBaseViewModel, TabItem>();
        }

    }

}
