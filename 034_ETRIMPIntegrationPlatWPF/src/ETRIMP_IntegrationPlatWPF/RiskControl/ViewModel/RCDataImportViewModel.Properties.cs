/*
 * Holds the bindable state for importing records. Assigning EntiyName picks a target table, a data
 * source and a required-column list by exact string match, and stores them in private fields that
 * other parts of the partial class share. The other properties store values for the view and
 * announce each change by name through RaisePropertyChanged. The EntiyName setter reads MenuName
 * and a global system setting at the moment of assignment, so MenuName has to be set first for the
 * menu-dependent branches to choose as intended. Changing either value later does not redo the
 * mapping.
 */
using ElraDor.Helper;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;


namespace ETRIMP_IntegrationPlatWPF.RiskControl.ViewModel
{
    /// <summary>
    /// ViewModel-通过Excel导入
    /// </summary>
    public partial class RCDataImportViewModel : ObservableObject
    {
        /// <summary>
        /// Hidden-string lookup by number, through the provider that returns string.Empty.
        /// </summary>
        private static string DecodeString(int id)
        {
            // Every property-change name and every mapping value in this class comes through this
            // one integer lookup, so a wrong id silently targets a different binding or table
            // instead of failing at compile time.
            return StringResources.HiddenStrings.Get(id);
        }

        /// <summary>
        /// 实体名称
        /// </summary>
        public string EntiyName
        {
            get
            {
                // Returns the raw name last assigned, even when no branch in the setter matched it
                // or the setter returned early.
                return _entiyName;
            }
            set
            {
                // The backing field is written before any check, so it holds the new name even
                // when a later branch returns early or nothing matches. No change notification is
                // raised for this property.
                _entiyName = value;
                string entityName = _entiyName;
                // A null name stops here and leaves table, source and columns untouched, so
                // clearing the entity does not reset the import target.
                if (entityName == null)
                {
                    return;
                }

                // Each branch sets _targetTable, _dataSource and _requiredColumns together for one record
                // type; a name matching no branch leaves all three as they were.
                if (entityName == DecodeString(43048))
                {
                    _targetTable = DecodeString(63432);
                    _dataSource = DecodeString(79598);
                    _requiredColumns = new string[] { DecodeString(64898) };
                    // g4bKMTrYXl is assigned in only this branch and one other. Every other
                    // selection leaves its previous value in place, so it can carry over from an
                    // earlier entity.
                    g4bKMTrYXl = DecodeString(79624);
                }
                else if (entityName == DecodeString(79368))
                {
                    _targetTable = DecodeString(79650);
                    _dataSource = DecodeString(79674);
                    // This is the only type with two required columns. Code that checks
                    // _requiredColumns must therefore handle arrays with more than one element,
                    // not just single-element or empty ones.
                    _requiredColumns = new string[] { DecodeString(44470), DecodeString(19764) };
                }
                else if (entityName == DecodeString(79380))
                {
                    _targetTable = DecodeString(79694);
                    _dataSource = DecodeString(79714);
                    // Several branches below reuse this same required-column id while differing in
                    // table and source, so the column list alone cannot tell those entity types
                    // apart.
                    _requiredColumns = new string[] { DecodeString(79730) };
                }
                else if (entityName == DecodeString(79390))
                {
                    _targetTable = DecodeString(79740);
                    _dataSource = DecodeString(79760);
                    _requiredColumns = new string[] { DecodeString(79776) };
                }
                else if (entityName == DecodeString(79400))
                {
                    _targetTable = DecodeString(79786);
                    _dataSource = DecodeString(79812);
                    _requiredColumns = new string[] { DecodeString(79730) };
                }
                else if (entityName == DecodeString(79416))
                {
                    _targetTable = DecodeString(79834);
                    _dataSource = DecodeString(79856);
                    _requiredColumns = new string[] { DecodeString(79730) };
                }
                else if (entityName == DecodeString(79428))
                {
                    _targetTable = DecodeString(79874);
                    _dataSource = DecodeString(79896);
                    _requiredColumns = new string[] { DecodeString(79730) };
                }
                else if (entityName == DecodeString(79440))
                {
                    _targetTable = DecodeString(79914);
                    _dataSource = DecodeString(79936);
                    _requiredColumns = new string[] { DecodeString(79730) };
                }
                else if (entityName == DecodeString(79452))
                {
                    _targetTable = DecodeString(79954);
                    _dataSource = DecodeString(79976);
                    _requiredColumns = new string[] { DecodeString(79730) };
                }
                else if (entityName == DecodeString(43126))
                {
                    // The required column here depends on MenuName. If it equals either of two
                    // ids, one column is used; any other value, including null (== does not
                    // throw), gives the other column.
                    _targetTable = DecodeString(51800);
                    _dataSource = DecodeString(51820);
                    if (this.MenuName == DecodeString(42854) || this.MenuName == DecodeString(42900))
                    {
                        _requiredColumns = new string[] { DecodeString(79994) };
                    }
                    else
                    {
                        _requiredColumns = new string[] { DecodeString(30912) };
                    }
                }
                else if (entityName == DecodeString(79464))
                {
                    _targetTable = DecodeString(80008);
                    _dataSource = DecodeString(80030);
                    _requiredColumns = new string[] { DecodeString(30912) };
                }
                else if (entityName == DecodeString(79476))
                {
                    _targetTable = DecodeString(80048);
                    // This data source id also appears in three other branches. Several entity
                    // types therefore read from one source but write to different target tables.
                    _dataSource = DecodeString(51820);
                    _requiredColumns = new string[] { DecodeString(30912) };
                }
                else if (entityName == DecodeString(79494))
                {
                    _targetTable = DecodeString(80076);
                    _dataSource = DecodeString(80106);
                    _requiredColumns = new string[] { DecodeString(30912) };
                }
                else if (entityName == DecodeString(42958))
                {
                    _targetTable = DecodeString(80124);
                    // Shares its data source with the branch above but has its own table and
                    // required column, so the two differ only in where rows go and which column is
                    // checked.
                    _dataSource = DecodeString(80106);
                    _requiredColumns = new string[] { DecodeString(80146) };
                }
                else if (entityName == DecodeString(42970))
                {
                    _targetTable = DecodeString(80160);
                    _dataSource = DecodeString(64770);
                    _requiredColumns = new string[] { DecodeString(80146) };
                }
                else if (entityName == DecodeString(50086))
                {
                    _targetTable = DecodeString(50064);
                    _dataSource = DecodeString(50098);
                    _requiredColumns = new string[] { DecodeString(41422) };
                }
                else if (entityName == DecodeString(43018))
                {
                    _targetTable = DecodeString(68148);
                    _dataSource = DecodeString(68170);
                    _requiredColumns = new string[] { DecodeString(42982) };
                }
                else if (entityName == DecodeString(43088))
                {
                    _targetTable = DecodeString(80182);
                    _dataSource = DecodeString(80212);
                    _requiredColumns = new string[] { DecodeString(80238) };
                }
                else if (entityName == DecodeString(43030))
                {
                    _targetTable = DecodeString(80264);
                    _dataSource = DecodeString(51820);
                    // Unlike the earlier menu check, this one matches a substring and calls
                    // Contains directly on MenuName. MenuName must therefore be non-null whenever
                    // this entity name is assigned.
                    if (this.MenuName.Contains(DecodeString(42940)))
                    {
                        _requiredColumns = new string[] { DecodeString(79994) };
                    }
                    else
                    {
                        _requiredColumns = new string[] { DecodeString(30912) };
                    }
                }
                else if (entityName == DecodeString(43136))
                {
                    if (ETRIMP_Common.GlobalSystemParam.CurrentSBVersionType == ETRIMP_Common.CommonEnum.DeclareSystemType.税)
                    {
                        // Returning here changes none of the three fields, so _entiyName holds the
                        // new name while table, source and columns still describe the previous
                        // selection.
                        return;// 税环境下不可执行该操作
                    }
                    _targetTable = DecodeString(67478);
                    _dataSource = DecodeString(67678);
                    _requiredColumns = new string[] { DecodeString(65346) };
                }
                else if (entityName == DecodeString(79514))
                {
                    _requiredColumns = new string[] { DecodeString(42982) };
                    _targetTable = DecodeString(68506);
                    _dataSource = DecodeString(68170);
                }
                else if (entityName == DecodeString(79534))
                {
                    _targetTable = DecodeString(80292);
                    _dataSource = DecodeString(51820);
                    _requiredColumns = new string[] { DecodeString(30912) };
                }
                else if (entityName == DecodeString(79560))
                {
                    _targetTable = DecodeString(80328);
                    _dataSource = DecodeString(80212);
                    // An empty array, not null, is assigned here, so code reading _requiredColumns sees
                    // zero expected columns for this type.
                    _requiredColumns = new string[0];
                    // Here g4bKMTrYXl receives the same id that the branch for an earlier entity
                    // uses as its required column, while the column list itself stays empty.
                    g4bKMTrYXl = DecodeString(80238);
                }
                else if (entityName == DecodeString(79586))
                {
                    _targetTable = DecodeString(80364);
                    _dataSource = DecodeString(80386);
                    _requiredColumns = new string[] { DecodeString(80404) };
                }
                else if (entityName == DecodeString(65086))
                {
                    // These two branches set only the table and source; _requiredColumns keeps whatever
                    // the previous selection left.
                    _targetTable = DecodeString(65056);
                    _dataSource = DecodeString(41614);
                }
                else if (entityName == DecodeString(41594))
                {
                    _targetTable = DecodeString(41564);
                    // This branch and the one above share a data source id and differ only in
                    // target table.
                    _dataSource = DecodeString(41614);
                }
            }
        }


        /// <summary>
        /// 窗体句柄
        /// </summary>
        public Window ThisWindow
        {
            get
            {
                return _thisWindow;
            }
            set
            {
                // Stored without raising a change notification, so bindings do not observe a
                // replaced window.
                _thisWindow = value;
            }
        }

        /// <summary>
        /// 是否转换
        /// </summary>
        public bool IsConver
        {
            get
            {
                return _isConver;
            }
            set
            {
                // There is no equality check, so every assignment raises a notification even when
                // the value is unchanged. The same holds for each notifying setter below.
                _isConver = value;
                // The notified name comes from the lookup rather than nameof. It must equal the
                // bound property name exactly for WPF bindings to refresh.
                RaisePropertyChanged(DecodeString(80422));
            }
        }

        /// <summary>
        /// 进度条可视性
        /// </summary>
        public Visibility ProgressBarVisibility
        {
            get
            {
                return _progressBarVisibility;
            }
            set
            {
                // Visibility has three states: Hidden keeps the element's layout space and
                // Collapsed removes it. Which one is assigned therefore changes the layout, not
                // only what is drawn.
                _progressBarVisibility = value;
                RaisePropertyChanged(DecodeString(3434));
            }
        }

        /// <summary>
        /// 绑定列表可视性
        /// </summary>
        public Visibility LbViewVisibility
        {
            get
            {
                return _lbViewVisibility;
            }
            set
            {
                _lbViewVisibility = value;
                RaisePropertyChanged(DecodeString(80442));
            }
        }

        /// <summary>
        /// 异常文本
        /// </summary>
        public string ErrowText
        {
            get
            {
                return _errowText;
            }
            set
            {
                // Setting the text does not show the error area by itself, because
                // ImportErrowVisibility and FlyImportErrowIsOpen are separate properties that must
                // be set on their own.
                _errowText = value;
                RaisePropertyChanged(DecodeString(72824));
            }
        }

        /// <summary>
        /// 文件地址
        /// </summary>
        public string FilePath
        {
            get
            {
                return _filePath;
            }
            set
            {
                // The path is only stored and announced here. This setter checks neither existence
                // nor format.
                _filePath = value;
                RaisePropertyChanged(DecodeString(1412));
            }
        }

        /// <summary>
        /// 异常可视性
        /// </summary>
        public Visibility ImportErrowVisibility
        {
            get
            {
                return _importErrowVisibility;
            }
            set
            {
                _importErrowVisibility = value;
                RaisePropertyChanged(DecodeString(80478));
            }
        }

        /// <summary>
        /// 导入结果窗口 是否打开
        /// </summary>
        public bool FlyImportResultIsOpen
        {
            get
            {
                return _flyImportResultIsOpen;
            }
            set
            {
                // The result and error flyout flags are not coupled in this class, so both can be
                // open at the same time unless callers close one.
                _flyImportResultIsOpen = value;
                RaisePropertyChanged(DecodeString(80524));
            }
        }

        /// <summary>
        /// 导入异常窗口 是否打开
        /// </summary>
        public bool FlyImportErrowIsOpen
        {
            get
            {
                return _flyImportErrowIsOpen;
            }
            set
            {
                _flyImportErrowIsOpen = value;
                RaisePropertyChanged(DecodeString(80570));
            }
        }

        /// <summary>
        /// 是否删除原有导出数据
        /// </summary>
        public bool IsDataImportDelete
        {
            get
            {
                return _isDataImportDelete;
            }
            set
            {
                // The setter only records and announces the choice and deletes nothing itself.
                _isDataImportDelete = value;
                RaisePropertyChanged(DecodeString(80614));
            }
        }

        /// <summary>
        /// 导入数据行记录
        /// </summary>
        public string ImportDataRowsMsg
        {
            get
            {
                return _importDataRowsMsg;
            }
            set
            {
                // Holds a ready-made message string rather than a number, so any row counts must
                // be formatted into text before assignment.
                _importDataRowsMsg = value;
                RaisePropertyChanged(DecodeString(80654));
            }
        }
    }

}
