/*
 * Turns a collection of customs declaration export records into a report made of one grid row per
 * record and a single header model. Assigning CustomscCollection fills blank fields of each record
 * in place from fallback fields. CollectionConvertAndSetDetail must then be called: it appends
 * grid rows and fills the header from the record matching the first row. Display strings join
 * values with slashes, format numbers with the invariant culture, and show zero amounts and
 * DateTime.MinValue dates as empty text.
 */
using ElraDor.Helper;
using ElraDor.Model;
using EvmeBex;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using ETRIMP_Common;
using Entities.CustomsDeclaration;
using System.Globalization;

namespace ElraDor.ViewModel
{
    public class CustomsDeclarationViewModel : ObservableObject
    {
        private CustomsDeclarationModel _cdModel;
        /// <summary>
        /// Null until the CustomscCollection setter runs; every later step reads the records
        /// through that property.
        /// </summary>
        private ObservableCollection<CustomsDeclarationForExport> _customsceCollection;
        private ObservableCollection<CustomsDeclarationGridModel> _gridModels;

        // The report's header and lines: the callers hand over only CustomscCollection, and CollectionConvertAndSetDetail
        // adds to the lines and fills the header, so both exist from the start.
        public CustomsDeclarationViewModel()
        {
            _cdModel = new CustomsDeclarationModel();
            _gridModels = new ObservableCollection<CustomsDeclarationGridModel>();
        }

        public CustomsDeclarationModel CdModel
        {
            get => _cdModel;
            set
            {
                _cdModel = value;
                RaisePropertyChanged("CdModel");
            }
        }

        /// <summary>
        /// The setter stores the records, normalizes them, and only then raises the change, so
        /// listeners see records that are already filled. A null value throws inside
        /// LoopAndConvertType's try block and is logged, and the change is still raised.
        /// </summary>
        public ObservableCollection<CustomsDeclarationForExport> CustomscCollection
        {
            get => _customsceCollection;
            set
            {
                _customsceCollection = value;
                LoopAndConvertType();
                RaisePropertyChanged(nameof(CustomscCollection));
            }
        }

        /// <summary>
        /// Replacing this list makes later CollectionConvertAndSetDetail calls append to the new
        /// list.
        /// </summary>
        public ObservableCollection<CustomsDeclarationGridModel> GridModels
        {
            get => _gridModels;
            set
            {
                _gridModels = value;
                RaisePropertyChanged(nameof(GridModels));
            }
        }

        /// <summary>
        /// Appends rows without clearing GridModels, so each call adds another full set. It also
        /// writes the combined quantity and unit text back into the source records' unit fields.
        /// </summary>
        public void CollectionConvertAndSetDetail()
        {
            OptionXMLManager optionXMLManager = new OptionXMLManager();
            bool isDetailED = false;
            if (CustomscCollection != null)
            {
                // The option is read once per call and only when records exist. When it is false,
                // item codes are shown without the fjbh suffix.
                isDetailED =
                    optionXMLManager.GetBoolValueFromOption("SCGL.CustomsDeclaration.DETAILED_DECLARATION");
                foreach (CustomsDeclarationForExport item in CustomscCollection)
                {
                    CustomsDeclarationGridModel gridDtlModel = new CustomsDeclarationGridModel();
                    gridDtlModel.Xh = item.spxh;
                    if (isDetailED)
                    {
                        // Example: hgcmcode H1 and fjbh 2 give H1-2. A blank fjbh gives just H1.
                        string fjbh = (string.IsNullOrEmpty(item.fjbh) ? "" : "-" + item.fjbh);
                        gridDtlModel.Spbh = (string.IsNullOrEmpty(item.hgcmcode) ? item.cmcode + fjbh : item.hgcmcode + fjbh);
                    }
                    else
                    {
                        gridDtlModel.Spbh = (string.IsNullOrEmpty(item.hgcmcode) ? item.cmcode : item.hgcmcode);
                    }
                    // The specification is always appended after the slash, so an empty ggxh still
                    // leaves a trailing slash, as in Name/.
                    gridDtlModel.Spmcggxh = (string.IsNullOrEmpty(item.hgcmname) ? item.cmname + "/" + item.ggxh : item.hgcmname + "/" + item.ggxh);
                    // Each unit field becomes the quantity followed by the unit name, or by the
                    // unit code when the name is empty. This overwrites the code stored on the
                    // record.
                    item.fd_unit = item.fd_qnt + (string.IsNullOrEmpty(item.fd_unitname) ? item.fd_unit : item.fd_unitname);
                    item.fd2_unit = item.fd2_qnt + (string.IsNullOrEmpty(item.fd2_unitname) ? item.fd2_unit : item.fd2_unitname);
                    item.cj_unit = item.cj_qnt + (string.IsNullOrEmpty(item.cj_unitname) ? item.cj_unit : item.cj_unitname);
                    // Three slots are joined with slashes, and an empty slot leaves only its
                    // slash. Example: 10KG, empty and 5PCS give 10KG//5PCS. All empty gives //.
                    gridDtlModel.Sljdw = (item.fd_unit == "" ? "/" : item.fd_unit + "/");
                    gridDtlModel.Sljdw = gridDtlModel.Sljdw + (item.fd2_unit == "" ? "/" : item.fd2_unit + "/");
                    gridDtlModel.Sljdw = gridDtlModel.Sljdw + (item.cj_unit == "" ? "" : item.cj_unit);
                    gridDtlModel.Zzmdg = (item.mddname + "/" + item.mdd);
                    // The invariant culture keeps the decimal point as a dot whatever the
                    // machine's locale.
                    gridDtlModel.Dj = (item.yb_price.ToString((CultureInfo.InvariantCulture)));
                    gridDtlModel.Zj = (item.yb_amt.ToString((CultureInfo.InvariantCulture)));
                    gridDtlModel.Bz = (item.yb_bz + "/" + (string.IsNullOrEmpty(item.yb_bzname) ? item.biname : item.yb_bzname));
                    gridDtlModel.Zm = (item.zm_name);
                    GridModels.Add(gridDtlModel);
                }
                // The header is built from the first row, so GridModels must already exist.
                // With no rows the header keeps its previous values.
                if (GridModels.Any())
                {
                    ConvertModel(GridModels.First());
                }
            }
        }

        /// <summary>
        /// Requires CustomscCollection to be non-null, because the Where call runs on it directly.
        /// CollectionConvertAndSetDetail calls this only inside its null check.
        /// </summary>
        public void ConvertModel(CustomsDeclarationGridModel gridModel)
        {
            // Rows are matched by spxh. With duplicates the first record wins, and with no match
            // the header is left unchanged.
            var item = CustomscCollection.Where(d => d.spxh == gridModel.Xh).ToList();
            if (!item.Any())
            { return; }
            else
            {
                var taskitem = item.First();
                string chargeType = "";
                CdModel.Hgbh = (taskitem.bgd_no);
                // Each name/code pair is shown through ConvertName, so a field reads as the name
                // with the code in parentheses, the bare code, or the name alone.
                CdModel.Ckka = (taskitem.kaname + ConvertName(taskitem.kaname, taskitem.kacode));
                CdModel.Bah = (taskitem.hgdjc_no);
                // DateTime.MinValue counts as no date and prints as empty text. Other dates use
                // year-month-day order.
                CdModel.Ckrq = (taskitem.lj_date == DateTime.MinValue ? "" : taskitem.lj_date.ToString("yyyy-MM-dd"));
                CdModel.Sbrq = (taskitem.sb_date == DateTime.MinValue ? "" : taskitem.sb_date.ToString("yyyy-MM-dd"));
                // This fallback still matters after LoopAndConvertType, which fills both party
                // fields only when both were empty.
                CdModel.JydwCode = (string.IsNullOrEmpty(taskitem.jydwbm) ? taskitem.cpcode : taskitem.jydwbm);
                CdModel.JydwName = (string.IsNullOrEmpty(taskitem.jydwmc) ? taskitem.cpname : taskitem.jydwmc);
                CdModel.Ysfs = (taskitem.ysfsname + ConvertName(taskitem.ysfsname, taskitem.ysfs));
                CdModel.Ysgjmc = (taskitem.traf_name);
                CdModel.Tydh = (taskitem.yd_no);
                CdModel.FhdwCode = (string.IsNullOrEmpty(taskitem.fhdwbm) ? taskitem.cpcode : taskitem.fhdwbm);
                CdModel.FhdwName = (string.IsNullOrEmpty(taskitem.fhdwmc) ? taskitem.cpname : taskitem.fhdwmc);
                CdModel.Myfs = (taskitem.tdname + ConvertName(taskitem.tdname, taskitem.tdcode));
                CdModel.Zmxz = (taskitem.zmxz + ConvertName(taskitem.zmxz, taskitem.zmxzname));
                CdModel.Jhfs = (taskitem.jh_name + ConvertName(taskitem.jh_name, taskitem.jh_type));
                CdModel.Xkzh = (taskitem.xkz_no);
                CdModel.Ydg = (taskitem.ydgname + ConvertName(taskitem.ydgname, taskitem.ydg));
                CdModel.Zyg = (taskitem.zygname + ConvertName(taskitem.zygname, taskitem.zyg));
                CdModel.Jnhyd = (taskitem.jnhydname + ConvertName(taskitem.jnhydname, taskitem.jnhyd));
                CdModel.Pzwh = (taskitem.hxd_no);
                CdModel.Cjfs = (taskitem.cj_type);

                // The codes 1, 2 and 3 select the labels rate, unit price and total price. Any
                // other value leaves the label empty.
                if (taskitem.yf_type == "1")
                {
                    chargeType = "率";
                }
                else if (taskitem.yf_type == "2")
                {
                    chargeType = "单价";
                }
                else if (taskitem.yf_type == "3")
                {
                    chargeType = "总价";
                }
                // Example: yf_bz X, yf 5 and yf_type 1 give X/5/率. With yf 0 the result is X//率.
                CdModel.Yf = (taskitem.yf_bz + "/" + (taskitem.yf == 0 ? "" : taskitem.yf.ToString(CultureInfo.InvariantCulture)) + "/" + chargeType);

                // The label is reset so that a value from the freight block does not carry into
                // the insurance block.
                chargeType = "";
                if (taskitem.bf_type == "1")
                {
                    chargeType = "率";
                }
                else if (taskitem.bf_type == "2")
                {
                    chargeType = "单价";
                }
                else if (taskitem.bf_type == "3")
                {
                    chargeType = "总价";
                }
                CdModel.Bf = (taskitem.bf_bz + "/" + (taskitem.bf == 0 ? "" : taskitem.bf.ToString(CultureInfo.InvariantCulture)) + "/" + chargeType);

                chargeType = "";
                if (taskitem.zf_type == "1")
                {
                    chargeType = "率";
                }
                else if (taskitem.zf_type == "2")
                {
                    chargeType = "单价";
                }
                else if (taskitem.zf_type == "3")
                {
                    chargeType = "总价";
                }
                CdModel.Zf = (taskitem.zf_bz + "/" + (taskitem.zf == 0 ? "" : taskitem.zf.ToString(CultureInfo.InvariantCulture)) + "/" + chargeType);

                CdModel.Htxyh = (taskitem.ht_no);
                // A zero count, weight or container quantity prints as empty text rather than 0.
                CdModel.Js = (taskitem.js == 0 ? "" : taskitem.js.ToString(CultureInfo.InvariantCulture));
                CdModel.Bzzl = (taskitem.bzzlname + ConvertName(taskitem.bzzlname, taskitem.bzzl));
                CdModel.Mz = (taskitem.mz == 0 ? "" : taskitem.mz.ToString(CultureInfo.InvariantCulture));
                CdModel.Jz = (taskitem.jz == 0 ? "" : taskitem.jz.ToString(CultureInfo.InvariantCulture));
                // The prefix is added only when a container number exists.
                CdModel.Jzxh = (string.IsNullOrEmpty(taskitem.jzxh) ? "" : "No.: " + taskitem.jzxh);
                CdModel.Sfdj = (taskitem.sfdj);
                CdModel.Sccj = (taskitem.sccj);
                CdModel.Bjmmjbz = (taskitem.note);
                CdModel.Jzxsl = (taskitem.jzxsl == 0 ? "" : taskitem.jzxsl.ToString(CultureInfo.InvariantCulture));
                CdModel.ylr_no = (taskitem.ylr_no);
            }

        }

        #region Private Method
        /// <summary>
        /// Format the code shown after a name
        /// </summary>
        /// <param name="name"></param>
        /// <param name="code"></param>
        private string ConvertName(string name, string code)
        {
            // Example: name Port A with code A01 gives (A01), and the caller prepends the name to
            // get Port A(A01). A blank name gives A01, and a blank code gives empty text.
            if (string.IsNullOrWhiteSpace(code))
            {
                return "";
            }
            if (string.IsNullOrWhiteSpace(name))
            {
                return code;
            }
            return "(" + code + ")";
        }
    #endregion
        #region Helper
        /// <summary>
        /// Loop all items and fill empty fields from their fallbacks
        /// </summary>
        private void LoopAndConvertType()
        {
            // One try wraps the whole loop, so an exception stops the remaining records while
            // already processed records keep their changes.
            try
            {
                foreach (CustomsDeclarationForExport i in CustomscCollection)
                {
                    // The contracting party is filled from cpcode/cpname only when both its code
                    // and its name are empty. The shipper pair below follows the same rule.
                    if (string.IsNullOrEmpty(i.jydwbm) && string.IsNullOrEmpty(i.jydwmc))
                    {
                        i.jydwbm = i.cpcode;
                        i.jydwmc = i.cpname;
                    }
                    if (string.IsNullOrEmpty(i.fhdwbm) && string.IsNullOrEmpty(i.fhdwmc))
                    {
                        i.fhdwbm = i.cpcode;
                        i.fhdwmc = i.cpname;
                    }
                    // The fallback code is the bare cmcode. The fjbh suffix is added only when the
                    // grid is built in detailed mode.
                    if (string.IsNullOrEmpty(i.hgcmcode))
                    {
                        i.hgcmcode = i.cmcode;
                    }
                    // Unit codes are copied into the name fields only when all three names are
                    // empty. If any one name is set, the others stay empty and the grid falls back
                    // to each unit code separately.
                    if (string.IsNullOrEmpty(i.fd_unitname) && string.IsNullOrEmpty(i.fd2_unitname) && string.IsNullOrEmpty(i.cj_unitname))
                    {
                        i.fd_unitname = i.fd_unit;
                        i.fd2_unitname = i.fd2_unit;
                        i.cj_unitname = i.cj_unit;
                    }
                    // This matches the currency fallback used when the Bz column is built.
                    if (string.IsNullOrEmpty(i.yb_bzname))
                    {
                        i.yb_bzname = i.biname;
                    }
                }
            }
            catch (Exception ex)
            {
                CommonFunctions.WriteExceptionLog(ex, "CustomsDeclarationViewModel");
            }
            return;
        }
        #endregion

      
    }

}
