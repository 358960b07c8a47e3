/*
 * Holds an enterprise's basic details for binding, and each property setter raises a change
 * notification. Setting the customs code also looks up a matching administrative-area entry. The
 * lookup uses a list that is built on first use from the global area-code dictionary, and the
 * result is stored as the selected area, which callers may also set directly.
 */
using System.Collections.Generic;
using System.Windows;
using ElraDor.Helper;
namespace ETRIMP_IntegrationPlatWPF.Model
{
    /// <summary>
    /// 对应介质签约里面的企业基本信息
    /// </summary>
    public partial class EnterpriseInfoEntity : ObservableObject
    {  /// <summary>
       /// 企业名称
       /// </summary>
        private string _enterpriseName;
        public string EnterpriseName
        {
            get
            {
                return _enterpriseName;

            }
            set
            {
                _enterpriseName = value;
                this.RaisePropertyChanged("EnterpriseName");
            }
        }


        /// <summary>
        /// 社会统一信用码
        /// </summary>
        private string _socialCreditCode;
        public string SocialCreditCode
        {
            get
            {
                return _socialCreditCode;

            }
            set
            {
                _socialCreditCode = value;
                this.RaisePropertyChanged("SocialCreditCode");
            }
        }


        /// <summary>
        /// 税号
        /// </summary>
        private string _dutyParagraph;
        public string DutyParagraph
        {
            get
            {
                return _dutyParagraph;

            }
            set
            {
                _dutyParagraph = value;
                this.RaisePropertyChanged("DutyParagraph");
            }
        }


        /// <summary>
        /// 海关代码
        /// </summary>
        private string _customsCode;
        public string CustomsCode
        {
            get
            {
                return _customsCode;

            }
            set
            {
                // The area lookup runs only for a non-null code longer than five characters; any
                // other code leaves SelectAreaCode as it was.
                _customsCode = value;

                //计算行政代码
                if (_customsCode != null && _customsCode.Length > 5)
                {
                    //海关代码的前四位字符串
                    string areaKey = string.Format("{0}0000", _customsCode.Substring(0, 4)).PadRight(11, '0');
                    // The key is the first four characters plus four zeros, padded with zeros to
                    // eleven characters. For example, 12345678 gives 12340000, which becomes
                    // 12340000000. Reading AreaCodeDic here builds the list if that has not
                    // happened yet.
                    Entities.ColumnTemp area = AreaCodeDic.Find(x => x.ColumnT == areaKey);
                    if (area != null)
                    {
                        SelectAreaCode = area;
                    }
                    else
                    {
                        //海关代码的前2位字符串
                        areaKey = string.Format("{0}0000", _customsCode.Substring(0, 2)).PadRight(11, '0');
                        // The fallback key uses the first two characters, so 12345678 gives
                        // 12000000000. If this also misses, Find returns null and the previous
                        // selection is cleared.
                        SelectAreaCode = AreaCodeDic.Find(x => x.ColumnT == areaKey);
                    }
                }

                // SelectAreaCode has already been updated and announced by the time this
                // notification is raised.
                this.RaisePropertyChanged("CustomsCode");
            }
        }

        /// <summary>
        /// 企业类型
        /// </summary>
        private string _typeOfEnterprise;
        public string TypeOfEnterprise
        {
            get
            {
                return _typeOfEnterprise;

            }
            set
            {
                _typeOfEnterprise = value;
                this.RaisePropertyChanged("TypeOfEnterprise");
            }
        }

        /// <summary>
        /// 历史数据导入路径
        /// </summary>
        private string _historicalDataImportPath;
        public string HistoricalDataImportPath
        {
            get
            {
                return _historicalDataImportPath;

            }
            set
            {
                _historicalDataImportPath = value;
                this.RaisePropertyChanged("HistoricalDataImportPath");
            }
        }

        /// <summary>
        /// 行政区划字典
        /// </summary>
        private List<Entities.ColumnTemp> _AreaCodeDic;
        public List<Entities.ColumnTemp> AreaCodeDic
        {
            get
            {
                // The list is built once: each global entry becomes an item with the key in
                // ColumnT and the value in ColumnDate. Later changes to the global dictionary are
                // not picked up, but assigning null makes the next read rebuild the list. The lazy
                // build itself raises no notification.
                if (_AreaCodeDic == null)
                {
                    _AreaCodeDic = new List<Entities.ColumnTemp>();
                    foreach (var item in ETRIMP_Common.GlobalSystemParam.AreaCodeDictionary)
                    {

                        _AreaCodeDic.Add(new Entities.ColumnTemp() { ColumnT = item.Key, ColumnDate = item.Value });
                    }
                }
                return _AreaCodeDic;
            }
            set
            {
                _AreaCodeDic = value;
                RaisePropertyChanged("AreaCodeDic");
            }
        }

        /// <summary>
        /// 当前选择的企业行政区划
        /// </summary>
        private Entities.ColumnTemp selectAreaCode;
        public Entities.ColumnTemp SelectAreaCode
        {
            get
            {
                return selectAreaCode;
            }
            set
            {
                // Both the CustomsCode setter and outside callers write this value, and the last
                // write wins. Setting the customs code afterwards replaces a manual choice.
                selectAreaCode = value;
                this.RaisePropertyChanged("SelectAreaCode");
            }

        }
    }
}
