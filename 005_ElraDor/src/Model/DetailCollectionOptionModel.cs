using System.Windows;
using ElraDor.Helper;

namespace ElraDor.Model
{
    /// <summary>
    /// 选项设置：明细采集设置（OptionViewModel.DetailCollectionModel）
    /// </summary>
    public class DetailCollectionOptionModel : ObservableObject
    {
        private string _DetailCollectingImportContent;
        public string DetailCollectingImportContent
        {
            get { return _DetailCollectingImportContent; }
            set { _DetailCollectingImportContent = value; RaisePropertyChanged("DetailCollectingImportContent"); }
        }
        private Visibility _IsSCVisibility;
        public Visibility IsSCVisibility
        {
            get { return _IsSCVisibility; }
            set { _IsSCVisibility = value; RaisePropertyChanged("IsSCVisibility"); }
        }
        private Visibility _IsSCAVisibility;
        public Visibility IsSCAVisibility
        {
            get { return _IsSCAVisibility; }
            set { _IsSCAVisibility = value; RaisePropertyChanged("IsSCAVisibility"); }
        }
    }
}
