/*
 * Composes the index analysis page from two child view models, one for the examination part and
 * one for the chart analysis part. Each is exposed as a notifying property so the page can bind to
 * them separately. The constructor creates both up front, so neither property is null once the
 * object exists. Replacing either one later through its setter raises a change, so bindings pick
 * up the new instance.
 */
using ElraDor.Helper;

namespace ETRIMP_IntegrationPlatWPF.RiskControl.ViewModel
{
    public class IndexAnalysisViewModel : RCBaseViewModel
    {
        /// <summary>
        /// 指数分析页的两部分（指标体检、图例分析），页面分别绑定
        /// </summary>
        public IndexAnalysisViewModel()
        {
            // 三组指标在页面加载（LoadedCommand）后才查出；先给空列表，校验命令在加载前可安全求值
            ExaminationViewModel = new ETRIMP_IntegrationPlatWPF.RiskControl.ViewModel.IndexAnalysis.ExaminationViewModel()
            {
                ExaminationBaseColection = new System.Collections.ObjectModel.ObservableCollection<ETRIMP_IntegrationPlatWPF.RiskControl.Model.ExaminationModel>(),
                DataAnalysisColection = new System.Collections.ObjectModel.ObservableCollection<ETRIMP_IntegrationPlatWPF.RiskControl.Model.ExaminationModel>(),
                YwAnalysisColection = new System.Collections.ObjectModel.ObservableCollection<ETRIMP_IntegrationPlatWPF.RiskControl.Model.ExaminationModel>()
            };
            // Unlike the examination part, the chart part gets no initial values here, so the page
            // first sees whatever its own constructor sets.
            ChartAnalysisViewModel = new ETRIMP_IntegrationPlatWPF.RiskControl.ViewModel.IndexAnalysis.ChartAnalysisViewModel();
        }

        ETRIMP_IntegrationPlatWPF.RiskControl.ViewModel.IndexAnalysis.ExaminationViewModel _ExaminationViewModel;
        /// <summary>
        /// 考试理论详情ViewModel
        /// </summary>
        public ETRIMP_IntegrationPlatWPF.RiskControl.ViewModel.IndexAnalysis.ExaminationViewModel ExaminationViewModel
        {
            get { return _ExaminationViewModel; }
            set
            {
                _ExaminationViewModel = value;
                // The setter does not compare the old and new values, so assigning the same
                // instance again still raises a change.
                this.RaisePropertyChanged("ExaminationViewModel");
            }
        }

        ETRIMP_IntegrationPlatWPF.RiskControl.ViewModel.IndexAnalysis.ChartAnalysisViewModel _ChartAnalysisViewModel;
        /// <summary>
        /// 图例分析ViewModel
        /// </summary>
        public ETRIMP_IntegrationPlatWPF.RiskControl.ViewModel.IndexAnalysis.ChartAnalysisViewModel ChartAnalysisViewModel
        {
            get { return _ChartAnalysisViewModel; }
            set
            {
                _ChartAnalysisViewModel = value;
                this.RaisePropertyChanged("ChartAnalysisViewModel");
            }
        }
    }
}
