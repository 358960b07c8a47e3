/*
 * Carries the finished export task from StartExportFile's continuation to ExportedFile handlers.
 * The parameterless form, used for ExportingFile, holds no task.
 */
using System;
using System.Threading.Tasks;

namespace ElraDor.ViewModel
{
    public partial class ExportViewModelBase
    {
        /// <summary>
        /// 导出处理完成后的结果
        /// </summary>
        public class ExportEventArgs : EventArgs
        {
            private Task<bool> _Task;
            public ExportEventArgs(Task<bool> task)
            {
                _Task = task;
            }

            public ExportEventArgs()
            {

            }
        }
    }
}
