/*
 * Holds one bindable result entry for a view: a caption, a figure, colour names and some
 * descriptive text fields. It derives from ObservableObject, and each property setter stores the
 * value and then raises a change notification, so bindings refresh when a value is replaced after
 * construction.
 */
using ElraDor.Helper;

namespace ETRIMP_IntegrationPlatWPF.Model
{
    public class BallInformationDataBase : ObservableObject
    {
        /// <summary>
        /// Leaves every field null; callers fill the entry through the setters, and each of those
        /// raises its notification.
        /// </summary>
        public BallInformationDataBase()
        {
        }

        /// <summary>One result line of a ball: caption, figure, colour (the check pages' short form; the command is not kept).</summary>
        public BallInformationDataBase(string title, string num, BallColorEnum color, object command = null)
        {
            // Writes the backing fields directly, so no change notifications fire here. TableName,
            // InfoSource, CheckType and ExportObject stay null until set.
            _title = title;
            _num = num;
            // Both colour strings come from the same enum member name. For example, a member named
            // Red gives "Red" for both TextColor and BallColor, and they differ only if a setter
            // changes one later.
            _textColor = color.ToString();
            _ballColor = color.ToString();
        }

        /// <summary>
        /// 标题
        /// </summary>
        private string _title;
        public string Title
        {
            get
            {
                return _title;
            }
            set
            {
                _title = value;
                // The string passed must match the property name exactly, or bound views never see
                // the change after a rename.
                this.RaisePropertyChanged("Title");
            }
        }

        /// <summary>
        /// 本季度/本月订单
        /// </summary>
        private string _num;
        public string Num
        {
            get
            {
                return _num;
            }
            set
            {
                _num = value;
                this.RaisePropertyChanged("Num");
            }
        }
        /// <summary>
        /// 文字颜色
        /// </summary>
        private string _textColor;
        public string TextColor
        {
            get
            {
                return _textColor;
            }
            set
            {
                _textColor = value;
                this.RaisePropertyChanged("TextColor");
            }
        }

        /// <summary>
        /// 数据表名
        /// </summary>
        private string _tableName;
        public string TableName
        {
            get
            {
                return _tableName;
            }
            set
            {
                _tableName = value;
                this.RaisePropertyChanged("TableName");
            }
        }

        // 信息来源 / 检查类型 / 小球颜色 / 导出对象 (the produce page's result lines, ProduceAutotrophyViewModel.CheckSerialNumber)
        private string _infoSource;
        public string InfoSource
        {
            get { return _infoSource; }
            set { _infoSource = value; this.RaisePropertyChanged("InfoSource"); }
        }
        private string _checkType;
        public string CheckType
        {
            get { return _checkType; }
            set { _checkType = value; this.RaisePropertyChanged("CheckType"); }
        }
        private string _ballColor;
        public string BallColor
        {
            get { return _ballColor; }
            set { _ballColor = value; this.RaisePropertyChanged("BallColor"); }
        }
        private string _exportObject;
        public string ExportObject
        {
            get { return _exportObject; }
            set { _exportObject = value; this.RaisePropertyChanged("ExportObject"); }
        }
    }
}
