/*
 * Holds the bindable state of a view model that adds or updates an export declaration held in
 * DataEntity. Every setter raises its own change notification, and most also write into
 * DataEntity, so DataEntity must be assigned before any of them runs. The BusinessType setter
 * keeps BusinessTypeCodes in step with the comma-separated Business_Type string. The two
 * customs-code text properties drive type-ahead popups through LoadBottomCollection. The _isInital
 * and _isGetPopValue flags let code assign text without starting a lookup or clearing stored
 * codes.
 */
using DetailEntities.WM;
using ETRIMP_DetailCollectingApp.Model;
using TorvoNix;
using Entities;
using ElraDor.WPFWindow;
using System;
using System.Data;
using System.Linq;
using System.Collections.Generic;
using System.Windows;
using System.Collections.ObjectModel;
using System.Windows.Controls;
using DradaZo;
namespace ETRIMP_DetailCollectingApp.ViewModel
{
    public partial class AddUpdExportDetailViewModel : AddUpdBaseVM
    {
        private List<string> qtyNum = new List<string>();
        /// <summary>
        /// While true, the BusinessType setter restores selections from the entity's existing
        /// Business_Type, and the two customs-code text setters skip lookup and clearing.
        /// </summary>
        public bool _isInital { get; set; }
        public bool isDeclare { get; set; }
        /// <summary>
        /// When true, CmcodeText also copies the typed name into the ExWtSb fields while
        /// ExWtSb_cmcode is empty.
        /// </summary>
        private bool showFormat = false;
        private DataTable _dtOuttype;
        private DataBizLogic db = new DataBizLogic();
        private DetailCollectionBizLogic detail = new DetailCollectionBizLogic();
        private ExportDetailDeclarationEntity _dataEntity;
        private string _businessType;
        private ObservableCollection<BusinessTypeCode> _outtypeCodes;
        private BusinessTypeCode _outtypeCodesSelected;
        private ObservableCollection<string> _textList;
        private ObservableCollection<string> _valueList;
        public DataTable DtCmcode
        {
            get
            {
                // The table is loaded on the first read only. Setting the property to null makes
                // the next read load it again.
                if (_dtOuttype == null)
                {
                    this._dtOuttype = this.LoadTable("VW_GetCustomsCode");
                }
                return this._dtOuttype;
            }
            set
            {
                this._dtOuttype = value;
            }
        }
        public ExportDetailDeclarationEntity DataEntity
        {
            get
            {
                return this._dataEntity;
            }
            set
            {
                this._dataEntity = value;
                // Only DataEntity is announced here, so bindings to derived text properties such
                // as CmcodeText are not refreshed by replacing the entity.
                this.RaisePropertyChanged("DataEntity");
            }
        }
        public string BusinessType
        {
            get
            {
                return _businessType;
            }
            set
            {
                // A null or empty value clears the entity's Business_Type and calls
                // setBusinessType with false for every code. The list must therefore be assigned
                // before this setter runs.
                if (string.IsNullOrEmpty(value))
                {
                    DataEntity.Business_Type = string.Empty;
                    foreach (var item in BusinessTypeCodes)
                    {
                        setBusinessType(item, false);
                    }
                }
                else if (_isInital)
                {
                    // This splits the entity's current Business_Type, not the incoming value. For
                    // example, "01,03" yields two codes, and each is passed to setBusinessType
                    // with true when a matching TypeId exists. More than three codes skips this
                    // step entirely.
                    string[] s = DataEntity.Business_Type.ToString().Split(',');
                    if (s.Length <= 3)
                    {
                        foreach (string code in s)
                        {
                            // Codes with no matching TypeId are ignored, and only the first match
                            // is used.
                            var ss = this.BusinessTypeCodes.Where(item => item.TypeId == code);
                            if (ss.Count() > 0)
                            {
                                setBusinessType(ss.First(), true);
                            }
                        }
                    }
                }
                // This runs on every path, so the entity ends up holding the incoming value even
                // after the clearing or restoring above.
                DataEntity.Business_Type = value;
                _businessType = value;
                this.RaisePropertyChanged("BusinessType");
            }
        }
        /// <summary>
        /// 业务类型List集合
        /// </summary>
        public ObservableCollection<BusinessTypeCode> BusinessTypeCodes
        {
            get
            {
                return this._outtypeCodes;
            }
            set
            {
                _outtypeCodes = value;
                this.RaisePropertyChanged("BusinessTypeCodes");
            }
        }
        /// <summary>
        /// 被选中的业务类型
        /// </summary>
        public BusinessTypeCode BusinessTypeCodesSelected
        {
            get
            {
                return this._outtypeCodesSelected;
            }
            set
            {
                this._outtypeCodesSelected = value;
                this.RaisePropertyChanged("BusinessTypeCodesSelected");
            }
        }
        private bool _dpcodeIsEnabled;
        /// <summary>
        /// 是否启用服务区域
        /// </summary>
        public bool DpcodeIsEnabled
        {
            get
            {
                return _dpcodeIsEnabled;
            }
            set
            {
                _dpcodeIsEnabled = value; RaisePropertyChanged("DpcodeIsEnabled");
            }
        }
        private ObservableCollection<dpcode_info> _dpcodetypecodes;
        /// <summary>
        /// 服务区域List
        /// </summary>
        public ObservableCollection<dpcode_info> DpcodeTypeCodes
        {
            get
            {
                return this._dpcodetypecodes;
            }
            set
            {
                _dpcodetypecodes = value;
                this.RaisePropertyChanged("DpcodeTypeCodes");
            }
        }
        private dpcode_info _dpcodetypecodeselected;
        /// <summary>
        /// 被选中的服务区域
        /// </summary>
        public dpcode_info DpcodeTypeCodesSelected
        {
            get
            {
                return this._dpcodetypecodeselected;
            }
            set
            {
                _dpcodetypecodeselected = value;
                // Choosing an area copies its PLACE_CODE into the entity. A null selection stores
                // an empty string instead.
                if (_dpcodetypecodeselected != null)
                {
                    DataEntity.Place_code = _dpcodetypecodeselected.PLACE_CODE;
                }
                else
                {
                    DataEntity.Place_code = string.Empty;
                }
                RaisePropertyChanged("DpcodeTypeCodesSelected");
            }
        }
        /// <summary>
        /// Set to true while the text is filled in from a popup choice, so CmcodeText keeps the
        /// chosen code instead of starting a new search.
        /// </summary>
        public bool _isGetPopValueCmcode = false;
        private bool _bottomlistopencmcode;
        /// <summary>
        ///是否弹出海关代码下拉列表
        /// </summary>
        public bool IsBottomListOpenCmcode
        {
            get
            {
                return _bottomlistopencmcode;
            }
            set
            {
                _bottomlistopencmcode = value;
                this.RaisePropertyChanged("IsBottomListOpenCmcode");

            }
        }
        private DataTable _bottomcollectioncmcode;
        /// <summary>
        /// 绑定的海关代码集合
        /// </summary>
        public DataTable BottomCollectionCmcode
        {
            get
            {
                return this._bottomcollectioncmcode;
            }
            set
            {
                this._bottomcollectioncmcode = value;
                this.RaisePropertyChanged("BottomCollectionCmcode");
            }
        }
        private DataRowView _bottomcollectionselecteditemcmcode;
        /// <summary>
        /// 被选中的海关代码的对象
        /// </summary>
        public DataRowView BottomCollectionSelectedItemCmcode
        {
            get
            {
                return this._bottomcollectionselecteditemcmcode;
            }
            set
            {
                this._bottomcollectionselecteditemcmcode = value;
                this.RaisePropertyChanged("BottomCollectionSelectedItemCmcode");
            }
        }
        private string _cmcodeText;
        /// <summary>
        /// 海关代码的文本框
        /// </summary>
        public string CmcodeText
        {
            get
            {
                return this._cmcodeText;
            }
            set
            {
                this._cmcodeText = value;
                // The name is written to the entity before the early return, so even code-driven
                // assignments update Cm_name.
                DataEntity.Cm_name = value;
                if (this._isInital || this._isGetPopValueCmcode)
                {
                    this.RaisePropertyChanged("CmcodeText");
                    return;
                }
                // The text must be non-null here. The lookup starts once the trimmed text reaches
                // four characters. For example, " 1234 " trims to "1234" and queries the "cmcode"
                // list, while "abc" closes the popup.
                if (value.Trim().Length >= 4)
                    LoadBottomCollection("cmcode", value);
                else
                    IsBottomListOpenCmcode = false;
                // Any typed change discards the previously chosen Cm_code and Code. Only a path
                // that sets _isGetPopValueCmcode can assign text without losing them.
                DataEntity.Cm_code = string.Empty;
                DataEntity.Code = string.Empty;
                // Cm_code was cleared just above, so ExWtSb_cmcode receives an empty string. The
                // condition therefore stays true, and the name keeps being mirrored on later
                // keystrokes until ExWtSb_cmcode is set elsewhere.
                if (showFormat && string.IsNullOrEmpty(DataEntity.ExWtSb_cmcode))
                {
                    DataEntity.ExWtSb_cmname = DataEntity.Cm_name;
                    DataEntity.ExWtSb_cmcode = DataEntity.Cm_code;
                }
                this.RaisePropertyChanged("CmcodeText");
            }
        }

        /// <summary>
        /// This plays the same role as _isGetPopValueCmcode, but for SbCmcodeText.
        /// </summary>
        public bool _isGetPopValueSbCmcode = false;
        private bool _bottomlistopensbcmcode;
        /// <summary>
        ///是否弹出海关代码下拉列表
        /// </summary>
        public bool IsBottomListOpenSbCmcode
        {
            get
            {
                return _bottomlistopensbcmcode;
            }
            set
            {
                _bottomlistopensbcmcode = value;
                this.RaisePropertyChanged("IsBottomListOpenSbCmcode");

            }
        }
        private DataTable _bottomcollectionsbcmcode;
        /// <summary>
        /// 绑定的海关代码集合
        /// </summary>
        public DataTable BottomCollectionSbCmcode
        {
            get
            {
                return this._bottomcollectionsbcmcode;
            }
            set
            {
                this._bottomcollectionsbcmcode = value;
                this.RaisePropertyChanged("BottomCollectionSbCmcode");
            }
        }
        private DataRowView _bottomcollectionsbselecteditemcmcode;
        /// <summary>
        /// 被选中的海关代码的对象
        /// </summary>
        public DataRowView BottomCollectionSelectedItemSbCmcode
        {
            get
            {
                return this._bottomcollectionsbselecteditemcmcode;
            }
            set
            {
                this._bottomcollectionsbselecteditemcmcode = value;
                this.RaisePropertyChanged("BottomCollectionSelectedItemSbCmcode");

            }
        }
        private string _sbcmcodeText;
        /// <summary>
        /// 海关代码的文本框
        /// </summary>
        public string SbCmcodeText
        {
            get
            {
                return this._sbcmcodeText;
            }
            set
            {
                this._sbcmcodeText = value;
                // ExWtSb_cmname is updated before the early return, as in CmcodeText.
                DataEntity.ExWtSb_cmname = value;
                if (this._isInital || this._isGetPopValueSbCmcode)
                {
                    this.RaisePropertyChanged("SbCmcodeText");
                    return;
                }
                // This uses the same four-character threshold as CmcodeText but requests the
                // "sbcmcode" list. The text must be non-null here as well.
                if (value.Trim().Length >= 4)
                    LoadBottomCollection("sbcmcode", value);
                else
                    IsBottomListOpenSbCmcode = false;
                // Typing clears only ExWtSb_cmcode. Unlike CmcodeText, this setter does not touch
                // Code or mirror any other field.
                DataEntity.ExWtSb_cmcode = string.Empty;
                this.RaisePropertyChanged("SbCmcodeText");
            }
        }
        private DetailCollectionBizLogic _detail;
        private ExportIsErrorEntity _erroEntity;

        /// <summary>
        /// 状态信息
        /// </summary>
        public ExportIsErrorEntity ErroEntity
        {
            get
            {
                return this._erroEntity;
            }
            set
            {
                _erroEntity = value;
                this.RaisePropertyChanged("ErroEntity");
            }
        }

        private DateTime? _textLjDate;
        public DateTime? TextLjDate
        {
            get { return _textLjDate; }
            set
            {
                _textLjDate = value;
                // Clearing the picker writes the fixed DateTime built on the next line into
                // lj_date, so this setter never passes null to the entity.
                if (value == null)
                {
                    DataEntity.lj_date = new DateTime(1900, 1, 1); ;
                }
                else
                {
                    // A non-null picker value is copied unchanged, including its time part.
                    DataEntity.lj_date = value.Value;
                }
                this.RaisePropertyChanged("TextLjDate");
            }
        }
    }
}
