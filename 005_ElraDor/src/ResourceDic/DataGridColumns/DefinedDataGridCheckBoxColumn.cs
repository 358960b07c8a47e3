using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Input;

namespace ElraDor.ResourceDic.DataGridColumns
{
    /// <summary>
    /// Check-box column whose header holds a "check all" box: the header box's IsChecked follows
    /// HeaderBinding and a click on it runs HeaderCommand with CommandParameter. Setting Header to a
    /// binding or a command gives the header box that binding or command.
    /// </summary>
    public class DefinedDataGridCheckBoxColumn : DataGridCheckBoxColumn
    {
        private readonly CheckBox _headerCheckBox = new CheckBox { HorizontalAlignment = HorizontalAlignment.Center, VerticalAlignment = VerticalAlignment.Center };
        private BindingBase _headerBinding;
        private object _commandParameter;

        static DefinedDataGridCheckBoxColumn()
        {
            HeaderProperty.OverrideMetadata(typeof(DefinedDataGridCheckBoxColumn), new FrameworkPropertyMetadata(null, null, CoerceHeader));
        }

        public DefinedDataGridCheckBoxColumn()
        {
            Header = _headerCheckBox;
        }

        private static object CoerceHeader(DependencyObject d, object baseValue)
        {
            var column = (DefinedDataGridCheckBoxColumn)d;
            if (baseValue is BindingBase binding)
            {
                column.HeaderBinding = binding;
                return column._headerCheckBox;
            }
            if (baseValue is ICommand command)
            {
                column.HeaderCommand = command;
                return column._headerCheckBox;
            }
            return baseValue ?? column._headerCheckBox;
        }

        /// <summary>
        /// Binding of the header box's IsChecked (the "all checked" state).
        /// </summary>
        public BindingBase HeaderBinding
        {
            get { return _headerBinding; }
            set
            {
                _headerBinding = value;
                if (value == null)
                    BindingOperations.ClearBinding(_headerCheckBox, ToggleButton.IsCheckedProperty);
                else
                    BindingOperations.SetBinding(_headerCheckBox, ToggleButton.IsCheckedProperty, value);
            }
        }

        public BindingBase HeaderIsCheckedBinding
        {
            get { return HeaderBinding; }
            set { HeaderBinding = value; }
        }

        public BindingBase Header1BingindElementStyle
        {
            get { return HeaderBinding; }
            set { HeaderBinding = value; }
        }

        /// <summary>
        /// Command run when the header box is clicked (after its IsChecked has changed).
        /// </summary>
        public ICommand HeaderCommand
        {
            get { return _headerCheckBox.Command; }
            set { _headerCheckBox.Command = value; }
        }

        public ICommand CheckAllCommand
        {
            get { return HeaderCommand; }
            set { HeaderCommand = value; }
        }

        public ICommand CheckAll
        {
            get { return HeaderCommand; }
            set { HeaderCommand = value; }
        }

        public ICommand Command
        {
            get { return HeaderCommand; }
            set { HeaderCommand = value; }
        }

        public ICommand CommandBinding
        {
            get { return HeaderCommand; }
            set { HeaderCommand = value; }
        }

        /// <summary>
        /// Parameter of the header command; a binding is bound onto the header box's CommandParameter.
        /// </summary>
        public object CommandParameter
        {
            get { return _commandParameter; }
            set
            {
                _commandParameter = value;
                if (value is BindingBase binding)
                    BindingOperations.SetBinding(_headerCheckBox, ButtonBase.CommandParameterProperty, binding);
                else
                {
                    BindingOperations.ClearBinding(_headerCheckBox, ButtonBase.CommandParameterProperty);
                    _headerCheckBox.CommandParameter = value;
                }
            }
        }

        /// <summary>
        /// Style of the column's cells.
        /// </summary>
        public Style CellElementStyle
        {
            get { return CellStyle; }
            set { CellStyle = value; }
        }

        /// <summary>
        /// Style of the column header.
        /// </summary>
        public Style HeaderStyle1
        {
            get { return HeaderStyle; }
            set { HeaderStyle = value; }
        }
    }
}
