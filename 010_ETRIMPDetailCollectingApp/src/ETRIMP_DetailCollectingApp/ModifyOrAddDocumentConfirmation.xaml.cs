namespace ETRIMP_DetailCollectingApp
{
    using ElraDor;
    using ElraDor.ResourceDic.Combobox;
    using ElraDor.ResourceDic.Windows;
    using System;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;
    using TorvoNix;

    /// <summary>
    /// Interaction logic for ModifyOrAddDocumentConfirmation.xaml
    /// </summary>
    public class ModifyOrAddDocumentConfirmation : WinModification, System.Windows.Markup.IComponentConnector
    {
        internal TextBox sb_ym;
        internal TextBox sb_pc;
        internal TextBox sb_no;
        internal TextBox ghfns_no;
        internal TextBox gf_name;
        internal TextBox gf_dz;
        internal DatePicker gf_rdsj;
        internal DefinedComboBox hwsx;
        internal TextBox ldlp_no_kz;
        internal TextBox cmcode_kz;
        internal TextBox cmname_kz;
        internal TextBox mdd;
        internal TextBox ts_amt;
        internal TextBox ts_amt_lj;
        internal TextBox sb_flag;
        internal TextBox sh_flag;
        internal TextBox flag;
        
        private bool _contentLoaded;
        /// <summary>
        /// ModifyOrAddDocumentConfirmation
        /// </summary>
        public ModifyOrAddDocumentConfirmation()
        {
            this.InitializeComponent();
            DataContext = new ETRIMP_DetailCollectingApp.ViewModel.AddUpdDocumentConfirmationViewModel(); // the opener (DetailCollectingViewModel.OpenModifyWindow) reads its view model from the window
        }
        
        private void ModifyOrAddDocumentConfirmation_Loaded(object sender, RoutedEventArgs e)
        {
            Keyboard.Focus(this.sb_ym);
            this.sb_ym.SelectAll();
        }
        
        private void gf_rdsj_CalendarClosed(object sender, RoutedEventArgs e)
        {
            this.hwsx.Focus();
        }
        
        /// <summary>
        /// InitializeComponent
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "4.0.0.0")]
        public void InitializeComponent()
        {
            if ((this._contentLoaded == true))
            {
                return;
            }
            this._contentLoaded = true;
            System.Uri resourceLocater = new System.Uri("/ETRIMP_DetailCollectingApp;component/documents/modifyoradddocumentconfirmati" +
                    "on.xaml", System.UriKind.Relative);

            #line 1 "..\..\..\Documents\ModifyOrAddDocumentConfirmation.xaml"
            System.Windows.Application.LoadComponent(this, resourceLocater);

            #line default
            #line hidden
        }
        
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "4.0.0.0")]
        internal System.Delegate _CreateDelegate(System.Type delegateType, string handler)
        {
            return System.Delegate.CreateDelegate(delegateType, this, handler);
        }
        
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "4.0.0.0")]
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        void System.Windows.Markup.IComponentConnector.Connect(int connectionId, object target)
        {
            switch (connectionId)
            {
            case 1:

                #line 448 "..\..\..\Documents\ModifyOrAddDocumentConfirmation.xaml"
                ((ETRIMP_DetailCollectingApp.ModifyOrAddDocumentConfirmation)(target)).Loaded += new System.Windows.RoutedEventHandler(this.ModifyOrAddDocumentConfirmation_Loaded);

                #line default
                #line hidden
                return;
            case 2:
                this.sb_ym = ((System.Windows.Controls.TextBox)(target));
                return;
            case 3:
                this.sb_pc = ((System.Windows.Controls.TextBox)(target));
                return;
            case 4:
                this.sb_no = ((System.Windows.Controls.TextBox)(target));
                return;
            case 5:
                this.ghfns_no = ((System.Windows.Controls.TextBox)(target));
                return;
            case 6:
                this.gf_name = ((System.Windows.Controls.TextBox)(target));
                return;
            case 7:
                this.gf_dz = ((System.Windows.Controls.TextBox)(target));
                return;
            case 8:
                this.gf_rdsj = ((System.Windows.Controls.DatePicker)(target));
                
                #line 461 "..\..\..\Documents\ModifyOrAddDocumentConfirmation.xaml"
                this.gf_rdsj.CalendarClosed += new System.Windows.RoutedEventHandler(this.gf_rdsj_CalendarClosed);

                #line default
                #line hidden
                return;
            case 9:
                this.hwsx = ((ElraDor.ResourceDic.Combobox.DefinedComboBox)(target));
                return;
            case 10:
                this.ldlp_no_kz = ((System.Windows.Controls.TextBox)(target));
                return;
            case 11:
                this.cmcode_kz = ((System.Windows.Controls.TextBox)(target));
                return;
            case 12:
                this.cmname_kz = ((System.Windows.Controls.TextBox)(target));
                return;
            case 13:
                this.mdd = ((System.Windows.Controls.TextBox)(target));
                return;
            case 14:
                this.ts_amt = ((System.Windows.Controls.TextBox)(target));
                return;
            case 15:
                this.ts_amt_lj = ((System.Windows.Controls.TextBox)(target));
                return;
            case 16:
                this.sb_flag = ((System.Windows.Controls.TextBox)(target));
                return;
            case 17:
                this.sh_flag = ((System.Windows.Controls.TextBox)(target));
                return;
            case 18:
                this.flag = ((System.Windows.Controls.TextBox)(target));
                return;
            }
            this._contentLoaded = true;
        }
    }
}
