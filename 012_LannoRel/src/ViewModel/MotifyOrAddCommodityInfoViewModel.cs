/*
 * Backs the dialog for adding or editing one commodity row in the cmcode_fp table. The constructor
 * loads field metadata and, outside the IsPtFp mode, changes the ControlName of some fields.
 * Initial must run before Submit: it loads the column list and either makes a new entity with a
 * fresh GUID key or loads the stored row for KeyValue. CheckAllValue runs the base field checks
 * plus a duplicate lookup whose columns depend on the IsPtFp and haveggxh settings. Submit inserts
 * or updates the row, may then run a second update on related rows, and asks
 * CommodityInfoViewModel to refresh its list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ElraDor.WPFWindow;
using Entities.InvoiceEntities;
using LannoRel;
using LannoRel.Model;
using System.Windows;
using ElraDor.Helper;
using ETRIMP_Common;
using SeldaLix;

namespace LannoRel.ViewModel
{
    public class MotifyOrAddCommodityInfoViewModel : AddUpdBaseVM
    {
        /// <summary>
        /// Only used in the constructor, to load field metadata.
        /// </summary>
        protected readonly InvoiceBizLogic _bizLogic;
        /// <summary>
        /// Every table read and write in this class goes through this object.
        /// </summary>
        protected readonly InvoiceDataLogic _dataLogic;

        /// <summary>
        /// Filled by Initial; Submit passes it to GetDataDic to decide which columns go into the
        /// insert or update dictionary.
        /// </summary>
        protected List<string> listColNames;

        private cmcode_fp _dataEntity;
        private cmcode_fpIsErrorEntity _errorEntity;
        /// <summary>
        /// Set to true while Initial replaces or resets DataEntity and back to false when Initial
        /// finishes.
        /// </summary>
        private bool _isInitalValue = false;

        public bool _isInital
        {
            get { return _isInitalValue; }
            set{ _isInitalValue = value;}
        }
        public cmcode_fp DataEntity
        {
            get { return _dataEntity; }
            set
            {
                _dataEntity = value;
                // Raising the change notice lets bound controls show the entity that Initial
                // assigns.
                RaisePropertyChanged("DataEntity");
            }
        }
        public cmcode_fpIsErrorEntity ErrorEntity
        {
            get { return _errorEntity; }
            set
            {
                _errorEntity = value;
                // CheckAllValue assigns a fresh instance on each run, so flags from an earlier
                // check do not carry over.
                RaisePropertyChanged("ErrorEntity");
            }
        }


        public MotifyOrAddCommodityInfoViewModel()
        {
            _bizLogic = new InvoiceBizLogic();
            _dataLogic = new InvoiceDataLogic();

            TableName = "cmcode_fp";
            EntityName = "Entities.InvoiceEntities.cmcode_fp";
            // Used both as the key in the write dictionary and as the match column when loading
            // and updating a row.
            KeyFiled = "cmcode_ID";

            // The result is keyed by field name, and each value is a settings map; outside the
            // IsPtFp mode, status_ID, rate and ckse get ControlName "dtpNoEdit" and cmcode gets
            // "1".
            _filedsInfo = _bizLogic.LoadEntitiesDictionary(EntityName, "Default");
            if (!GuidanceOfInvoiceViewModel.instance.IsPtFp)
            {
                if (_filedsInfo != null)
                {
                    foreach (KeyValuePair<string, Dictionary<string, string>> dicField in _filedsInfo)
                    {
                        if (dicField.Key == "status_ID")
                        {
                            dicField.Value["ControlName"] = "dtpNoEdit";
                        }
                        if (dicField.Key == "cmcode")
                        {
                            dicField.Value["ControlName"] = "1";
                        }
                        if (dicField.Key == "rate")
                        {
                            dicField.Value["ControlName"] = "dtpNoEdit";
                        }
                        if (dicField.Key == "ckse")
                        {
                            dicField.Value["ControlName"] = "dtpNoEdit";
                        }
                    }
                }

            }
        }

        public override void Initial()
        {
            listColNames = _dataLogic.GetTableColNames(TableName);
            _isInital = true;
            ErrorEntity = new cmcode_fpIsErrorEntity();
            // An empty KeyValue means add mode; otherwise the row with that key is edited.
            if (string.IsNullOrWhiteSpace(KeyValue))
            {
                if (DataEntity == null)
                {
                    DataEntity = new cmcode_fp();
                }
                else
                {
                    // A repeated add keeps the earlier entity and hands it to ResetDataEntiyValue
                    // along with continueFields, instead of starting from a blank object.
                    ResetDataEntiyValue(DataEntity, continueFields);
                }
                // Each add gets a new GUID key; Submit inserts it, and CheckAllValue excludes it
                // from the duplicate counts.
                DataEntity.cmcode_ID = Guid.NewGuid().ToString();
            }
            else
            {
                // Edit mode uses the first row returned for the key.
                DataEntity = _dataLogic.QueryEntityByColum<cmcode_fp>(TableName, KeyFiled, KeyValue)[0];
            }
            _isInital = false;
        }

        protected override void Submit()
        {
            try
            {
                Dictionary<string, object> dic = GetDataDic(DataEntity, listColNames);
                bool isSuccess = false;

                // The time is only added when GetDataDic did not return the column; it uses local
                // time in year-month-day hour:minute:second form.
                if (!dic.Keys.Contains("modify_time"))
                {
                    dic.Add("modify_time", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
                }
                if (!GuidanceOfInvoiceViewModel.instance.IsPtFp)
                {
                    dic.Add("watercode_id", "111111");
                }

                if (string.IsNullOrWhiteSpace(KeyValue))
                {
                    dic.Add(KeyFiled, DataEntity.cmcode_ID);
                    // The insert counts as a success only if InsertData reports more than zero
                    // affected rows.
                    isSuccess = _dataLogic.InsertData(dic, TableName) > 0;
                }
                else//修改
                {
                    dic[KeyFiled] = KeyValue;
                    string strSQL = string.Empty;
                    // Single quotes are doubled so the key can sit inside the quoted SQL literals
                    // below.
                    string keyValue = KeyValue.Replace("'", "''");
                    if (GuidanceOfInvoiceViewModel.instance.IsPtFp && TableName.Equals("cmcode_fp"))
                    {
                        // If the first ZdkpSysinf row has haveggxh equal to "1", the follow-up
                        // update writes ggxh2; otherwise it writes ggxh.
                        if (DkfpExportViewModel.instance.ZdkpSysinf != null && Convert.ToString(DkfpExportViewModel.instance.ZdkpSysinf.First().haveggxh).Equals("1"))
                        {
                            // This read happens before UpdateData, so fps.First().ggxh is the
                            // value stored before the edit, not the value typed into the dialog.
                            IList<cmcode_fp> fps = _dataLogic.QueryData<cmcode_fp>("cmcode_fp", "select * from cmcode_fp where cmcode_ID='" + keyValue + "'");
                            if (fps.Any())
                            {
                                strSQL = string.Format("update cmcode_fp set ggxh2='{2}' where cmcode='{0}' and cmname='{1}'",
                                    dic["cmcode"].ToString().Replace("'", "''"), dic["cmname"].ToString().Replace("'", "''"), fps.First().ggxh.Replace("'", "''"));
                            }
                        }
                        else
                        {
                            IList<cmcode_fp> fps = _dataLogic.QueryData<cmcode_fp>("cmcode_fp", "select * from cmcode_fp where cmcode_ID='" + keyValue + "'");
                            if (fps.Any())
                            {
                                // Copies this row's old ggxh onto every other row with the same
                                // new cmcode and cmname; the edited row itself is left out by the
                                // cmcode_ID test.
                                strSQL = string.Format("update cmcode_fp set ggxh='{2}' where cmcode='{0}' and cmname='{1}' and cmcode_ID<>'{3}'",
                                    dic["cmcode"].ToString().Replace("'", "''"), dic["cmname"].ToString().Replace("'", "''"), fps.First().ggxh.Replace("'", "''"), keyValue);
                            }
                        }
                    }

                    isSuccess = _dataLogic.UpdateData(dic, TableName, KeyFiled);
                    // The follow-up SQL runs only after the main update succeeds and only if a
                    // matching row was found.
                    if (isSuccess && !string.IsNullOrEmpty(strSQL))
                    {
                        _dataLogic.ExecuteSql(strSQL);
                    }
                }

                if (isSuccess)
                {
                    // In add mode KeyValue is empty here, while DataEntity holds the new GUID key.
                    CommodityInfoViewModel.instance.RefreshCollection(DataEntity, KeyValue);
                };
            }
            catch (Exception ex)
            {
                // Errors are written to the log and not rethrown, so the list is not refreshed and
                // the caller gets no failure signal.
                CommonFunctions.WriteExceptionLog(ex, "MotifyOrAddCommodityInfoViewModel的Submit异常");
            }
        }

        protected override void CheckAllValue()
        {
            ErrorEntity = new cmcode_fpIsErrorEntity();

            base.BaseAllFiledCheck(this.DataEntity, true, ErrorEntity, false, null);

            // With no cmname there is nothing to match on, so the duplicate lookups are skipped.
            if (string.IsNullOrEmpty(DataEntity.cmname))
            {
                return;
            }

            //校验：新增的内容不能存在数据库中
            if (GuidanceOfInvoiceViewModel.instance.IsPtFp)
            {
                if (DkfpExportViewModel.instance.ZdkpSysinf != null && Convert.ToString(DkfpExportViewModel.instance.ZdkpSysinf.First().haveggxh).Equals("1"))
                {
                    // Excluding the entity's own key stops an edited row from matching itself. For
                    // example, a stored row with cmcode "01", cmname "Pen" and ggxh "A" makes any
                    // other entry with those three values return a count of 1 and get flagged.
                    if (_dataLogic.Sel_TabCount(
                        "cmcode_fp", string.Format("cmcode='{0}' and cmname='{1}' and ggxh='{2}' and cmcode_id<>'{3}'",
                            (DataEntity.cmcode ?? string.Empty).Trim().Replace("'", "''"), DataEntity.cmname.Trim().Replace("'", "''"), (DataEntity.ggxh ?? string.Empty).Trim().Replace("'", "''"), DataEntity.cmcode_ID)) > 0)
                    {
                        DataGridOneItemsSource.Add("IsCorrect2cmcode_fpcmcodecmnameggxh");
                        ErrorEntity.cmcode = true;
                        ErrorEntity.cmname = true;
                    }
                }
                else
                {
                    if (_dataLogic.Sel_TabCount(
                      "cmcode_fp", string.Format("cmcode='{0}' and cmname='{1}' and cmcode_id<>'{2}'",
                          (DataEntity.cmcode ?? string.Empty).Trim().Replace("'", "''"), DataEntity.cmname.Trim().Replace("'", "''"), DataEntity.cmcode_ID)) > 0)
                    {
                        DataGridOneItemsSource.Add("IsCorrect2cmcode_fpcmcodecmname");
                        ErrorEntity.cmcode = true;
                        ErrorEntity.cmname = true;
                    }
                }
            }
            else
            {
                // A name made only of whitespace passes the IsNullOrEmpty test above, so it is
                // caught and reported here.
                if (string.IsNullOrEmpty(DataEntity.cmname.Trim()))
                {
                    base.DataGridOneItemsSource.Add("IsCorrectcmname");
                    return;
                }

                // Outside the IsPtFp mode, a duplicate means the same name, specification and
                // yb_price; yb_price is put into the filter in its default string form.
                if (_dataLogic.Sel_TabCount(
                    "cmcode_fp", string.Format("cmname='{0}' and ggxh='{1}' and yb_price='{2}' and cmcode_id<>'{3}'",
                        DataEntity.cmname.Trim().Replace("'", "''"), (DataEntity.ggxh ?? string.Empty).Trim().Replace("'", "''"), DataEntity.yb_price, DataEntity.cmcode_ID)) > 0)
                {
                    DataGridOneItemsSource.Add("IsCorrect2cmcode_fpcmnameggxhyb_price");
                    ErrorEntity.cmname = ErrorEntity.ggxh = ErrorEntity.yb_price = true;
                }
            }
        }
    }

}
