/*
 * Sets up a download template by choosing which tables it offers and, for each table key, extra
 * comment text, required fields and fields to leave out. The constructor fills the inherited
 * TableCollections, Comments, MustProperties and IgnoreProperties in turn. The JFSQ and SJWEBDKMC
 * comment text is built from dictionaries returned by OverDueLogic. Which tables appear depends on
 * the global user right and the declaration system type. A final pass adds one shared field list
 * to the ignore list of every registered table.
 */
using ETRIMP_Common;
using ElraDor.ViewModel;
using DradaZo;


using System.Collections.Generic;
using System.Text;







namespace ETRIMP_IntegrationPlatWPF.Overdue.ViewModel
{
    public class WinDownloadTemplateViewModel : DownloadTemplateViewModelBase
    {
        public WinDownloadTemplateViewModel()
        {
            // Each table is registered as a pair whose first item is the key used by the Comments,
            // MustProperties and IgnoreProperties entries.
            TableCollections.Add(new KeyValuePair<string, string>("KPYQT", "KPYQT"));
            Comments.Add("KPYQT", new Dictionary<string, string> { { "yqyy", "YqyyDetail" } });
            MustProperties.Add("KPYQT", new List<string>() { "KPYQTSJKPR" });//开票日期

            TableCollections.Add(new KeyValuePair<string, string>("DZND", "DZNDBDY"));
            IgnoreProperties.Add("DZND", new List<string>() { "WTPCH" });//批次号

            TableCollections.Add(new KeyValuePair<string, string>("JFSQ", "jfsq"));

            //预留字段备注中文翻译，
            var yqtybz = new OverDueLogic().GetYqyyDic();
            var sb = new StringBuilder();
            // If GetYqyyDic returns null, the builder stays empty, so JFSQ still gets a comment
            // entry whose text is an empty string.
            if (yqtybz != null)
            {
                foreach (var d in yqtybz)
                {
                    sb.AppendLine(string.Format("YqmodelDetail", d.Key, d.Value));
                }
            }
            Comments.Add("JFSQ", new Dictionary<string, string> { { "FieldValueComment", sb.ToString() } });
            MustProperties.Add("JFSQ", new List<string>() { "QTTSXSSQJFDH" });

            // Users whose right is none of these four get neither the JKMBGZB table nor the
            // SJWEBDKMC table.
            if (ETRIMP_Common.GlobalSystemParam.UserRight == CommonEnum.UserRights.S_User
                || ETRIMP_Common.GlobalSystemParam.UserRight == CommonEnum.UserRights.Client
                || ETRIMP_Common.GlobalSystemParam.UserRight == CommonEnum.UserRights.Admin
                || ETRIMP_Common.GlobalSystemParam.UserRight == CommonEnum.UserRights.User)
            {
                TableCollections.Add(new KeyValuePair<string, string>("JKMBGZB", "JKMBGZB"));

                //税金信息表中交易方式备注
                var JYFSSJ = new OverDueLogic().GetBnshDic();
                var sb1 = new StringBuilder();
                if (JYFSSJ != null)
                {
                    foreach (var d in JYFSSJ)
                    {
                        sb1.AppendLine(string.Format("YqmodelDetail", d.Key, d.Value));
                    }
                }
                Comments.Add("SJWEBDKMC", new Dictionary<string, string> { { "jysfsc", sb1.ToString() } });
                TableCollections.Add(new KeyValuePair<string, string>("SJWEBDKMC", "Taxinfomation"));
            }

            if (ETRIMP_Common.GlobalSystemParam.CurrentSBVersionType == CommonEnum.DeclareSystemType.NoDefine)
            {
                TableCollections.Add(new KeyValuePair<string, string>("SJXX", "SJXXBDY"));
            }
            TableCollections.Add(new KeyValuePair<string, string>("JBXX", "JBXXBDY"));
            TableCollections.Add(new KeyValuePair<string, string>("SKXX", "SKXXBDY"));
            IgnoreProperties.Add("SKXX", new List<string>() { "QTSKSJBH" });

            // This loop must run after every Add above, so tables added under the role or version
            // checks also get the shared fields.
            foreach (var table in TableCollections)
            {
                if (!IgnoreProperties.ContainsKey(table.Key))
                {
                    IgnoreProperties.Add(table.Key, GetJKDYLXFields());
                }
                else
                {
                    // Tables that already have their own ignore list (DZND, SKXX) keep it, and the
                    // shared fields are appended to it; for example, SKXX ends with QTSKSJBH plus
                    // eleven fields.
                    IgnoreProperties[table.Key].AddRange(GetJKDYLXFields());
                }
            }
        }
        /// <summary>
        /// A new list is built on each call, so each table owns its own copy, and the AddRange
        /// calls never add fields to another table's list.
        /// </summary>
        private static List<string> GetJKDYLXFields()
        {
            return new List<string>() {
            "JKDYLX",
            "JKDYH",
            "SWZZJGDM",
            "SKLXDM",
            "SWJG",
            "JKMSFPH",
            "BGSBSJ",
            "JKMJMSBM",
            "JKMSDSJ",
            "HLJ",
            "BZ"
            };
        }
    }
}
