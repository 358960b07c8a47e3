/*
 * Loads aggregated values for one table and reporting period and shows them as a list of named
 * fields. Callers set TableName, ColumnsDecalre, the period inputs and optionally FilterCondition,
 * then call Initial. Initial chooses which input panel is visible, builds a field list for the
 * current declare system type, and runs Query. Query checks the requested period against
 * ColumnsDecalre and the input formats, then runs GetSumSC or GetSumWM on a BackgroundWorker and
 * writes each rounded value into the field list. That list is published as ListItemSource when the
 * worker completes, and the Confirm command reuses it, rewriting its values in place.
 */
using ETRIMP_Common;
using static ETRIMP_Common.CommonEnum;
using ElraDor.Helper;
using ETRIMP_DetailCollectingApp.Model;
using TorvoNix;
using Entities;
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;

namespace ETRIMP_DetailCollectingApp.ViewModel
{
    public partial class SubtotalViewModel : ObservableObject
    {
        /// <summary>
        /// A public field rather than a property, so the view is never notified when it changes;
        /// its only use here is as an argument to GetSumWM.
        /// </summary>
        public bool IsDBTS;
        /// <summary>
        /// Backing field for IsYErro. Query resets it to false on every run and sets it when the
        /// year input fails its length check.
        /// </summary>
        private bool isYErro;
        /// <summary>
        /// Backing field for IsYMErro. Query sets it when QurreySBYM is non-empty and fails the
        /// exact format parse.
        /// </summary>
        private bool isYMErro;
        /// <summary>
        /// Created once in the constructor and shared by every query; Worker_DoWork calls it from
        /// the worker thread.
        /// </summary>
        private DataBizLogic dataBizLogic;
        /// <summary>
        /// Holds the periods that have data. Query checks it before starting any load, and it must
        /// be assigned before Initial because Query enumerates it without a null check.
        /// </summary>
        private ObservableCollection<ColumnTemp> columnsDecalre;

        private bool waitImg;

        private bool enabled;

        /// <summary>
        /// Month-mode period text. It sets Enabled at startup and is the period argument for tables
        /// outside year mode.
        /// </summary>
        private string qurreySBYM;

        /// <summary>
        /// Batch text, used only by GetSumWM outside year mode. SbpcLostFocus left-pads it to two
        /// characters.
        /// </summary>
        private string qurreySBNO;

        /// <summary>
        /// Year-mode period, which the constructor fills from the current time.
        /// </summary>
        private string qurreyYYYY;

        /// <summary>
        /// Chooses the field set, the visible panel, and year versus month mode. It must be set
        /// before Initial, because several methods call Equals on it directly.
        /// </summary>
        private string tableName;

        private Visibility visisbleSC;

        private Visibility visisbleWM;

        private Visibility visisbleYYYY;

        private bool isFilterVisible;

        /// <summary>
        /// Points at listFilterFiled once results are ready, and is null while a query is in flight
        /// or after one fails.
        /// </summary>
        private ObservableCollection<ItemSourceEntiy> listItemSource;

        /// <summary>
        /// Working field list, built by InitFilterFields and then mutated in place by every query.
        /// </summary>
        private ObservableCollection<ItemSourceEntiy> listFilterFiled;

        /// <summary>
        /// Runtime setup runs before anything else. The logic object is then created, and the year
        /// defaults to DateTime.Now formatted with the pattern from GetText(152). The instance is
        /// handed to the final call only after all of this is done.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public SubtotalViewModel()
        {
            InitializeRuntime();
            dataBizLogic = new DataBizLogic();
            qurreyYYYY = DateTime.Now.ToString(GetText(152));
            yLyJNGi07Apgpa7uxw(this);
        }

        /// <summary>
        /// This and the notifying properties below it share one shape: the setter stores the value
        /// and raises PropertyChanged with a name from GetText. There is no equality check, so
        /// every assignment notifies, even when the value is the same.
        /// </summary>
        public bool IsYErro {
			[MethodImpl(MethodImplOptions.NoInlining)]
			get {
				return isYErro;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				isYErro = value;
				RaisePropertyChanged(GetText(164));
			}
		}

		public bool IsYMErro {
			[MethodImpl(MethodImplOptions.NoInlining)]
			get {
				return isYMErro;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				isYMErro = value;

				RaisePropertyChanged(GetText(182));
			}
		}

		public bool WaitImg {
			[MethodImpl(MethodImplOptions.NoInlining)]
			get {
				return waitImg;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				waitImg = value;
				RaisePropertyChanged(GetText(202));
			}
		}

		/// <summary>
		/// Raises no notification. InitVisibility reads it, and both data calls receive it
		/// unchanged.
		/// </summary>
		public string FilterCondition {
			[MethodImpl(MethodImplOptions.NoInlining)]
			get;
			[MethodImpl(MethodImplOptions.NoInlining)]
			set;
		}

		/// <summary>
		/// ColumnsDecalre and TableName raise no notification, so changing them later does not
		/// refresh the view. Set both before calling Initial.
		/// </summary>
		public ObservableCollection<ColumnTemp> ColumnsDecalre {
			[MethodImpl(MethodImplOptions.NoInlining)]
			get {
				return columnsDecalre;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set {
				columnsDecalre = value;
			}
		}

		public bool Enabled {
			[MethodImpl(MethodImplOptions.NoInlining)]
			get {
				return enabled;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set {
				enabled = value;
				RaisePropertyChanged(GetText(220));
			}
		}

		/// <summary>
		/// Passed unchanged to both GetSumSC and GetSumWM; raises no notification.
		/// </summary>
		public bool IsSB {
			[MethodImpl(MethodImplOptions.NoInlining)]
			get;
			[MethodImpl(MethodImplOptions.NoInlining)]
			set;
		}

		public string QurreySBYM {
			[MethodImpl(MethodImplOptions.NoInlining)]
			get {
				return qurreySBYM;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set {
				qurreySBYM = value;
				RaisePropertyChanged(GetText(238));
			}
		}

		public string QurreySBNO {
			[MethodImpl(MethodImplOptions.NoInlining)]
			get {
				return qurreySBNO;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set {
				qurreySBNO = value;
				RaisePropertyChanged(GetText(262));
			}
		}

		public string QurreyYYYY {
			[MethodImpl(MethodImplOptions.NoInlining)]
			get {
				return qurreyYYYY;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set {
				qurreyYYYY = value;
				RaisePropertyChanged(GetText(286));
			}
		}

		public string TableName {
			[MethodImpl(MethodImplOptions.NoInlining)]
			get {
				return tableName;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set {
				tableName = value;
			}
		}

		public Visibility VisibilitySC {
			[MethodImpl(MethodImplOptions.NoInlining)]
			get {
				return visisbleSC;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set {
				visisbleSC = value;
				RaisePropertyChanged(GetText(310));
			}
		}

		public Visibility VisibilityWM {
			[MethodImpl(MethodImplOptions.NoInlining)]
			get {
				return visisbleWM;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set {
				visisbleWM = value;
				RaisePropertyChanged(GetText(338));
			}
		}

		public Visibility VisilityYYYY {
			[MethodImpl(MethodImplOptions.NoInlining)]
			get {
				return visisbleYYYY;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set {
				visisbleYYYY = value;
				RaisePropertyChanged(GetText(366));
			}
		}

		public bool IsFilterVisible {
			[MethodImpl(MethodImplOptions.NoInlining)]
			get {
				return isFilterVisible;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set {
				isFilterVisible = value;
				RaisePropertyChanged(GetText(394));
			}
		}

		/// <summary>
		/// The only setter here that names its property with a literal string instead of a GetText
		/// id.
		/// </summary>
		public ObservableCollection<ItemSourceEntiy> ListItemSource
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return listItemSource; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { listItemSource = value; this.RaisePropertyChanged("ListItemSource"); }
        }

        /// <summary>
        /// The order matters. InitFilterFields must run before Query, which fills that list.
        /// InitEnabled reads QurreySBYM, so callers set it first, and Query also needs TableName
        /// and ColumnsDecalre to be in place.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Initial()
        {
            InitVisibility();
            InitFilterFields();
            InitEnabled();
            Query();
        }

        /// <summary>
        /// Appends the field entries for the current TableName, picking one of two groups of names
        /// by GlobalSystemParam.CurrentSBVersionType. Each entry gets two looked-up strings, an
        /// empty string and a trailing integer (0, 2, 4 or 5 here). Worker_DoWork later reads
        /// FieldName and len from these entries. The list is never cleared, so a second call
        /// appends a second copy of the entries.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void InitFilterFields()
        {
            // Created lazily so the same instance survives across calls, which matters because
            // ListItemSource is later pointed at it.
            if (listFilterFiled == null)
            {
                listFilterFiled = new ObservableCollection<ItemSourceEntiy>();
            }

            string name = TableName;
            // The GetText(508) and GetText(530) branches are identical under both system types,
            // while the other names appear under only one. A name matching no branch gets no
            // per-table entries.
            if (GlobalSystemParam.CurrentSBVersionType == DeclareSystemType.报关)
            {
                if (name == GetText(460))
                {
                    listFilterFiled.Add(new ItemSourceEntiy(GetText(616), string.Empty, GetText(628), 4));
                    listFilterFiled.Add(new ItemSourceEntiy(GetText(638), string.Empty, GetText(652), 2));
                    listFilterFiled.Add(new ItemSourceEntiy(GetText(668), string.Empty, GetText(684), 2));
                    listFilterFiled.Add(new ItemSourceEntiy(GetText(702), string.Empty, GetText(716), 2));
                    listFilterFiled.Add(new ItemSourceEntiy(GetText(734), string.Empty, GetText(748), 2));
                    listFilterFiled.Add(new ItemSourceEntiy(GetText(762), string.Empty, GetText(774), 2));
                }
                else if (name == GetText(486))
                {
                    listFilterFiled.Add(new ItemSourceEntiy(GetText(790), string.Empty, GetText(804), 2));
                    listFilterFiled.Add(new ItemSourceEntiy(GetText(826), string.Empty, GetText(842), 2));
                    listFilterFiled.Add(new ItemSourceEntiy(GetText(864), string.Empty, GetText(878), 2));
                    listFilterFiled.Add(new ItemSourceEntiy(GetText(900), string.Empty, GetText(916), 2));
                    listFilterFiled.Add(new ItemSourceEntiy(GetText(938), string.Empty, GetText(948), 2));
                }
                else if (name == GetText(508))
                {
                    listFilterFiled.Add(new ItemSourceEntiy(GetText(964), string.Empty, GetText(652), 2));
                    listFilterFiled.Add(new ItemSourceEntiy(GetText(980), string.Empty, GetText(684), 2));
                    listFilterFiled.Add(new ItemSourceEntiy(GetText(996), string.Empty, GetText(1008), 2));
                    listFilterFiled.Add(new ItemSourceEntiy(GetText(1030), string.Empty, GetText(1048), 2));
                }
                else if (name == GetText(530))
                {
                    listFilterFiled.Add(new ItemSourceEntiy(GetText(964), string.Empty, GetText(652), 2));
                    listFilterFiled.Add(new ItemSourceEntiy(GetText(980), string.Empty, GetText(684), 2));
                    listFilterFiled.Add(new ItemSourceEntiy(GetText(1072), string.Empty, GetText(1086), 2));
                    listFilterFiled.Add(new ItemSourceEntiy(GetText(1110), string.Empty, GetText(1124), 2));
                    listFilterFiled.Add(new ItemSourceEntiy(GetText(1148), string.Empty, GetText(1162), 5));
                }
                else if (name == GetText(552))
                {
                    listFilterFiled.Add(new ItemSourceEntiy(GetText(1178), string.Empty, GetText(716), 2));
                    listFilterFiled.Add(new ItemSourceEntiy(GetText(1196), string.Empty, GetText(1214), 2));
                    listFilterFiled.Add(new ItemSourceEntiy(GetText(1238), string.Empty, GetText(1254), 2));
                    listFilterFiled.Add(new ItemSourceEntiy(GetText(1270), string.Empty, GetText(1288), 2));
                    listFilterFiled.Add(new ItemSourceEntiy(GetText(1308), string.Empty, GetText(1326), 2));
                    listFilterFiled.Add(new ItemSourceEntiy(GetText(1342), string.Empty, GetText(1362), 2));
                    listFilterFiled.Add(new ItemSourceEntiy(GetText(1380), string.Empty, GetText(1400), 2));
                }
                else if (name == GetText(574))
                {
                    listFilterFiled.Add(new ItemSourceEntiy(GetText(1418), string.Empty, GetText(1214), 2));
                    listFilterFiled.Add(new ItemSourceEntiy(GetText(1436), string.Empty, GetText(1456), 2));
                    listFilterFiled.Add(new ItemSourceEntiy(GetText(1480), string.Empty, GetText(1496), 2));
                    listFilterFiled.Add(new ItemSourceEntiy(GetText(1508), string.Empty, GetText(1524), 2));
                    listFilterFiled.Add(new ItemSourceEntiy(GetText(1536), string.Empty, GetText(1556), 2));
                    listFilterFiled.Add(new ItemSourceEntiy(GetText(1572), string.Empty, GetText(1594), 2));
                    listFilterFiled.Add(new ItemSourceEntiy(GetText(1606), string.Empty, GetText(1624), 2));
                    listFilterFiled.Add(new ItemSourceEntiy(GetText(1638), string.Empty, GetText(1658), 2));
                    listFilterFiled.Add(new ItemSourceEntiy(GetText(1672), string.Empty, GetText(1688), 2));
                    listFilterFiled.Add(new ItemSourceEntiy(GetText(1700), string.Empty, GetText(1720), 2));
                }
                else if (name == GetText(594))
                {
                    listFilterFiled.Add(new ItemSourceEntiy(GetText(1732), string.Empty, GetText(684), 2));
                    listFilterFiled.Add(new ItemSourceEntiy(GetText(1746), string.Empty, GetText(1762), 2));
                    listFilterFiled.Add(new ItemSourceEntiy(GetText(1782), string.Empty, GetText(1798), 2));
                    listFilterFiled.Add(new ItemSourceEntiy(GetText(1814), string.Empty, GetText(1830), 2));
                }
            }
            else
            {
                if (name == GetText(1850))
                {
                    listFilterFiled.Add(new ItemSourceEntiy(GetText(702), string.Empty, GetText(716), 2));
                    listFilterFiled.Add(new ItemSourceEntiy(GetText(668), string.Empty, GetText(684), 2));
                    listFilterFiled.Add(new ItemSourceEntiy(GetText(616), string.Empty, GetText(628), 4));
                    listFilterFiled.Add(new ItemSourceEntiy(GetText(2024), string.Empty, GetText(2038), 4));
                    listFilterFiled.Add(new ItemSourceEntiy(GetText(2054), string.Empty, GetText(2070), 2));
                    listFilterFiled.Add(new ItemSourceEntiy(GetText(2090), string.Empty, GetText(2106), 2));
                    listFilterFiled.Add(new ItemSourceEntiy(GetText(2130), string.Empty, GetText(2146), 2));
                }
                else if (name == GetText(1912))
                {
                    listFilterFiled.Add(new ItemSourceEntiy(GetText(2170), string.Empty, GetText(628), 4));
                    listFilterFiled.Add(new ItemSourceEntiy(GetText(2178), string.Empty, GetText(2190), 2));
                    listFilterFiled.Add(new ItemSourceEntiy(GetText(2200), string.Empty, GetText(2208), 2));
                    listFilterFiled.Add(new ItemSourceEntiy(GetText(2216), string.Empty, GetText(774), 2));
                }
                else if (name == GetText(508))
                {
                    listFilterFiled.Add(new ItemSourceEntiy(GetText(964), string.Empty, GetText(652), 2));
                    listFilterFiled.Add(new ItemSourceEntiy(GetText(980), string.Empty, GetText(684), 2));
                    listFilterFiled.Add(new ItemSourceEntiy(GetText(996), string.Empty, GetText(1008), 2));
                    listFilterFiled.Add(new ItemSourceEntiy(GetText(1030), string.Empty, GetText(1048), 2));
                }
                else if (name == GetText(530))
                {
                    listFilterFiled.Add(new ItemSourceEntiy(GetText(964), string.Empty, GetText(652), 2));
                    listFilterFiled.Add(new ItemSourceEntiy(GetText(980), string.Empty, GetText(684), 2));
                    listFilterFiled.Add(new ItemSourceEntiy(GetText(1072), string.Empty, GetText(1086), 2));
                    listFilterFiled.Add(new ItemSourceEntiy(GetText(1110), string.Empty, GetText(1124), 2));
                    listFilterFiled.Add(new ItemSourceEntiy(GetText(1148), string.Empty, GetText(1162), 5));
                }
                else if (name == GetText(1978))
                {
                    // Unlike most tables, this one mixes trailing values of 0 and 2 across its
                    // entries.
                    listFilterFiled.Add(new ItemSourceEntiy(GetText(2228), string.Empty, GetText(2248), 0));
                    listFilterFiled.Add(new ItemSourceEntiy(GetText(2270), string.Empty, GetText(2290), 0));
                    listFilterFiled.Add(new ItemSourceEntiy(GetText(2310), string.Empty, GetText(2330), 0));
                    listFilterFiled.Add(new ItemSourceEntiy(GetText(2348), string.Empty, GetText(2362), 2));
                    listFilterFiled.Add(new ItemSourceEntiy(GetText(2378), string.Empty, GetText(2396), 0));
                    listFilterFiled.Add(new ItemSourceEntiy(GetText(2414), string.Empty, GetText(2434), 0));
                    listFilterFiled.Add(new ItemSourceEntiy(GetText(2454), string.Empty, GetText(2468), 2));
                    listFilterFiled.Add(new ItemSourceEntiy(GetText(2484), string.Empty, GetText(2504), 0));
                    listFilterFiled.Add(new ItemSourceEntiy(GetText(2526), string.Empty, GetText(2546), 0));
                    listFilterFiled.Add(new ItemSourceEntiy(GetText(2566), string.Empty, GetText(2586), 0));
                    listFilterFiled.Add(new ItemSourceEntiy(GetText(2606), string.Empty, GetText(2626), 0));
                    listFilterFiled.Add(new ItemSourceEntiy(GetText(2646), string.Empty, GetText(2666), 0));
                    listFilterFiled.Add(new ItemSourceEntiy(GetText(2686), string.Empty, GetText(2704), 0));
                    listFilterFiled.Add(new ItemSourceEntiy(GetText(2722), string.Empty, GetText(2742), 0));
                    listFilterFiled.Add(new ItemSourceEntiy(GetText(2762), string.Empty, GetText(2190), 2));
                    listFilterFiled.Add(new ItemSourceEntiy(GetText(2780), string.Empty, GetText(2208), 2));
                    listFilterFiled.Add(new ItemSourceEntiy(GetText(2798), string.Empty, GetText(2816), 2));
                    listFilterFiled.Add(new ItemSourceEntiy(GetText(2832), string.Empty, GetText(2146), 2));
                    listFilterFiled.Add(new ItemSourceEntiy(GetText(2850), string.Empty, GetText(774), 2));
                    listFilterFiled.Add(new ItemSourceEntiy(GetText(2868), string.Empty, GetText(2106), 2));
                    listFilterFiled.Add(new ItemSourceEntiy(GetText(2888), string.Empty, GetText(2146), 2));
                }
                else if (name == GetText(2002))
                {
                    listFilterFiled.Add(new ItemSourceEntiy(GetText(702), string.Empty, GetText(716), 2));
                    listFilterFiled.Add(new ItemSourceEntiy(GetText(616), string.Empty, GetText(628), 4));
                    listFilterFiled.Add(new ItemSourceEntiy(GetText(2178), string.Empty, GetText(2190), 2));
                    listFilterFiled.Add(new ItemSourceEntiy(GetText(2200), string.Empty, GetText(2208), 2));
                    listFilterFiled.Add(new ItemSourceEntiy(GetText(2908), string.Empty, GetText(774), 2));
                }
            }

            // Runs for every table name, including unmatched ones, so the list always ends with
            // this entry.
            if (listFilterFiled != null)
            {
                listFilterFiled.Add(new ItemSourceEntiy(GetText(2918), string.Empty, GetText(2930), 0));
            }
        }

        /// <summary>
        /// At startup, Enabled reflects whether QurreySBYM has non-whitespace text. After that,
        /// OnContTextChanged keeps it in step with the text box.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void InitEnabled()
        {
            if (string.IsNullOrWhiteSpace(QurreySBYM))
            {
                Enabled = false;
            }
            else
            {
                Enabled = true;
            }
        }

        /// <summary>
        /// Leaves exactly one of the three panels visible. All three are collapsed first. The year
        /// panel is shown for the three year-mode tables regardless of system type; otherwise the
        /// SC or WM panel is shown by system type.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void InitVisibility()
        {
            VisilityYYYY = Visibility.Collapsed;
            VisibilityWM = Visibility.Collapsed;
            VisibilitySC = Visibility.Collapsed;
            if (TableName.Equals(GetText(1978)) || TableName.Equals(GetText(552)) || TableName.Equals(GetText(574)))
            {
                VisilityYYYY = Visibility.Visible;
            }
            else if (GlobalSystemParam.CurrentSBVersionType == DeclareSystemType.报关)
            {
                VisibilitySC = Visibility.Visible;
            }
            else
            {
                VisibilityWM = Visibility.Visible;
            }

            // This method only ever turns the flag on. With a non-empty FilterCondition,
            // IsFilterVisible keeps its earlier value, which is false on a new instance.
            if (string.IsNullOrEmpty(FilterCondition))
            {
                IsFilterVisible = true;
            }
        }

        /// <summary>
        /// Runs on a thread-pool thread started by Query. Year-mode tables pass QurreyYYYY as the
        /// period and all others pass QurreySBYM. In year mode GetSumWM receives string.Empty as
        /// the batch. Only the first row of the result is read.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void Worker_DoWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                DataTable table;
                if (TableName.Equals(GetText(1978)) || TableName.Equals(GetText(552)) || TableName.Equals(GetText(574)))
                {
                    if (GlobalSystemParam.CurrentSBVersionType == DeclareSystemType.报关)
                        table = dataBizLogic.GetSumSC(TableName, listFilterFiled.Select((select) => select.FieldName).ToList(), QurreyYYYY, IsSB, FilterCondition);
                    else
                        table = dataBizLogic.GetSumWM(TableName, listFilterFiled.Select((select) => select.FieldName).ToList(), QurreyYYYY, string.Empty, IsSB, IsDBTS, FilterCondition);
                }
                else
                {
                    if (GlobalSystemParam.CurrentSBVersionType == DeclareSystemType.报关)
                        table = dataBizLogic.GetSumSC(TableName, listFilterFiled.Select((select) => select.FieldName).ToList(), QurreySBYM, IsSB, FilterCondition);
                    else
                        table = dataBizLogic.GetSumWM(TableName, listFilterFiled.Select((select) => select.FieldName).ToList(), QurreySBYM, QurreySBNO, IsSB, IsDBTS, FilterCondition);
                }

                // Each field looks up its own column in row 0 by FieldName. The cell is converted
                // through ToString and ToDecimal, rounded with RoundDecimal using the entry's len,
                // and turned back into text.
                if (table.Rows.Count > 0)
                {
                    foreach (ItemSourceEntiy item in listFilterFiled)
                    {
                        item.Value = CommonFunctions.RoundDecimal(CommonFunctions.ToDecimal(table.Rows[0][item.FieldName].ToString()), item.len).ToString();
                    }
                }
                else
                {
                    // An empty result gives every field the same placeholder text that Query's
                    // early exits use.
                    foreach (ItemSourceEntiy item in listFilterFiled)
                    {
                        item.Value = GetText(2954);
                    }
                }
            }
            catch (Exception ex)
            {
                // Logging and then rethrowing places the exception in RunWorkerCompleted's
                // e.Error, which is how the completed handler knows not to publish the list.
                CommonFunctions.WriteExceptionLog(ex, GetText(2960));
                throw;
            }
        }

        /// <summary>
        /// Raised after DoWork ends, on the starting thread when a synchronization context such as
        /// the WPF dispatcher is present. WaitImg is cleared whether or not DoWork failed. On
        /// failure, ListItemSource stays null from the start of Query.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void Worker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            WaitImg = false;
            if (e.Error == null)
            {
                ListItemSource = listFilterFiled;
            }
        }

        /// <summary>
        /// Validation and early exits run on the calling thread; only the data load runs on the
        /// worker. When ColumnsDecalre has no matching period, every field gets the placeholder and
        /// the list is published at once, with no data call.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        void Query()
        {
            try
            {
                // Clearing first means the view shows no values while a load runs, and stays empty
                // if the load fails.
                ListItemSource = null;
                IsYErro = false;
                IsYMErro = false;

                if (TableName.Equals(GetText(1978)) || TableName.Equals(GetText(552)) || TableName.Equals(GetText(574)))
                {
                    // Year mode compares only the first four characters of each ColumnDate, so any
                    // column whose date starts with the requested year counts as a match.
                    if (ColumnsDecalre.Where((e) => e.ColumnDate.Substring(0, 4).Equals(QurreyYYYY)).Count() == 0)
                    {
                        foreach (ItemSourceEntiy item in listFilterFiled)
                        {
                            item.Value = GetText(2954);
                        }
                        ListItemSource = listFilterFiled;
                        return;
                    }
                }
                else
                {
                    if (GlobalSystemParam.CurrentSBVersionType == DeclareSystemType.报关)
                    {
                        // Month mode under the SC system needs an exact ColumnDate match.
                        if (ColumnsDecalre.Where((e) => e.ColumnDate.Equals(QurreySBYM)).Count() == 0)
                        {
                            foreach (ItemSourceEntiy item in listFilterFiled)
                            {
                                item.Value = GetText(2954);
                            }
                            ListItemSource = listFilterFiled;
                            return;
                        }
                    }
                    else
                    {
                        // Under the WM system the batch must also match ColumnInt by exact string
                        // equality, so "5" and "05" differ. SbpcLostFocus pads the batch when
                        // focus leaves its field.
                        if (ColumnsDecalre.Where((e) => e.ColumnDate.Equals(QurreySBYM) && e.ColumnInt.Equals(QurreySBNO)).Count() == 0)
                        {
                            foreach (ItemSourceEntiy item in listFilterFiled)
                            {
                                item.Value = GetText(2954);
                            }
                            ListItemSource = listFilterFiled;
                            return;
                        }
                    }
                }

                // Format checks run only after a column match is found. A failing check sets its
                // flag and returns without publishing, so ListItemSource stays null.
                if (TableName.Equals(GetText(1978)) || TableName.Equals(GetText(552)) || TableName.Equals(GetText(574)))
                {
                    if (string.IsNullOrEmpty(QurreyYYYY))
                    {
                        foreach (ItemSourceEntiy item in listFilterFiled)
                        {
                            item.Value = GetText(2954);
                        }
                        ListItemSource = listFilterFiled;
                        return;
                    }
                    else if (QurreyYYYY.Length != 4)
                    {
                        IsYErro = true;
                        return;
                    }
                }
                else
                {
                    DateTime temp;
                    // An empty QurreySBYM passes this check. TryParseExact with a null provider
                    // uses the current culture, and the text must match the pattern from
                    // GetText(2972) exactly.
                    if (!string.IsNullOrEmpty(QurreySBYM) && !DateTime.TryParseExact(QurreySBYM, GetText(2972), null, DateTimeStyles.None, out temp))
                    {
                        IsYMErro = true;
                        return;
                    }
                }

                // A new worker is created for each query. WaitImg is set before the worker starts,
                // so the wait indicator is on before DoWork can finish.
                BackgroundWorker worker = new BackgroundWorker();
                worker.WorkerReportsProgress = true;
                worker.WorkerSupportsCancellation = true;
                worker.DoWork += new DoWorkEventHandler(Worker_DoWork);
                worker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(Worker_RunWorkerCompleted);
                WaitImg = true;
                worker.RunWorkerAsync();
            }
            catch(Exception ex)
            {
                CommonFunctions.WriteExceptionLog(ex, GetText(2960));
                WaitImg = false;
            }
        }

        /// <summary>
        /// These getters build a new RelayCommand on every read, so each binding read gets a fresh
        /// instance.
        /// </summary>
        public RelayCommand<TextBox> ContTextChanged
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return new RelayCommand<TextBox>(OnContTextChanged); }
        }

        public RelayCommand ConfirmCommand
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return new RelayCommand(Confirm); }
        }

        public RelayCommand SbpcLostFocusCommand
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return new RelayCommand(SbpcLostFocus); }
        }

        /// <summary>
        /// Blank text clears the batch and turns Enabled off. Non-blank text only turns Enabled on;
        /// it is not copied into QurreySBNO here.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OnContTextChanged(TextBox o)
        {
            if (string.IsNullOrWhiteSpace(o.Text))
            {
                QurreySBNO = string.Empty;
                Enabled = false;
            }
            else
            {
                Enabled = true;
            }
        }

        /// <summary>
        /// Reruns Query with the current inputs. The field list is reused, not rebuilt.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void Confirm()
        {
            Query();
        }

        /// <summary>
        /// Example: "5" becomes "05", while "12" and longer text stay as they are, because PadLeft
        /// never truncates. The result is written through the property so the view is notified.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void SbpcLostFocus()
        {
            if (!string.IsNullOrEmpty(qurreySBNO))
            {
                QurreySBNO = qurreySBNO.PadLeft(2, '0');
            }
        }

		/// <summary>
		/// Called first in the constructor, before any GetText lookup.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void InitializeRuntime()
		{
			RuntimeSupport.RuntimeInitializer.Initialize();
		}

		/// <summary>
		/// Every string id used in this class, including property-change names and table names,
		/// resolves through this one method.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static string GetText(int id)
		{
			return StringResources.HiddenStrings.Get(id);
		}
	}
}
