// Helpers IntelligentReportDataCheckLogic.OrderSbno (declaration numbers of the foreign-trade declarations) calls but that stand
// in no piece; written from their uses. ReadColumnValue reads the ColumnTemp's ColumnT (the text column the query of
// declaration tables fills); ReadFieldText groups the rows by a column the code does not show (hidden: every row falls in
// one group). The two export declarations of DeclarationWM run the paperless declaration (DeclarationDataLogic.DeclarationWzf
// Declaration_WZF): nothing shows another flow for those two enterprise types.
using System;
using System.Data;
using System.Linq;
using Entities;

namespace DradaZo
{
    public partial class IntelligentReportDataCheckLogic
    {
        private static object NormalizeText(object value) => Convert.ToString(value).Trim();

        private static object ReadColumnValue(ColumnTemp column) => column.ColumnT;

        private static string ReadFieldText(DataRow row) => Convert.ToString(ReadMember(row, HiddenFieldName()));

        private static ValueBox<IGrouping<string, DataRow>> WrapGrouping(IGrouping<string, DataRow> group) => new ValueBox<IGrouping<string, DataRow>>(group);
    }

    /// <summary>Holds one value (a group of rows in .OrderSbno).</summary>
    public sealed class ValueBox<T>
    {
        private readonly T value;
        public ValueBox(T value) { this.value = value; }
        public T GetValue() => value;
    }

    public partial class DeclarationDataLogic
    {
        public object[] ExportInformationTechnologyDeclaration(string sb_ym, string sb_pc, string path, bool isAddCrypt, string caPwd, bool isHaveUp, string isHaveMsg)
        {
            return Declaration_WZF(sb_ym, sb_pc, path, isAddCrypt, caPwd, isHaveUp, isHaveMsg);
        }

        public object[] ExportTechnologyDeclaration(string sb_ym, string sb_pc, string path, bool isAddCrypt, string caPwd, bool isHaveUp, string isHaveMsg)
        {
            return Declaration_WZF(sb_ym, sb_pc, path, isAddCrypt, caPwd, isHaveUp, isHaveMsg);
        }
    }
}
