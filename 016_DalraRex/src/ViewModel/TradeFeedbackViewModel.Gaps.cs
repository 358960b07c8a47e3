using System.Data;
using System;
using System.Collections.Generic;
using Entities;
using ETRIMP_BusinessLogic;
using TalviFen;
using DalraRex.Model;

namespace DalraRex.ViewModel
{
    /// <summary>
    /// Fields the other pieces use under their obfuscated names.
    /// </summary>
    public partial class TradeFeedbackViewModel
    {
        private readonly BizLogic SQohgGMpIH = new BizLogic();
        private Dictionary<string, Declare> Ca8tt0lKM7;
        private System.Action O8etbj3wLk;
        private System.Action A0qt2irWAS;
        private System.Action EcKtEaG7P4;
        private System.Action kjZt73i7Ei;
        private System.Timers.Timer tMKhbN2FNt;
        private DataSet piGthxlOqG;
        private string cbthzsVjQT;
        private string QE4ter4ci8;
        private object[] HxetnPNKtl;
        private bool IkXtDGhrHm;
        private string YO9hiSetsc;
        private string p1nhuBtUMH;
        private string jL0hNX2SDM;
        private string OmohSHSyw8;
        private string dGchfC5T2Q;
        private decimal Ip5hBTGvPU;
        private int dr7h1ZGUxf;
    }
}
