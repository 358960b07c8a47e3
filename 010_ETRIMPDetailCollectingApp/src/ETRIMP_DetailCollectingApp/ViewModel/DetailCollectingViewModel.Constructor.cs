/*
 * Builds the detail-collecting view model. The constructor first gives every field a default:
 * panels collapsed, empty collections, page 1 of 200 rows, a table-name dictionary and helper
 * objects. It then wires the commands and the remove handler. If the platform is available, it
 * loads platform data and shapes tables, columns, widths and button visibility for the current
 * declare-system type and the login permissions. Last, it stores itself in instance and registers
 * SetTabIndexAndTable for notifications. The properties below raise NotifyPropertyChanged on every
 * set, except EntityXml and EntityAttribute. AsEntity's setter hands ApplyEntity to the
 * application dispatcher.
 */
using ETRIMP_BusinessLogic;
using ETRIMP_Common;
using ElraDor.Helper;
using System.Windows;

namespace ETRIMP_DetailCollectingApp.ViewModel
{
    public partial class DetailCollectingViewModel : ObservableObject
    {
        #region 构造
        /// <summary>
        /// The constructor sets plain fields first, so every path through it, including the early
        /// return, leaves the object with its default state.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public DetailCollectingViewModel()
        {
            // The _partVisibility fields start Collapsed; the later visibility properties in this
            // constructor change them per system type and permission.
            _selectTag = GetString(4146);
            _partVisibility1 = System.Windows.Visibility.Collapsed;
            _DBTSViewModel = new DBTSViewModel();
            _statusText = string.Empty;
            _partVisibility2 = System.Windows.Visibility.Collapsed;
            _partVisibility3 = System.Windows.Visibility.Collapsed;
            _partVisibility4 = System.Windows.Visibility.Collapsed;
            _partVisibility5 = System.Windows.Visibility.Collapsed;
            _partVisibility6 = System.Windows.Visibility.Collapsed;
            _partVisibility7 = System.Windows.Visibility.Collapsed;
            _partVisibility8 = System.Windows.Visibility.Collapsed;
            // A collection initializer calls Add for each pair and throws ArgumentException on a
            // repeated key, so the keys must stay distinct. Values may repeat: 460 and 1850 both
            // map to 4302.
            // guard: the keys are hidden strings; an empty one (as here) means no table map (a second "" key would throw)
            tableNameMap = string.IsNullOrEmpty(GetString(2002)) ? new System.Collections.Generic.Dictionary<string, string>() : new System.Collections.Generic.Dictionary<string, string>
            {
                { GetString(2002), GetString(4154) },
                { GetString(4174), GetString(4192) },
                { GetString(4212), GetString(4230) },
                { GetString(4242), GetString(4264) },
                { GetString(508), GetString(4278) },
                { GetString(530), GetString(4290) },
                { GetString(460), GetString(4302) },
                { GetString(574), GetString(4314) },
                { GetString(552), GetString(4324) },
                { GetString(4334), GetString(4352) },
                { GetString(4364), GetString(4382) },
                { GetString(486), GetString(4392) },
                { GetString(594), GetString(4406) },
                { GetString(4418), GetString(4436) },
                { GetString(1850), GetString(4302) },
                { GetString(1912), GetString(4452) },
                { GetString(1978), GetString(4324) },
                { GetString(4464), GetString(4230) },
                { GetString(4490), GetString(4512) },
                { GetString(4524), GetString(4546) },
                { GetString(4558), GetString(4580) },
                { GetString(4592), GetString(4436) },
                { GetString(4614), GetString(4636) },
                { GetString(4654), GetString(4676) },
                { GetString(4694), GetString(4712) },
                { GetString(4740), GetString(4762) },
                { GetString(4786), GetString(4808) },
                { GetString(4842), GetString(4864) },
                { GetString(4894), GetString(4916) },
                { GetString(4936), GetString(4958) },
                { GetString(4978), GetString(4996) },
                { GetString(5022), GetString(5040) }
            };
            // _firstTabItemName gets a default here. It is replaced through FirstTabItemName when
            // no tab has been initialized yet.
            _firstTabItemName = GetString(5066);
            _dataBizLogic = new TorvoNix.DataBizLogic();
            _detailCollectionBizLogic = new DradaZo.DetailCollectionBizLogic();
            _xmlManager = new ETRIMP_Common.CommonXmlManager();
            _entityXml = new System.Collections.Generic.Dictionary<string, System.Collections.Generic.Dictionary<string, object>>();
            allSelectedCollection = new System.Collections.ObjectModel.ObservableCollection<DetailEntities.Selected>();
            SelectedDC = new System.Collections.Generic.Dictionary<string, DetailEntities.Selected>();
            _gridColumnsCollection = new System.Collections.ObjectModel.ObservableCollection<System.Windows.Controls.DataGridColumn>();
            declarationColumns = new System.Collections.Generic.Dictionary<string, string>();
            _importanceCommanCollectionItem = new Entities.ColumnTemp();
            _columnsDecalre = new System.Collections.ObjectModel.ObservableCollection<Entities.ColumnTemp>();
            // _isLoading starts true and is read again in the second declare-system branch, where
            // it decides the export button's visibility.
            _isLoading = true;
            _groupByField = GetString(5078);
            searchItemDataSouce = new System.Collections.ObjectModel.ObservableCollection<string>();
            _sortField = GetString(5094);
            _numberFilterItem = new ElraDor.WPFControl.ListBoxItemClickWPF(GetString(5112));
            _listBoxItems = new System.Collections.ObjectModel.ObservableCollection<ElraDor.WPFControl.ListBoxItemClickWPF>();
            // _partVisibility9 alone starts Hidden rather than Collapsed. In WPF that keeps its
            // layout space reserved while invisible.
            _partVisibility9 = System.Windows.Visibility.Hidden;
            _partVisibility10 = System.Windows.Visibility.Collapsed;
            _selectedColumns = new System.Collections.Generic.List<string>();
            // Paging starts at page 1 with 200 rows per page; _pageSizeList starts empty, so any
            // choice of sizes must be added later.
            _pageCurrent = 1;
            _pageSize = 200;
            _pageSizeList = new System.Collections.Generic.List<int>();
            _partVisibility11 = System.Windows.Visibility.Collapsed;
            _fieldNames = new System.Collections.Generic.List<string>();
            _textBuilder1 = new System.Text.StringBuilder();
            _textBuilder2 = new System.Text.StringBuilder();
            _textBuilder3 = new System.Text.StringBuilder();
            _textBuilder4 = new System.Text.StringBuilder();
            _partVisibility12 = System.Windows.Visibility.Collapsed;
            _partVisibility13 = System.Windows.Visibility.Collapsed;
            // The left column starts at zero width, via ToGridLength.
            _leftColumnWidth = ToGridLength(0d);
            SelectedDCLeftShow = new System.Collections.Generic.Dictionary<string, Entities.ColumnTemp>();
            _partVisibility14 = System.Windows.Visibility.Collapsed;
            // KssbWhere and _lastCondition start empty and LastState starts true, so the first
            // condition check compares against empty text.
            KssbWhere = string.Empty;
            _lastCondition = string.Empty;
            LastState = true;
            // Commands and the remove handler are wired before the platform check, so they exist
            // even when the constructor returns early.
            InitializeCommands(this);
            // _numberFilterItem is created earlier in this constructor with label 5112. Clicking its
            // remove action routes to OnRemoveItemClick.
            AddRemoveClickHandler(_numberFilterItem, new ElraDor.WPFControl.ListBoxItemClickWPF.RemoveClickHandle(OnRemoveItemClick));

            // With no platform, construction stops here. The table, column and permission setup
            // below is skipped, instance is not set to this object, and no notify callback is
            // registered.
            if (!IsPlatformAvailable())
            {
                return;
            }

            // The processing object is installed before the two loads that follow; GetDacalreList
            // receives the current IsDeclare value.
            SetPlatformProcessing(new ETRIMP_BusinessLogic.PlatformProcessing());
            LoadPlatformData();
            GetDacalreList(IsDeclare);

            // Unless this check passes, _statusText keeps the empty string given above.
            if (IsStatusTextRequired())
            {
                _statusText = GetString(5124);
            }

            //申报静态要素的是否显示部分，然后从标志类中判断系统的类型去加载相应的树形结构
            if (ETRIMP_Common.GlobalSystemParam.CurrentSBVersionType == ETRIMP_Common.CommonEnum.DeclareSystemType.报关)
            {
                // This branch loads the columns for table key 460, narrows YMWidth to 180, shows
                // the customs-declaration and invoice parts, and hides the matching-document part
                // and the data-merge button.
                ColumnIntVisibility = System.Windows.Visibility.Collapsed;
                CheckTable = GetString(460);
                LoadColumns(GetString(460));
                // Matches the tableNameMap value for key 460, which was just loaded into
                // CheckTable and LoadColumns.
                TableName = GetString(4302);
                YMWidth = 180;
                MatchingDocumentVisibily = System.Windows.Visibility.Collapsed;
                CustomsDeclarationVisibily = System.Windows.Visibility.Visible;
                InvoiceVisibily = System.Windows.Visibility.Visible;
                BtnDataMergeVisibility = System.Windows.Visibility.Collapsed;
                // BtnDataMergeWidth is 35 in both branches, whether the merge button is visible or
                // collapsed.
                BtnDataMergeWidth = ToGridLength(35d);
            }
            else if (ETRIMP_Common.GlobalSystemParam.CurrentSBVersionType == ETRIMP_Common.CommonEnum.DeclareSystemType.普通报关)
            {
                // This branch mirrors the first with the other values. It loads key 1850, widens
                // YMWidth to 260, swaps which document parts are shown, and shows the data-merge
                // and NO-sort buttons. For any other system type, neither branch runs, and
                // CheckTable, TableName and the columns are not set here.
                ColumnIntVisibility = System.Windows.Visibility.Visible;
                CheckTable = GetString(1850);
                LoadColumns(GetString(1850));
                // Matches the tableNameMap value for key 1850, so TableName agrees with
                // CheckTable in this branch too.
                TableName = GetString(4302);
                YMWidth = 260;
                MatchingDocumentVisibily = System.Windows.Visibility.Visible;
                CustomsDeclarationVisibily = System.Windows.Visibility.Collapsed;
                InvoiceVisibily = System.Windows.Visibility.Collapsed;
                BtnDataMergeVisibility = System.Windows.Visibility.Visible;
                BtnDataMergeWidth = ToGridLength(35d);
                BtnNOSortVisibility = System.Windows.Visibility.Visible;
                // _isLoading was set true earlier in this constructor. The export button is
                // therefore visible only if a call above has cleared it and IsDetailGhqyExport
                // holds; otherwise it is collapsed.
                if (!_isLoading && IsDetailGhqyExport)
                {
                    BtnGhqyExporteVisibility = System.Windows.Visibility.Visible;
                }
                else
                {
                    BtnGhqyExporteVisibility = System.Windows.Visibility.Collapsed;
                }
            }

            // When no tab has been set up yet, the first tab and the DBTS view model default to
            // the table pair 2002/4154 from tableNameMap.
            if (!IsTabInitialized())
            {
                FirstTabItemName = GetString(5158);
                SelectTag = GetString(5170);
                // The DBTS view model gets the declare flag first, then the default table key and
                // its mapped name.
                SetDeclare(_DBTSViewModel, IsDeclare);
                SetTableKey(_DBTSViewModel, GetString(2002));
                SetTableName(_DBTSViewModel, GetString(4154));
            }

            // Only the literal area code "998" collapses LtTextShow; for any other code, the
            // property keeps whatever value it already had.
            if (GlobalSystemParam.TheAreaCode == "998")
            {
                LtTextShow = System.Windows.Visibility.Collapsed;
            }

            CopyRight = (string)ConcatText(GetString(5204), GetCopyRightYear(), GetString(5218));
            this.TaxableServicesViewModel = new TaxableServicesViewModel();

            // Permission checks run only when login did not succeed and no company is logged in;
            // after a successful login, none of these visibilities is set here.
            if (ETRIMP_Common.GlobalSystemParam.CurrentLoginStatus != ETRIMP_Common.CommonEnum.LoginStatus.Successfully && !ETRIMP_Common.GlobalSystemParam.IsAnyCompanyLogin)
            {
                // Each of the three module permissions drives one server visibility: DeclareSystem
                // the invoice server, MergeInterface the matching server, PlatformServices the
                // customs server.
                if (ETRIMP_InterfaceClassLibraryLogic.Common.ModuleAccessData.IsExistsPermission(ETRIMP_Common.GlobalSystemParam.ModulePermissions, ETRIMP_InterfaceClassLibraryLogic.FunctionModule.DeclareSystem.ToString()))
                {
                    InvoiceServerVisibility = System.Windows.Visibility.Visible;
                }
                else
                {
                    InvoiceServerVisibility = System.Windows.Visibility.Collapsed;
                }

                if (ETRIMP_InterfaceClassLibraryLogic.Common.ModuleAccessData.IsExistsPermission(ETRIMP_Common.GlobalSystemParam.ModulePermissions, ETRIMP_InterfaceClassLibraryLogic.FunctionModule.MergeInterface.ToString()))
                {
                    MatchingServerVisibility = System.Windows.Visibility.Visible;
                }
                else
                {
                    MatchingServerVisibility = System.Windows.Visibility.Collapsed;
                }

                if (ETRIMP_InterfaceClassLibraryLogic.Common.ModuleAccessData.IsExistsPermission(ETRIMP_Common.GlobalSystemParam.ModulePermissions, ETRIMP_InterfaceClassLibraryLogic.FunctionModule.PlatformServices.ToString()))
                {
                    CustomsServerVisibility = System.Windows.Visibility.Visible;
                }
                else
                {
                    CustomsServerVisibility = System.Windows.Visibility.Collapsed;
                }

                // KJRKVisibility is collapsed only when all three permissions are missing; if any
                // one is present, it keeps its current value.
                if (!ETRIMP_InterfaceClassLibraryLogic.Common.ModuleAccessData.IsExistsPermission(ETRIMP_Common.GlobalSystemParam.ModulePermissions, ETRIMP_InterfaceClassLibraryLogic.FunctionModule.DeclareSystem.ToString())
                    && !ETRIMP_InterfaceClassLibraryLogic.Common.ModuleAccessData.IsExistsPermission(ETRIMP_Common.GlobalSystemParam.ModulePermissions, ETRIMP_InterfaceClassLibraryLogic.FunctionModule.MergeInterface.ToString())
                    && !ETRIMP_InterfaceClassLibraryLogic.Common.ModuleAccessData.IsExistsPermission(ETRIMP_Common.GlobalSystemParam.ModulePermissions, ETRIMP_InterfaceClassLibraryLogic.FunctionModule.PlatformServices.ToString()))
                {
                    KJRKVisibility = System.Windows.Visibility.Collapsed;
                }
            }

            // instance is assigned only after the table, column and permission setup is done, and
            // only on the path where the platform is available.
            instance = this;

            // This only ever switches the tax data-fetch part on; when the check fails,
            // XtaiGetDataVisibility keeps its existing value.
            if (IsTaxDataFetchEnabled())
            {
                XtaiGetDataVisibility = System.Windows.Visibility.Visible;
            }

            // As the last step, SetTabIndexAndTable is registered as a WindowSwitcher callback
            // with the notify manager. Later notifications can then switch the tab and table on
            // this fully built object.
            RegisterNotify(GetNotifyManager(), GetString(5234), new ElraDor.Helper.HomeWindowSwitcher.WindowSwitcher(SetTabIndexAndTable));
        }
        #endregion

        /// <summary>
        /// Each setter in these properties raises NotifyPropertyChanged with a literal name, even
        /// when the value is unchanged. That literal must match the property name, or bindings will
        /// not refresh.
        /// </summary>
        public string FirstTabItemName
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return _firstTabItemName;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set
            {
                _firstTabItemName = value;
                NotifyPropertyChanged(this, "FirstTabItemName");
            }
        }

        /// <summary>
        /// Holds the current group-by count as text for display; setting it raises a change notice
        /// for the binding.
        /// </summary>
        public string GroupByCurrentNum
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return _groupByCurrentNum;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set
            {
                _groupByCurrentNum = value;
                NotifyPropertyChanged(this, "GroupByCurrentNum");
            }
        }


        /// <summary>
        /// Holds the current shown-data count as text; like the other setters, it notifies on every
        /// assignment.
        /// </summary>
        public string ShowDataCurrentNum
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return _showDataCurrentNum;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set
            {
                _showDataCurrentNum = value;
                NotifyPropertyChanged(this, "ShowDataCurrentNum");
            }
        }
        /// <summary>
        /// Set to Collapsed in the constructor for one area code; otherwise it starts from its
        /// field default.
        /// </summary>
        public Visibility LtTextShow
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return _ltTextShow;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set
            {
                _ltTextShow = value;
                NotifyPropertyChanged(this, "LtTextShow");
            }
        }
        /// <summary>
        /// Holds the table key assigned in the declare-system branch of the constructor, either 460
        /// or 1850.
        /// </summary>
        public string CheckTable
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return _checkTable;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set
            {
                _checkTable = value;
                NotifyPropertyChanged(this, "CheckTable");
            }
        }
        /// <summary>
        /// AsEntity keeps the previous value in _lastEntity, so each assignment is compared with
        /// the one just before it.
        /// </summary>
        public object AsEntity
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return _asEntity;
            }
            //设置此属性用于存储本系统后期收集数据的时候产生的临时对象，当此属性赋值的合适，会自动进行点击相应的方向按钮
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set
            {
                // _lastEntity takes the prior value on every assignment, so each set is compared
                // with the one just before it.
                _lastEntity = _asEntity;
                _asEntity = value;
                // The operands are typed object, so != compares references. A new but equal
                // instance triggers ApplyEntity; setting the same instance again, or null after
                // null, does not.
                if (_asEntity != _lastEntity)
                {
                    // ApplyEntity goes through the current application's dispatcher with an empty
                    // argument array instead of being called directly from the setter.
                    System.Action action = new System.Action(ApplyEntity);

                    InvokeOnDispatcher(GetDispatcher(GetCurrentApplication()), action, new object[0]);
                }
            }
        }

        /// <summary>
        /// The setter replaces the dictionary without raising NotifyPropertyChanged, so bindings
        /// will not see a replacement. The constructor starts it as an empty dictionary.
        /// </summary>
        public System.Collections.Generic.Dictionary<string, System.Collections.Generic.Dictionary<string, object>> EntityXml
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return _entityXml;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set
            {
                _entityXml = value;
            }
        }

        /// <summary>
        /// Like EntityXml, the setter raises no change notice. This constructor never assigns
        /// _entityAttribute.
        /// </summary>
        public System.Collections.Generic.Dictionary<string, System.Collections.Generic.Dictionary<string, string>> EntityAttribute
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return _entityAttribute;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set
            {
                _entityAttribute = value;
            }
        }
    }
}
