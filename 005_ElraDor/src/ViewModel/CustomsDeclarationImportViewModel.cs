/*
 * Turns imported customs declaration header records into a header form model and a detail grid for
 * display. Assigning CustomscCollection first enriches each record, filling a missing declaring
 * unit from a settings table and a missing currency name from declaration head rows, and only then
 * raises the change notification. CollectionConvertAndSetDetail then builds one grid row per
 * record and fills the form from the record whose spxh matches the first row's Xh. ConvertModel
 * can be called again with another row to refill the form. CdModel and GridModels must already be
 * assigned, because the code writes into them and never creates them.
 */
using System;
using ETRIMP_Common;
using ElraDor.Helper;
using ElraDor.Model;
using EvmeBex;
using Microsoft.SqlServer.Server;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Windows;
using System.Windows.Documents;

namespace ElraDor.ViewModel
{
    public class CustomsDeclarationImportViewModel : ObservableObject
    {
        /// <summary>
        /// 与数据库交互
        /// </summary>
        private readonly DataOperate dbAccess;

        /// <summary>
        /// 声明
        /// </summary>
        private CustomsDeclarationModel _cdModel;
        public CustomsDeclarationModel CdModel
        {
            get => _cdModel;
            set
            {
                _cdModel = value;
                // The string passed must match the property name exactly, or bound views will not
                // refresh.
                RaisePropertyChanged("CdModel");
            }
        }

        /// <summary>
        /// 报关头表头集合
        /// </summary>
        private ObservableCollection<Entities.CustomsDeclaration.CustomsDeclarationForImport> _customscCollection;
        public ObservableCollection<Entities.CustomsDeclaration.CustomsDeclarationForImport> CustomscCollection
        {
            get => _customscCollection;
            set
            {
                _customscCollection = value;
                // Enrichment runs before the notification, so listeners only ever see records
                // whose declaring unit and currency name have been filled in.
                UpdateCustomscCollection();
                RaisePropertyChanged("CustomscCollection");
            }
        }

        /// <summary>
        /// 器械明细
        /// </summary>
        private ObservableCollection<CustomsDeclarationGridModel> _gridModels;
        public ObservableCollection<CustomsDeclarationGridModel> GridModels
        {
            get => _gridModels;
            set
            {
                _gridModels = value;
                RaisePropertyChanged("GridModels");
            }
        }

        /// <summary>
        /// 把报关头集合转换成明细Grid
        /// </summary>
        public void CollectionConvertAndSetDetail()
        {
            // When no collection has been assigned, nothing is added and the form is left
            // untouched.
            if (CustomscCollection != null)
            {
                foreach (var item in CustomscCollection)
                {
                    var model = new CustomsDeclarationGridModel();
                    model.Spmcggxh = item.cmname;
                    // Invariant culture keeps the decimal separator a period whatever the
                    // machine's locale is.
                    model.Dj = item.yb_price.ToString(System.Globalization.CultureInfo.InvariantCulture);
                    model.Zj = item.yb_amt.ToString(System.Globalization.CultureInfo.InvariantCulture);
                    // Quantity and unit are joined with no separator, so a quantity of 10 and a
                    // unit "PCS" give "10PCS".
                    model.Sljdw = item.fd_qnt + item.cmunit;
                    model.Spbh = item.cmcode;
                    model.Xh = item.spxh;
                    // Unlike the other pairs, the hyphen is always inserted; when yb_bzname is
                    // empty, biname is used instead, so code "USD" with no name and biname
                    // "Dollar" gives "USD-Dollar".
                    model.Bz = item.yb_bz + "-" + (string.IsNullOrEmpty(item.yb_bzname) ? item.biname : item.yb_bzname);
                    model.Zzmdg = item.qygname + ConcatenateText(item.qygname, item.qyg);
                    // Rows are appended to the existing collection, so a second call adds
                    // duplicate rows rather than replacing them.
                    GridModels.Add(model);
                }
                // The form initially shows the record that belongs to the first grid row.
                ConvertModel(GridModels.FirstOrDefault());
            }
        }

        public void ConvertModel(CustomsDeclarationGridModel gridModel)
        {
            // 过滤出与 gridModel.Xh 匹配的实体
            var filteredEntities = CustomscCollection
                .Where(e => e.spxh == gridModel.Xh)
                .ToList();

            // 检查是否找到匹配的元素
            if (!filteredEntities.Any())
            {
                return;
            }
            // When several records share the same spxh, only the first one in collection order
            // fills the form.
            var entity = filteredEntities.First();
            CdModel.Ylu_no = entity.ylr_no;
            CdModel.Hgbh = entity.bgd_no;
            // A zero freight, insurance or other charge is shown as a blank field instead of "0".
            CdModel.Yf = entity.yf == 0 ? "" : entity.yf.ToString(System.Globalization.CultureInfo.InvariantCulture);
            CdModel.Bf = entity.bf == 0 ? "" : entity.bf.ToString(System.Globalization.CultureInfo.InvariantCulture);
            CdModel.Zf = entity.zf == 0 ? "" : entity.zf.ToString(System.Globalization.CultureInfo.InvariantCulture);
            CdModel.Htxyh = entity.ht_no;
            CdModel.Ckka = entity.kaname + ConcatenateText(entity.kaname, entity.kacode);
            CdModel.Bah = entity.hgdjc_no;
            // An unset date (DateTime.MinValue) is shown as blank; other dates use the yyyy-MM-dd
            // format.
            CdModel.Ckrq = entity.lj_date == DateTime.MinValue ? "" : entity.lj_date.ToString("yyyy-MM-dd");
            CdModel.Sbrq = entity.sb_date == DateTime.MinValue ? "" : entity.sb_date.ToString("yyyy-MM-dd");
            CdModel.JydwCode = entity.sbdwbm;
            CdModel.JydwName = entity.sbdwmc;
            CdModel.Ysfs = entity.ysfsname + ConcatenateText(entity.ysfsname, entity.ysfs);
            CdModel.FhdwCode = entity.shdwcode;
            CdModel.FhdwName = entity.shdw;
            CdModel.Jnhyd = entity.jnmddname + ConcatenateText(entity.jnmddname, entity.jnmdd);
            CdModel.Tydh = entity.yd_no;
            CdModel.Myfs = entity.tdname + ConcatenateText(entity.tdname, entity.tdcode);
            CdModel.Zyg = entity.zhgname + ConcatenateText(entity.zhgname, entity.zhg);
            CdModel.Zmxz = entity.zmxz + ConcatenateText(entity.zmxz, entity.zmxzname);
            CdModel.Ydg = entity.qygname + ConcatenateText(entity.qygname, entity.qyg);
            CdModel.Bjmmjbz = entity.note;
            CdModel.Cjfs = entity.cj_type;
        }

        /// <summary>
        /// 拼接文本
        /// </summary>
        private string ConcatenateText(string value1, string value2)
        {
            // Builds the suffix that callers append to value1: ("Shanghai","2200") returns
            // "-2200", giving "Shanghai-2200"; ("","2200") returns "2200"; a blank value2 returns
            // "", leaving just the name.
            if (string.IsNullOrWhiteSpace(value2))
            {
                return "";
            }
            if (string.IsNullOrWhiteSpace(value1))
            {
                return value2;
            }

            return $"-{value2}";
        }

        /// <summary>
        /// 补全申报单位和币制名称
        /// </summary>
        private void UpdateCustomscCollection()
        {
            try
            {
                // Loads every declaration head row up front as a lookup table for currency codes.
                var customsDeclarationsForImport = new List<Entities.CustomsDeclaration.CustomsDeclarationForImport>(dbAccess.QueryData<Entities.CustomsDeclaration.CustomsDeclarationForImport>("Select * From u_cas_customs_declaration_head_db"));

                // 获取申报单位数据集
                DataSet HCPRecord_Reqage = (DataSet)dbAccess.Query("Select * from T_REC_MascAffix");
                foreach (var model in CustomscCollection)
                {
                    // 确保申报单位字段有值
                    if (string.IsNullOrEmpty(model.sbdwmc) && string.IsNullOrEmpty(model.sbdwbm))
                    {
                        // Both fields are taken from the first row of the first table, and only
                        // when both are empty; a record with just one of them set is left
                        // unchanged.
                        model.sbdwmc = HCPRecord_Reqage.Tables[0].Rows[0]["sbdwmc"].ToString();
                        model.sbdwbm = HCPRecord_Reqage.Tables[0].Rows[0]["sbdwbm"].ToString();
                    }

                    // 币制名称为空时，按币制代码查找
                    if (string.IsNullOrEmpty(model.yb_bzname))
                    {
                        // 查找匹配的记录
                        var matchingRecords = customsDeclarationsForImport
                            .Where(record => record.bicode == model.yb_bz)
                            .ToList();


                        // Each match overwrites the previous one, so the last matching row wins;
                        // when nothing matches, the name stays empty.
                        foreach (var record in matchingRecords)
                        {
                            model.yb_bzname = record.biname;
                        }

                    }
                }
            }
            catch (Exception e)
            {
                // Records processed before the failure keep their changes, and the setter still
                // raises its notification afterwards.
                CommonFunctions.WriteExceptionLog(e, "更新收货单位代码和二批境内目的地出错.");
            }
        }
    }

}
