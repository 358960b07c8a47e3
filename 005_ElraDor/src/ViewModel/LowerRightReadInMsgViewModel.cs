/*
 * Holds the strings, the feedback list and the list's display state that a view binds to when
 * showing import feedback messages. Nothing is computed here: callers assign each property. Every
 * setter stores the value first and then raises a property-changed notification through
 * ObservableObject, so bound views refresh. No setter compares the old and new values, so
 * assigning an equal value still notifies.
 */
using ElraDor.Helper;
using ElraDor.Model;
using System.Collections.ObjectModel;
using System.Runtime.CompilerServices;

namespace ElraDor.ViewModel
{
    public class LowerRightReadInMsgViewModel : ObservableObject
    {
        /// <summary>
        /// Leaves every field at its default: the strings and the list are null and ShowState holds
        /// default(ShowState) until a caller assigns them.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public LowerRightReadInMsgViewModel()
        {

        }

        private string _Title;

        /// <summary>
        /// 主標題
        /// </summary>
        public string Title
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return _Title;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                _Title = value;
                // Notification comes after the assignment, so a listener that reads Title during
                // the event already sees the new value.
                this.RaisePropertyChanged(() => this.Title);
            }
        }

        private string _Text;

        /// <summary>
        /// 說明
        /// </summary>
        public string Text
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return _Text;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                _Text = value;
                this.RaisePropertyChanged(() => this.Text);
            }
        }

        /// <summary>
        /// Kept as a plain string, so whoever assigns it decides the time format; nothing here
        /// parses or checks it.
        /// </summary>
        private string _SB_NY;

        /// <summary>
        /// 送出時間
        /// </summary>
        public string SB_NY
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return _SB_NY;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                _SB_NY = value;
                this.RaisePropertyChanged(() => this.SB_NY);
            }
        }


        /// <summary>
        /// Only replacing the whole collection raises this notification. Adding or removing items
        /// on the current collection relies on ObservableCollection's own change events.
        /// </summary>
        private ObservableCollection<ReadInFeedbackInfoModel> _ReadInFeedbackInfoList;

        /// <summary>
        /// 匯入回饋訊息
        /// </summary>
        public ObservableCollection<ReadInFeedbackInfoModel> ReadInFeedbackInfoList
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return _ReadInFeedbackInfoList;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                _ReadInFeedbackInfoList = value;
                this.RaisePropertyChanged(() => this.ReadInFeedbackInfoList);
            }
        }

        /// <summary>
        /// Controls how the feedback list block is shown and notifies bindings like the other
        /// properties.
        /// </summary>
        private ShowState _ShowState;

        /// <summary>
        /// 回饋訊息列表區塊狀態
        /// </summary>
        public ShowState ShowState
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return _ShowState;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                _ShowState = value;
                this.RaisePropertyChanged(() => this.ShowState);
            }
        }

        /// <summary>
        /// Holds the detailed explanation alongside the shorter Text.
        /// </summary>
        private string _ExplainText;

        /// <summary>
        /// 詳細說明
        /// </summary>
        public string ExplainText
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return _ExplainText;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                _ExplainText = value;
                this.RaisePropertyChanged(() => this.ExplainText);
            }
        }
    }
}
