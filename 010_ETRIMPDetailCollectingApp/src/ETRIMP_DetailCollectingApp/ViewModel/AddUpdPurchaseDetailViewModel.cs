/*
 * Loads or creates a purchase-detail declaration record for an add/update form and validates it
 * before saving. Initial reads the template's field metadata, then loads the record by KeyValue,
 * or by LastKeyValue when adding, and builds a new entity only when nothing was loaded. It also
 * sets the business type and cmcode for display. SaveReset recomputes dependent values according
 * to the type codes it is given. CheckAllValue clears both error grids, rebuilds ErroEntity,
 * checks each template-mapped property by reflection, then runs a chain of cross-field checks that
 * add messages to the grids and set error flags.
 */
using DetailEntities.WM;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using ElraDor.WPFWindow;
using Entities;
using ETRIMP_Common;
using System.Data;
using TorvoNix;
using System.Collections.ObjectModel;
using System.Reflection;
using System.Threading.Tasks;
using DetailEntities;
using ETRIMP_DetailCollectingApp.Model;

namespace ETRIMP_DetailCollectingApp.ViewModel
{
    public partial class AddUpdPurchaseDetailViewModel : AddUpdBaseVM
    {
        /// <summary>
        ///初始化
        /// </summary>
        public override void Initial()
        {
            // Raised for the whole load and lowered only at the end of Initial.
            _isInital = true;
            // Runs c6DIdl5QSC on every item of the global business-type collection before anything
            // else is loaded.
            ETRIMP_Common.GlobalSystemParam.CollectionYwlx.ForEach(c6DIdl5QSC);
            this.SetAddModel(true);
            if (isDeclare)
            {
                TableName = "";
                hAlIZwyCot = "";
            }
            else
            {
                TableName = "";
                hAlIZwyCot = "";
            }
            // Column names are read after the branch above so they come from the table just
            // chosen.
            cTiIRnXaY5 = caRIAimVeA.GetTableColNames(TableName);
            _filedsInfo = CfyIV5VIU9.LoadEntitiesDictionary(TemplateName, "");

            // Each field maps to a dictionary of string attributes; this picks the fields flagged
            // as label fields.
            var exists = _filedsInfo.Where(p => p.Value["IsLabelField"] == "True");//界面对应字典中不存在对应表字段

            //通过Binding 不存在的字段会报异常 Null异常
            if (exists.Any())
            {
                // Only the first label field is rewritten, so it gets a value that binding can
                // resolve.
                exists.First().Value["FieldValue"] = "Declare_DetailEntity";
                exists.First().Value[""] = "";
            }

            if (!string.IsNullOrEmpty(KeyValue))
            {
                // The first matching row is used as the entity being edited.
                IList<PurchaseDetailDeclarationEntity> _EntityList = caRIAimVeA.QueryEntityByColum<PurchaseDetailDeclarationEntity>(TableName, KeyFieldName, KeyValue);
                if (_EntityList != null && _EntityList.Count != 0)
                {
                    DataEntity = _EntityList[0];
                }
                else
                {
                    TableName = "";
                    // If the first query finds nothing, the query is repeated after TableName is
                    // reassigned, and its first row is taken.
                    DataEntity = caRIAimVeA.QueryEntityByColum<PurchaseDetailDeclarationEntity>(TableName, KeyFieldName, KeyValue)[0];
                }
                // The invoice-date text is copied from kprq only after the entity is loaded.
                TextKpDate = DataEntity.kprq;
            }
            else
            {
                // When adding with no entity yet but a remembered previous key, that earlier
                // record becomes the starting point.
                if (DataEntity == null && !string.IsNullOrWhiteSpace(LastKeyValue))
                {
                    IList<PurchaseDetailDeclarationEntity> _LastEntityList = caRIAimVeA.QueryEntityByColum<PurchaseDetailDeclarationEntity>(TableName, KeyFieldName, this.LastKeyValue);
                    if (_LastEntityList != null && _LastEntityList.Count != 0)
                    {
                        DataEntity = _LastEntityList[0];
                    }
                    else
                    {
                        DataEntity = caRIAimVeA.QueryEntityByColum<PurchaseDetailDeclarationEntity>("", KeyFieldName, LastKeyValue)[0];
                    }
                }

                if (DataEntity == null)
                {
                    // A brand-new entity gets a status, a fresh error entity, a creation time in
                    // lrsj and an empty date field.
                    DataEntity = new PurchaseDetailDeclarationEntity();
                    DataEntity.zt = "";
                    ErroEntity = new WMImportIsErrorEntity();
                    DataEntity.lrsj = DateTime.Now.ToString();
                    TextKpDate = null;
                }
                else
                {
                    // A copied previous record has its default values filled from continueFields
                    // before the template shows.
                    PageElementsHelper.FillDefaultValueBeforeTemplateShow(this, DataEntity, continueFields);
                    TextKpDate = DataEntity.kprq;
                }
                // Every add path stamps tzsj with the current time, whether the entity is new or
                // copied.
                DataEntity.tzsj = DateTime.Now.ToString();
            }

            // A null ywlx becomes an empty string so BusinessType is never null.
            this.BusinessType = DataEntity.ywlx == null ? string.Empty : DataEntity.ywlx;

            this.CmcodeText = DataEntity.cmcode;
            hAh7C5A9SO(false, false);
            _isInital = false;
        }

        private void LoadBusinessTypeCodes()
        {
            // Copies the global codes into an observable collection for binding. It then starts
            // YuPIuvQJVh on a task that is not awaited.
            this.BusinessTypeCodes = new ObservableCollection<BusinessTypeCode>(ETRIMP_Common.GlobalSystemParam.CollectionYwlx);
            Task.Factory.StartNew(YuPIuvQJVh);
        }

        private void IsBottomListOpenChanged(string e)
        {
            // 编码	说明
            string paramValue = this.DataEntity.cmcode;
            // Looks up codes from DtCmcode using the current cmcode and the filter text e. The
            // result fills the bottom list, which is then opened.
            DataTable result = this.CfyIV5VIU9.QueryHsValue(this.DtCmcode, string.Empty, paramValue, e);
            this.BottomCollectionCmcode = result;
            this.IsBottomListOpenCmcode = true;
        }

        private void SaveReset(string type, string checkTyp)
        {
            // The conditions below are tested independently, so more than one block can run in a
            // single call.
            if (type == "" && checkTyp == "")
            {
                // fzsy_cyqyd takes the current cyqyd value, and cysl_djhcysl is reset to zero.
                DataEntity.fzsy_cyqyd = DataEntity.cyqyd;
                DataEntity.cysl_djhcysl = 0m;
            }
            if (type == "")
            {
                RGqIe1VUSh(true, false);
            }
            if (type == "")
            {
                hAh7C5A9SO(true, false);
            }
            if (type == "")
            {
                EdyIhhWOvD(true, false);
            }
            if (type == "")
            {
                Hp8ItC5Rol(FRdILvN9lo, true, false);
            }
            if (type == "")
            {
                JlGIYiK0SA(true, false);
                Hp8ItC5Rol(FRdILvN9lo, true, false);
            }
            if (type == "")
            {
                ykM7rh0kPe(true, false);
            }
            if (type == "")
            {
                // XjjIbOFtjA is filled from ywlx only while it is still empty.
                if (string.IsNullOrEmpty(XjjIbOFtjA))
                {
                    XjjIbOFtjA = DataEntity.ywlx;
                }
                if (FRdILvN9lo != null)
                {
                    BLnI2gUEIa(FRdILvN9lo, true, false);
                }
            }
        }

        /// <summary>
        /// 校验所有数据
        /// </summary>
        protected override void CheckAllValue()
        {
            // The grids are cleared first so messages from an earlier check do not remain.
            DataGridOneItemsSource.Clear();
            DataGridTwoItemsSource.Clear();
            ErroEntity = new WMImportIsErrorEntity();
            // Reflection covers every public property, and the checks below skip properties that
            // are not to be validated.
            PropertyInfo[] properInfos = DataEntity.GetType().GetProperties();

            for (int i = 0; i < properInfos.Length; i++)
            {
                PropertyInfo proper = properInfos[i];
                if (proper.Name == "")
                {
                    continue;
                }
                if (proper.Name == "")
                {
                    continue;
                }
                // Properties without an entry in the template's field dictionary are not checked.
                if (!_filedsInfo.ContainsKey(proper.Name))
                {
                    continue;
                }
                if (_filedsInfo[proper.Name][""].ToUpper() != "")
                {
                    continue;
                }
                // Null non-string properties are skipped. Null strings become empty so ToString
                // below cannot fail.
                if (proper.GetValue(DataEntity, null) == null)
                {
                    if (!proper.PropertyType.Equals(typeof(string)))
                    {
                        continue;
                    }
                    proper.SetValue(DataEntity, string.Empty, null);
                }
                if (proper.PropertyType.Equals(typeof(DateTime)))
                {
                    // Dates are checked as yyyy-MM-dd text. Other types are checked through
                    // ToString.
                    CheckValueByProperty(this, proper.Name, ((DateTime)proper.GetValue(DataEntity, null)).ToString("yyyy-MM-dd"), true, ErroEntity, false);
                }
                else
                {
                    CheckValueByProperty(this, proper.Name, proper.GetValue(DataEntity, null).ToString(), true, ErroEntity, false);
                }
            }

            PShIj9m3T4.CheckWmShFlag((Selected)DataEntity, DataGridOneItemsSource, ErroEntity, false);
            // The limit is in bytes of the default encoding, where one character can take more
            // than one byte. For example, 21 single-byte characters fail.
            if (Encoding.Default.GetByteCount(DataEntity.cmcode) > 20)
            {
                DataGridOneItemsSource.Add("");
                ErroEntity.cmcode = true;
            }
            evP7yC7nQF();
            Y6l7lDoKc5();
            // A zero cysl_djhcysl is an error only when jgcj also matches.
            if (DataEntity.jgcj == "" && DataEntity.cysl_djhcysl == 0m)
            {
                DataGridOneItemsSource.Add("");
                ErroEntity.cysl_djhcysl = true;
            }
            S4i7KEXF2b();
            KXY7noqFwv();
            // The same helpers used by SaveReset are called here with their flags reversed.
            hAh7C5A9SO(false, true);
            EdyIhhWOvD(false, true);
            // The FRdILvN9lo-based checks run only when it is set.
            if (FRdILvN9lo != null)
            {
                zDO7zXEvZx(FRdILvN9lo);
                Hp8ItC5Rol(FRdILvN9lo, false, true);
            }
            JlGIYiK0SA(false, true);
            ykM7rh0kPe(false, true);
            LS3IDqYe4J();
            ofH7mfScGE();
            rRQ7wLXQII();
            tsjh_zysp_no_fv();
        }

    }
}
