/*
 * Holds seven bindable flags, one per record field, each telling whether that field is marked as
 * wrong. Each setter stores the new value and then calls RaisePropertyChanged with the property's
 * name. The old value is never compared first, so the call happens even when the same value is
 * assigned again.
 */
using ElraDor.Helper;

namespace ETRIMP_IntegrationPlatWPF.Model
{
    /// <summary>
    /// 发小统小纠错实体
    /// </summary>
    public class FxtxjsErrorEntity : ObservableObject
    {
        #region bool类型属性
        /// <summary>
        /// The backing fields start as false, so a new entity reports no field as wrong until a
        /// setter runs.
        /// </summary>
        private bool _fktxjs_ID;
        private bool _sb_ym;
        private bool _zdjsqk;
        private bool _fxxtjsqk;
        private bool _fpbzff;
        private bool _ygqk;
        private bool _fszl;

        /// <summary>
        /// ID 是否错误
        /// </summary>
        public bool fktxjs_ID
        {
            get { return _fktxjs_ID; }
            set
            {
                _fktxjs_ID = value;
                // The string passed here must match the property name exactly; a typo would leave
                // bindings to fktxjs_ID without updates.
                RaisePropertyChanged("fktxjs_ID");
            }
        }
        /// <summary>
        /// 申报年月字段 是否错误
        /// </summary>
        public bool sb_ym
        {
            get { return _sb_ym; }
            set
            {
                _sb_ym = value;
                RaisePropertyChanged("sb_ym");
            }
        }
        /// <summary>
        /// 制单统计 是否错误
        /// </summary>
        public bool zdjsqk
        {
            get { return _zdjsqk; }
            set
            {
                _zdjsqk = value;
                RaisePropertyChanged("zdjsqk");
            }
        }
        /// <summary>
        /// 发小统小统计情况 是否错误
        /// </summary>
        public bool fxxtjsqk
        {
            get { return _fxxtjsqk; }
            set
            {
                _fxxtjsqk = value;
                RaisePropertyChanged("fxxtjsqk");
            }
        }
        /// <summary>
        /// 非保增幅 是否错误
        /// </summary>
        public bool fpbzff
        {
            get { return _fpbzff; }
            set
            {
                _fpbzff = value;
                RaisePropertyChanged("fpbzff");
            }
        }
        /// <summary>
        /// 应关企情况 是否错误
        /// </summary>
        public bool ygqk
        {
            get { return _ygqk; }
            set
            {
                _ygqk = value;
                RaisePropertyChanged("ygqk");
            }
        }
        /// <summary>
        /// 发送租赁 情况  是否错误
        /// </summary>
        public bool fszl
        {
            get { return _fszl; }
            set
            {
                _fszl = value;
                RaisePropertyChanged("fszl");
            }
        }

        #endregion



        /// <summary>
        /// Nothing is set here, so all seven flags keep their default value of false.
        /// </summary>
        public FxtxjsErrorEntity()
        {
        }
    }
}
