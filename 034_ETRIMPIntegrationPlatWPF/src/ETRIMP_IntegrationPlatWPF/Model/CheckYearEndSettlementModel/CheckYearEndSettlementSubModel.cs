/*
 * Serves as one sub-item in the year-end settlement check, exposing a view-detail command built on
 * first access. Running the command notifies listeners through two channels in turn. First the
 * OnViewDetailClick event receives the command parameter wrapped in CommandEventArgs. Then the
 * OnViewDetail callback receives the raw parameter and this item.
 */
using ElraDor.Model;
using System;
using ElraDor.Helper;
using ElraDor.ViewModel;

namespace ETRIMP_IntegrationPlatWPF.Model.CheckYearEndSettlementModel
{
    public class CheckYearEndSettlementSubModel : CheckYearEndSettlementModelBase
    {
        #region 事件定义
        public event EventHandler<CommandEventArgs> OnViewDetailClick;
        /// <summary>
        /// A single delegate, so each assignment to OnViewDetail replaces the previous handler
        /// instead of adding one.
        /// </summary>
        private Action<object, CheckYearEndSettlementModelBase> onViewDetail;
        #endregion//事件定义结束
        public Action<object, CheckYearEndSettlementModelBase> OnViewDetail { get { return onViewDetail; } set { onViewDetail = value; } }

        /// <summary>
        /// Backs IsViewDetailVisible; the setter raises change notification so bound views can show
        /// or hide the detail control.
        /// </summary>
        private bool isExpanderVisible;
        public bool IsViewDetailVisible
        {
            get
            {
                return this.isExpanderVisible;
            }
            set
            {
                this.isExpanderVisible = value;
                base.RaisePropertyChanged(() => this.IsViewDetailVisible);
            }
        }

        public CheckYearEndSettlementSubModel():base()
        {
        }

        public CheckYearEndSettlementSubModel(string title) : base(title)
        {
        }

        private RelayCommand<object> viewDetailCommand;//预览命令

        public RelayCommand<object> ViewDetailCommand
        {
            get
            {
                // Built once and reused, so every binding shares the same command instance.
                if (this.viewDetailCommand == null)
                {
                    this.viewDetailCommand = new RelayCommand<object>(new Action<object>(this.ViewDetailExecute), new Predicate<object>(this.CanViewDetailExecute));
                }

                return this.viewDetailCommand;
            }
        }

        /// <summary>
        /// 预览命令Excute方法
        /// </summary>
        /// <param name="parameter"></param>
        protected virtual void ViewDetailExecute(object parameter)
        {
            // Skipped when nothing subscribes, since invoking a null event would throw.
            if (this.OnViewDetailClick != null)
            {
                this.OnViewDetailClick(this, new CommandEventArgs(parameter));
            }
            // Runs after the event handlers; when both are set, both fire for one click.
            if (this.OnViewDetail != null )
            {
                this.OnViewDetail(parameter, this);
            }

        }

        /// <summary>
        /// 预览命令计算方法方法
        /// </summary>
        /// <param name="parameter"></param>
        /// <returns></returns>
        protected virtual bool CanViewDetailExecute(object parameter)
        {
            // Returns true for any parameter, so the command is never disabled.
            return true;
        }

    }
}
