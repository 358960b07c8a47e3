/*
 * Backs a selection dialog: Initial fills XmhtCollection from the business-logic object created in
 * the constructor, the view binds the selected item, and the OK and cancel commands close the
 * window passed as the command parameter by setting its DialogResult. The caller reads
 * XmhtSelectedItem after a true result, and Initial must run before the list shows rows.
 */
using ElraDor.Helper;
using DradaZo;
using Entities.WM.RiskControlEntities;
using System.Collections.ObjectModel;
using System.Windows;

namespace ETRIMP_IntegrationPlatWPF.RiskControl.ViewModel
{
    public class RCRelevanceProjectContractVM : ObservableObject
    {
        protected readonly RiskControlBizLogic _bizLogic;

        #region Model属性
        private ObservableCollection<xmht> _xmhtCollection;
        public ObservableCollection<xmht> XmhtCollection
        {
            get
            {
                return this._xmhtCollection;
            }
            set
            {
                this._xmhtCollection = value;
                // Raising the change here lets the whole-collection replacement in Initial reach a
                // bound list.
                base.RaisePropertyChanged("XmhtCollection");
            }
        }

        private xmht _xmhtsSelectedItem;
        public xmht XmhtSelectedItem
        {
            get
            {
                return this._xmhtsSelectedItem;
            }
            set
            {
                this._xmhtsSelectedItem = value;
                base.RaisePropertyChanged("XmhtSelectedItem");
            }
        }
        #endregion
        public RCRelevanceProjectContractVM()
        {
            this._bizLogic = new RiskControlBizLogic();
        }

        #region 按钮事件
        public RelayCommand<Window> BtnOKCommand
        {
            get
            {
                // Each get builds a fresh command bound to DoOK.
                return new RelayCommand<Window>(DoOK);
            }
        }
        private void DoOK(Window win)
        {
            if (win == null)
            {
                return;
            }
            // Without a selection the dialog still closes, but with false, so callers never
            // receive true together with a null item.
            if (XmhtSelectedItem == null)
            {
                win.DialogResult = false;
                return;
            }
            win.DialogResult = true;
        }

        #endregion
        public RelayCommand<Window> CancelCommand
        {
            get { return new RelayCommand<Window>(DoCancel); }
        }
        /// <summary>
        /// The parameter arrives as object and is cast to Window only when it is non-null.
        /// </summary>
        private static void DoCancel(object win)
        {
            if (win != null)
            {
                ((Window)win).DialogResult = false;
            }
        }

        /// <summary>
        /// 初始化数据
        /// </summary>
        public void Initial()
        {
            string xmglid = "";

            this.XmhtCollection = new ObservableCollection<xmht>(this._bizLogic.QueryData<xmht>(xmglid));
        }
    }
}
