/*
 * A general bindable message record that holds an id, title, text and timestamp, plus three UI
 * flags for selection, read state and focus. Each setter writes its backing field and then calls
 * RaisePropertyChanged with the property name, so listeners see the new value when they are
 * notified. No setter checks or compares values.
 */
using ElraDor.Helper;
using System;

namespace ETRIMP_IntegrationPlatWPF.Model
{
    /// <summary>
    /// 消息实体（通用）
    /// </summary>
    public class MessageEntity : ObservableObject
    {
        /// <summary>
        /// 选中状态
        /// </summary>
        private bool _isChecked;

        /// <summary>
        /// 是否已读
        /// </summary>
        private bool _isOrNotRead;

        private bool _isFocus;

        /// <summary>
        /// 消息主题
        /// </summary>
        private string _messageTitle;

        /// <summary>
        /// 消息时间
        /// </summary>
        private DateTime _messageDateTime;
        /// <summary>
        /// 消息Id
        /// </summary>
        private int _messageId;
        /// <summary>
        /// 消息内容
        /// </summary>
        private string _messageText;

        /// <summary>
        /// The selection flag is separate from the read flag, and setting one never changes the
        /// other.
        /// </summary>
        public bool IsChecked
        {
            get { return _isChecked; }
            set
            {
                _isChecked = value;
                this.RaisePropertyChanged("IsChecked");
            }
        }

        /// <summary>
        /// True when the message has been read; it is false until set.
        /// </summary>
        public bool IsOrNotRead
        {
            get { return _isOrNotRead; }
            set
            {
                _isOrNotRead = value;
                this.RaisePropertyChanged("IsOrNotRead");
            }
        }

        public string MessageTitle
        {
            get { return _messageTitle; }
            set
            {
                _messageTitle = value;
                this.RaisePropertyChanged("MessageTitle");
            }
        }

        /// <summary>
        /// Focus state for the message, stored in _isFocus and notified the same way as the other
        /// flags.
        /// </summary>
        public bool IsFocus
        {
            get { return _isFocus; }
            set
            {
                _isFocus = value;
                this.RaisePropertyChanged("IsFocus");
            }
        }

        /// <summary>
        /// Holds DateTime.MinValue until assigned, because the backing field is a value type.
        /// </summary>
        public DateTime MessageDateTime
        {
            get { return _messageDateTime; }
            set
            {
                _messageDateTime = value;
                this.RaisePropertyChanged("MessageDateTime");
            }
        }

        /// <summary>
        /// Holds 0 until assigned, and nothing here keeps ids unique across instances.
        /// </summary>
        public int MessageId
        {
            get { return _messageId; }
            set
            {
                _messageId = value;
                this.RaisePropertyChanged("MessageId");
            }
        }

        public string MessageText
        {
            get { return _messageText; }
            set
            {
                _messageText = value;
                this.RaisePropertyChanged("MessageText");
            }
        }

        /// <summary>
        /// Strings start null, the flags start false and the id starts at zero.
        /// </summary>
        public MessageEntity()
        {
        }
    }
}
