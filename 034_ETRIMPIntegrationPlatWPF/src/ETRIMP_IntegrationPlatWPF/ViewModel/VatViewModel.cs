/*
 * A view model for a WPF dialog that edits one nsb_info record and shows a hint for the focused
 * text box. Bound properties raise change notifications through resource-string names, and
 * commands receive the window or the TextBox as their parameter. Getting focus looks up the box's
 * name in a name-to-hint map and sets Ydts. Losing focus recomputes running totals, using the
 * previous period's stored row, and derived amounts in NsbEntity. Confirm inserts the record and
 * closes the dialog with a true result, while Cancel closes it with false.
 */
#pragma warning disable 1591
namespace ETRIMP_IntegrationPlatWPF.ViewModel 
{
        
        public class VatViewModel : ElraDor.Helper.ObservableObject {
            
            /// <summary>
            /// Created once in the constructor and used only by ColumnLostFocus to fetch the
            /// previous period's row.
            /// </summary>
            private readonly DradaZo.IntelligentReportDataCheckLogic dataCheckLogic;
            
            private System.Windows.Visibility showAll;
            
            /// <summary>
            /// The record being edited: ColumnLostFocus overwrites its derived fields in place, and
            /// Confirm inserts it.
            /// </summary>
            private DetailEntities.SC.nsb_info nsbEntity;
            
            /// <summary>
            /// Starts with the same hint that GetColumnFormats maps to its first key.
            /// </summary>
            private string ydts;
            
            /// <summary>
            /// Shared by all instances and created lazily on the first CancelCommand read.
            /// </summary>
            private static System.Action<System.Windows.Window> closeWindowAction;
            
            public System.Windows.Visibility ShowAll {
                get {
                    return this.showAll;
                }
                set {
                    this.showAll = value;
                    // The looked-up string is the property name that bindings receive in the
                    // change event.
                    this.RaisePropertyChanged(StringResources.HiddenStrings.Get(139596));
                }
            }
            
            public DetailEntities.SC.nsb_info NsbEntity {
                get {
                    return this.nsbEntity;
                }
                set {
                    this.nsbEntity = value;
                    this.RaisePropertyChanged(StringResources.HiddenStrings.Get(139614));
                }
            }
            
            public string Ydts {
                get {
                    return this.ydts;
                }
                set {
                    this.ydts = value;
                    this.RaisePropertyChanged(StringResources.HiddenStrings.Get(139636));
                }
            }
            
            public System.Windows.Input.ICommand MouseClickCommands {
                get {
                    // Each read builds a new command whose action flips ShowAll.
                    return new ElraDor.Helper.RelayCommand(new System.Action(this.TriggerAllControls));
                }
            }
            
            public System.Windows.Input.ICommand ConfirmCommand {
                get {
                    return new ElraDor.Helper.RelayCommand<System.Windows.Window>(new System.Action<System.Windows.Window>(this.Confirm));
                }
            }
            
            public System.Windows.Input.ICommand CancelCommand {
                get {
                    if ((VatViewModel.closeWindowAction == null)) {
                        VatViewModel.closeWindowAction = new System.Action<System.Windows.Window>(VatViewModel.CloseWindow);
                    }
                    return new ElraDor.Helper.RelayCommand<System.Windows.Window>(VatViewModel.closeWindowAction);
                }
            }
            
            public System.Windows.Input.ICommand LostFocusCommand {
                get {
                    return new ElraDor.Helper.RelayCommand<System.Windows.Controls.TextBox>(new System.Action<System.Windows.Controls.TextBox>(this.ColumnLostFocus));
                }
            }
            
            public System.Windows.Input.ICommand GotFocusCommand {
                get {
                    return new ElraDor.Helper.RelayCommand<System.Windows.Controls.TextBox>(new System.Action<System.Windows.Controls.TextBox>(this.ColumnFormatValidate));
                }
            }
            
            /// <summary>
            /// Builds a text-box-name-to-hint map on every call; Add throws on a repeated key, so
            /// all keys must stay distinct, while values may repeat.
            /// </summary>
            private System.Collections.Generic.Dictionary<string, string> GetColumnFormats()
            {
                System.Collections.Generic.Dictionary<string, string> columnFormats = new System.Collections.Generic.Dictionary<string, string>();
                columnFormats.Add(StringResources.HiddenStrings.Get(19244), StringResources.HiddenStrings.Get(139648));
                columnFormats.Add(StringResources.HiddenStrings.Get(139684), StringResources.HiddenStrings.Get(139702));
                columnFormats.Add(StringResources.HiddenStrings.Get(139756), StringResources.HiddenStrings.Get(139768));
                columnFormats.Add(StringResources.HiddenStrings.Get(139806), StringResources.HiddenStrings.Get(139822));
                columnFormats.Add(StringResources.HiddenStrings.Get(139860), StringResources.HiddenStrings.Get(139872));
                columnFormats.Add(StringResources.HiddenStrings.Get(139910), StringResources.HiddenStrings.Get(139922));
                columnFormats.Add(StringResources.HiddenStrings.Get(139960), StringResources.HiddenStrings.Get(139984));
                columnFormats.Add(StringResources.HiddenStrings.Get(140024), StringResources.HiddenStrings.Get(139702));
                columnFormats.Add(StringResources.HiddenStrings.Get(140048), StringResources.HiddenStrings.Get(140064));
                columnFormats.Add(StringResources.HiddenStrings.Get(140102), StringResources.HiddenStrings.Get(140114));
                columnFormats.Add(StringResources.HiddenStrings.Get(140152), StringResources.HiddenStrings.Get(140166));
                columnFormats.Add(StringResources.HiddenStrings.Get(140204), StringResources.HiddenStrings.Get(140218));
                columnFormats.Add(StringResources.HiddenStrings.Get(140256), StringResources.HiddenStrings.Get(140268));
                columnFormats.Add(StringResources.HiddenStrings.Get(140306), StringResources.HiddenStrings.Get(140322));
                // This box maps to an empty hint, so focusing it clears Ydts.
                columnFormats.Add(StringResources.HiddenStrings.Get(31610), "");
                return columnFormats;
            }
            
            public VatViewModel()
            {
                this.dataCheckLogic = new DradaZo.IntelligentReportDataCheckLogic();
                this.showAll = System.Windows.Visibility.Collapsed;
                this.nsbEntity = new DetailEntities.SC.nsb_info();
                this.ydts = StringResources.HiddenStrings.Get(139648);
            }
            
            /// <summary>
            /// Any value other than Visible, Hidden included, becomes Visible.
            /// </summary>
            private void TriggerAllControls() {
                this.ShowAll = ((this.ShowAll == System.Windows.Visibility.Visible) 
                            ? System.Windows.Visibility.Collapsed : System.Windows.Visibility.Visible);
            }
            
            /// <summary>
            /// Inserts through a fresh logic instance; if the insert throws, DialogResult is never
            /// set and the dialog stays open.
            /// </summary>
            private void Confirm(System.Windows.Window dialog) {
                new DradaZo.IntelligentReportDataCheckLogic().InsertNsbInfo(this.NsbEntity);
                dialog.DialogResult = true;
            }
            
            /// <summary>
            /// Setting DialogResult on a window shown with ShowDialog closes it with that result.
            /// </summary>
            private static void CloseWindow(object dialog) {
                ((System.Windows.Window)(dialog)).DialogResult = new System.Nullable<bool>(false);
            }
            
            /// <summary>
            /// The sender's Name decides which blocks run; several blocks can run for one box, in
            /// the order written.
            /// </summary>
            private void ColumnLostFocus(System.Windows.Controls.TextBox sdkse) {
                try {
                    string sb_ym = this.NsbEntity.sb_ym;
                    string text = string.Empty;
                    // sb_ym is read as four year digits then two month digits; any other length
                    // exits without changes, and a null sb_ym throws and is logged below.
                    if ((sb_ym.Length != 6)) {
                        return;
                    }
                    // When the month digits match the looked-up string, the previous period is the
                    // prior year joined to another resource string; otherwise the whole value is
                    // decremented as an int, e.g. "202305" becomes "202304".
                    if ((sb_ym.Substring(4, 2) == StringResources.HiddenStrings.Get(5574))) {
                        int previousYear = (ETRIMP_Common.CommonFunctions.ToInt(sb_ym.Substring(0, 4)) - 1);
                        text = string.Concat(previousYear.ToString(), StringResources.HiddenStrings.Get(5606));
                    }
                    else {
                        int previousMonth = (ETRIMP_Common.CommonFunctions.ToInt(sb_ym) - 1);
                        text = previousMonth.ToString();
                    }
                    if (sdkse.Name.Equals(StringResources.HiddenStrings.Get(19244))) {
                        decimal rmbAmtLj = new decimal(0);
                        // Only the first row of the first table is read; no row leaves the
                        // previous total at 0.
                        System.Data.DataSet dataSet = this.dataCheckLogic.Get_nsbsb_sbym(text);
                        if (((dataSet != null) 
                                    && ((dataSet.Tables.Count > 0) 
                                    && (dataSet.Tables[0].Rows.Count > 0)))) {
                            rmbAmtLj = ETRIMP_Common.CommonFunctions.ToDecimal(dataSet.Tables[0].Rows[0][StringResources.HiddenStrings.Get(139960)].ToString());
                        }
                        // Running total is previous cumulative plus the current amount, e.g. 1000
                        // + 200 = 1200; in the matched month the previous total is dropped and the
                        // total equals the current amount.
                        this.NsbEntity.rmb_amt_lj = (((sb_ym.Substring(4, 2) == StringResources.HiddenStrings.Get(5574)) 
                                    ? new decimal(0) : rmbAmtLj) + this.NsbEntity.rmb_amt);
                    }
                    if (sdkse.Name.Equals(StringResources.HiddenStrings.Get(139684))) {
                        decimal bmzdkseLj = new decimal(0);
                        System.Data.DataSet dataSet1 = this.dataCheckLogic.Get_nsbsb_sbym(text);
                        if (((dataSet1 != null) 
                                    && ((dataSet1.Tables.Count > 0) 
                                    && (dataSet1.Tables[0].Rows.Count > 0)))) {
                            // Same scheme as above, with a different stored column and target
                            // field.
                            bmzdkseLj = ETRIMP_Common.CommonFunctions.ToDecimal(dataSet1.Tables[0].Rows[0][StringResources.HiddenStrings.Get(140024)].ToString());
                        }
                        this.NsbEntity.bmzdkse_lj = (((sb_ym.Substring(4, 2) == StringResources.HiddenStrings.Get(5574)) 
                                    ? new decimal(0) : bmzdkseLj) + this.NsbEntity.bmzdkse);
                    }
                    // Contains does a substring match, so any name found anywhere inside the
                    // looked-up string triggers the recompute.
                    if (StringResources.HiddenStrings.Get(140360).Contains(sdkse.Name)) {
                        decimal jxse = this.NsbEntity.jxse;
                        decimal sqldse = this.NsbEntity.sqldse;
                        decimal jxsezc = this.NsbEntity.jxsezc;
                        decimal ytse = this.NsbEntity.ytse;
                        decimal cbse = this.NsbEntity.cbse;
                        decimal xxse = this.NsbEntity.xxse;
                        // E.g. jxse 500, sqldse 100, jxsezc 50, ytse 0, cbse 0 gives ydkse 550;
                        // with xxse 400, sdkse is 400, ynse 0 and qmldse 150; with xxse 800, sdkse
                        // is 550, ynse 250 and qmldse 0.
                        this.NsbEntity.ydkse = ((((jxse + sqldse) - jxsezc) - ytse) + cbse);
                        this.NsbEntity.sdkse = System.Math.Min(xxse, this.NsbEntity.ydkse);
                        this.NsbEntity.ynse = (xxse - this.NsbEntity.sdkse);
                        this.NsbEntity.qmldse = (this.NsbEntity.ydkse - this.NsbEntity.sdkse);
                    }
                    if (sdkse.Name.Equals(StringResources.HiddenStrings.Get(140306))) {
                        // Only warns when the entered value breaks qmldse = ydkse - sdkse; the
                        // value is left as entered.
                        if ((this.NsbEntity.qmldse != (this.NsbEntity.ydkse - this.NsbEntity.sdkse))) {
                            ElraDor.WPFWindow.ETRIMP_MessageBoxWPF.Show(null, StringResources.HiddenStrings.Get(140432));
                        }
                    }
                }
                catch (System.Exception ex) {
                    // Every failure, a null sender included, is logged under a fixed tag and not
                    // shown to the user.
                    ETRIMP_Common.CommonFunctions.WriteExceptionLog(ex, StringResources.HiddenStrings.Get(37020));
                }
            }
            
            private void ColumnFormatValidate(System.Windows.Controls.TextBox sdkse) {
                System.Collections.Generic.Dictionary<string, string> dictionary = this.GetColumnFormats();
                // Linear scan by name; a name not in the map leaves Ydts unchanged.
                foreach (System.Collections.Generic.KeyValuePair<string, string> v in dictionary) {
                    if (sdkse.Name.Equals(v.Key)) {
                        this.Ydts = v.Value;
                        break;
                    }
                }
            }
        }
}
#pragma warning restore 1591
