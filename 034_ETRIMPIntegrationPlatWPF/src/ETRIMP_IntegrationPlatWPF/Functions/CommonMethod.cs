/*
 * A view-model partial class for declaration screens. Its properties back button visibility,
 * progress text, the declaration list and result rows, and each setter raises a change
 * notification named by a StringTable entry so bound WPF controls refresh. ShowDeclareOnly reads
 * global system parameters and the current Sb type to pick one of two client visibilities and set
 * the upload flags. It then hands off to ASingleWindowUpLoadFile, ShowNormalDeclare or
 * ShowClientDeclare. ConvertDeclareResult rebuilds DeclareResultForm from a result table and, for
 * one type code, adds rows counted by querying the hospital database with QueryArgument.
 */
namespace ETRIMP_IntegrationPlatWPF.Functions {
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Data;
    using System.Linq;
    using System.ServiceModel;
    using System.Windows;
    using System.Windows.Threading;
    using ETRIMP_Common;
    using DradaZo;
    using ETRIMP_IntegrationPlatWPF.Model;

    /// <summary>
    /// 公共 方法
    /// </summary>
    internal partial class CommonMethod : ElraDor.Helper.ObservableObject {
        /// <summary>
        /// 自引用
        /// </summary>
        public static readonly object instance;

        /// <summary>
        /// 查询webservice
        /// </summary>
        public ICommunicationObject QueryService;

        /// <summary>
        /// 医院DBhelper
        /// </summary>
        private readonly EvmeBex.DbHelper hospitalDbHelper;

        /// <summary>
        /// dbhelpers
        /// </summary>
        private readonly object dbHelpers;

        /// <summary>
        /// 电子病历dbhelper
        /// </summary>
        private readonly object emrDbHelper;

        /// <summary>
        /// 申报报表模型
        /// </summary>
        private object declareReportModel;

        /// <summary>
        /// 查询 医院接口视图选择 数据服务
        /// </summary>
        private readonly object hospitalViewSelectService;

        /// <summary>
        /// 电子病历 数据服务
        /// </summary>
        private readonly object emrDataService;

        /// <summary>
        /// 申报记录总数
        /// </summary>
        private int declareTotalCount;

        /// <summary>
        /// Both hospitalDbHelper.ExecuteDataSet calls in ConvertDeclareResult pass this as their
        /// argument, so it must match the SQL that BuildQuerySql produces before that method runs.
        /// </summary>
        public object QueryArgument;

        /// <summary>
        /// Sb视图选择
        /// </summary>
        public object SbViewSelection;

        /// <summary>
        /// 当前申报的Sb类型
        /// </summary>
        public CommonEnum.SbType CurrentSbType;

        /// <summary>
        /// 当前模块名称，需要多模块的使用
        /// </summary>
        public object CurrentModuleName;

        /// <summary>
        /// 打印的备案信息信息集合
        /// </summary>
        private List<PrintCollectionEntity> printCollection;

        /// <summary>
        /// 打印附件数据集合，存储的是附件枚举定义中在医院出现的数据
        /// </summary>
        private readonly object printAttachmentData;

        /// <summary>
        /// Backing field for DeclareList. The ObservableCollection reports item adds and removals
        /// itself, while replacing the whole collection goes through the property so the binding is
        /// told about the new instance.
        /// </summary>
        private ObservableCollection<DeclareRecord> declareList;

        /// <summary>
        /// Backing field for DeclareResultForm. ConvertDeclareResult clears and refills this
        /// collection in place through the property, so it must already be non-null when that
        /// method runs.
        /// </summary>
        private ObservableCollection<ResultShowType> declareResultForm;

        private string path;

        /// <summary>
        /// Backing field for DelareVisibility. CollapseAllButtons and ShowDeclareOnly write it
        /// through the property rather than directly, so bound controls are notified.
        /// </summary>
        private Visibility declareVisibility;

        private Visibility printVisibility;

        private string printAnima;

        private Visibility okVisibility;

        private bool isPreview;

        /// <summary>
        /// Backing list for ListShowHZ. List&lt;T&gt; raises no change events of its own, so a
        /// changed list must be assigned again through the property for bindings to refresh.
        /// </summary>
        private List<DataCreate> listShowHZ;

        private Visibility ycsbVisibility;

        private Visibility zxsbVisibility;

        private object selectedRow;

        /// <summary>
        /// 是否一户式表面需要都流转
        /// </summary>
        private List<string[]> flowThroughList;

        /// <summary>
        /// 住院患者信息登记选中的就诊号
        /// </summary>
        private object selectedVisitNum;

        /// <summary>
        /// Recomputed on every ShowDeclareOnly call. It is true only when the area code and a
        /// stored option value both equal fixed StringTable entries.
        /// </summary>
        public bool IsSingleWindowUpload;

        private string singleWindowUpMsg;

        private Visibility singleWindowVisibility;

        private Visibility singleWindowUpSuccessVisibility;

        private Visibility pdfPreviewVisibility;

        /// <summary>
        /// 安全测试SortExpress
        /// </summary>
        public object SortExpression;

        /// <summary>
        /// 安全测试sortdirection
        /// </summary>
        public object SortDirection;

        /// <summary>
        /// 查询括号
        /// </summary>
        public object QueryBracket;

        /// <summary>
        /// 是否双向
        /// </summary>
        public bool IsDoubleUpload;

        /// <summary>
        /// 双向时如果是电子病历则需要向事前事中传递,再传递至资料库
        /// </summary>
        public bool IsTransferToPreReview;

        /// <summary>
        /// ShowDeclareOnly resets this to an empty string each time it sets up a declaration.
        /// </summary>
        public object UploadMessage;

        /// <summary>
        /// 人员身份证号缓存字典
        /// </summary>
        private Dictionary<string, int> idCardCache;

        /// <summary>
        /// 人员姓名缓存字典数据.
        /// </summary>
        private Dictionary<string, int> nameCache;

        /// <summary>
        /// Gets or sets 申报记录
        /// </summary>
        public ObservableCollection<DeclareRecord> DeclareList {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get {
                return declareList;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set {
                declareList = value;
                // RaisePropertyChanged takes the name listeners match on, here looked up from
                // StringTable. The other setters follow the same pattern, so each key must resolve
                // to the name its binding uses.
                base.RaisePropertyChanged(StringTable.Get(91276));
            }
        }

        /// <summary>
        /// Gets or sets 申报结果
        /// </summary>
        public ObservableCollection<ResultShowType> DeclareResultForm {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get {
                return declareResultForm;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set {
                declareResultForm = value;
                base.RaisePropertyChanged(StringTable.Get(91302));
            }
        }

        /// <summary>
        /// Gets or sets 文件路径
        /// </summary>
        public string Path {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get {
                return path;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set {
                path = value;
                RaisePropertyChanged(StringTable.Get(91340));
            }
        }

        /// <summary>
        /// Gets or sets 申报按钮是否显示
        /// </summary>
        public Visibility DelareVisibility {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get {
                return declareVisibility;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set {
                declareVisibility = value;
                RaisePropertyChanged(StringTable.Get(91352));
            }
        }

        /// <summary>
        /// Gets or sets 打印按钮是否显示
        /// </summary>
        public Visibility PrintVisibily {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get {
                return printVisibility;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set {
                printVisibility = value;
                RaisePropertyChanged(StringTable.Get(91388));
            }
        }

        /// <summary>
        /// Gets or sets 打印预览进度条动画
        /// </summary>
        public string PrintAnima {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get {
                return printAnima;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set {
                printAnima = value;
                RaisePropertyChanged(StringTable.Get(91418));
            }
        }

        /// <summary>
        /// Gets or sets 处理完成按钮
        /// </summary>
        public Visibility OkVisibility {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get {
                return okVisibility;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set {
                okVisibility = value;
                RaisePropertyChanged(StringTable.Get(91442));
            }
        }

        /// <summary>
        /// Gets or sets 打印预览与磁盘保存
        /// </summary>
        public bool IsPreview {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get {
                return isPreview;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set {
                isPreview = value;
                RaisePropertyChanged(StringTable.Get(91470));
            }
        }

        /// <summary>
        /// Gets or sets 医院批量上传集合
        /// </summary>
        public List<DataCreate> ListShowHZ {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get {
                return listShowHZ;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set {
                listShowHZ = value;
                base.RaisePropertyChanged(StringTable.Get(91492));
            }
        }

        /// <summary>
        /// Gets or sets 亻韧客户端
        /// </summary>
        public Visibility YCSBVisibility {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get {
                return ycsbVisibility;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set {
                ycsbVisibility = value;
                RaisePropertyChanged(StringTable.Get(91516));
            }
        }

        /// <summary>
        /// Gets or sets 卓信客户端
        /// </summary>
        public Visibility ZXSBVisibility {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get {
                return zxsbVisibility;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set {
                zxsbVisibility = value;
                RaisePropertyChanged(StringTable.Get(91548));
            }
        }

        /// <summary>
        /// Gets or sets 单窗口上传提示信息
        /// </summary>
        public string ASingleWindowUpMsg {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get {
                return singleWindowUpMsg;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set {
                singleWindowUpMsg = value;
                RaisePropertyChanged(StringTable.Get(91580));
            }
        }

        /// <summary>
        /// Gets or sets 单窗口Loading提示是否显示
        /// </summary>
        public Visibility ASingleWindowVisibility {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get {
                return singleWindowVisibility;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set {
                singleWindowVisibility = value;
                RaisePropertyChanged(StringTable.Get(91620));
            }
        }

        /// <summary>
        /// Gets or sets 单窗口上传成功提示是否显示
        /// </summary>
        public Visibility ASingleWindowUpSuccessVisibility {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get {
                return singleWindowUpSuccessVisibility;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set {
                singleWindowUpSuccessVisibility = value;
                RaisePropertyChanged(StringTable.Get(91670));
            }
        }

        /// <summary>
        /// Gets or sets 打印预览按钮的显示与隐藏
        /// </summary>
        public Visibility PdfPreviewVisibility {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get {
                return pdfPreviewVisibility;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set {
                pdfPreviewVisibility = value;
                RaisePropertyChanged(StringTable.Get(91738));
            }
        }

        /// <summary>
        /// 释放查询服务
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void ReleaseQueryService() {
            // Returns without action when no service was assigned, so this can be called before
            // any query channel exists.
            if (QueryService == null) {
                return;
            }
            // Abort moves the channel to the closed state without waiting for pending calls, and
            // Close is then called on the same object.
            QueryService.Abort();
            QueryService.Close();
        }

        /// <summary>
        /// 隐藏所有操作按钮
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void CollapseAllButtons() {
            // Only these four visibilities are collapsed. YCSBVisibility, ZXSBVisibility and
            // PdfPreviewVisibility keep whatever values they had.
            DelareVisibility = Visibility.Collapsed;
            OkVisibility = Visibility.Collapsed;
            PrintVisibily = Visibility.Collapsed;
            ASingleWindowVisibility = Visibility.Collapsed;
        }

        /// <summary>
        /// 仅申报可用
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void ShowDeclareOnly() {
            // Exactly one of the two client visibilities is shown. A Manual declaration way
            // selects YCSBVisibility, and any other value selects ZXSBVisibility.
            if (GlobalSystemParam.DeclarationWays == CommonEnum.DeclarationWays.Manual) {
                YCSBVisibility = Visibility.Visible;
                ZXSBVisibility = Visibility.Collapsed;
            } else {
                ZXSBVisibility = Visibility.Visible;
                YCSBVisibility = Visibility.Collapsed;
            }
            DelareVisibility = Visibility.Visible;

            // Because && short-circuits, the option is read from a freshly created OptionXmlCommon
            // only when the area code matches. Both comparisons must hold for single-window upload
            // to be enabled.
            if (GlobalSystemParam.TheAreaCode == StringTable.Get(91782)
                && new ElraDor.Model.OptionXmlCommon().GetOneValue(StringTable.Get(91808)) == StringTable.Get(5310)) {
                IsSingleWindowUpload = true;
            } else {
                IsSingleWindowUpload = false;
            }
            // These two assignments run on every call, before any branch below can return early.
            IsTransferToPreReview = true;
            UploadMessage = string.Empty;

            // For the BeiaSB version, only the MedicalElectroniRecord Sb type continues. For YCSB,
            // every Sb type continues. Any other version stops after the visibilities and flags
            // above are set.
            if (GlobalSystemParam.CurrentSBVersionType == CommonEnum.DeclareSystemType.BeiaSB) {
                if (CurrentSbType != CommonEnum.SbType.MedicalElectroniRecord) {
                    return;
                }
                // Example: with IsSingleWindowUpload true, export type ManHuaSB goes to
                // ASingleWindowUpLoadFile. HaixinSB under this version falls to ShowNormalDeclare,
                // because that export type is paired with single-window upload only in the YCSB
                // branch.
                if (IsSingleWindowUpload && GlobalSystemParam.TheEnterpriseExportType == CommonEnum.EnterpriseExportType.ManHuaSB) {
                    ASingleWindowUpLoadFile();
                } else {
                    ShowNormalDeclare();
                }
            } else if (GlobalSystemParam.CurrentSBVersionType == CommonEnum.DeclareSystemType.YCSB) {
                if (IsSingleWindowUpload && GlobalSystemParam.TheEnterpriseExportType == CommonEnum.EnterpriseExportType.HaixinSB) {
                    ASingleWindowUpLoadFile();
                } else {
                    ShowClientDeclare();
                }
            }
        }

        /// <summary>
        /// Has the same effect as CollapseAllButtons. It does not undo the client visibilities or
        /// the flags that ShowDeclareOnly sets.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void ResetButtons() {
            CollapseAllButtons();
        }

        /// <summary>
        /// 医保客户端选中一行打印
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void PrintSelectedOnDispatcher() {
            // PrintSelectedRow is queued on the application dispatcher at Normal priority rather
            // than called directly. It therefore runs on the UI thread after this method has
            // returned.
            Action action = new Action(PrintSelectedRow);
            Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Normal, action);
        }

        /// <summary>
        /// 转换申报结果数据
        /// </summary>
        /// <param name="tbResult">结果</param>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void ConvertDeclareResult(DataTable tbResult) {
            // Existing rows are removed first, so each call replaces the form's contents rather
            // than appending to them.
            DeclareResultForm.Clear();
            // The sort is applied to the caller's DefaultView, and ToTable copies the rows in that
            // sorted order. The loop therefore walks sorted rows, while the passed table keeps its
            // changed DefaultView.Sort.
            tbResult.DefaultView.Sort = StringTable.Get(91916);
            tbResult = tbResult.DefaultView.ToTable();

            foreach (DataRow row in tbResult.Rows) {
                ResultShowType item = new ResultShowType();
                // Columns are read by position: 0 is the display name, 1 the count and 2 the type
                // code. Convert.ToInt32 throws on a count that is not numeric; for example, a
                // DBNull cell becomes an empty string and raises a FormatException.
                item.TypeName = row[0].ToString();
                item.Count = Convert.ToInt32(row[1].ToString());
                item.TypeCode = row[2].ToString();
                // Detail is offered only when the count is positive and the code is none of three
                // excluded codes. For example, count 3 with another code becomes Visible, while
                // count 0 is Collapsed whatever the code.
                if (item.TypeCode != StringTable.Get(4948)
                    && item.TypeCode != StringTable.Get(6878)
                    && item.TypeCode != StringTable.Get(91944)
                    && item.Count > 0) {
                    item.DetailVisibility = Visibility.Visible;
                } else {
                    item.DetailVisibility = Visibility.Collapsed;
                }
                DeclareResultForm.Add(item);

                // Only the row whose code equals the StringTable.Get(8304) entry triggers the
                // extra database rows below. Every other row is finished once it has been added.
                if (item.TypeCode != StringTable.Get(8304)) {
                    continue;
                }

                // A pending row is appended right after the matching row only when that row's
                // count is positive and at least one re-queried row passes FilterDeclareRow. Its
                // count is the filtered count; for example, 5 returned rows of which 2 pass give a
                // count of 2.
                if (item.Count > 0) {
                    ResultShowType pending = new ResultShowType();
                    using (DataSet pendingSet = hospitalDbHelper.ExecuteDataSet(BuildQuerySql(StringTable.Get(8304)), QueryArgument)) {
                        EnumerableRowCollection<DataRow> rows = pendingSet.Tables[0].AsEnumerable().Where(FilterDeclareRow);
                        if (rows != null && rows.ToList().Count() > 0) {
                            pending.TypeName = StringTable.Get(91984);
                            pending.Count = rows.ToList().Count();
                            pending.TypeCode = StringTable.Get(92010);
                            pending.DetailVisibility = Visibility.Visible;
                            DeclareResultForm.Add(pending);
                        }
                    }
                }

                // The total row is always appended after the matching row, following the pending
                // row if one was added, whatever the matching row's count. Its count is the number
                // of rows the second query returns, or 0 when the set is null, has no table or has
                // no rows.
                ResultShowType total = new ResultShowType();
                using (DataSet totalSet = hospitalDbHelper.ExecuteDataSet(BuildQuerySql(StringTable.Get(10302)), QueryArgument)) {
                    int totalCount = 0;
                    if (totalSet != null && totalSet.Tables.Count > 0 && totalSet.Tables[0].Rows.Count > 0) {
                        totalCount = totalSet.Tables[0].Rows.Count;
                    }
                    total.TypeName = StringTable.Get(92036);
                    total.Count = totalCount;
                    total.TypeCode = StringTable.Get(10302);
                    // Detail is visible only for a positive total. For example, a query returning
                    // 0 rows gives count 0 and Collapsed.
                    if (totalCount > 0) {
                        total.DetailVisibility = Visibility.Visible;
                    } else {
                        total.DetailVisibility = Visibility.Collapsed;
                    }
                    DeclareResultForm.Add(total);
                }
            }
        }
    }
}
