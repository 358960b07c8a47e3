/*
 * Two observable data classes describe a change request: the outer one holds a date, a number, a
 * note, a flag and a collection of per-field change entries. Each entry holds a field meaning, its
 * old and new text, and two string-to-string dictionaries. Every setter stores the value and then
 * calls RaisePropertyChanged with the property name. The constructors create empty collections so
 * that new objects start with containers rather than null.
 */
using ElraDor;
using ElraDor.Helper;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;

namespace ETRIMP_IntegrationPlatWPF.Model
{
    /// <summary>
    /// 进境检疫单变更单模型
    /// </summary>
    public class EIFilingChangeModel : ObservableObject
    {
        private DateTime _sqDate;
        public DateTime SqDate
        {
            get { return _sqDate; }
            set
            {
                // The setter never compares the new value with the old one, so assigning the same
                // date still raises the change call. The literal "SqDate" must be renamed along
                // with the property, since nothing checks that the two match.
                _sqDate = value;
                this.RaisePropertyChanged("SqDate");
            }
        }

        /// <summary>
        /// 变更内容的集合
        /// </summary>
        private ObservableCollection<EIFilingContentOfChange> _contentOfChangeCollection;

        /// <summary>
        /// Replacing the collection raises the change call for this property. Adding or removing
        /// items only goes through ObservableCollection's own CollectionChanged event.
        /// </summary>
        public ObservableCollection<EIFilingContentOfChange> ContentOfChangeCollection
        {
            get { return _contentOfChangeCollection; }
            set
            {
                _contentOfChangeCollection = value;
                this.RaisePropertyChanged("ContentOfChangeCollection");
            }
        }

        /// <summary>
        /// 进境通知单编号
        /// </summary>
        private string _fsj;
        public string Fsj
        {
            get { return _fsj; }
            set
            {
                _fsj = value;
                this.RaisePropertyChanged("Fsj");
            }
        }

        /// <summary>
        /// 批注
        /// </summary>
        private string _note;
        public string Note
        {
            get { return _note; }
            set
            {
                _note = value;
                this.RaisePropertyChanged("Note");
            }
        }

        /// <summary>
        /// 审核标志
        /// </summary>
        private string _shFlag;
        public string ShFlag
        {
            get { return _shFlag; }
            set
            {
                _shFlag = value;
                this.RaisePropertyChanged("ShFlag");
            }
        }

        /// <summary>
        /// 构造器
        /// </summary>
        public EIFilingChangeModel()
        {
            // The collection is assigned through the property, so the change call already fires
            // during construction. Callers can add entries at once, but a later setter call may
            // still put null here.
            this.ContentOfChangeCollection = new ObservableCollection<EIFilingContentOfChange>();
        }
    }

    /// <summary>
    /// 变更内容模型
    /// </summary>
    public class EIFilingContentOfChange : ObservableObject
    {
        /// <summary>
        /// 当前修改字段的集合
        /// </summary>
        private Dictionary<string, string> _currentModifyFieldDictionary;
        /// <summary>
        /// A plain Dictionary raises no event when keys are added or removed. Only assigning a new
        /// instance through this setter triggers RaisePropertyChanged.
        /// </summary>
        public Dictionary<string, string> CurrentModifyFieldDictionary
        {
            get { return _currentModifyFieldDictionary; }
            set
            {
                _currentModifyFieldDictionary = value;
                this.RaisePropertyChanged("CurrentModifyFieldDictionary");
            }
        }

        /// <summary>
        /// 当前填写的键值对
        /// </summary>
        private Dictionary<string, string> _currentModifyField;
        public Dictionary<string, string> CurrentModifyField
        {
            get { return _currentModifyField; }
            set
            {
                _currentModifyField = value;
                this.RaisePropertyChanged("CurrentModifyField");
            }
        }

        /// <summary>
        /// 字段含义
        /// </summary>
        private string _fieldMean;
        public string FieldMean
        {
            get { return _fieldMean; }
            set
            {
                _fieldMean = value;
                this.RaisePropertyChanged("FieldMean");
            }
        }

        /// <summary>
        /// 原字段值
        /// </summary>
        private string _fieldContentOld;
        public string FieldContentOld
        {
            get { return _fieldContentOld; }
            set
            {
                _fieldContentOld = value;
                this.RaisePropertyChanged("FieldContentOld");
            }
        }

        /// <summary>
        /// 更改字段的新字段值
        /// </summary>
        private string _fieldContentNew;
        /// <summary>
        /// FieldContentOld and FieldContentNew are independent strings, and nothing here checks
        /// that they differ.
        /// </summary>
        public string FieldContentNew
        {
            get { return _fieldContentNew; }
            set
            {
                _fieldContentNew = value;
                this.RaisePropertyChanged("FieldContentNew");
            }
        }

        /// <summary>
        /// 构造器
        /// </summary>
        public EIFilingContentOfChange()
        {
            // Each entry gets two separate dictionary instances, so writing to one dictionary
            // leaves the other unchanged.
            this.CurrentModifyFieldDictionary = new Dictionary<string, string>();
            this.CurrentModifyField = new Dictionary<string, string>();
        }
    }
}
