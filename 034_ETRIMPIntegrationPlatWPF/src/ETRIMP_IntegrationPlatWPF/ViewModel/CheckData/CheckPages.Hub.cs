// The three check pages as the hub names them (IntegrationPlatViewModel .2/.7/.11/.13): the
// search by a module path, the preview close, the slide-in margin and the selected overview row.
// Their main pieces (.cs, with the shared instances) are built; when more pieces come in, delete the repeats here.
using System.Windows;
using ETRIMP_IntegrationPlatWPF.Model;

namespace ETRIMP_IntegrationPlatWPF.ViewModel.CheckData
{
    public partial class ProduceAutotrophyViewModel : CheckDataBase
    {
        // The page's report-table check logic (.12, .11, .13, .15 call it); 011 IntelligentReportDataCheckLogic
        // holds its ExcuteSql / NSSBVAT_UP.
        private DradaZo.IntelligentReportDataCheckLogic lR864q4CHtS = new DradaZo.IntelligentReportDataCheckLogic();

        private void WriteErrorLog(System.Exception ex, string message)
        {
            ElraDor.LogTools.LogHelper.WriteErrorLog(ex, message);
        }

        private string GetCurrentClassAndMethod([System.Runtime.CompilerServices.CallerMemberName] string method = "")
        {
            return GetType().FullName + "." + method;
        }

        private Thickness theThickness;
        public Thickness TheThickness
        {
            get { return theThickness; }
            set { theThickness = value; RaisePropertyChanged("TheThickness"); }
        }

        private bool isPreviewOpen;
        public bool IsPreviewOpen
        {
            get { return isPreviewOpen; }
            set { isPreviewOpen = value; RaisePropertyChanged("IsPreviewOpen"); }
        }

        private DeclareOverviewModel currentListShowHZ;
        /// <summary>当前选中的汇总表数据 (set by DeclareOverviewModel.ClickCommand; as piece .2)</summary>
        public DeclareOverviewModel CurrentListShowHZ
        {
            get { return currentListShowHZ; }
            set
            {
                currentListShowHZ = value;
                RaisePropertyChanged("CurrentListShowHZ");
            }
        }

        public void SetTheThickness()
        {
            TheThickness = new Thickness(0, 410, 0, -410);
        }

        public void ClosePreview()
        {
            IsPreviewOpen = false;
        }

        public void SearchModuleByPath(string path)
        {
            Search(path);
        }
    }

    public partial class ForeignTradeAutotrophyViewModel : CheckDataBase
    {

        public void SearchModuleByPath(string path)
        {
            Search(path);
        }
    }

    public partial class ForeignTradeAgencyViewModel : CheckDataBase
    {

        public void SearchModuleByPath(string path)
        {
            Search(path);
        }
    }
}
