/*
 * Exposes the overdue screen's toolbar actions as WPF commands and builds text for them. Each
 * command property wraps a view-model method in a RelayCommand; the declaration command takes a
 * MetroWindow argument and the template download takes an object. ShowProcessingMessage runs a
 * dialog action on the UI thread and then clears _isDeclaring. GetOverdueMessage builds multi-line
 * text from the selected left-list item, choosing its lines by _businessType.
 */
namespace ETRIMP_IntegrationPlatWPF.Overdue.ViewModel
{
    public partial class OverdueViewModel : ElraDor.Helper.ObservableObject
    {
        #region Command

        /// <summary>
        /// 导出报关单
        /// </summary>
        public System.Windows.Input.ICommand ExportCommand
        {
            // A new RelayCommand is created on every get, so each read of the property by a
            // binding gets a separate command instance. The same holds for every command property
            // here.
            get
            {
                return new ElraDor.Helper.RelayCommand(ExportSelected);
            }
        }

        /// <summary>
        /// 打印报关单
        /// </summary>
        public System.Windows.Input.ICommand PrintCommand
        {
            get
            {
                return new ElraDor.Helper.RelayCommand(PrintRightList);
            }
        }

        /// <summary>
        /// 反馈信息
        /// </summary>
        public System.Windows.Input.ICommand FKReadCommand
        {
            get
            {
                return new ElraDor.Helper.RelayCommand(ShowFeedbackReadIn);
            }
        }


        /// <summary>
        /// 申报
        /// </summary>
        public System.Windows.Input.ICommand DeclarationCommand
        {
            get
            {
                // Typed to MetroWindow so the view can pass a window as the command parameter into
                // StartDeclaration.
                return new ElraDor.Helper.RelayCommand<MahApps.Metro.Controls.MetroWindow>(StartDeclaration);
            }
        }

        /// <summary>
        /// 导入
        /// </summary>
        public System.Windows.Input.ICommand BtnImportCommand
        {
            get
            {
                return new ElraDor.Helper.RelayCommand(ShowImportWindow);
            }
        }

        /// <summary>
        /// 取消
        /// </summary>
        public System.Windows.Input.ICommand DataToCancelCommand
        {
            get
            {
                return new ElraDor.Helper.RelayCommand(CancelSelection);
            }
        }

        /// <summary>
        /// 下载导入模板
        /// </summary>
        public System.Windows.Input.ICommand BtnDownloadTemplateCommand
        {
            get
            {
                return new ElraDor.Helper.RelayCommand<object>(ExecuteOpenDownloadTemplate);
            }
        }
        #endregion
        /// <summary>
        /// 弹出处理中功能消息框
        /// </summary>
        /// <param name="declareWin"></param>
        private void ShowProcessingMessage(WinDeclare declareWin)
        {
            // The window is stored on a DeclareWindowDialog instance, and that instance's
            // JaaqjpNwtUs method becomes the delegate. This is how the callback reaches
            // declareWin.
            System.Action action;
            OverdueViewModel.DeclareWindowDialog state;
            state = new OverdueViewModel.DeclareWindowDialog();
            state.mSLqjcqi8Po = declareWin;
            action = new System.Action(state.JaaqjpNwtUs);
            // Dispatcher.Invoke is synchronous: the caller blocks until the action finishes on the
            // UI thread, so this method can be called from a background thread.
            System.Windows.Application.Current.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Normal, action);
            // Runs only after the dispatched action returns, so _isDeclaring stays set while the
            // dialog work runs.
            _isDeclaring = false;
        }
        private string GetOverdueMessage()
        {
            System.Text.StringBuilder builder = new System.Text.StringBuilder();
            // With nothing selected, the result is an empty string rather than null.
            if (WuxxInfoLeftSelectItem == null)
                return builder.ToString();
            // The branches test _businessType in order and the first match wins. A value that
            // matches none falls through and yields an empty string. Each AppendLine ends its text
            // with a newline, so a branch that appends code and name gives a two-line message.
            string item = this._businessType;
            if (item == "" || item == "")
            {
                builder.AppendLine(
                string.Concat(
                "",
                WuxxInfoLeftSelectItem.OverTypecode,
                ""));
                builder.AppendLine(
                string.Concat(
                "",
                WuxxInfoLeftSelectItem.OverTypeName,
                ""));
            }
            else if (item == "")
            {
                builder.AppendLine(
                string.Concat(
                "",
                WuxxInfoLeftSelectItem.OverTypecode,
                ""));
            }
            else if (item == "" || item == "")
            {
                builder.AppendLine(
                string.Concat(
                "",
                WuxxInfoLeftSelectItem.OverTypecode,
                ""));
                // In this branch the type-name line is added only when the declaration system is
                // SingleWindow; otherwise only the type code appears.
                if (ETRIMP_Common.GlobalSystemParam.CurrentSBVersionType == ETRIMP_Common.CommonEnum.DeclareSystemType.SingleWindow)
                {
                    builder.AppendLine(
                    string.Concat(
                    "",
                    WuxxInfoLeftSelectItem.OverTypeName,
                    ""));
                }
            }
            else if (item == "" || item == "")
            {
                builder.AppendLine(
                string.Concat(
                "",
                WuxxInfoLeftSelectItem.OverTypecode,
                ""));
            }
            else if (item == "")
            {
                builder.AppendLine(
                string.Concat(
                "",
                WuxxInfoLeftSelectItem.OverTypecode,
                ""));
                builder.AppendLine(
                string.Concat(
                "",
                WuxxInfoLeftSelectItem.OverTypeName,
                ""));
            }

            return builder.ToString();

        }
    }
}
