/*
 * Describes one field of an entry form: its name, maximum length, value type, the text shown for
 * it and its watermark text. Each setter stores the value and then calls RaisePropertyChanged with
 * the property's name.
 */
using System;
using ElraDor.Helper;

namespace LannoRel.Model
{
    public class FieldUpdateProperty : ObservableObject
    {
        private string _strFieldName;
        /// <summary>
        /// 字段名
        /// </summary>
        public string FieldName
        {
            get { return _strFieldName; }
            set
            {
                _strFieldName = value;
                // The string passed to RaisePropertyChanged must match the property name exactly.
                RaisePropertyChanged("FieldName");
            }
        }

        private int _fieldMaxLength;
        /// <summary>
        /// An int that defaults to 0 until it is assigned. The setter checks no range.
        /// </summary>
        public int FieldMaxLength
        {
            get { return _fieldMaxLength; }
            set
            {
                _fieldMaxLength = value;
                RaisePropertyChanged("FieldMaxLength");
            }
        }


        private Type _fieldType;
        /// <summary>
        /// Stores a System.Type, which may be null.
        /// </summary>
        public Type FieldType
        {
            get { return _fieldType; }
            set
            {
                _fieldType = value;
                RaisePropertyChanged("FieldType");
            }
        }

        private string _fieldText;
        /// <summary>
        /// 界面显示字段
        /// </summary>
        public string FieldText
        {
            get { return _fieldText; }
            set
            {
                _fieldText = value;
                RaisePropertyChanged("FieldText");
            }
        }

        /// <summary>
        /// Kept separately from FieldText, so one field can carry both a visible label and a
        /// watermark.
        /// </summary>
        private string _fieldShuiYinText;
        /// <summary>
        /// 界面显示水印字符
        /// </summary>
        public string FieldShuiYinText
        {
            get { return _fieldShuiYinText; }
            set
            {
                _fieldShuiYinText = value;
                RaisePropertyChanged("FieldShuiYinText");
            }
        }

        /// <summary>
        /// Leaves every member at its default: null strings, a null Type and a length of 0.
        /// </summary>
        public FieldUpdateProperty()
        {
        }
    }
}
