/*
 * View model for a dialog that adds or edits one row of the WM_ReturnShipmentBackTaxesCertificate
 * table through its DataEntity. The constructor loads the two lookup lists, the field metadata and
 * the table's column names. Initial then picks the record: an existing row for editing, a copy of
 * the last saved row for continued entry, or a blank entity. It hands the shared state to the
 * business-logic object, which CheckAllValue and CorrelationCheck then use to fill the error
 * entity and the two grid collections. Submit writes DataEntity as an insert or update and
 * refreshes the main list; LostFocus runs formatting and checks as each text box is edited.
 */
using ElraDor.Interactivity;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Interop;

using SyneTia.Model;
using SyneTiaBizLogic;
using ETRIMP_BusinessLogic;
using ETRIMP_Common;
using ETRIMP_ControlLibrary;

using CertificationEntities.WM;
using CertificationEntities;
using Entities;
using ElraDor.Helper;
using ElraDor.WPFWindow;
using ETRIMP_InterfaceClassLibraryLogic;

using Microsoft.Win32;
using System.Windows.Interactivity;
using System.Runtime.InteropServices;


namespace SyneTia.ViewModel
{
    public class AddUpdReturnedCargoTaxVM : AddUpdBaseVM
    {
        #region  属性

        private ObservableCollection<hgcode_info> _bottomCollectionHgDm;
        public ObservableCollection<hgcode_info> BottomCollectionHgDm
        {
            get { return _bottomCollectionHgDm; }
            set
            {
                _bottomCollectionHgDm = value;
                RaisePropertyChanged("BottomCollectionHgDm");
            }
        }

        /// <summary>
        /// Choosing a port item copies its hgname into DataEntity; setting null leaves the entity's
        /// hgname unchanged.
        /// </summary>
        private hgcode_info _bottomCollectionSelectedItemHgDm;
        public hgcode_info BottomCollectionSelectedItemHgDm
        {
            get { return _bottomCollectionSelectedItemHgDm; }
            set
            {
                _bottomCollectionSelectedItemHgDm = value;
                if (_bottomCollectionSelectedItemHgDm != null)
                {
                    DataEntity.hgname = _bottomCollectionSelectedItemHgDm.hgname;
                }
                RaisePropertyChanged("BottomCollectionSelectedItemHgDm");
            }
        }

        public bool _isInital { get; set; }

        public bool isDeclare { get; set; }

        public ReturnShipmentBackTaxesCertificateEntity DataEntity
        {
            get { return _dataEntity; }
            set
            {
                _dataEntity = value;
                RaisePropertyChanged("DataEntity");
            }
        }

        public SCReturnedCargoTaxErrorEntiy ErroEntity
        {
            get { return _errorEntity; }
            set
            {
                _errorEntity = value;
                RaisePropertyChanged("ErroEntity");
            }
        }


        
        /// <summary>
        /// The year 1900 stands for an empty date. A null value stores 1900-01-01 in the entity,
        /// and a date in year 1900 or earlier is shown as null while the entity keeps the date as
        /// given.
        /// </summary>
        public DateTime? TextLjDate
        {
            get { return _textLjDate; }
            set
            {
                _textLjDate = value;
                if (value != null)
                {
                    if (value.Value.Year <= 1900)
                    {
                        _textLjDate = null;
                    }
                    DataEntity.lj_date = value.Value;
                }
                else
                {
                    DataEntity.lj_date = new DateTime(1900, 01, 01);
                }
                RaisePropertyChanged("TextLjDate");
            }
        }

        public DateTime? TextRkDate
        {
            get { return _textRkDate; }
            set
            {
                _textRkDate = value;
                if (value != null)
                {
                    if (value.Value.Year <= 1900)
                    {
                        _textRkDate = null;
                    }
                    DataEntity.rk_date = value.Value;
                }
                else
                {
                    DataEntity.rk_date = new DateTime(1900, 01, 01);
                }
                RaisePropertyChanged("TextRkDate");
            }
        }


        public ObservableCollection<ExemptionMode> BottomCollectionYwlx
        {
            get { return _bottomCollectionYwlx; }
            set
            {
                _bottomCollectionYwlx = value;
                RaisePropertyChanged("BottomCollectionYwlx");
            }
        }

        #endregion  属性

        #region  字段

        /// <summary>
        /// Filled with the table's column names and used by Submit as the list of fields to save.
        /// </summary>
        private List<string> MustFileds;

        private CertificationCollectingQuery _query = new CertificationCollectingQuery();

        /// <summary>
        /// 应补税金额 
        /// </summary>
        private ReturnShipmentBackTaxesCertificateEntity _dataEntity;

        private SCReturnedCargoTaxErrorEntiy _errorEntity;

        /// <summary>
        /// 退运进口货物应补税金额证明 业务类
        /// </summary>
        private CheckBizLogic _bizsLogic = new CheckBizLogic();


        /// <summary>
        /// logic
        /// </summary>
        private CertificationCollectingBizLogic _logic = new CertificationCollectingBizLogic();


        private DateTime? _textLjDate;


        private DateTime? _textRkDate;


        private ObservableCollection<ExemptionMode> _bottomCollectionYwlx;

        #endregion  字段

        #region  构造函数

        public AddUpdReturnedCargoTaxVM()
        {
            _errorEntity = new SCReturnedCargoTaxErrorEntiy();
            // The filter string is passed to QueryData as given to load the port lookup list.
            BottomCollectionHgDm = new ObservableCollection<hgcode_info>(_query.QueryData<hgcode_info>("total < 300"));


            BottomCollectionYwlx = new ObservableCollection<ExemptionMode>(_bizsLogic.GetYwlxData());
            this.TableName = "WM_ReturnShipmentBackTaxesCertificate";
            this.EntityName = "ReturnShipmentBackTaxesCertificate";
            this.KeyFiled = "tgbs_ID";
            // Field metadata keyed by control name; LostFocus reads it by text box name to format
            // values.
            _filedsInfo = _logic.LoadEntitiesDictionary(this.EntityName, "RCFieldCollection");
            MustFileds = _query.GetTableColNames(TableName);

            // The fields passed to ResetDataEntiyValue when Initial reuses the last saved record
            // for a new entry.
            this.continueFields = new[] { "lj_date", "rk_date", "sb_no", "bussinessID", "detailId", "cmcode", "sb_zl", "cmname", "cmproduct",
                "cmfactory", "sb_date", "total" };
        }

        #endregion  构造函数

        #region  重写父类方法

        /// <summary>
        /// 初始化(确定添加或是修改)
        /// </summary>
        public override void Initial()
        {
            _isInital = true;
            ErroEntity = new SCReturnedCargoTaxErrorEntiy();
            // A non-empty KeyValue means edit mode. The query must return at least one row,
            // because an empty result makes the [0] index throw.
            if (!string.IsNullOrWhiteSpace(KeyValue))
            {
                DataEntity = _query.QueryEntityByColum<ReturnShipmentBackTaxesCertificateEntity>(TableName, KeyFiled, KeyValue)[0];
                TextLjDate = DataEntity.lj_date;
                TextRkDate = DataEntity.rk_date;
            }
            else
            {
                // When DataEntity is still null and a previous key exists, that record is loaded
                // as the starting point for the new entry.
                if (DataEntity == null && !string.IsNullOrEmpty(LastKeyValue))
                {
                    DataEntity = _query.QueryEntityByColum<ReturnShipmentBackTaxesCertificateEntity>(TableName, KeyFiled, LastKeyValue)[0];
                }

                if (DataEntity == null)
                {
                    DataEntity = new ReturnShipmentBackTaxesCertificateEntity();
                    TextLjDate = null;
                    TextRkDate = null;
                    DataEntity.ss_ym = DateTime.Now.ToString("yyyyMM");
                }
                else
                {
                    ResetDataEntiyValue(DataEntity, continueFields);
                    TextLjDate = DataEntity.lj_date;
                    TextRkDate = DataEntity.rk_date;
                }

                // A reused record gets a new id, so it is saved as a new row.
                DataEntity.tgbs_ID = Guid.NewGuid().ToString();
                if (string.IsNullOrEmpty(DataEntity.ywlx))
                {
                    // If the business type is empty, it defaults to "1".
                    DataEntity.ywlx = "1";
                }
            }
            ((AddUpdBaseBizLogic)_bizsLogic).SetProperty(DataEntity, this.DataGridOneItemsSource, this.DataGridTwoItemsSource, ErroEntity, this.TableName, this.KeyFiled, this.KeyValue, this.EntityName, _filedsInfo);
            _isInital = false;
        }

        /// <summary>
        /// 关联检查相关
        /// </summary>
        /// <param name="txtName">对象Name</param>
        /// <param name="value">字段值</param>
        private void CorrelationCheck(string txtName, string value)
        {
            // Only three field names trigger a follow-up check: ywlx, bz and cmcode. Any other
            // name does nothing here.
            if ("ywlx".Equals(txtName))
            {
                _bizsLogic.UnionCmcode(DataEntity);
            }

            if ("bz".Equals(txtName))
            {
                _bizsLogic.UnionSbNo();
            }

            if (txtName.Equals("cmcode"))
            {
                // Runs the same CheckBgd as CheckAllValue, but with the two flags reversed, true
                // and false instead of false and true.
                _bizsLogic.CheckBgd(this.TableName, DataEntity, this.DataGridOneItemsSource, this.DataGridTwoItemsSource, _errorEntity, true, false);
            }
        }

        /// <summary>
        /// 检测所有字段数据
        /// </summary>
        protected override void CheckAllValue()
        {
            // Each full check starts with a fresh error entity and gives the same object to the
            // business logic, so errors from earlier runs do not carry over.
            ErroEntity = new SCReturnedCargoTaxErrorEntiy();
            ((AddUpdBaseBizLogic)_bizsLogic).errorEntity = ErroEntity;
            // If CheckSh fails, none of the later checks run.
            if (!_bizsLogic.CheckSh())
            {
                return;
            }
            BaseAllFiledCheck(DataEntity, true, ErroEntity);
            // Adds the "计量单位" entry to the second grid when cmcode is shorter than ten characters.
            // For example, "12345678" (eight characters) adds it, while a null cmcode skips the
            // step.
            if (DataEntity.cmcode != null && DataEntity.cmcode.Length < 10)
            {
                DataGridTwoItemsSource.Add("计量单位");
            }
            _bizsLogic.CheckSbym("0301");
            _bizsLogic.CheckOnlyOn(this.TableName, DataEntity, this.DataGridOneItemsSource, ErroEntity, KeyFiled, KeyValue);
            _bizsLogic.CheckNo(DataEntity, this.DataGridOneItemsSource, ErroEntity);
            // _errorEntity is the same object as ErroEntity, because the setter at the start of
            // this method assigned it.
            _bizsLogic.CheckBgd(this.TableName, DataEntity, this.DataGridOneItemsSource, this.DataGridTwoItemsSource, _errorEntity, false, true);
            // The "8814" check runs only when ts_ym has a value.
            if (!string.IsNullOrEmpty(DataEntity.ts_ym))
            {
                _bizsLogic.CheckSbym("8814");
            }
            _bizsLogic.CheckBgdAndDlzm();
        }

        /// <summary>
        /// 提交
        /// </summary>
        protected override void Submit()
        {
            bool saved = false;
            try
            {
                // Only fields named in MustFileds, which are the table's columns, go into the save
                // dictionary.
                Dictionary<string, object> saveData = GetDataDic(DataEntity, MustFileds);
                if (string.IsNullOrWhiteSpace(KeyValue))
                {
                    // Inserts always get a new id, replacing the one Initial assigned.
                    DataEntity.tgbs_ID = Guid.NewGuid().ToString();
                    saveData[KeyFiled] = DataEntity.tgbs_ID;
                    _query.InsertData(saveData, TableName);
                }
                else
                {
                    saveData[KeyFiled] = KeyValue;
                    _query.UpdateData(saveData, TableName, KeyFiled);
                }

                saved = true;
                // The main list is refreshed only after a successful insert or update; on failure
                // the exception is logged and passed on to the caller.
                CertificationCollectingViewModel.instance.RefreshCollection(DataEntity, KeyValue);
            }

            catch (Exception ex)
            {
                CommonFunctions.WriteExceptionLog(ex, "信息提交失败.");
                // Only a failed write is passed on; once the record is written, a failed list
                // refresh is only logged, so the dialog does not offer to save it a second time.
                if (!saved) throw;
            }
        }
        #endregion  重写父类方法

        #region  提交数据

        /// <summary>
        /// 修改数据时LostFocus事件
        /// </summary>
        public ICommand LostFocusCommond
        {
            // Each read of the property returns a new command wrapping LostFocus.
            get { return new RelayCommand<ExCommandParameter>(LostFocus); }
        }


        /// <summary>
        /// Handles events from text boxes only; other senders are ignored. Any exception is logged
        /// with an empty message and goes no further.
        /// </summary>
        private void LostFocus(ExCommandParameter param)
        {
            try
            {
                if (param.Sender is TextBox)
                {
                    TextBox txt = (TextBox)param.Sender;
                    if (param.EventArgs is KeyEventArgs)
                    {
                        KeyEventArgs ea = param.EventArgs as KeyEventArgs;
                        // Key events on csbz do nothing unless the key is Return.
                        if (ea.Key != Key.Return && txt.Name == "csbz")
                        {
                            return;
                        }
                    }

                    // Formatting runs only when the event type is exactly TextChangedEventArgs. A
                    // text box name missing from _filedsInfo throws, and the exception is logged
                    // below.
                    if (param.EventArgs.GetType() == typeof(TextChangedEventArgs))
                    {
                        SetFormatValue(DataEntity, txt, _filedsInfo[txt.Name]);
                    }

                    if (txt.Name == "bz" && !string.IsNullOrWhiteSpace(txt.Text))
                    {
                        // A non-blank bz is left-padded with zeros to four characters and stored
                        // in sb_no, so "7" becomes "0007" and "12345" stays as it is. This happens
                        // before CorrelationCheck calls UnionSbNo for bz.
                        DataEntity.sb_no = txt.Text.PadLeft(4, '0');
                    }

                    // The related-field check runs only when CheckValue returns true for the
                    // edited field.
                    if (CheckValue(txt.Name, txt.Text))
                    {
                        CorrelationCheck(txt.Name, txt.Text);
                    }
                }
            }
            catch (Exception ex)
            {
                CommonFunctions.WriteExceptionLog(ex, "");
            }
        }

        #endregion  提交数据

    }
}
