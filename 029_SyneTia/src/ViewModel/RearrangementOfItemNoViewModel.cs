/*
 * Holds two bindable strings for the item-number rearrangement screen, SelectRowsText and
 * PrimaryKey. Each setter stores its value and then raises OnPropertyChanged with the property
 * name, so the view updates on every assignment.
 */
using ElraDor.Helper;
using ETRIMP_Common;
using SyneTiaBizLogic;
using System.Windows;

namespace SyneTia.ViewModel
{
    /// <summary>
    /// 项号重整
    /// </summary>
    public class RearrangementOfItemNoViewModel : ObservableObject
    {
        #region 提示内容
        /// <summary>
        /// Both fields start null until assigned.
        /// </summary>
        string selectRowsText;
        public string SelectRowsText
        {
            get { return selectRowsText; }
            set
            {
                selectRowsText = value;
                OnPropertyChanged("SelectRowsText");
            }
        }
        #endregion
        #region 关键字
        string primaryKey;
        public string PrimaryKey
        {
            get { return primaryKey; }
            set
            {
                primaryKey = value;
                OnPropertyChanged("PrimaryKey");
            }
        }
        #endregion
    }
}
