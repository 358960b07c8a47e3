using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Text;
using Entities;
using Entities.SC.PIMVerificationEntities;
using ETRIMP_BusinessLogic;
using ETRIMP_Common;
using TalviFen;
using DalraRex.Model;

namespace DalraRex.ViewModel
{
    /// <summary>
    /// Fields the other pieces use under their obfuscated names (types from the constructor's assignments).
    /// </summary>
    public partial class DataImportViewModel
    {
        private int opI9DH1HOy;
        private StringBuilder aA29nVWn2N;
        private BizLogic Lh495rNdoo;
        private List<string> siZ9eRCp65;
        private string[] ilovBS6D3n;
        private Dictionary<string, DataRow> eQj94eUfaC;
        private BizLogic k2QvN2P4qC;
        private System.Windows.Visibility cPlvzPlIpv;
        private System.Windows.Visibility cDF9Y6jw0d;
        private System.Windows.Visibility nf59I2kfFO;
        private bool tFN9F56EKc;
        private bool IuN9bXUaoV;
        private System.Windows.Visibility hfs97imO3I;
        private ObservableCollection<jltz_info> EVc9qlIw4y;
        private string p4G9GwK143;
        private string s5p96WuRqQ;
        private System.ComponentModel.BackgroundWorker eRcvaj8nqQ;
        private int Kci9OcitH9;
        private string HEd9CGZ0pR;
        private Dictionary<string, Dictionary<string, string>> WFR9JEEaQr;
        private List<string> Ls39hqKrgQ = new List<string>();
        private DataTable Iag9Tsut2L;
        private DataTable HHu9HcVDi9;
        private DataTable jUx9UGOhxb;
    }
}
