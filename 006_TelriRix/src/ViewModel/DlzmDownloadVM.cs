/*
 * Backs a download screen that takes either a single number or a date range, validates it, fills
 * QueryBatches, and then starts a background STA thread running DlzmDownLoad. That thread sends
 * one DLZM_QueryETax request and maps each returned entity into a row of an empty copy of the
 * edi_kj_hand_copy_import_ifys table. Insert and Update_vfp then write into kjdl_info only the
 * rows whose ycj_no is not already stored. Progress appears as log lines (newest first) and as
 * three step icons, each set by assigning DBgdItem first and CheckBgdStatus second.
 * ContinueDownload hides the result panels and returns the screen to the condition step.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Imaging;
using ETRIMP_BusinessLogic;
using MiroMex;
using TelriRix.Helper;
using TelriRix.Model;
using ElraDor.Helper;
using DDIT.OnlineDeclare.Entities.ETAX;
using ETRIMP_Common;
using Entities.CustomsDeclaration;
using Resources2;
using System.Windows.Threading;

namespace TelriRix.ViewModel
{
    /// <summary>
    /// 定率征免
    /// </summary>
    public class DlzmDownloadVM : ObservableObject
    {
        /// <summary>
        /// Static, so every instance of this view model shares one query client; DlzmDownLoad sends
        /// its single ETax request through it.
        /// </summary>
        public static readonly CustomsDeclarationDownloadDiSanFang customsDiSanFang = new CustomsDeclarationDownloadDiSanFang();

        /// <summary>
        /// Static database helper shared by all instances; Insert reads existing rows through it
        /// and Update_vfp runs the built statements through it.
        /// </summary>
        public static readonly CustomerDeclarationQuery customsQuery = new CustomerDeclarationQuery();

        /// <summary>
        /// Set to the current time just before StartDownL launches the download thread.
        /// </summary>
        private DateTime lastStartTime;

        private bool isFlyRealtimeInformation;

        private bool isFlyDownloadResult;

        private bool isFlyAchieve1;

        private string dlzm = string.Empty;

        private string errorMessage;

        /// <summary>
        /// Both dates start at DateTime.Now; the constructor then replaces SDate with the latest
        /// stored date, or with the first day of the current month.
        /// </summary>
        private DateTime sDate = DateTime.Now;

        private DateTime eDate = DateTime.Now;

        private bool isDlzm;

        private string downResult;

        private string downInfo;

        private Image imageContentTj = new Image();

        private Image imageContentZx = new Image();

        private Image imageContentJg = new Image();

        private CheckBgdStatus checkBgdStatus;

        /// <summary>
        /// Captured from the thread that constructs the view model, so the CheckBgdStatus setter
        /// can marshal icon updates back to that thread even when the worker thread assigns it.
        /// </summary>
        public Dispatcher newDispatcher = Dispatcher.CurrentDispatcher;

        private string downStatus;

        private List<string> failItems = new List<string>();

        private List<string> repeatItems = new List<string>();

        /// <summary>
        /// Receives every log line on the calling thread, without change notification;
        /// ResetConditions does not clear it, so it grows across runs.
        /// </summary>
        private ObservableCollection<GdDownloadInfo> logList = new ObservableCollection<GdDownloadInfo>();

        /// <summary>
        /// Bound log list, newest entry at index 0; DlzmDownLoad edits First() to remove
        /// progressMark from the line that was added just before.
        /// </summary>
        private ObservableCollection<GdDownloadInfo> gdDownInfoItems = new ObservableCollection<GdDownloadInfo>();

        private ObservableCollection<GdDownloadResultItem> gdDownloadResultItems = new ObservableCollection<GdDownloadResultItem>();

        private Visibility isDisplayDetailsButton = Visibility.Hidden;

        /// <summary>
        /// Suffix appended to a log line while its step is running; it is replaced with an empty
        /// string once the next line is about to be added.
        /// </summary>
        private string progressMark = CryptoHelper.DecryptPayloadText(4396);

        private Dictionary<string, string> extraParams = new Dictionary<string, string>();

        /// <summary>
        /// Rebuilt on every StartDownL call: it is cleared and then filled with one dictionary per
        /// query range by the switch there and by datePreDeal.
        /// </summary>
        public List<Dictionary<string, string>> QueryBatches = new List<Dictionary<string, string>>();

        public Thread DownloadThread;

        public bool isLogin;

        public bool login_fail;

        private readonly PlatformProcessing platformProcessing = new PlatformProcessing();

        private readonly CustomsDeclarationDownload customsDownload = new CustomsDeclarationDownload();

        /// <summary>
        /// Kept across calls and never cleared, so a key written in one run (such as the number
        /// under key 4818) is still present in the next run even if that run uses the date mode.
        /// </summary>
        private Dictionary<string, string> conditions = new Dictionary<string, string>();

        public int downCount;

        public int downBgdCount;

        public int downExistCount;

        public int downNewCount;

        private DownBgdItem dBgdItem;

        public bool IsFlyRealtimeInformation
        {
            get
            {
                return isFlyRealtimeInformation;
            }
            set
            {
                isFlyRealtimeInformation = value;
                base.RaisePropertyChanged("IsFlyRealtimeInformation");
            }
        }

        public bool IsFlyDownloadResult
        {
            get
            {
                return isFlyDownloadResult;
            }
            set
            {
                isFlyDownloadResult = value;
                base.RaisePropertyChanged("IsFlyDownloadResult");
            }
        }

        public bool IsFlyAchieve1
        {
            get
            {
                return isFlyAchieve1;
            }
            set
            {
                isFlyAchieve1 = value;
                base.RaisePropertyChanged("IsFlyAchieve1");
            }
        }

        /// <summary>
        /// Number entered by the user; StartDownL rejects it when it is empty or does not match the
        /// pattern from DecryptPayloadText(11376).
        /// </summary>
        public string Dlzm
        {
            get
            {
                return dlzm;
            }
            set
            {
                dlzm = value;
                base.RaisePropertyChanged("Dlzm");
            }
        }

        public string ErrorMessage
        {
            get
            {
                return errorMessage;
            }
            set
            {
                errorMessage = value;
                base.RaisePropertyChanged("ErrorMessage");
            }
        }

        public DateTime SDate
        {
            get
            {
                return sDate;
            }
            set
            {
                sDate = value;
                base.RaisePropertyChanged("SDate");
            }
        }

        public DateTime EDate
        {
            get
            {
                return eDate;
            }
            set
            {
                eDate = value;
                base.RaisePropertyChanged("EDate");
            }
        }

        /// <summary>
        /// Chooses between the two query modes: true sends Dlzm alone, false sends the SDate–EDate
        /// range. Both StartDownL and DlzmDownLoad read it.
        /// </summary>
        public bool IsDlzm
        {
            get
            {
                return isDlzm;
            }
            set
            {
                isDlzm = value;
                base.RaisePropertyChanged("IsDlzm");
            }
        }

        public string DownResult
        {
            get
            {
                return downResult;
            }
            set
            {
                downResult = value;
                base.RaisePropertyChanged("DownResult");
            }
        }

        public string DownInfo
        {
            get
            {
                return downInfo;
            }
            set
            {
                downInfo = value;
                base.RaisePropertyChanged("DownInfo");
            }
        }

        /// <summary>
        /// The three step images are created once, and only their Source is swapped by
        /// SetCheckBgdStatusIco, so the bindings stay attached to the same Image objects.
        /// </summary>
        public Image ImageContent_tj
        {
            get
            {
                return imageContentTj;
            }
            set
            {
                imageContentTj = value;
                base.RaisePropertyChanged("ImageContent_tj");
            }
        }

        public Image ImageContent_zx
        {
            get
            {
                return imageContentZx;
            }
            set
            {
                imageContentZx = value;
                base.RaisePropertyChanged("ImageContent_zx");
            }
        }

        public Image ImageContent_jg
        {
            get
            {
                return imageContentJg;
            }
            set
            {
                imageContentJg = value;
                base.RaisePropertyChanged("ImageContent_jg");
            }
        }

        /// <summary>
        /// The setter raises no PropertyChanged; instead it synchronously redraws the icon of
        /// whichever step DBgdItem names at that moment. Callers therefore set DBgdItem first,
        /// otherwise the icon would land on the previous step's image.
        /// </summary>
        public CheckBgdStatus CheckBgdStatus
        {
            get
            {
                return checkBgdStatus;
            }
            set
            {
                checkBgdStatus = value;
                // Invoke blocks the worker thread until the icon is set on newDispatcher's thread,
                // because BitmapImage and Image objects must be created and used on that thread.
                Action method = delegate
                {
                    SetCheckBgdStatusIco();
                };
                newDispatcher.Invoke(method);
            }
        }

        /// <summary>
        /// A plain setter with no notification and no redraw; it only selects which image the next
        /// CheckBgdStatus assignment or SetCheckBgdStatusIco call updates.
        /// </summary>
        public DownBgdItem DBgdItem
        {
            get
            {
                return dBgdItem;
            }
            set
            {
                dBgdItem = value;
            }
        }

        public string DownStatus
        {
            get
            {
                return downStatus;
            }
            set
            {
                downStatus = value;
                base.RaisePropertyChanged("DownStatus");
            }
        }

        public List<string> FailItems
        {
            get
            {
                return failItems;
            }
            set
            {
                failItems = value;
                base.RaisePropertyChanged("FailItems");
            }
        }

        public List<string> RepeatItems
        {
            get
            {
                return repeatItems;
            }
            set
            {
                repeatItems = value;
                base.RaisePropertyChanged("RepeatItems");
            }
        }

        public ObservableCollection<GdDownloadInfo> LogList
        {
            get
            {
                return logList;
            }
            set
            {
                logList = value;
            }
        }

        /// <summary>
        /// Items are inserted through Application.Current.Dispatcher in AddGdDownInfo, so the bound
        /// collection is only changed on the UI thread.
        /// </summary>
        public ObservableCollection<GdDownloadInfo> GdDownInfoItems
        {
            get
            {
                return gdDownInfoItems;
            }
            set
            {
                gdDownInfoItems = value;
                base.RaisePropertyChanged("GdDownInfoItems");
            }
        }

        public ObservableCollection<GdDownloadResultItem> GdDownloadResultItems
        {
            get
            {
                return gdDownloadResultItems;
            }
            set
            {
                gdDownloadResultItems = value;
                base.RaisePropertyChanged("GdDownloadResultItems");
            }
        }

        public Visibility IsDisplayDetailsButton
        {
            get
            {
                return isDisplayDetailsButton;
            }
            set
            {
                isDisplayDetailsButton = value;
                base.RaisePropertyChanged("IsDisplayDetailsButton");
            }
        }

        /// <summary>
        /// Each read creates a new RelayCommand; the PasswordBox parameter reaches OnSDownL, which
        /// ignores it.
        /// </summary>
        public ICommand SDownL
        {
            get
            {
                return new RelayCommand<PasswordBox>(OnSDownL);
            }
        }

        /// <summary>
        /// Also built fresh on each read; it runs ContinueDownload with no parameter.
        /// </summary>
        public ICommand ContinueDowloadCommand
        {
            get
            {
                return new RelayCommand(ContinueDownload);
            }
        }

        /// <summary>
        /// The constructor runs on the UI thread, which is why newDispatcher (initialised with the
        /// fields) captures that thread's dispatcher.
        /// </summary>
        public DlzmDownloadVM()
        {
            // Defaults the start date to the latest date returned by SelectMaxImportLjDateTime, so
            // the next query continues from data already imported.
            SDate = customsDownload.SelectMaxImportLjDateTime();
            DateTime sDate2 = SDate;
            // When the text form of that date contains the value from DecryptPayloadText(4406),
            // the start falls back to the first day of the current month; for example, on
            // 2024-05-20 it becomes 2024-05-01.
            if (sDate2.ToString().Contains(CryptoHelper.DecryptPayloadText(4406)))
            {
                SDate = new DateTime(DateTime.Now.Year, DateTime.Now.Month, 1);
            }
            // Paints the images using the fields' current values before the two assignments below.
            SetCheckBgdStatusIco();
            // Setting the step first and then Proceed marks the condition step as in progress when
            // the screen opens.
            DBgdItem = DownBgdItem.设置条件;
            CheckBgdStatus = CheckBgdStatus.Proceed;
        }

        /// <summary>
        /// Validates the input and fills conditions and QueryBatches, then moves the icons to the
        /// download step and starts DlzmDownLoad on a new thread. Each early return only sets
        /// ErrorMessage and starts nothing.
        /// </summary>
        public void StartDownL()
        {
            // The current time, formatted with DecryptPayloadText(4638), is stored under key 4704;
            // case 0 later parses it back, with a suffix added, to find the month start.
            string text = DateTime.Now.ToString(CryptoHelper.DecryptPayloadText(4638));
            conditions[CryptoHelper.DecryptPayloadText(4704)] = text;
            conditions[CryptoHelper.DecryptPayloadText(4716)] = CryptoHelper.DecryptPayloadText(2890);
            // Only the date parts are compared, so equal days at different times pass; the key
            // 4704 and 4716 entries above are already written even when this check returns.
            if (SDate.Date > EDate.Date)
            {
                ErrorMessage = CryptoHelper.DecryptPayloadText(4728);
                return;
            }
            // Number mode: an empty Dlzm and a Dlzm that fails the regex both produce the same
            // message, from DecryptPayloadText(11354).
            if (IsDlzm)
            {
                if (Dlzm.Length == 0)
                {
                    ErrorMessage = CryptoHelper.DecryptPayloadText(11354);
                    return;
                }
                string pattern = CryptoHelper.DecryptPayloadText(11376);
                if (!Regex.IsMatch(Dlzm, pattern))
                {
                    ErrorMessage = CryptoHelper.DecryptPayloadText(11354);
                    return;
                }
                // The mode value stored under key 4716 is what the switch below parses as an
                // integer to choose how batches are built.
                conditions[CryptoHelper.DecryptPayloadText(4716)] = CryptoHelper.DecryptPayloadText(4812);
                conditions[CryptoHelper.DecryptPayloadText(4818)] = Dlzm;
            }
            else
            {
                // Date mode stores both bounds using the format from DecryptPayloadText(4850), the
                // same format datePreDeal parses with ParseExact.
                conditions[CryptoHelper.DecryptPayloadText(4716)] = CryptoHelper.DecryptPayloadText(2890);
                conditions[CryptoHelper.DecryptPayloadText(4834)] = SDate.ToString(CryptoHelper.DecryptPayloadText(4850));
                conditions[CryptoHelper.DecryptPayloadText(4870)] = EDate.ToString(CryptoHelper.DecryptPayloadText(4850));
            }
            // Cleared so that batches from a previous run are not mixed into this one.
            QueryBatches.Clear();
            // int.Parse turns the stored mode text into the case number; each case adds its own
            // dictionaries to QueryBatches.
            switch (int.Parse(conditions[CryptoHelper.DecryptPayloadText(4716)]))
            {
                // Builds one batch covering the whole month of the stored current time; its key
                // 4992 value depends on whether that month starts on or after the fixed minDate.
                case 0:
                    {
                        DateTime minDate = DateTime.ParseExact(CryptoHelper.DecryptPayloadText(4958), CryptoHelper.DecryptPayloadText(4680), CultureInfo.InvariantCulture);
                        // DateTime.Parse is culture-sensitive, unlike the ParseExact calls, so the
                        // stored text plus the suffix must parse under the current culture.
                        DateTime monthStart = DateTime.Parse(conditions[CryptoHelper.DecryptPayloadText(4704)] + CryptoHelper.DecryptPayloadText(4982));
                        int days = DateTime.DaysInMonth(monthStart.Year, monthStart.Month);
                        // Month end equals start plus DaysInMonth minus one; for example, a start
                        // of 2024-02-01 has 29 days and gives 2024-02-29.
                        DateTime monthEnd = monthStart.AddDays(days - 1);
                        Dictionary<string, string> monthCmd = new Dictionary<string, string>();
                        if (monthStart >= minDate)
                        {
                            monthCmd[CryptoHelper.DecryptPayloadText(4992)] = CryptoHelper.DecryptPayloadText(2890);
                        }
                        else
                        {
                            monthCmd[CryptoHelper.DecryptPayloadText(4992)] = CryptoHelper.DecryptPayloadText(4828);
                        }
                        monthCmd[CryptoHelper.DecryptPayloadText(4834)] = monthStart.ToString(CryptoHelper.DecryptPayloadText(4850));
                        monthCmd[CryptoHelper.DecryptPayloadText(4870)] = monthEnd.ToString(CryptoHelper.DecryptPayloadText(4850));
                        QueryBatches.Add(monthCmd);
                        break;
                    }
                // Cases 1 and 2 pass the user's own start and end to datePreDeal, which splits the
                // range into one batch per calendar month.
                case 1:
                case 2:
                    datePreDeal(conditions);
                    break;
                // Builds two ranges and splits each one by month. The first starts three years
                // before the current year in the current month (for example, 2021 and 5 when the
                // current date is in May 2024) and ends at a fixed value. The second runs from a
                // fixed start to today.
                case 3:
                    {
                        Dictionary<string, string> dictionary = new Dictionary<string, string>();
                        dictionary[CryptoHelper.DecryptPayloadText(4716)] = CryptoHelper.DecryptPayloadText(4828);
                        int year = DateTime.Now.Year;
                        int month = DateTime.Now.Month;
                        // The text produced by format 4886 must later parse with format 4850
                        // inside datePreDeal, or ParseExact throws FormatException.
                        dictionary[CryptoHelper.DecryptPayloadText(4834)] = string.Format(CryptoHelper.DecryptPayloadText(4886), year - 3, month);
                        dictionary[CryptoHelper.DecryptPayloadText(4870)] = CryptoHelper.DecryptPayloadText(4918);
                        datePreDeal(dictionary);
                        // A new dictionary is needed because datePreDeal only reads its argument;
                        // the first call has already added its batches to QueryBatches.
                        dictionary = new Dictionary<string, string>();
                        dictionary[CryptoHelper.DecryptPayloadText(4716)] = CryptoHelper.DecryptPayloadText(2890);
                        dictionary[CryptoHelper.DecryptPayloadText(4834)] = CryptoHelper.DecryptPayloadText(4938);
                        dictionary[CryptoHelper.DecryptPayloadText(4870)] = DateTime.Now.ToString(CryptoHelper.DecryptPayloadText(4850));
                        datePreDeal(dictionary);
                        break;
                    }
                // Number lookup: one batch containing the number stored under key 4818, which the
                // number branch above writes into conditions.
                case 4:
                    {
                        Dictionary<string, string> dictionary2 = new Dictionary<string, string>();
                        dictionary2[CryptoHelper.DecryptPayloadText(4992)] = CryptoHelper.DecryptPayloadText(2890);
                        dictionary2[CryptoHelper.DecryptPayloadText(4818)] = conditions[CryptoHelper.DecryptPayloadText(4818)];
                        QueryBatches.Add(dictionary2);
                        break;
                    }
            }
            // The two step transitions must keep this order: mark the condition step Succeed, then
            // switch DBgdItem before setting Proceed on the download step.
            lastStartTime = DateTime.Now;
            IsFlyRealtimeInformation = true;
            DBgdItem = DownBgdItem.设置条件;
            CheckBgdStatus = CheckBgdStatus.Succeed;
            DBgdItem = DownBgdItem.执行下载;
            CheckBgdStatus = CheckBgdStatus.Proceed;
            // Runs as a background thread, so it does not keep the process alive when the window
            // closes. STA is set before Start because the apartment state cannot be changed once
            // the thread is running.
            DownloadThread = new Thread(DlzmDownLoad);
            DownloadThread.IsBackground = true;
            DownloadThread.SetApartmentState(ApartmentState.STA);
            DownloadThread.Start();
        }

        /// <summary>
        /// Loads the ycj_no of every row returned by the kjdl_info query and passes them to
        /// Update_vfp as the duplicate list. count receives the number of skipped duplicates, not
        /// the number inserted.
        /// </summary>
        public bool Insert(DataTable dlzmdt, out int count)
        {
            try
            {
                var isSucc = false;
                // The query text comes from DecryptPayloadText(12336); each returned kjdl_info
                // supplies one ycj_no to the list.
                var methodDeclaration = customsQuery.QueryData<kjdl_info>(CryptoHelper.DecryptPayloadText(12336));

                var list = new List<string>();
                foreach (var declarationYangPinInfo in methodDeclaration)
                {
                    list.Add(declarationYangPinInfo.ycj_no);
                }

                // Update_vfp reports success through the ref flag and returns the duplicate count,
                // so both results are needed here.
                var curringTaskZongNum = Update_vfp(dlzmdt, "kjdl_info", list, ref isSucc);

                count = curringTaskZongNum;
                return isSucc;
            }
            catch (Exception e)
            {
                // Any exception is logged, the screen switches to the failure result with an Error
                // icon on the final step, and the method returns false with count 0, so
                // DlzmDownLoad takes its failure branch as well.
                CommonFunctions.WriteExceptionLog(e, CryptoHelper.DecryptPayloadText(12418));
                DownResult = CryptoHelper.DecryptPayloadText(5588);
                DownInfo = CryptoHelper.DecryptPayloadText(5588);
                IsFlyDownloadResult = true;
                IsFlyRealtimeInformation = false;
                IsDisplayDetailsButton = Visibility.Hidden;
                DBgdItem = DownBgdItem.下载结束;
                CheckBgdStatus = CheckBgdStatus.Error;
                count = 0;
                return false;
            }
        }

        /// <summary>
        /// Builds one statement for each row whose ycj_no is not in list, plus one trailing
        /// statement that contains every row's quoted ycj_no, and runs them all in one
        /// UserDefineExecute call. For example, 5 rows with 2 already stored produce 3 statements
        /// plus the trailing one, and the method returns 2.
        /// </summary>
        public int Update_vfp(DataTable dt, string TabName, List<string> list, ref bool bTran)
        {
            List<string> list2 = new List<string>();
            StringBuilder stringBuilder = new StringBuilder();
            int num = 0;
            int num2 = 0;
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                string text = string.Empty;
                DataRow dataRow = dt.Rows[i];
                // EndEdit commits any pending edit on the row before its values are read into the
                // statement.
                dataRow.EndEdit();
                // Duplicates are matched by exact string equality on ycj_no; a matching row gets
                // no statement of its own but is still included in the trailing list.
                if (list.Contains(dataRow["ycj_no"].ToString()))
                {
                    num2++;
                }
                else
                {
                    // The eight pieces are joined in order: the empty text, a fixed fragment, the
                    // table name, a fragment, the column text from AddLink(dt), a fragment, the
                    // row values from AddValueLink, and a closing fragment.
                    string[] array = new string[8];
                    array[0] = text;
                    array[1] = CryptoHelper.DecryptPayloadText(12434);
                    array[2] = TabName;
                    array[3] = CryptoHelper.DecryptPayloadText(12464);
                    array[4] = customsQuery.AddLink(dt);
                    array[5] = CryptoHelper.DecryptPayloadText(12470);
                    array[6] = customsQuery.AddValueLink(dataRow);
                    array[7] = CryptoHelper.DecryptPayloadText(12492);
                    text = string.Concat(array);
                    list2.Add(text);
                    num++;
                }
                // Single quotes are doubled so that a ycj_no containing a quote stays inside its
                // quoted literal; every entry ends with a comma.
                stringBuilder.Append(string.Format("'{0}',", dataRow["ycj_no"].ToString().Replace("'", "''")));
            }
            // Removes the last comma before wrapping the list. The table must have at least one
            // row, otherwise Remove gets index -1 and throws; DlzmDownLoad returns before Insert
            // when no rows were added.
            list2.Add(CryptoHelper.DecryptPayloadText(12514) + stringBuilder.Remove(stringBuilder.Length - 1, 1).ToString() + CryptoHelper.DecryptPayloadText(12720));
            // The ref flag receives the result of executing every statement together.
            bTran = customsQuery.UserDefineExecute(list2);
            if (bTran)
            {
                // AcceptChanges runs only on success, marking the added rows as unchanged; on
                // failure the rows stay in the Added state.
                dt.AcceptChanges();
            }
            return num2;
        }

        /// <summary>
        /// Picks an icon from CheckBgdStatus (Error, Proceed and Succeed each have one; any other
        /// value, Wait included, uses the fallback) and assigns it to the image chosen by DBgdItem.
        /// </summary>
        public void SetCheckBgdStatusIco()
        {
            BitmapImage bitmapImage;
            switch (CheckBgdStatus)
            {
                case CheckBgdStatus.Error:
                    bitmapImage = new BitmapImage(new Uri(CryptoHelper.DecryptPayloadText(8884), UriKind.Relative));
                    break;
                case CheckBgdStatus.Proceed:
                    bitmapImage = new BitmapImage(new Uri(CryptoHelper.DecryptPayloadText(8996), UriKind.Relative));
                    break;
                case CheckBgdStatus.Succeed:
                    bitmapImage = new BitmapImage(new Uri(CryptoHelper.DecryptPayloadText(9112), UriKind.Relative));
                    break;
                default:
                    bitmapImage = new BitmapImage(new Uri(CryptoHelper.DecryptPayloadText(8774), UriKind.Relative));
                    break;
            }
            // Any step value other than the three named ones, such as 空, paints all three images
            // at once; ResetConditions relies on this to clear every step.
            switch (DBgdItem)
            {
                case DownBgdItem.设置条件:
                    ImageContent_tj.Source = bitmapImage;
                    break;
                case DownBgdItem.执行下载:
                    ImageContent_zx.Source = bitmapImage;
                    break;
                case DownBgdItem.下载结束:
                    ImageContent_jg.Source = bitmapImage;
                    break;
                default:
                    ImageContent_tj.Source = bitmapImage;
                    ImageContent_jg.Source = bitmapImage;
                    ImageContent_zx.Source = bitmapImage;
                    break;
            }
        }

        /// <summary>
        /// Splits the range in result into one QueryBatches entry per calendar month. Each entry
        /// keeps the mode from key 4716 under key 4992, and the outer bounds keep the exact start
        /// and end days.
        /// </summary>
        public void datePreDeal(Dictionary<string, string> result)
        {
            string text = result[CryptoHelper.DecryptPayloadText(4716)];
            DateTime dateTime = DateTime.ParseExact(result[CryptoHelper.DecryptPayloadText(4834)], CryptoHelper.DecryptPayloadText(4850), CultureInfo.InvariantCulture);
            int num = dateTime.Year;
            int num2 = dateTime.Month;
            DateTime dateTime2 = DateTime.ParseExact(result[CryptoHelper.DecryptPayloadText(4870)], CryptoHelper.DecryptPayloadText(4850), CultureInfo.InvariantCulture);
            int year = dateTime2.Year;
            // Counts month boundaries crossed. For a start of 2023-11-15 and an end of 2024-02-10:
            // (2024-2023)*12 + 2 - 11 = 3.
            int num3 = (year - num) * 12 + dateTime2.Month - dateTime.Month;
            // A range inside a single month becomes exactly one batch with the original start and
            // end.
            if (num3 == 0)
            {
                Dictionary<string, string> dictionary = new Dictionary<string, string>();
                dictionary[CryptoHelper.DecryptPayloadText(4992)] = text;
                dictionary[CryptoHelper.DecryptPayloadText(4834)] = result[CryptoHelper.DecryptPayloadText(4834)];
                dictionary[CryptoHelper.DecryptPayloadText(4870)] = result[CryptoHelper.DecryptPayloadText(4870)];
                QueryBatches.Add(dictionary);
                return;
            }
            // The first batch starts on the original start day; later batches start from text2,
            // which is rebuilt from the year and month at the end of each pass.
            string text2 = result[CryptoHelper.DecryptPayloadText(4834)];
            while (num3 > 0)
            {
                Dictionary<string, string> dictionary2 = new Dictionary<string, string>();
                dictionary2[CryptoHelper.DecryptPayloadText(4992)] = text;
                dictionary2[CryptoHelper.DecryptPayloadText(4834)] = text2;
                // The batch end is the date parsed from this formatted text plus DaysInMonth minus
                // one days; with the example above, the loop runs for 2023-11, 2023-12 and
                // 2024-01.
                string text3 = string.Format(CryptoHelper.DecryptPayloadText(5042), num, num2);
                int num4 = DateTime.DaysInMonth(num, num2);
                DateTime dateTime4 = DateTime.Parse(text3);
                text3 = dateTime4.AddDays(num4 - 1).ToString(CryptoHelper.DecryptPayloadText(4850));
                dictionary2[CryptoHelper.DecryptPayloadText(4870)] = text3;
                QueryBatches.Add(dictionary2);
                num3--;
                // The month moves forward and rolls over at 12; for example, 12 becomes 1 and the
                // year goes from 2023 to 2024.
                num2++;
                if (num2 > 12)
                {
                    num++;
                    num2 = 1;
                }
                text2 = string.Format(CryptoHelper.DecryptPayloadText(4886), num, num2);
            }
            // After a positive count this is always zero, so the last batch runs from the start of
            // the end month (2024-02 in the example) to the original end, giving 4 batches. When
            // the end month is earlier than the start month, the count is negative, the loop is
            // skipped, and no batch is added.
            if (num3 == 0)
            {
                Dictionary<string, string> dictionary3 = new Dictionary<string, string>();
                dictionary3[CryptoHelper.DecryptPayloadText(4992)] = text;
                dictionary3[CryptoHelper.DecryptPayloadText(4834)] = text2;
                dictionary3[CryptoHelper.DecryptPayloadText(4870)] = result[CryptoHelper.DecryptPayloadText(4870)];
                QueryBatches.Add(dictionary3);
            }
        }

        /// <summary>
        /// Runs on the worker thread started by StartDownL. It queries once, builds rows, and then
        /// ends in one of four outcomes: query error, no data, insert success or insert failure.
        /// Each outcome sets the result texts and the step icons.
        /// </summary>
        public void DlzmDownLoad()
        {
            // Only the table structure is used: Clone copies the columns without any rows, so dt2
            // starts empty and holds only the rows built here.
            DataSet result = customsQuery.GetTableInfo("edi_kj_hand_copy_import_ifys");
            DataTable dt2 = result.Tables[0].Clone();

            GdDownloadInfo item = new GdDownloadInfo();
            // The first log line carries progressMark; each later step removes the mark from the
            // newest line before adding its own.
            item.GdDownInfo = DateTime.Now.ToLongTimeString() + " " + string.Format(CryptoHelper.DecryptPayloadText(11490) + progressMark);
            item.GdDownStatus = "";
            AddGdDownInfo(item);

            Dictionary<string, object> dictionary;
            // Number mode sends only Dlzm, with empty dates. Date mode sends an empty number and
            // both dates in the format from DecryptPayloadText(4850).
            if (IsDlzm)
            {
                dictionary = customsDiSanFang.DLZM_QueryETax(dt2, Dlzm, "", "");
            }
            else
            {
                dictionary = customsDiSanFang.DLZM_QueryETax(dt2, "", SDate.ToString(CryptoHelper.DecryptPayloadText(4850)), EDate.ToString(CryptoHelper.DecryptPayloadText(4850)));
            }

            // When the reply contains the key from DecryptPayloadText(11506), its value becomes
            // DownInfo. The download step is marked Succeed and the final step Error, and nothing
            // is written.
            if (dictionary.ContainsKey(CryptoHelper.DecryptPayloadText(11506)))
            {
                // First() is the newest line, because AddGdDownInfo inserts at index 0 and waits
                // until the insert finishes.
                GdDownInfoItems.First().GdDownInfo = GdDownInfoItems.First().GdDownInfo.Replace(progressMark, "");

                GdDownloadInfo item1 = new GdDownloadInfo();
                item1.GdDownInfo = DateTime.Now.ToLongTimeString() + " " + string.Format(CryptoHelper.DecryptPayloadText(11512));
                item1.GdDownStatus = "";
                AddGdDownInfo(item1);

                Thread.Sleep(1000);
                DownResult = CryptoHelper.DecryptPayloadText(5588);
                DownInfo = dictionary[CryptoHelper.DecryptPayloadText(11506)].ToString();
                IsFlyDownloadResult = true;
                IsFlyRealtimeInformation = false;
                IsDisplayDetailsButton = Visibility.Hidden;
                // Each DBgdItem and CheckBgdStatus pair is ordered step first, then status, so
                // each icon lands on the intended image.
                DBgdItem = DownBgdItem.执行下载;
                CheckBgdStatus = CheckBgdStatus.Succeed;
                DBgdItem = DownBgdItem.下载结束;
                CheckBgdStatus = CheckBgdStatus.Error;
                DownStatus = CryptoHelper.DecryptPayloadText(5618);
                return;
            }

            // The direct cast throws InvalidCastException if the value under key 11524 is not a
            // List of ETaxDlzmResultEntity; a null list is allowed and just adds no rows.
            List<ETaxDlzmResultEntity> list = (List<ETaxDlzmResultEntity>)dictionary[CryptoHelper.DecryptPayloadText(11524)];
            if (list != null && list.Count > 0)
            {
                // One log line and one new row for each entity; the short sleep spaces out the log
                // updates the user sees.
                foreach (ETaxDlzmResultEntity item2 in list)
                {
                    GdDownInfoItems.First().GdDownInfo = GdDownInfoItems.First().GdDownInfo.Replace(progressMark, "");

                    GdDownloadInfo item3 = new GdDownloadInfo();
                    item3.GdDownInfo = DateTime.Now.ToLongTimeString() + " " + string.Format(CryptoHelper.DecryptPayloadText(11538) + progressMark, item2.dlzmNo);
                    item3.GdDownStatus = "";
                    AddGdDownInfo(item3);

                    Thread.Sleep(80);

                    DataRow dataRow = dt2.NewRow();
                    dataRow["ba_no"] = item2.baNo;
                    dataRow[CryptoHelper.DecryptPayloadText(11574)] = item2.bfbz;
                    dataRow[CryptoHelper.DecryptPayloadText(11588)] = item2.bfFlag;
                    dataRow[CryptoHelper.DecryptPayloadText(2542)] = item2.bgdNo;
                    dataRow[CryptoHelper.DecryptPayloadText(11606)] = CommonFunctions.ToDecimal(item2.bfl);
                    dataRow[CryptoHelper.DecryptPayloadText(11620)] = CommonFunctions.ToDecimal(item2.bgQnt);
                    dataRow[CryptoHelper.DecryptPayloadText(11636)] = CommonFunctions.ToDecimal(item2.bgQnt2);
                    dataRow[CryptoHelper.DecryptPayloadText(11654)] = item2.bicode;
                    dataRow[CryptoHelper.DecryptPayloadText(11670)] = item2.cjfs;
                    dataRow[CryptoHelper.DecryptPayloadText(11682)] = item2.cjbz;
                    dataRow[CryptoHelper.DecryptPayloadText(11696)] = CommonFunctions.ToDecimal(item2.cjzj);
                    dataRow[CryptoHelper.DecryptPayloadText(11708)] = item2.cmcode;
                    dataRow["cmname"] = item2.cmname;
                    dataRow["cmunit"] = item2.cmunit;
                    dataRow[CryptoHelper.DecryptPayloadText(11756)] = item2.cpcode;
                    dataRow[CryptoHelper.DecryptPayloadText(11772)] = item2.cpname;
                    // dlzmNo is stored as ycj_no, the column Update_vfp uses to detect rows
                    // already stored in kjdl_info.
                    dataRow["ycj_no"] = item2.dlzmNo;
                    dataRow["dwcode"] = item2.dwcode;
                    dataRow["dwcode2"] = item2.dwcode2;
                    dataRow[CryptoHelper.DecryptPayloadText(11838)] = item2.gbcode;
                    dataRow[CryptoHelper.DecryptPayloadText(11854)] = item2.hgcode;
                    dataRow[CryptoHelper.DecryptPayloadText(11870)] = item2.htNo;
                    dataRow[CryptoHelper.DecryptPayloadText(11884)] = item2.hxdNo;
                    dataRow["kacode"] = item2.kacode;
                    // Numeric fields go through CommonFunctions.ToDecimal and this date through
                    // ToDateTime, so the entity's values are converted to the column types before
                    // they reach the row.
                    dataRow[CryptoHelper.DecryptPayloadText(11916)] = CommonFunctions.ToDateTime(item2.ljDate);
                    dataRow["note"] = item2.note;
                    dataRow["nsrdj_no"] = item2.nsrdjNo;
                    dataRow[CryptoHelper.DecryptPayloadText(11966)] = item2.nsrsbh;
                    dataRow[CryptoHelper.DecryptPayloadText(11992)] = CommonFunctions.ToDecimal(item2.rmbAmt);
                    dataRow[CryptoHelper.DecryptPayloadText(12010)] = item2.shxyDm;
                    dataRow[CryptoHelper.DecryptPayloadText(12028)] = item2.ym;
                    dataRow["tdcode"] = item2.tdcode;
                    dataRow[CryptoHelper.DecryptPayloadText(12058)] = CommonFunctions.ToDecimal(item2.usdAmt);
                    dataRow[CryptoHelper.DecryptPayloadText(12076)] = item2.uuid;
                    dataRow["wt_cpcode"] = item2.wtCpcode;
                    dataRow["wt_cpname"] = item2.wtCpname;
                    dataRow[CryptoHelper.DecryptPayloadText(12138)] = CommonFunctions.ToDecimal(item2.ybAmt);
                    dataRow[CryptoHelper.DecryptPayloadText(12154)] = item2.yfbz;
                    dataRow[CryptoHelper.DecryptPayloadText(12168)] = item2.yfFlag;
                    dataRow[CryptoHelper.DecryptPayloadText(12186)] = CommonFunctions.ToDecimal(item2.yfl);
                    dataRow[CryptoHelper.DecryptPayloadText(12200)] = item2.zfbz;
                    dataRow[CryptoHelper.DecryptPayloadText(12214)] = item2.zfFlag;
                    dataRow[CryptoHelper.DecryptPayloadText(12232)] = CommonFunctions.ToDecimal(item2.zfl);

                    // The row joins dt2 only after every column is filled; NewRow alone does not
                    // add it to the table.
                    dt2.Rows.Add(dataRow);
                }
            }

            // Removes the progress mark from the last per-item line, or from the opening line when
            // no entities were returned.
            GdDownInfoItems.First().GdDownInfo = GdDownInfoItems.First().GdDownInfo.Replace(progressMark, "");

            GdDownloadInfo item4 = new GdDownloadInfo();
            item4.GdDownInfo = DateTime.Now.ToLongTimeString() + CryptoHelper.DecryptPayloadText(6932) + dt2.Rows.Count + CryptoHelper.DecryptPayloadText(6966);
            item4.GdDownStatus = "";
            AddGdDownInfo(item4);

            Thread.Sleep(1000);
            // The download step is marked done and the final step in progress before the outcome
            // is decided.
            DBgdItem = DownBgdItem.执行下载;
            CheckBgdStatus = CheckBgdStatus.Succeed;
            DBgdItem = DownBgdItem.下载结束;
            CheckBgdStatus = CheckBgdStatus.Proceed;

            // With no rows, the run ends with a Succeed icon and a no-data message and never calls
            // Insert, which needs at least one row.
            if (dt2 == null || dt2.Rows.Count <= 0)
            {
                DownResult = CryptoHelper.DecryptPayloadText(12246);
                DownInfo = CryptoHelper.DecryptPayloadText(12308);
                IsFlyDownloadResult = true;
                IsFlyRealtimeInformation = false;
                IsDisplayDetailsButton = Visibility.Hidden;
                DownStatus = CryptoHelper.DecryptPayloadText(7010);
                DBgdItem = DownBgdItem.下载结束;
                CheckBgdStatus = CheckBgdStatus.Succeed;
                return;
            }

            // count receives the number of rows skipped as already stored; the inserted number is
            // that total minus count.
            int count = 0;
            if (Insert(dt2, out count))
            {
                DownResult = CryptoHelper.DecryptPayloadText(12246);
                // DownInfo is built from the total rows downloaded and the duplicate count, each
                // placed between fixed text fragments.
                DownInfo = CryptoHelper.DecryptPayloadText(12258) + dt2.Rows.Count + CryptoHelper.DecryptPayloadText(12278) + count + CryptoHelper.DecryptPayloadText(12294);
                IsFlyDownloadResult = true;
                IsFlyRealtimeInformation = true;
                IsDisplayDetailsButton = Visibility.Hidden;
                DownStatus = CryptoHelper.DecryptPayloadText(7010);
                DBgdItem = DownBgdItem.下载结束;
                CheckBgdStatus = CheckBgdStatus.Succeed;
            }
            else
            {
                DownResult = CryptoHelper.DecryptPayloadText(5588);
                DownInfo = CryptoHelper.DecryptPayloadText(5588);
                IsFlyDownloadResult = true;
                IsFlyRealtimeInformation = false;
                DownStatus = CryptoHelper.DecryptPayloadText(5618);
                DBgdItem = DownBgdItem.下载结束;
                CheckBgdStatus = CheckBgdStatus.Error;
            }
        }

        /// <summary>
        /// Returns the screen to its opening state and clears the input and the error.
        /// </summary>
        private void ResetConditions()
        {
            // Setting Wait before DBgdItem makes the setter repaint only the previous step's
            // image; after the step is set to 空, the explicit call paints all three images with
            // the fallback icon.
            CheckBgdStatus = CheckBgdStatus.Wait;
            DBgdItem = DownBgdItem.空;
            SetCheckBgdStatusIco();
            // Then, as in the constructor, the condition step is marked in progress.
            DBgdItem = DownBgdItem.设置条件;
            CheckBgdStatus = CheckBgdStatus.Proceed;
            Dlzm = string.Empty;
            ErrorMessage = string.Empty;
        }

        /// <summary>
        /// Appends a log line to LogList on the calling thread and inserts it at the top of
        /// GdDownInfoItems on the UI thread. Failures are written to a log file and not rethrown,
        /// so the download continues.
        /// </summary>
        private void AddGdDownInfo(GdDownloadInfo e)
        {
            try
            {
                // LogList is changed on the caller's thread, which during a download is the worker
                // thread.
                LogList.Add(e);
                Dispatcher dispatcher = Application.Current.Dispatcher;
                // Invoke is synchronous, so the new line is already at index 0 when DlzmDownLoad
                // later reads First().
                Action method = delegate
                {
                    GdDownInfoItems.Insert(0, e);
                };
                dispatcher.Invoke(method);
            }
            catch (Exception ex)
            {
                // The error log path is built from the application base directory; the entry
                // records the time, the current item count and the exception message.
                string pathFileName = AppDomain.CurrentDomain.BaseDirectory + CryptoHelper.DecryptPayloadText(4238);
                CommonFunctions.WriterLog(DateTime.Now + CryptoHelper.DecryptPayloadText(4188) + GdDownInfoItems.Count.ToString() + CryptoHelper.DecryptPayloadText(4212) + ex.Message, pathFileName);
            }
        }

        /// <summary>
        /// The PasswordBox passed by the command is not used; the run depends only on the bound
        /// properties.
        /// </summary>
        private void OnSDownL(PasswordBox e)
        {
            StartDownL();
        }

        /// <summary>
        /// Hides the realtime, result and achievement panels, then resets the step icons and clears
        /// the input through ResetConditions.
        /// </summary>
        private void ContinueDownload()
        {
            IsFlyDownloadResult = false;
            IsFlyRealtimeInformation = false;
            IsFlyAchieve1 = false;
            ResetConditions();
        }
    }
}
