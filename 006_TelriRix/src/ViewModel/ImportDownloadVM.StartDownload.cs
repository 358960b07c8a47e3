/*
 * Prepares and starts one customs declaration download run. It clears the previous run's results
 * and counters and loads the stored card password. It checks the OS version, the password and the
 * date range or declaration number, then fills CurrentRequest with a request type and its
 * parameters. That type picks how the request becomes download commands: each is added to Commands
 * directly or passed to datePreDeal. Last, doCmd starts on a background thread, so CurrentRequest
 * and Commands must be complete before that point.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Windows;
using ElraDor.Helper;
using TelriRix.Model;

namespace TelriRix.ViewModel
{
    public partial class ImportDownloadVM : ObservableObject
    {
        #region 执行报关下载
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void StartDownL(string cdPwd)
        {
            // Each run starts from empty result lists and zeroed counters, so figures from an
            // earlier run are not mixed into this one.
            LastNote = "";
            IsDownloadActive = false;
            FailItems.Clear();
            RepeatItems.Clear();
            GdDownInfoItems.Clear();
            // The stored password is read before validation so that a blank cdPwd can still pass
            // when a password is already saved.
            CardPassword = (string)GetCaPassword2(CustomsDeclarationDownloader);

            downCount = 0;
            downBgdCount = 0;
            downExistCount = 0;
            downNewCount = 0;

            CheckBgdStatus = Model.CheckBgdStatus.Wait;
            DBgdItem = Model.DownBgdItem.空;

            // The icon is refreshed while the status is Wait and the step is 空, and only then does
            // the step move to 设置条件 in progress.
            SetCheckBgdStatusIco();

            DBgdItem = Model.DownBgdItem.设置条件;
            CheckBgdStatus = Model.CheckBgdStatus.Proceed;

            // Any OS whose major version is below 6 stops the run before any network or password
            // work.
            if (Environment.OSVersion.Version.Major < 6)
            {
                ErrorMessage = GetResourceString(4418);
                return;
            }

            // An unreachable host is only logged with a timestamp; the run continues.
            if (!IsHostPortReachable(GetResourceString(4470), 80))
            {
                string note = DateTime.Now + GetResourceString(4514);
                WriteLog(note, AppDomain.CurrentDomain.BaseDirectory + GetResourceString(4238));
            }

            // The run stops only when both the stored and the entered password are empty, and the
            // password input is then shown.
            if (string.IsNullOrEmpty(CardPassword) && string.IsNullOrEmpty(cdPwd))
            {
                ErrorMessage = GetResourceString(4590);
                IsShowCardPwd = Visibility.Visible;
                return;
            }

            // The comparison trims both sides, so " abc" and "abc " count as equal and cause no
            // update. A blank cdPwd with a stored password keeps the stored one.
            if (!string.IsNullOrEmpty(cdPwd) && (string.IsNullOrEmpty(CardPassword) || !string.Equals(CardPassword.Trim(), cdPwd.Trim())))
            {
                // The in-memory password changes only after the store reports at least one updated
                // record; otherwise the run stops.
                if (UpdatePassword2(CustomsDeclarationDownloader, cdPwd) > 0)
                {
                    CardPassword = cdPwd;
                }
                else
                {
                    ErrorMessage = GetResourceString(4614);
                    return;
                }
            }

            //准备条件
            string baseDateKey = GetResourceString(4704);
            string typeKey = GetResourceString(4716);
            string bgdKey = GetResourceString(4818);
            string startKey = GetResourceString(4834);
            string endKey = GetResourceString(4870);
            string flagKey = GetResourceString(4992);
            string formatDateString = GetResourceString(4850);

            DateTime currenttime = DateTime.Now;
            string today = currenttime.ToString(GetResourceString(4638));
            DateTime limitDate = DateTime.ParseExact(GetResourceString(4656), GetResourceString(4680), CultureInfo.InvariantCulture);

            CurrentRequest[baseDateKey] = today;
            CurrentRequest[typeKey] = GetResourceString(2890);

            // Only the date parts are compared, so equal days with different times pass.
            if (SDate.Date > EDate.Date)
            {
                ErrorMessage = GetResourceString(4728);
                return;
            }

            if (IsBgd)
            {
                if (Bgd.Length == 0)
                {
                    ErrorMessage = GetResourceString(4758);
                    return;
                }

                // An empty number and one that fails the pattern give the same error message.
                if (!RegexIsMatch(Bgd, GetResourceString(4786)))
                {
                    ErrorMessage = GetResourceString(4758);
                    return;
                }

                CurrentRequest[typeKey] = GetResourceString(4812);
                CurrentRequest[bgdKey] = Bgd;
            }
            else if (SDate.Date < limitDate)
            {
                //日期赋值
                CurrentRequest[typeKey] = GetResourceString(4828);
                CurrentRequest[startKey] = SDate.ToString(formatDateString);
                CurrentRequest[endKey] = EDate.ToString(formatDateString);
            }
            else
            {
                //日期赋值
                CurrentRequest[typeKey] = GetResourceString(2890);
                CurrentRequest[startKey] = SDate.ToString(formatDateString);
                CurrentRequest[endKey] = EDate.ToString(formatDateString);
            }

            Commands.Clear();

            Dictionary<string, String> items;

            // The type is parsed as an integer; a value with no matching case adds no command, but
            // the thread below still starts.
            switch (int.Parse(CurrentRequest[typeKey]))
            {
                case 1:
                case 2:
                    datePreDeal(CurrentRequest);
                    break;
                case 4:
                    items = new Dictionary<string, string>();
                    items[flagKey] = GetResourceString(2890);
                    items[bgdKey] = CurrentRequest[bgdKey];
                    Commands.Add(items);
                    break;
                case 0:
                    DateTime boundDate = DateTime.ParseExact(GetResourceString(4958), GetResourceString(4680), CultureInfo.InvariantCulture);
                    // The range covers as many days as tosDate's month has, counted from tosDate.
                    // For example, the 1st of a 30-day month gives days = 30 and an end on the
                    // 30th.
                    DateTime tosDate = Convert.ToDateTime(CurrentRequest[baseDateKey] + GetResourceString(4982));
                    int days = DateTime.DaysInMonth(tosDate.Year, tosDate.Month);
                    DateTime topeDate = tosDate.AddDays(days - 1);

                    items = new Dictionary<string, string>();
                    // The flag depends on whether the range start falls before a fixed bound date.
                    if (IsLessThan(tosDate, boundDate))
                    {
                        items[flagKey] = GetResourceString(2890);
                    }
                    else
                    {
                        items[flagKey] = GetResourceString(4828);
                    }
                    items[startKey] = tosDate.ToString(formatDateString);
                    items[endKey] = topeDate.ToString(formatDateString);
                    Commands.Add(items);
                    break;
                case 3:
                    // Two ranges are built: one starting three years before the current year in
                    // the current month, and one ending today. Each is passed to datePreDeal on
                    // its own.
                    int year = DateTime.Now.Year;
                    int month = DateTime.Now.Month;

                    items = new Dictionary<string, string>();
                    items[typeKey] = GetResourceString(4828);
                    items[startKey] = String.Format(GetResourceString(4886), year - 3, month);
                    items[endKey] = GetResourceString(4918);
                    datePreDeal(items);

                    items = new Dictionary<string, string>();
                    items[typeKey] = GetResourceString(2890);
                    items[startKey] = GetResourceString(4938);
                    items[endKey] = DateTime.Now.ToString(formatDateString);
                    datePreDeal(items);
                    break;
            }

            LastRunTime = DateTime.Now;
            IsFlyRealtimeInformation = true;
            // The condition step is marked succeeded before the indicator moves to 执行下载 and is set
            // in progress again.
            CheckBgdStatus = Model.CheckBgdStatus.Succeed;
            DBgdItem = Model.DownBgdItem.执行下载;
            CheckBgdStatus = Model.CheckBgdStatus.Proceed;
            IsCompleted = true;

            // Being a background thread, it does not keep the process alive on exit. doCmd runs in
            // a single-threaded apartment.
            DownloadThread = new Thread(doCmd);
            DownloadThread.SetApartmentState(ApartmentState.STA);
            DownloadThread.IsBackground = true;
            DownloadThread.Start();
        }
        #endregion
    }
}
