/*
 * Runs a pre-check on the current bgd by calling a series of myDataCheckBll checks and collecting
 * their findings as DataCheckShowDataModel rows in InfoCollections, which is rebuilt on every
 * call. The first four checks each add one row per flagged record, labelled with the name of the
 * matching InfoErrorStatus member. A final pass walks the BcopyFromCkbgd records and looks each
 * one up through GetCmcode_pf. It adds one row per distinct combination of code, name and spec,
 * and sets a status only when the name or spec is empty.
 */
using System;
using ElraDor.Helper;
using ETRIMP_ControlLibrary;
using System.Windows.Controls;
using System.Collections.ObjectModel;
using LannoRel.Model;
using SeldaLix;
using Entities;
using Entities.MatchingDocuments;
using ETRIMP_Common;
using System.Windows.Interactivity;
using System.Linq;
using System.Data;

namespace LannoRel.ViewModel
{
    public partial class DataCheckViewModel : ObservableObject
    {
        public void DataPreCheck()
        {
            var resultBcopyFromCkbgd = myDataCheckBll.BcopyFromCkbgd(bgd);
            var resultInvalidCommodityCode = myDataCheckBll.InvalidCommodityCode(bgd);
            // The collection is replaced rather than cleared, so rows from an earlier run are
            // dropped. This must happen before any of the checks below add to it.
            InfoCollections = new ObservableCollection<DataCheckShowDataModel>();
            //预分类重合归纳
            var resultPreClassCoincide = myDataCheckBll.PreClassCoincide(bgd);
            if (resultPreClassCoincide.Count != 0)
            {
                foreach (var item in resultPreClassCoincide)
                {
                    InfoCollections.Add(new DataCheckShowDataModel() { InfoCkbgd_ID = item.ckbgd_ID, InfoNumber = item.bgd_no, InfoSerialNum = item.spxh, InfoErrorStatus = InfoErrorStatus.预分类重合.ToString() });
                }
            }
            var resultPreClassNameCoincide = myDataCheckBll.PreClassNameCoincide(bgd);
            if (resultPreClassNameCoincide.Count != 0)
            {
                foreach (var item in resultPreClassNameCoincide)
                {
                    InfoCollections.Add(new DataCheckShowDataModel() { InfoCkbgd_ID = item.ckbgd_ID, InfoNumber = item.bgd_no, InfoSerialNum = item.spxh, InfoErrorStatus = InfoErrorStatus.预分类名称不匹配.ToString() });
                }
            }
            var resultCommodityCodeEqualNull = myDataCheckBll.CommodityCodeEqualNull(bgd);
            if (resultCommodityCodeEqualNull.Count != 0)
            {
                foreach (var item in resultCommodityCodeEqualNull)
                {
                    // Unlike the other checks, these rows carry an editable string field
                    // descriptor limited to 12 characters, with empty starting text.
                    InfoCollections.Add(new DataCheckShowDataModel() { InfoCkbgd_ID = item.ckbgd_ID, InfoNumber = item.bgd_no, InfoSerialNum = item.spxh, InfoErrorStatus = InfoErrorStatus.商品代码和商品名称同时为空.ToString(), InfoFieldUpdateProperty = new FieldUpdateProperty { FieldMaxLength = 12, FieldName = Infrastructure.LanguageHelper.GetResValue(4898), FieldText = "", FieldType = typeof(string) } });
                }
            }
            var resultdatagviewErrorRowColor = myDataCheckBll.GetHsCodeNameNotMatch(bgd);
            if (resultdatagviewErrorRowColor.Count != 0)
            {
                foreach (var item in resultdatagviewErrorRowColor)
                {
                    // This check returns a different record type, so the ID, number and serial
                    // come from CkbgdId, BgdNo and Spxh instead.
                    InfoCollections.Add(new DataCheckShowDataModel() { InfoCkbgd_ID = item.CkbgdId, InfoNumber = item.BgdNo, InfoSerialNum = item.Spxh, InfoErrorStatus = InfoErrorStatus.规格型号和HS编码不对应.ToString() });
                }
            }

            //所有的匹配关系
            foreach (var item in resultBcopyFromCkbgd)
            {
                // A record is skipped when its code, name and spec, joined into one string, equal
                // those of a row already in the collection, so each combination is listed once.
                // String concatenation treats null parts as empty.
                if (InfoCollections.Any(info => info.cmcode + info.cmname + info.ggxh == item.cmcode + item.cmname + item.ggxh))
                {
                    continue;
                }
                // Fetches the entries for the same code and keeps only those whose joined code,
                // name and spec match this record exactly.
                var cmcodeItem = myDataCheckBll.GetCmcode_pf(item.cmcode).Where(g => g.cmcode + g.cmname + g.ggxh == item.cmcode + item.cmname + item.ggxh).ToList();
                var cmnameValue = string.Empty;
                var ggxhValue = string.Empty;
                var slValue = 0m;
                var errorStatus = string.Empty;
                if (cmcodeItem.Any())
                {
                    // When there is a match, the first matching entry supplies the name, spec and
                    // quantity.
                    cmnameValue = cmcodeItem.First().cmname;
                    ggxhValue = cmcodeItem.First().ggxh;
                    slValue = cmcodeItem.First().sl;
                }
                else
                {
                    // Without a match, the record's own values are used. A null or empty name or
                    // spec becomes an empty string, and the quantity becomes 0 when ToInt gives 0.
                    cmnameValue = string.IsNullOrEmpty(item.cmname) ? "" : item.cmname;
                    ggxhValue = string.IsNullOrEmpty(item.ggxh) ? "" : item.ggxh;
                    slValue = item.sl.ToInt() != 0 ? item.sl.ToDecimal() : 0;
                }
                // An empty name takes priority over an empty spec, and the status stays empty when
                // neither is empty. For example, an empty name with quantity 0 gets the combined
                // name-empty-and-quantity-zero message.
                if (string.IsNullOrEmpty(cmnameValue))
                {
                    errorStatus = slValue == 0 ? "商品名称为空且数量为零" : "商品名称为空";
                }
                else if (string.IsNullOrEmpty(ggxhValue))
                {
                    errorStatus = "规格型号为空";
                }
                InfoCollections.Add(new DataCheckShowDataModel()
                {
                    IsHavaCmcodeInfo = cmcodeItem.Any(),
                    InfoCkbgd_ID = cmcodeItem.Any() ? cmcodeItem.First().cmcode_ID : Guid.NewGuid().ToString(),
                    cmcode = item.cmcode,
                    cmname = cmnameValue,
                    cmnameLs = cmnameValue,
                    ggxh = ggxhValue,
                    ggxhLs = ggxhValue,
                    cmunit = item.cmunit,
                    InfoNumber = item.bgd_no,
                    InfoSerialNum = item.spxh,
                    InfoErrorStatus = errorStatus,
                    sl = slValue
                });

            }

        }
    }
}
