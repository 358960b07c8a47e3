// The three check pages as the hub names them (IntegrationPlatViewModel .2/.7/.11/.13): shared
// instances, the search by a module path, the preview close and the slide-in margin. Their own
// pieces are not yet compiling; when they come in, delete the repeats here.
using System.Windows;
using ETRIMP_IntegrationPlatWPF.Model;

namespace ETRIMP_IntegrationPlatWPF.ViewModel.CheckData
{
    public partial class ProduceAutotrophyViewModel : CheckDataBase
    {
        public static readonly ProduceAutotrophyViewModel instance = new ProduceAutotrophyViewModel();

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
        public static readonly ForeignTradeAutotrophyViewModel instance = new ForeignTradeAutotrophyViewModel();

        public void SearchModuleByPath(string path)
        {
            Search(path);
        }
    }

    public partial class ForeignTradeAgencyViewModel : CheckDataBase
    {
        public static readonly ForeignTradeAgencyViewModel instance = new ForeignTradeAgencyViewModel();

        public void SearchModuleByPath(string path)
        {
            Search(path);
        }
    }
}
