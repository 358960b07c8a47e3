/*
 * Holds the bindable state of a currency-rate options view: generated check boxes, a focus-day
 * choice with its lookup dictionary, a visibility flag and two currency lists. The lists and check
 * boxes are filled through one static OptionXmlCommon that all instances share. Each setter raises
 * a change under its own property name. FocusDayDic must be assigned before InitFocusDayDic runs.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace ElraDor.Model
{
    public class RateOptionModel : Helper.ObservableObject
    {
        public ObservableCollection<CheckBox> RateCheckBoxs
        {
            get { return _rateCheckBoxs; }
            set
            {
                _rateCheckBoxs = value;
                RaisePropertyChanged(nameof(RateCheckBoxs));
            }
        }

        public string FocusDay
        {
            get { return _focusDay; }
            set
            {
                _focusDay = value;
                RaisePropertyChanged(nameof(FocusDay));
            }
        }

        public string rateCheck
        {
            get { return _rateCheck; }
            set
            {
                _rateCheck = value;
                RaisePropertyChanged(nameof(rateCheck));
            }
        }

        /// <summary>
        /// Built once in the static constructor, so it exists before any getter or method of an
        /// instance uses it.
        /// </summary>
        private static readonly OptionXmlCommon OptionMethodHelper;

        private List<string> _rateList;
        /// <summary>
        /// 币种列表（GetAllCurrencyList 的各项，形式同 DefaultRates），首次读取时从币种列表文件载入，保存时原样写回
        /// </summary>
        public List<string> RateList
        {
            // The first read loads and caches the list without raising PropertyChanged, and
            // assigning null makes the next read load it again.
            get { return _rateList ?? (_rateList = OptionMethodHelper.GetAllCurrencyList()); }
            set
            {
                _rateList = value;
                RaisePropertyChanged(nameof(RateList));
            }
        }

        private List<string> _defaultRates;
        /// <summary>
        /// 默认汇率（单机版汇率管理员保存），形式同 RateList，首次读取时从币种列表文件载入
        /// </summary>
        public List<string> DefaultRates
        {
            // Cached separately from RateList, so its first read makes its own GetAllCurrencyList
            // call.
            get { return _defaultRates ?? (_defaultRates = OptionMethodHelper.GetAllCurrencyList()); }
            set
            {
                _defaultRates = value;
                RaisePropertyChanged(nameof(DefaultRates));
            }
        }

        public Visibility Source
        {
            get { return _source; }
            set
            {
                _source = value;
                RaisePropertyChanged(nameof(Source));
            }
        }

        public Dictionary<string,string> FocusDayDic
        {
            get { return _focusDayDic; }
            set
            {
                _focusDayDic = value;
                RaisePropertyChanged(nameof(FocusDayDic));
            }
        }

        /// <summary>
        /// 获取所有币种信息，动态创建CheckBox控件的内容、Name、
        /// </summary>
        public void SetRateBoxsItem()
        {
            try
            {
                List<string> allRateNames = OptionMethodHelper.GetAllCurrencyList();

                // Each entry is split on commas, and the first three fields are used. An entry
                // with fewer fields throws IndexOutOfRangeException, which the catch logs, and
                // boxes added before it stay in the collection.
                foreach (string[] item in allRateNames.Select(s => s.Split(',')).Where(s => s[0] != "人民币"))
                //协助AI借款申请单新增的字段，去掉人名币，否则AI会根据人民币主币种币种计算发送AI金额
                {
                    // For example, "A,B,True" gives Name A, Content "A,B" and a checked box. Only
                    // the exact, case-sensitive text "True" checks it.
                    CheckBox cb = new CheckBox
                    {
                        Name = item[0],
                        Content = item[0] + "," + item[1],
                        IsChecked = item[2].Equals("True"),
                        HorizontalAlignment = System.Windows.HorizontalAlignment.Left,
                        Margin = new System.Windows.Thickness(0, 0, 0, 10)
                    };
                    // Items are only appended, so calling this twice duplicates boxes.
                    this.RateCheckBoxs.Add(cb);
                }
            }
            catch (Exception ex)
            {
                ETRIMP_Common.CommonFunctions.WriteExceptionLog(ex, "SetRateBoxsItem");
            }
        }

        static RateOptionModel()
        {
            OptionMethodHelper = new OptionXmlCommon();
        }
        
        /// <summary>
        /// 初始化FocusDayDic
        /// </summary>
        public void InitFocusDayDic()
        {
            try
            {
                // Throws NullReferenceException if FocusDayDic was never assigned. On a second
                // call this first Add throws ArgumentException for the existing key, so nothing is
                // added. Both cases are logged below.
                FocusDayDic.Add("本月末", "本月末");
                for (int i = 1; i <= 31; i++)
                {
                    // For example, i = 5 maps key "5" to "5号", which leaves 32 entries in all.
                    FocusDayDic.Add(i.ToString(), i.ToString() + "号");
                }
            }
            catch (Exception ex)
            {
                ETRIMP_Common.CommonFunctions.WriteExceptionLog(ex, "InitFocusDayDic");
            }
        }


        /// <summary>
        /// Created at construction, so SetRateBoxsItem can add to it at once, while _focusDayDic
        /// stays null until assigned.
        /// </summary>
        private ObservableCollection<CheckBox> _rateCheckBoxs = new ObservableCollection<CheckBox>();
        private string _focusDay;
        private string _rateCheck;
        private Visibility _source;
        private Dictionary<string, string> _focusDayDic;
    }
}
