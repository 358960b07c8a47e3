// The detail windows' view models of the year-end bill-count step (YearEndSettlementViewModel.DeclareBillCount), which
// stand nowhere: each holds the page title and the list the step hands it, nothing more.
using System.Collections;
using System.Collections.Generic;
using ElraDor.Helper;
using Entities;

namespace ETRIMP_IntegrationPlatWPF.ViewModel
{
    /// <summary>the detail windows' title</summary>
    public abstract class YearEndDetailViewModel : ObservableObject
    {
        private string pageTitle;
        public string PageTitle
        {
            get { return pageTitle; }
            set { pageTitle = value; RaisePropertyChanged("PageTitle"); }
        }
    }

    /// <summary>外箱: the outer-box bills the step queried (WuxxInforQuery)</summary>
    public class WuxxsWindowViewModel : YearEndDetailViewModel
    {
        public List<WuxxInforQueryResultEntity> Wxktf { get; set; }
    }

    /// <summary>银商指南: the guide bills the page holds</summary>
    public class YzmWindowViewModel : YearEndDetailViewModel
    {
        public IEnumerable YWxwc { get; set; }
    }

    /// <summary>代办离境提货单: the agent bills' window (the step hands it only its title)</summary>
    public class DbtsWindowViewModel : YearEndDetailViewModel
    {
    }
}
