/*
 * A WPF binding model for a check page that holds a progress value, twelve ball status entities,
 * an issue date and a batch, and raises PropertyChanged on each shown setter. Derived pages
 * override the virtual hooks to load data and react to buttons; the base hooks do nothing. The
 * helpers compute the next declaration year-month and batch from ircLogic queries, and set or
 * reset each ball's color and action. SetCaption keeps running orange and red counts in fields
 * that only ResetBallColor zeroes, so call ResetBallColor before starting a new set of captions.
 */
using ElraDor.Helper;
using DradaZo;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Reflection;
using ETRIMP_Common;

namespace ETRIMP_IntegrationPlatWPF.Model
{
    /// <summary>
    /// 檢查資訊主畫面Binding對象
    /// </summary>
    public partial class CheckDataBase : ObservableObject
    {
        /// <summary>
        /// Running count of orange results across SetCaption calls. SetCaption adds to it and
        /// subtracts from it, and ResetBallColor sets it to zero.
        /// </summary>
        private int _OrangeCount;
        /// <summary>
        /// Running count of red results. Only SetCaption increments it, and only ResetBallColor
        /// clears it.
        /// </summary>
        private int _RedCount;
        private readonly IntelligentReportDataCheckLogic ircLogic;
        /// <summary>
        /// Static, so a single value is shared by every CheckDataBase instance. This class never
        /// assigns it.
        /// </summary>
        public static CancellationTokenSource CancellationToken;
        /// <summary>
        /// Created empty in the constructor and not touched by the methods below.
        /// </summary>
        public List<Task> WaitTaskingList;
        #region Property
        private double _progressBarValue;
        /// <summary>
        /// The setter raises PropertyChanged with a literal name, so renaming the property means
        /// updating the string as well.
        /// </summary>
        public double ProgressBarValue
        {
            get { return _progressBarValue; }
            set
            {
                _progressBarValue = value;
                RaisePropertyChanged("ProgressBarValue");
            }
        }
        BallSpinEntity _ballEntity1;
        /// <summary>
        /// The ball properties are found by ResetBallColor and ResetBallAction through reflection
        /// on their type. Any added public BallSpinEntity property is therefore reset along with
        /// these twelve.
        /// </summary>
        public BallSpinEntity BallEntity1
        {
            get { return _ballEntity1; }
            set
            {
                _ballEntity1 = value;
                RaisePropertyChanged("BallEntity1");
            }
        }
        BallSpinEntity _ballEntity2;
        public BallSpinEntity BallEntity2
        {
            get { return _ballEntity2; }
            set
            {
                _ballEntity2 = value;
                RaisePropertyChanged("BallEntity2");
            }
        }
        BallSpinEntity _ballEntity3;
        public BallSpinEntity BallEntity3
        {
            get { return _ballEntity3; }
            set
            {
                _ballEntity3 = value;
                RaisePropertyChanged("BallEntity3");
            }
        }
        BallSpinEntity _ballEntity4;
        public BallSpinEntity BallEntity4
        {
            get { return _ballEntity4; }
            set
            {
                _ballEntity4 = value;
                RaisePropertyChanged("BallEntity4");
            }
        }
        BallSpinEntity _ballEntity5;
        public BallSpinEntity BallEntity5
        {
            get { return _ballEntity5; }
            set
            {
                _ballEntity5 = value;
                RaisePropertyChanged("BallEntity5");
            }
        }
        BallSpinEntity _ballEntity6;
        public BallSpinEntity BallEntity6
        {
            get { return _ballEntity6; }
            set
            {
                _ballEntity6 = value;
                RaisePropertyChanged("BallEntity6");
            }
        }
        BallSpinEntity _ballEntity7;
        public BallSpinEntity BallEntity7
        {
            get { return _ballEntity7; }
            set
            {
                _ballEntity7 = value;
                RaisePropertyChanged("BallEntity7");
            }
        }
        BallSpinEntity _ballEntity8;
        public BallSpinEntity BallEntity8
        {
            get { return _ballEntity8; }
            set
            {
                _ballEntity8 = value;
                RaisePropertyChanged("BallEntity8");
            }
        }
        BallSpinEntity _ballEntity9;
        public BallSpinEntity BallEntity9
        {
            get { return _ballEntity9; }
            set
            {
                _ballEntity9 = value;
                RaisePropertyChanged("BallEntity9");
            }
        }
        BallSpinEntity _ballEntity10;
        public BallSpinEntity BallEntity10
        {
            get { return _ballEntity10; }
            set
            {
                _ballEntity10 = value;
                RaisePropertyChanged("BallEntity10");
            }
        }
        BallSpinEntity _ballEntity11;
        public BallSpinEntity BallEntity11
        {
            get { return _ballEntity11; }
            set
            {
                _ballEntity11 = value;
                RaisePropertyChanged("BallEntity11");
            }
        }
        BallSpinEntity _ballEntity12;
        public BallSpinEntity BallEntity12
        {
            get { return _ballEntity12; }
            set
            {
                _ballEntity12 = value;
                RaisePropertyChanged("BallEntity12");
            }
        }

        private string _dateOfIssue;
        /// <summary>
        /// 開立日期
        /// </summary>
        public string DateOfIssue
        {
            get { return _dateOfIssue; }
            set
            {
                _dateOfIssue = value;
                RaisePropertyChanged("DateOfIssue");
            }
        }

        private string _batch;
        /// <summary>
        /// 批次
        /// </summary>
        public string Batch
        {
            get { return _batch; }
            set
            {
                _batch = value;
                RaisePropertyChanged("Batch");
            }
        }
        /// <summary>
        /// 捕獲出來的錯誤訊息
        /// </summary>
        public string CatchErrorMsg => "";

        #endregion
        public DataBeforeDeclarationStatus dataBeforeDeclarationStatus;

        /// <summary>
        /// 初始化物件實體
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public CheckDataBase()
        {
            // The backing fields are filled directly, so construction raises no PropertyChanged.
            // The reflection-based resets dereference every ball without a null check and rely on
            // these instances existing.
            ircLogic = new IntelligentReportDataCheckLogic();
            WaitTaskingList = new List<Task>();
            _ballEntity1 = new BallSpinEntity();
            _ballEntity2 = new BallSpinEntity();
            _ballEntity3 = new BallSpinEntity();
            _ballEntity4 = new BallSpinEntity();
            _ballEntity5 = new BallSpinEntity();
            _ballEntity6 = new BallSpinEntity();
            _ballEntity7 = new BallSpinEntity();
            _ballEntity8 = new BallSpinEntity();
            _ballEntity9 = new BallSpinEntity();
            _ballEntity10 = new BallSpinEntity();
            _ballEntity11 = new BallSpinEntity();
            _ballEntity12 = new BallSpinEntity();
        }
        /// <summary>
        /// Steps each check page may replace: the initial state, loading its data, the constraint
        /// switch and the actions of the ball buttons. The base does nothing and loads nothing.
        /// </summary>
        protected virtual void Inital()
        {
        }

        /// <summary>
        /// The default reports failure (false) with an empty list, completed synchronously. Pages
        /// that load real data override this.
        /// </summary>
        protected virtual Task<Tuple<bool, List<BallInformationDataBase>>> GetDataAsync()
        {
            return Task.FromResult(Tuple.Create(false, new List<BallInformationDataBase>()));
        }

        public virtual void SwitchConstraint()
        {
        }

        public virtual void BtnForwardMessageFeedBackAction()
        {
        }

        public virtual void QuantityAction()
        {
        }

        public virtual void BusinessTypeCheckAction()
        {
        }

        /// <summary>
        /// 查詢最新申報年月
        /// </summary>
        public string QueryMaxSbym()
        {
            // The query must return at least one row, because First throws on an empty list.
            IList<DetailEntities.SC.hwcksb_info> listModel = ircLogic.QueryMaxSbym<DetailEntities.SC.hwcksb_info>();
            string text = listModel.First().sb_ym;
            // If no month is stored yet, the result defaults to the month before the current one.
            if (string.IsNullOrEmpty(text))
            {
                DateTime dtm = DateTime.Now;
                text = dtm.AddMonths(-1).ToString("yyyy/MM");
            }
            else
            {
                DateTime lastMonth = DateTime.Now.AddMonths(-1);
                // If the stored month is already last month, it is returned unchanged. Otherwise
                // the month after it is returned. For example, a month stored three months back
                // gives two months back, and the current month gives the next month.
                if (!lastMonth.ToString("yyyy/MM").Equals(text))
                {
                    // Appending "/01" turns the stored year-month into a full date so ParseExact
                    // can read it. A value not in year/month form throws FormatException. The '/'
                    // in these patterns is the current culture's date separator.
                    DateTime dateTime = DateTime.ParseExact(text + "/01", "yyyy/MM/dd", CultureInfo.CurrentCulture);
                    text = dateTime.AddMonths(1).ToString("yyyy/MM");
                }
            }
            return text;
        }
        /// <summary>
        /// 查詢最新批次
        /// </summary>
        public string QueryMaxSbpc(string sbYm)
        {
            IList<DetailEntities.WM.ExportDetailDeclarationEntity> listModel = ircLogic.QueryMaxSbpc<DetailEntities.WM.ExportDetailDeclarationEntity>(sbYm);
            // A null or empty result is treated the same as an empty batch number.
            string text = (listModel == null || listModel.Count == 0) ? "" : listModel.First().sb_pc;
            if (string.IsNullOrEmpty(text))
            {
                // With no batch yet for the month, numbering starts at "01".
                return "01";
            }
            // The next batch is the latest one plus one, padded to two digits. For example, "07"
            // gives 8, which gives "08". PadLeft never truncates, so "99" gives "100".
            int num = CommonFunctions.ToInt(text) + 1;
            return num.ToString().PadLeft(2, '0');
        }
        /// <summary>
        /// 變更元件動作與顏色狀態
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void ChangeBallActionAndColor(BallSpinEntity ballEntity, ActionEnum paramAction, BallColorEnum paramColor)
        {
            // Any exception, for example from a null ballEntity, is written to the console and
            // swallowed. The ball then keeps its previous state.
            try
            {
                // Enum values are stored as their names. SetBallColor and ResetBallColor compare
                // and assign these same strings.
                ballEntity.BallAction = paramAction.ToString();
                ballEntity.BallColor = paramColor.ToString();
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex);
            }
        }
        /// <summary>
        /// 重置變更元件顏色狀態
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void ResetBallColor()
        {
            try
            {
                // GetProperties works on the runtime type, so BallSpinEntity properties declared
                // on derived pages are reset as well.
                PropertyInfo[] properties = this.GetType().GetProperties();
                for (int i = 0; i < properties.Length; i++)
                {
                    PropertyInfo propertyBall = properties[i];
                    object value = propertyBall.GetValue(this, null);
                    // The check matches the exact type, so properties typed as a subclass of
                    // BallSpinEntity are skipped.
                    if (propertyBall.PropertyType == typeof(BallSpinEntity))
                    {
                        (value as BallSpinEntity).BallColor = BallColorEnum.Gray.ToString();
                        (value as BallSpinEntity).BallMessage = string.Empty;
                        (value as BallSpinEntity).ItemsSource = null;
                        (value as BallSpinEntity).btnHlVisibility = Visibility.Collapsed;
                        (value as BallSpinEntity).btnCkbgdVisibility = Visibility.Collapsed;
                    }
                }
                // Zeroing the counters here makes the next SetCaption calls count from a fresh
                // start.
                _OrangeCount = 0;
                _RedCount = 0;
            }
            catch (Exception ex)
            {
                // If the loop throws, for example on a null ball, the counter reset above is
                // skipped too.
                Console.WriteLine(ex);
            }
        }
        /// <summary>
        /// 檢查元件目前的顏色狀態
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public BallColorEnum SetBallColor(BallSpinEntity ballEntity, BallColorEnum paramColor)
        {
            // The method only computes a color and never assigns it. Red outranks orange, and
            // orange outranks the requested color. For example, an orange ball with Red requested
            // gives Red, an orange ball with Gray requested stays Orange, and a Gray ball returns
            // whatever was requested.
            if (ballEntity.BallColor == BallColorEnum.Red.ToString())
            {
                return BallColorEnum.Red;
            }
            if (ballEntity.BallColor == BallColorEnum.Orange.ToString())
            {
                if (paramColor == BallColorEnum.Red)
                {
                    return BallColorEnum.Red;
                }
                return BallColorEnum.Orange;
            }
            return paramColor;
        }
        /// <summary>
        /// 重置元件動作狀態
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void ResetBallAction()
        {
            try
            {
                // Every ball is marked Finish, while colors and messages are left as they are.
                PropertyInfo[] properties = this.GetType().GetProperties();
                for (int i = 0; i < properties.Length; i++)
                {
                    PropertyInfo propertyBall = properties[i];
                    object value = propertyBall.GetValue(this, null);
                    if (propertyBall.PropertyType == typeof(BallSpinEntity))
                    {
                        (value as BallSpinEntity).BallAction = ActionEnum.Finish.ToString();
                    }
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex);
            }
        }
        /// <summary>
        /// 設定Caption值
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public string SetCaption(string paramColor, int orangeCount = 0)
        {
            string text = string.Empty;
            string text2 = string.Empty;
            if (paramColor == BallColorEnum.Orange.ToString())
            {
                _OrangeCount++;
            }
            // The orangeCount argument retracts earlier orange results. If the count drops to zero
            // or below, the orange part is left out.
            _OrangeCount -= orangeCount;
            if (_OrangeCount > 0)
            {
                text = string.Format("橙：{0}", _OrangeCount);
            }
            if (paramColor == BallColorEnum.Red.ToString())
            {
                _RedCount++;
            }
            if (_RedCount > 0)
            {
                text2 = string.Format("紅：{0}", _RedCount);
            }
            if (!string.IsNullOrEmpty(text) && !string.IsNullOrEmpty(text2))
            {
                // The two parts are joined with a full-width space.
                text = text + "　" + text2;
            }
            else if (string.IsNullOrEmpty(text) && !string.IsNullOrEmpty(text2))
            {
                // When only red is present, a leading full-width space is still added before it.
                text = "　" + text2;
            }
            // Returns an empty string when neither count is above zero.
            return text;
        }
    }
}
