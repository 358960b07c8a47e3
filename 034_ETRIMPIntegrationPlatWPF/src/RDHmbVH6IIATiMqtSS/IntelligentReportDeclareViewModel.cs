/*
 * Wraps single framework and business calls in static helpers that take and return object and cast
 * inside, and holds the per-run state of a declaration sequence for the intelligent report screen.
 * DeclareTaskState's three step methods each take a Task argument they never read, and their data
 * dependencies fix their order: LoadDeclarationData fills DeclarationData, GenerateXmlData reads
 * it and fills XmlResult, and ShowXmlResult reads XmlResult. On success, ShowXmlResult hands a
 * PreviewUpdate to the UI dispatcher and then updates the Owner fields and starts a cloud backup.
 * On failure, it reports through Owner.OnDeclareStepFailed instead. Every step reaches the view
 * model through the Owner field, which must be set before any step runs.
 */
namespace RDHmbVH6IIATiMqtSS
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Data;
    using System.Diagnostics;
    using System.IO;
    using System.Runtime.CompilerServices;
    using System.Text;
    using System.Threading;
    using System.Threading.Tasks;
    using System.Windows;
    using System.Windows.Threading;
    using MahApps.Metro.Controls;
    using ETRIMP_Common;
    using ElraDor.BizLogic;
    using ElraDor.Helper;
    using ElraDor.ViewModel;
    using ElraDor.WPFWindow;
    using DradaZo;
    using ETRIMP_IntegrationPlatWPF.ViewModel;
    using CylaVio;
    using sGPVyyUI3dT6VMJObh;

    internal partial class IntelligentReportDeclareViewModel : ObservableObject
    {
        /// <summary>
        /// The source must be a CancellationTokenSource. Any other type throws
        /// InvalidCastException, and null throws when the property is read.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool IsCancellationRequested(object source) {
            return ((CancellationTokenSource) source).IsCancellationRequested;
        }

        /// <summary>
        /// Sets the export flag on a MoreDataExportViewModel. Any other type throws
        /// InvalidCastException.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetIsMoreDataExport(object viewModel, bool value) {
            ((MoreDataExportViewModel) viewModel).IsMoreDataExport = value;
        }

        /// <summary>
        /// Forwards to WFAJWc6I7nWLJyybhvV.o6nEv45zhZTRm. Each nested class has its own copy of
        /// this helper, and DeclareTaskState and DeclareFailureNotice call it first in their
        /// constructors.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void InitializeRuntime() {
            WFAJWc6I7nWLJyybhvV.o6nEv45zhZTRm();
        }

        /// <summary>
        /// Works only on a Collection&lt;fv0Kreu1Fo18n1Tud8&gt;. A list of any other element type
        /// fails the cast.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int GetItemCount(object items) {
            return ((Collection<fv0Kreu1Fo18n1Tud8>) items).Count;
        }

        /// <summary>
        /// The length comes from CommonFunctions.GetStringLen, not from string.Length, so the two
        /// may differ.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int GetStringLength(object text) {
            return CommonFunctions.GetStringLen((string) text);
        }

        /// <summary>
        /// Passes the code to DataDealWith_HZ on the check logic and returns nothing, so any result
        /// is observable only through that logic object.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void DealWithSummaryData(object logic, object code) {
            ((IntelligentReportDataCheckLogic) logic).DataDealWith_HZ((string) code);
        }

        /// <summary>
        /// Same call as the copy nested in DeclareFailureNotice; both run FileDelareSet on the
        /// given platform view model.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void FileDeclareSet(object viewModel) {
            ((IntegrationPlatViewModel) viewModel).FileDelareSet();
        }

        /// <summary>
        /// The name, table, text and stream are cast, but parameters is passed through uncast, so
        /// its type is checked by ReportHelper.Print, not here.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object PrintReport(object helper, object name, object table, object parameters, object text, object stream) {
            return ((ReportHelper) helper).Print((string) name, (DataTable) table, parameters, (string) text, (Stream) stream);
        }

        /// <summary>
        /// Writes to the process console, which a WPF application normally has no window for.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void WriteLine(object text) {
            Console.WriteLine((string) text);
        }

        /// <summary>
        /// Takes exactly one argument, so the format may use only {0}. For example, "{0} rows" with
        /// 3 gives "3 rows", while a {1} throws FormatException.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object Format(object format, object argument) {
            return string.Format((string) format, argument);
        }

        /// <summary>
        /// The upload result is cast to object[] and boxed back to object, so callers must cast
        /// again to index it.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object UploadSingleWindowFile(object processing, bool flag, object path) {
            return (object[]) ((DeclareUpLoadProcessing) processing).ASingleWindowUpLoadFile(flag, (string) path);
        }

        /// <summary>
        /// Returns the started Process, or null when no new process is started, for example when an
        /// existing process handles the file.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object OpenFile(object path) {
            return Process.Start((string) path);
        }

        /// <summary>
        /// The path comes from SysLogic and is returned as object, so callers cast it back to its
        /// type.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetDeclaringSysPath() {
            return SysLogic.GetDeclaringSysPath();
        }

        /// <summary>
        /// Delegates to SysLogic.CloseProcess by name, and no result is reported back.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void CloseProcess(object name) {
            SysLogic.CloseProcess((string) name);
        }

        /// <summary>
        /// The arguments must be an object[] and are passed unchanged to SysLogic.StartProcess,
        /// whose bool result is returned.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool StartProcess(object path, object arguments) {
            return SysLogic.StartProcess((string) path, (object[]) arguments);
        }

        /// <summary>
        /// Returned as object, like the declaring system path above.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetRemoteDeclarationPath() {
            return SysLogic.GetRemoteDeclarationPath();
        }

        /// <summary>
        /// Returns Application.MainWindow, which can be null before a main window is set.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetMainWindow(object application) {
            return ((Application) application).MainWindow;
        }

        /// <summary>
        /// Both values must be Windows. WPF rejects an owner that has not been shown, and it
        /// rejects making a window its own owner.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetOwner(object window, object owner) {
            ((Window) window).Owner = (Window) owner;
        }

        /// <summary>
        /// DataContext is inherited through the element tree, so this can return an ancestor's
        /// context or null.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetDataContext(object element) {
            return ((FrameworkElement) element).DataContext;
        }

        /// <summary>
        /// Only an OptionViewModel is accepted. The chosen menu is assigned as given.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetSelectedOptionMenu(object viewModel, OptionMenu menu) {
            ((OptionViewModel) viewModel).SelectedOptionMenu = menu;
        }

        /// <summary>
        /// Triggers SetGlobalSystemParam on the signature object, which the PDF preview code may
        /// depend on.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetSignatureSystemParam(object signature) {
            ((DeclareSignaturePDF) signature).SetGlobalSystemParam();
        }

        /// <summary>
        /// Application.Windows lists the windows created on the application's UI thread.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetWindows(object application) {
            return ((Application) application).Windows;
        }

        /// <summary>
        /// Sets only the folder path. LoadPdf must be called after it for the viewer to read the
        /// new folder.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetFolderPathPdf(object viewModel, object folderPath) {
            ((PDFViewerViewModel) viewModel).FolderPathPDF = (string) folderPath;
        }

        /// <summary>
        /// The flag is passed straight to LoadMethod; its meaning is defined there.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void LoadPdf(object viewModel, bool flag) {
            ((PDFViewerViewModel) viewModel).LoadMethod(flag);
        }

        /// <summary>
        /// A Window property, so it must be set on the window's own UI thread.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetWindowState(object window, WindowState state) {
            ((Window) window).WindowState = state;
        }

        /// <summary>
        /// True only while this window has focus within the application.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool IsWindowActive(object window) {
            return ((Window) window).IsActive;
        }

        private sealed partial class DeclareTaskState
        {
            /// <summary>
            /// Passed unchanged to GetDeclarationData_HZ in LoadDeclarationData.
            /// </summary>
            public object[] Parameters;
            /// <summary>
            /// After loading, slots 1 to 3 feed GenerateXmlData. That step then overwrites this
            /// field with the same array it stores in XmlResult.
            /// </summary>
            public object[] DeclarationData;
            /// <summary>
            /// Slot layout as read below: 0 a bool failure flag, 1 a StringBuilder message, 2 a
            /// DataTable, 3 a string, 4 a bool, 5 a path string.
            /// </summary>
            public object[] XmlResult;
            /// <summary>
            /// The view model whose fields every step reads and updates. It must be set before the
            /// first step.
            /// </summary>
            public IntelligentReportDeclareViewModel Owner;

            /// <summary>
            /// Calls InitializeRuntime before esWaVSAMrcbFveMuoYLZ, so that call sees the runtime
            /// already prepared.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            public DeclareTaskState() {
                InitializeRuntime();
                esWaVSAMrcbFveMuoYLZ(this);
            }

            /// <summary>
            /// The task argument is ignored. Owner.xpZermitWQ is cast to
            /// IntelligentReportDataCheckLogic inside GetDeclarationData, and cp0ejRGr3H and
            /// KoJeymAq8o are cast to strings.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            public void LoadDeclarationData(Task task) {
                // A null result is reported through OnDeclareStepFailed, but execution still goes on. The
                // next step reads DeclarationData[1] to [3], so it needs a non-null array to run.
                DeclarationData = (object[]) GetDeclarationData(Owner.xpZermitWQ, Owner.cp0ejRGr3H, Owner.KoJeymAq8o, Parameters, GetString(261020));
                if (DeclarationData == null) {
                    Owner.OnDeclareStepFailed("");
                }
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            public void GenerateXmlData(Task task) {
                // Slot 1 is cast to string, slot 2 to List<Declare> and slot 3 to DataSet.
                // Owner.JuBeWq75A9 is passed too, and ShowXmlResult stores a new value in that
                // field after a run without failure.
                this.XmlResult = this.DeclarationData = ((IntelligentReportDataCheckLogic) Owner.xpZermitWQ).GeneratedXmlData_HZ((string)Owner.cp0ejRGr3H, (string)this.DeclarationData[1], (string)Owner.JuBeWq75A9, (List<ETRIMP_BusinessLogic.Declare>)this.DeclarationData[2], (DataSet)this.DeclarationData[3]);
                // An empty message is passed because the generator returned no result array to
                // take text from.
                if (this.XmlResult == null) {
                    Owner.OnDeclareStepFailed("");
                }
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            public void ShowXmlResult(Task task) {
                PreviewUpdate update = new PreviewUpdate();
                update.State = this;
                // The failure flag is in slot 0, and slots 1 and 2 are copied into the
                // PreviewUpdate even when this run fails.
                bool failed = (bool) this.XmlResult[0];
                update.Message = (StringBuilder) this.XmlResult[1];
                update.Table = (DataTable) this.XmlResult[2];
                // On failure the message text is handed on before the builder is cleared, and the
                // early return leaves JuBeWq75A9, CancelOrDeclare, ListShowHZ and the cloud backup
                // untouched.
                if (failed) {
                    Owner.OnDeclareStepFailed(update.Message.ToString());
                    ClearBuilder(update.Message);
                    return;
                }
                // Dispatcher.Invoke is synchronous, so ShowPreview has completed on the UI thread
                // before the following lines run. From the UI thread itself, it runs directly.
                InvokeWithPriority(GetDispatcher(GetCurrentApplication()), DispatcherPriority.Normal, new Action(update.ShowPreview));
                // Slot 3 replaces JuBeWq75A9, which the next GenerateXmlData call passes to the
                // generator.
                Owner.JuBeWq75A9 = (string)this.XmlResult[3];
                SetCancelOrDeclare(IntegrationPlatViewModel.instance, GetString(186598));
                // The list is rebuilt from the same code used to generate the XML, so it reflects
                // this run.
                Owner.ListShowHZ = ((IntelligentReportDataCheckLogic) Owner.xpZermitWQ).SJSCSC((string)Owner.cp0ejRGr3H);
                // The backup runs last and only on the success path.
                BackupToCloud(Owner.cloudBackupLogic);
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            internal static void InitializeRuntime() {
                WFAJWc6I7nWLJyybhvV.o6nEv45zhZTRm();
            }

            /// <summary>
            /// Blocks the calling thread, so it must not run on the UI dispatcher.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            internal static void Sleep(int milliseconds) {
                Thread.Sleep(milliseconds);
            }

            /// <summary>
            /// Looks up a resource string by number. The value is whatever
            /// StringResources.HiddenStrings holds for that id.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            internal static object GetString(int id) {
                return StringResources.HiddenStrings.Get(id);
            }

            /// <summary>
            /// Both values are cast before logging, so the first must be an Exception and the
            /// second a string.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            internal static void WriteExceptionLog(object exception, object text) {
                CommonFunctions.WriteExceptionLog((Exception) exception, (string) text);
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            internal static object GetCurrentApplication() {
                return Application.Current;
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            internal static object GetDispatcher(object dispatcherObject) {
                return ((DispatcherObject) dispatcherObject).Dispatcher;
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            internal static object InvokeWithArguments(object dispatcher, object method, object arguments) {
                // The array items are passed as the delegate's parameters, and the call waits for
                // the delegate to return.
                return ((Dispatcher) dispatcher).Invoke((Delegate) method, (object[]) arguments);
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            internal static object GetSummaryList(object logic, bool first, object code, bool second, object text) {
                // The result is cast to object[] and returned as object, so callers must cast it
                // again.
                return (object[]) ((IntelligentReportDataCheckLogic) logic).GetSBList_HZ(first, (string) code, second, (string) text);
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            internal static object GetDeclarationData(object logic, object code, object period, object parameters, object text) {
                return (object[]) ((IntelligentReportDataCheckLogic) logic).GetDeclarationData_HZ((string) code, (string) period, (object[]) parameters, (string) text);
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            internal static object ClearBuilder(object builder) {
                // StringBuilder.Clear empties the builder in place and returns the same instance.
                return ((StringBuilder) builder).Clear();
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            internal static object InvokeWithPriority(object dispatcher, DispatcherPriority priority, object method) {
                // Waits for the delegate to finish on the dispatcher's thread at the given
                // priority.
                return ((Dispatcher) dispatcher).Invoke(priority, (Delegate) method);
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            internal static void SetCancelOrDeclare(object viewModel, object text) {
                ((IntegrationPlatViewModel) viewModel).CancelOrDeclare = (string) text;
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            internal static void BackupToCloud(object logic) {
                ((CloudBackupLogic) logic).SbAutoCloudBackData();
            }

            private sealed partial class DeclareFailureNotice
            {
                /// <summary>
                /// Cast to DeclareTaskState in ShowFailure to reach its Owner.
                /// </summary>
                public object Parent;
                /// <summary>
                /// Cast to string and shown as the message box text.
                /// </summary>
                public object Message;

                [MethodImpl(MethodImplOptions.NoInlining)]
                public DeclareFailureNotice() {
                    // Calls InitializeRuntime before xiytZnAM5H1xaiCVMOVQ, the same order as the
                    // other nested constructors.
                    InitializeRuntime();
                    xiytZnAM5H1xaiCVMOVQ(this);
                }

                [MethodImpl(MethodImplOptions.NoInlining)]
                public void ShowFailure() {
                    // The message box gets a null owner window. The resets below run after this
                    // Show call returns.
                    ETRIMP_MessageBoxWPF.Show((MetroWindow) null, (string) this.Message, ETRIMP_MessageBoxCaption.温馨提示, ETRIMP_MessageBoxIcon.None, ETRIMP_MessageBoxButtons.OK);
                    // Clearing the success flag, zeroing the progress, hiding the declare panel
                    // and clearing the result put the screen back to its state before declaring.
                    IntegrationPlatViewModel.instance.IsDeclareDataSuccess = false;
                    SetProgressBarTag(IntegrationPlatViewModel.instance, 0d);
                    ((DeclareTaskState)this.Parent).Owner.DelareVisibility = Visibility.Collapsed;
                    ((DeclareTaskState)this.Parent).Owner.ClearDeclarationResult();
                    // FileDelareSet runs before the button text is set, so the Vsp3iwxRDK text
                    // assigned next is the one left in CancelOrDeclare.
                    FileDeclareSet(IntegrationPlatViewModel.instance);
                    SetCancelOrDeclare(IntegrationPlatViewModel.instance, ((DeclareTaskState)this.Parent).Owner.Vsp3iwxRDK);
                }

                [MethodImpl(MethodImplOptions.NoInlining)]
                internal static void InitializeRuntime() {
                    WFAJWc6I7nWLJyybhvV.o6nEv45zhZTRm();
                }

                [MethodImpl(MethodImplOptions.NoInlining)]
                internal static void SetProgressBarTag(object viewModel, double value) {
                    ((IntegrationPlatViewModel) viewModel).ProgressBarTag = value;
                }

                [MethodImpl(MethodImplOptions.NoInlining)]
                internal static void FileDeclareSet(object viewModel) {
                    ((IntegrationPlatViewModel) viewModel).FileDelareSet();
                }

                [MethodImpl(MethodImplOptions.NoInlining)]
                internal static void SetCancelOrDeclare(object viewModel, object text) {
                    ((IntegrationPlatViewModel) viewModel).CancelOrDeclare = (string) text;
                }
            }

            private sealed partial class PreviewUpdate
            {
                /// <summary>
                /// Holds the DeclareTaskState that ShowPreview reads XmlResult and Owner from.
                /// </summary>
                public object State;
                public object Message;
                public object Table;

                [MethodImpl(MethodImplOptions.NoInlining)]
                public PreviewUpdate() {
                    // Calls eodl7oAMNfdAtY4Vm2CR and XEwg3kAMu0MdtaS8tej0 instead of
                    // InitializeRuntime.
                    eodl7oAMNfdAtY4Vm2CR();
                    XEwg3kAMu0MdtaS8tej0(this);
                }

                /// <summary>
                /// Runs on the UI thread through InvokeWithPriority. Slot 5 is stored in aB23TFhvbY
                /// first, because the visibility check reads it back from there.
                /// </summary>
                [MethodImpl(MethodImplOptions.NoInlining)]
                public void ShowPreview() {
                    ((DeclareTaskState) this.State).Owner.aB23TFhvbY = (string) ((DeclareTaskState) this.State).XmlResult[5];
                    // The preview is shown only when previews are enabled and the stored path
                    // passes PdfFolderExists. Otherwise it is collapsed, so a stale preview
                    // cannot stay visible.
                    if (GlobalSystemParam.PDF_IsShowPreview && PdfFolderExists(((DeclareTaskState) this.State).Owner.aB23TFhvbY)) {
                        ((DeclareTaskState) this.State).Owner.PdfPreviewVisibility = Visibility.Visible;
                    }
                    else {
                        ((DeclareTaskState) this.State).Owner.PdfPreviewVisibility = Visibility.Collapsed;
                    }
                    ((DeclareTaskState) this.State).Owner.DelareVisibility = Visibility.Collapsed;
                    ((DeclareTaskState) this.State).Owner.Path = this.Message.ToString();
                    ((DeclareTaskState) this.State).Owner.ShowDeclareResult((DataTable) this.Table);
                    ((DeclareTaskState) this.State).Owner.p0j0I9lrHQ("");
                    // Only in the Self_Print mode is YCSBVisibility touched. In any other mode it
                    // keeps its previous value.
                    if (GlobalSystemParam.DeclarationWays != CommonEnum.DeclarationWays.Self_Print) {
                        return;
                    }
                    // Slot 4 of the XML result decides whether the YCSB section is shown.
                    if ((bool) ((DeclareTaskState) this.State).XmlResult[4]) {
                        ((DeclareTaskState) this.State).Owner.YCSBVisibility = Visibility.Visible;
                    }
                    else {
                        ((DeclareTaskState) this.State).Owner.YCSBVisibility = Visibility.Collapsed;
                    }
                }
            }
        }
    }
}
