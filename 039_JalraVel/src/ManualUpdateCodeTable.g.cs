#pragma warning disable 1591

namespace JalraVel {
    
    
    /// <summary>
    /// ManualUpdateCodeTable
    /// </summary>
    public partial class ManualUpdateCodeTable : MahApps.Metro.Controls.MetroWindow, System.Windows.Markup.IComponentConnector {

        internal System.Windows.Controls.DockPanel RootPanel;
        internal System.Windows.Controls.Canvas 导出_修改_Copy;
        internal System.Windows.Shapes.Path PEN_3_拷贝1;

        private bool _contentLoaded;

        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public ManualUpdateCodeTable() {
            InitializeApplicationState();
            InitializeBase(this);
            InitializeComponent();
        }
        
        /// <summary>
        /// InitializeComponent
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "4.0.0.0")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public void InitializeComponent() {
            if (_contentLoaded) {
                return;
            }
            _contentLoaded = true;
            System.Uri resourceLocater = new System.Uri((string)GetString(0), System.UriKind.Relative);
            LoadComponentFromUri(this, resourceLocater);
        }
        
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "4.0.0.0")]
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        void System.Windows.Markup.IComponentConnector.Connect(int connectionId, object target) {
            switch (connectionId) {
                case 1:
                    RootPanel = ((System.Windows.Controls.DockPanel)(target));
                    return;
                case 2:
                    AddMouseLeftButtonDownHandler((System.Windows.Controls.Grid)target, new System.Windows.Input.MouseButtonEventHandler(HeaderGrid_MouseLeftButtonDown));
                    return;
                case 3:
                    导出_修改_Copy = ((System.Windows.Controls.Canvas)(target));
                    return;
                case 4:
                    PEN_3_拷贝1 = ((System.Windows.Shapes.Path)(target));
                    return;
                case 5:
                    AddClickHandler((System.Windows.Controls.Button)target, new System.Windows.RoutedEventHandler(CloseButton_Click));
                    return;
            }
            _contentLoaded = true;
        }
        
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void InitializeApplicationState() {
            Bootstrap2.Bootstrapper.Prepare();
        }
        
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void LoadComponentFromUri(object Object, object Location) {
            System.Windows.Application.LoadComponent(Object, (System.Uri)Location);
        }
        
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetString(int i) {
            return Localization.ResourceLoader.GetString(i);
        }
        
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void AddMouseLeftButtonDownHandler(object @event, object value) {
            ((System.Windows.UIElement)(@event)).MouseLeftButtonDown += ((System.Windows.Input.MouseButtonEventHandler)(value));
        }
        
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void AddClickHandler(object @event, object value) {
            ((System.Windows.Controls.Primitives.ButtonBase)(@event)).Click += ((System.Windows.RoutedEventHandler)(value));
        }
        
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void DragWindow(object o) {
            ((System.Windows.Window)(o)).DragMove();
        }
        
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void CloseWindow(object o) {
            ((System.Windows.Window)(o)).Close();
        }
        
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void HeaderGrid_MouseLeftButtonDown(object o, System.Windows.Input.MouseButtonEventArgs s) {
            DragWindow(this);
        }
        
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void CloseButton_Click(object o, System.Windows.RoutedEventArgs s) {
            CloseWindow(this);
        }
    }
}

#pragma warning restore 1591
