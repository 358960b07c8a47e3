using System;
using System.Windows;
using System.Windows.Media;
using ElraDor.Helper;

namespace ETRIMP_IntegrationPlatWPF.ServersControl.ViewModel
{
    public partial class UserCtrlNewRegisterVM : ObservableObject
    {
        /// <summary>
        /// The company of this machine is entered (its saved base information passes the register
        /// checks); the local login asks it before an account check. Declared nowhere in the first commit.
        /// </summary>
        #region fields the pieces use and the first commit declares nowhere (typed from their uses)

        // backing fields of the properties of UserCtrlNewRegisterVM.cs
        private string BsG6WZEDcop;
        private SolidColorBrush _defaultCircleColor;
        private SolidColorBrush M0L6WKVFWA5;
        private bool Mbj6WNQ9qt2;
        private string O6Y6WdvM8IA;
        private string OPk6WMoZGiN;
        private SolidColorBrush _circleColor4;
        private bool RxU6WR8moq3;
        private string Tv06W73AOrj;
        private SolidColorBrush _circleColor3;
        private Visibility b3Z6WtJaDO8;
        private string bbQ6Wom5ViU;
        private SolidColorBrush _circleColor;
        private bool gPr6WTts4UF;
        private SolidColorBrush _radioButtonBorderColorDL;
        private Visibility _netState;
        private string mac6WOBPvJh;
        private string nMv6W1Mo9Tm;
        private string nQK6WmqLaxR;
        private string oOh6WsOwywv;
        private int q4w6WBjIfP7;
        private int rQ36WgWHxJT;
        private string xWb6W5QFrEe;
        private string xw26WGfbo0J;

        /// <summary>
        /// The connection-state closure holds the view model it sets.
        /// </summary>
        private sealed partial class o96CZX2FYtyZcm7hMGv
        {
            public UserCtrlNewRegisterVM Irgq49ZQtYT;
        }

        /// <summary>Registration by file (true) or by code.</summary>
        private bool Lil6WDfeZ4F;
        private bool TUN6nHb3Lpy;
        private bool T5n6WLC1qMb;
        private string WWT6nFGWHwK;
        private string Mbm6n0UlDWX;
        private string YIU6WQGiK1V;
        // the authorisation file path (or typed code): the same value as VerificationDLFilePath
        private string cpc6n5jv2G0 { get { return _verificationDlFilePath; } set { _verificationDlFilePath = value; } }
        /// <summary>the history database is to be copied (PlatformProcessing.Versionsvergleich's isCopy, .FilingActions)</summary>
        private bool xxp6nw2jay3;
        private int retryCount;
        // the verification-code count-down; a stopped timer until a count-down replaces it (SetDLGridVisible stops it on every page change)
        private System.Timers.Timer N666Wvs8mLo = new System.Timers.Timer(1000d);
        private System.Timers.Timer reconnectTimer;
        private Action tYS6W0gGCYs;
        private Action LZD6Wlbw1wU;

        /// <summary>Colours of the connection indicator.</summary>
        private readonly SolidColorBrush connectedColor = new SolidColorBrush(Colors.Green);
        private readonly SolidColorBrush disconnectedColor = new SolidColorBrush(Colors.Red);

        /// <summary>Hidden-string lookup by number (the provider returns string.Empty).</summary>
        private static object HiddenString(int id)
        {
            return StringResources.HiddenStrings.Get(id);
        }

        #endregion

        public bool isners(bool isSecond)
        {
            return IsCheck(isSecond);
        }
    }
}
