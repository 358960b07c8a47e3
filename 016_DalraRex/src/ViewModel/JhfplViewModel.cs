/*
 * A WPF view model that holds the state for a data grid screen: column definitions, row
 * collections, column-picker lists and paging values. The constructor creates every collection,
 * starts on page 1 with 200 rows and the FPLBA tag, then runs Init, UpdateActionBar,
 * CreateColumnUiData, GetTableData and ABCD in that order, and finally publishes itself through
 * the static instance field. Assigning a different object to AsEntity clears the check boxes and
 * reloads columns and rows on the application dispatcher, keyed by the entity's runtime type name.
 * Most setters raise change notification by a hard-coded property name.
 */
using ElraDor.Interactivity;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using TalviFen;
using ElraDor.Helper;
using DalraRex.Model;
using Entities;
using Entities.SC.PIMVerificationEntities;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace DalraRex.ViewModel
{
    public partial class JhfplViewModel : ObservableObject
    {

        /// <summary>
        /// Assigned only after every constructor step succeeds, so if one throws, this keeps
        /// whatever it held before, or null on the first failure.
        /// </summary>
        public static JhfplViewModel instance;

        /// <summary>
        /// 业务层
        /// </summary>
        BizLogic Biz = new BizLogic();

        /// <summary>
        /// 业务层XML
        /// </summary>
        BizXMLLogic BizXML = new BizXMLLogic();



        public JhfplViewModel()
        {
            // All collections are created before the try block, so getters such as
            // GridColumnsCollection, which clears DeclarationsCollection, never see a null field.
            gridColumnsCollection = new ObservableCollection<DataGridColumn>();
            gridColumnsCollection2 = new ObservableCollection<DataGridColumn>();
            declarationsCollection = new ObservableCollection<ParentClass>();
            columnsDecalre = new ObservableCollection<ColumnTemp>();
            columnsDecalreItem = new ColumnTemp();
            columnsTab2Decalre = new ObservableCollection<ColumnTemp>();
            columnsTab2DecalreItem = new ColumnTemp();
            feedBackCollection = new ObservableCollection<ParentClass>();
            entityXml = new Dictionary<string, Dictionary<string, object>>();
            pageSizeList = new List<int>();
            entityDictionary = new Dictionary<string, ParentClass>();
            declarationColumns = new Dictionary<string, string>();
            // Page 1 with 200 rows per page; 200 is one of the PageSizeList choices.
            pageCurrent = 1;
            pageSize = 200;
            // currentTag is typed object but holds the enum member's name as a string.
            currentTag = FplType.FPLBA.ToString();
            // Any exception is passed to Alert with a context tag. The remaining steps are
            // skipped, but the constructor still returns an object.
            try
            {
                Init();
                SelectTag = FplType.FPLBA.ToString();
                UpdateActionBar("新规则发票");
                CreateColumnUiData();
                GetTableData();
                ABCD();
                instance = this;
            }
            catch (Exception e)
            {
                Alert(e, "instanceJhfplViewModel");
            }
        }
        /// <summary>
        /// Called only through the dispatcher from the AsEntity setter. Check boxes are cleared
        /// before the reload. Both loads use the runtime type name as their key, so two different
        /// objects of the same type load the same columns and data.
        /// </summary>
        private void OnAsEntityChanged()
        {
            try
            {
                if (AsEntity != null)
                {
                    ClearCheckBox();
                    LoadDeclarationColumns(AsEntity.GetType().Name);
                    LoadDeclarationData(AsEntity.GetType().Name);
                }
            }
            catch (Exception e)
            {
                Alert(e, "instanceJhfplViewModel");
            }
        }
        public bool IsAllSelected
        {
            get { return isAllSelected; }
            set
            {
                isAllSelected = value;
                RaisePropertyChanged("IsAllSelected");
            }
        }
    
        public ParentClass SelectItem
        {
            get
            {
                return selectItem;
            }
            set
            {
                selectItem = value;
                RaisePropertyChanged("SelectItem");
            }
        }

        /// <summary>
        /// No change notification is raised for this property; setting it only triggers the reload.
        /// </summary>
        public object AsEntity
        {
            get
            {
                return asEntity;
            }
            set
            {
                asEntity = value;
                // Reference comparison against the last object seen. Assigning the same object
                // again stores it but skips the reload. Assigning null after an entity updates
                // lastEntity and calls OnAsEntityChanged, which then does nothing.
                if (asEntity != lastEntity)
                {
                    // lastEntity is updated before the dispatcher call, so a re-entrant assignment
                    // of the same object during the reload does not reload again.
                    lastEntity = asEntity;
                    Action act = OnAsEntityChanged;
                    // Dispatcher.Invoke is synchronous. The setter returns only after the reload
                    // finishes, and a caller on a background thread blocks until the UI thread
                    // runs it.
                    Application.Current.Dispatcher.Invoke(act);
                }
            }
        }


        public ObservableCollection<DataGridColumn> GridColumnsCollection
        {
            get
            {
                // Every read empties the current rows collection. If a binding reads the columns
                // after rows were loaded, the grid shows no rows, including the placeholder row
                // added by the DeclarationsCollection setter.
                DeclarationsCollection.Clear();
                return gridColumnsCollection;
            }
            set
            {
                // Replacing the column collection raises no change notification, so existing
                // bindings keep the old instance.
                gridColumnsCollection = value;
            }
        }
        public ObservableCollection<DataGridColumn> GridColumnsCollection2
        {
            get
            {
                // Like GridColumnsCollection, each read clears RealAllocationFeedBackCollection
                // before returning the second grid's columns.
                RealAllocationFeedBackCollection.Clear();
                return gridColumnsCollection2;
            }
            set
            {
                gridColumnsCollection2 = value;

            }
        }
        public ObservableCollection<ParentClass> DeclarationsCollection
        {
            get
            {
                return declarationsCollection;
            }
            set
            {
                // A null value throws here. An empty collection is replaced by a new one holding a
                // single jlba_info, so the grid always has at least one row to render. A non-empty
                // collection is stored as the same instance.
                if (value.Count == 0)
                {
                    var placeholder = new ObservableCollection<ParentClass>();
                    placeholder.Add(new jlba_info());
                    declarationsCollection = placeholder;
                }
                else
                {
                    declarationsCollection = value;
                }

                RaisePropertyChanged("DeclarationsCollection");
            }
        }

        public ObservableCollection<ColumnTemp> ColumnsDecalre
        {
            get { return columnsDecalre; }
            set
            {
                columnsDecalre = value;
                RaisePropertyChanged("ColumnsDecalre");
            }
        }

        public ColumnTemp ColumnsDecalreItem
        {
            get
            {
                return columnsDecalreItem;
            }
            set
            {
                columnsDecalreItem = value;

                RaisePropertyChanged("ColumnsDecalreItem");
            }
        }

        public ObservableCollection<ColumnTemp> ColumnsTab2Decalre
        {
            get { return columnsTab2Decalre; }
            set
            {
                columnsTab2Decalre = value;
                RaisePropertyChanged("ColumnsTab2Decalre");
            }
        }

        public ColumnTemp ColumnsTab2DecalreItem
        {
            get { return columnsTab2DecalreItem; }
            set
            {
                columnsTab2DecalreItem = value;

                RaisePropertyChanged("ColumnsTab2DecalreItem");
            }
        }

        /// <summary>
        /// 加载图片
        /// </summary>
        public bool WaitImg
        {
            get
            { return waitImg; }
            set
            {
                waitImg = value;
                RaisePropertyChanged("WaitImg");
            }
        }

        /// <summary>
        /// The four dictionary and sorting properties below raise no change notification; callers
        /// replace them or mutate them in place.
        /// </summary>
        public Dictionary<string, string> DeclarationColumns
        {
            get { return declarationColumns; }
            set { declarationColumns = value; }
        }

        /// <summary>
        /// Two-level map: an outer string key to a name/value map of objects.
        /// </summary>
        public Dictionary<string, Dictionary<string, object>> EntityXml
        {
            get { return entityXml; }
            set { entityXml = value; }
        }

        public Dictionary<string, Dictionary<string, string>> EntityAttribute
        {
            get { return entityAttribute; }
            set { entityAttribute = value; }
        }

        public string DeclarationSorting
        {
            get { return declarationSorting; }
            set { declarationSorting = value; }
        }

        public int PageCurrent
        {
            get { return pageCurrent; }
            set
            {
                pageCurrent = value;
                RaisePropertyChanged("PageCurrent");
            }
        }

        public int PageSize
        {
            get
            {
                return pageSize;
            }
            set
            {
                pageSize = value;
                RaisePropertyChanged("PageSize");
            }
        }

        public int NMax
        {
            get { return nMax; }
            set
            {
                nMax = value;
                RaisePropertyChanged("Nmax");
            }
        }

        public IList<int> PageSizeList
        {
            get
            {
                // Filled lazily with 50, 100, 200, 300 and 500 on the first read of an empty list.
                // If the setter assigns an empty list, the defaults are added to that list on the
                // next read.
                if (pageSizeList.Count() == 0)
                {
                    pageSizeList.Add(50);
                    pageSizeList.Add(100);
                    pageSizeList.Add(200);
                    pageSizeList.Add(300);
                    pageSizeList.Add(500);
                }
                return pageSizeList;
            }
            set
            {
                pageSizeList = value;
                RaisePropertyChanged("PageSizeList");
            }
        }

        /// <summary>
        /// 加载Command
        /// </summary>
        public RelayCommand<object> LoadedCommand
        {
            get
            {
                // A new command instance is built on every read of the property. Its action
                // repeats the action-bar update that the constructor performs, with the same text.
                return new RelayCommand<object>((param) =>
                {
                    try
                    {
                        UpdateActionBar("新规则发票");
                    }
                    catch (Exception e)
                    {
                        Alert(e, "instanceJhfplViewModel");
                    }
                });
            }
        }

        public ICommand TabSelectCommand
        {
            get
            {
                return new RelayCommand<ExCommandParameter>((param) =>
                {
                });
            }
        }

        /// <summary>
        /// 选择底部CheckBox命令
        /// </summary>
        public RelayCommand IsBottomClickCommand
        {
            get
            {
                return new RelayCommand(() =>
                {

                });
            }
        }


        public RelayCommand CheckAll
        {
            get
            {
                return new RelayCommand(() =>
                {

                });
            }
        }






        /// <summary>
        /// Created empty in the constructor and keyed by string.
        /// </summary>
        private Dictionary<string, ParentClass> entityDictionary;
        private bool isAllSelected;
        private ParentClass selectItem;
        /// <summary>
        /// Holds the last object assigned to AsEntity, so the setter can detect a real change.
        /// </summary>
        private object lastEntity;
        private object asEntity;
        private ObservableCollection<DataGridColumn> gridColumnsCollection;
        private ObservableCollection<DataGridColumn> gridColumnsCollection2;
        private ObservableCollection<ParentClass> declarationsCollection;
        private ObservableCollection<ColumnTemp> columnsDecalre;
        private ColumnTemp columnsDecalreItem;
        private ObservableCollection<ColumnTemp> columnsTab2Decalre;
        private ColumnTemp columnsTab2DecalreItem;
        private bool waitImg;
        private Dictionary<string, string> declarationColumns;
        private Dictionary<string, Dictionary<string, object>> entityXml;
        /// <summary>
        /// Not created in the constructor, so it stays null until EntityAttribute is assigned.
        /// </summary>
        private Dictionary<string, Dictionary<string, string>> entityAttribute;
        private int pageCurrent;
        private int pageSize;
        private int nMax;
        private IList<int> pageSizeList;
        private ObservableCollection<ParentClass> feedBackCollection;
        private bool isAllSelected2;
        private ParentClass selectItem2;
        /// <summary>
        /// Set in the constructor to the FPLBA enum name.
        /// </summary>
        private object currentTag;
        private string declarationSorting;
    }
}
