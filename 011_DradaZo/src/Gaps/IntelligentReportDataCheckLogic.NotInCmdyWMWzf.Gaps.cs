// Join helpers of IntelligentReportDataCheckLogic.NotInCmdyWMWzf (SelectNotInCmdyCmcode_WM_WZF: warehousing declarations whose
// commodity code is in neither the commodity catalogue nor the single-code change records), written from their uses in
// the same pattern as .RowReaders's chain: matched details by tssb_ID, the unmatched ones as a key (id, cmcode, bgd_no, sb_no)
// checked against the change records by bgd_no, and the remaining ones as (batch, serial, cmcode).
using System;
using System.Collections.Generic;
using System.Linq;
using DetailEntities.WM;
using DeclarationCommodityGroups;
using DeclarationGroups;
using DetailsWithIds;
using IdHolders;

namespace DradaZo
{
    public partial class IntelligentReportDataCheckLogic
    {
        static IdHolder<string> WrapTssbId(DeclarationCommodityGroup<ExportDetailDeclarationEntity, Entities.CommodityCode> p) => new IdHolder<string>(p.GetFirst().tssb_ID);
        static string ToTssbId(ExportDetailDeclarationEntity n) => n.tssb_ID;
        static string GetItemId(IdHolder<string> p) => p.id;
        static DetailWithIds<ExportDetailDeclarationEntity, IEnumerable<IdHolder<string>>> CreateEntityGroup(ExportDetailDeclarationEntity n, IEnumerable<IdHolder<string>> ids) => new DetailWithIds<ExportDetailDeclarationEntity, IEnumerable<IdHolder<string>>>(n, ids);
        static bool HasNoItems(DetailWithIds<ExportDetailDeclarationEntity, IEnumerable<IdHolder<string>>> c) => !c.GetIds().Any();
        static DeclarationQuadruple CreateQuadruple(DetailWithIds<ExportDetailDeclarationEntity, IEnumerable<IdHolder<string>>> c) => new DeclarationQuadruple(c.GetDetail().tssb_ID, c.GetDetail().cmcode, c.GetDetail().bgd_no, c.GetDetail().sb_no);
        static string GetCommodityCode2(DeclarationQuadruple n) => n.cmcode;
        static DeclarationCommodityGroup<DeclarationQuadruple, cmdy_info> PairWithCommodity(DeclarationQuadruple n, cmdy_info c) => new DeclarationCommodityGroup<DeclarationQuadruple, cmdy_info>(n, c);
        static bool HasSameBgdNo(DeclarationCommodityGroup<DeclarationQuadruple, cmdy_info> p) => p.GetSecond().bgd_no == p.GetFirst().BatchNumber;
        static IdHolder<string> WrapCommodityId(DeclarationCommodityGroup<DeclarationQuadruple, cmdy_info> p) => new IdHolder<string>(p.GetFirst().Id);
        static string GetQuadrupleId(DeclarationQuadruple n) => n.Id;
        static string GetWrappedId(IdHolder<string> p) => p.id;
        static DeclarationGroup<DeclarationQuadruple, IEnumerable<IdHolder<string>>> CreateQuadrupleGroup(DeclarationQuadruple n, IEnumerable<IdHolder<string>> ids) => new DeclarationGroup<DeclarationQuadruple, IEnumerable<IdHolder<string>>>(n, ids);
        static bool HasNoQuadruples(DeclarationGroup<DeclarationQuadruple, IEnumerable<IdHolder<string>>> p) => !p.GetItems().Any();
        static DeclarationTriple CreateTriple(DeclarationGroup<DeclarationQuadruple, IEnumerable<IdHolder<string>>> p) => new DeclarationTriple(p.GetKey().BatchNumber, p.GetKey().SerialNumber, p.GetKey().cmcode);
    }

    /// <summary>An unmatched declaration: its id, commodity code, declaration (batch) number and serial number.</summary>
    internal sealed class DeclarationQuadruple
    {
        public DeclarationQuadruple(string id, string cmcode, string batchNumber, string serialNumber)
        {
            Id = id; this.cmcode = cmcode; BatchNumber = batchNumber; SerialNumber = serialNumber;
        }
        public string Id { get; }
        public string cmcode { get; }
        public string BatchNumber { get; }
        public string SerialNumber { get; }
    }

    /// <summary>A declaration reported as lacking its commodity code.</summary>
    internal sealed class DeclarationTriple
    {
        public DeclarationTriple(string batchNumber, string serialNumber, string cmcode)
        {
            BatchNumber = batchNumber; SerialNumber = serialNumber; this.cmcode = cmcode;
        }
        public string BatchNumber { get; }
        public string SerialNumber { get; }
        public string cmcode { get; }
    }

    /// <summary>Number conversion of query results (.NotInCmdyWMWzf).</summary>
    internal static class ObjectHelper
    {
        /// <summary>The text as a whole number; 0 when it is none.</summary>
        internal static int SafeToInt(string text)
        {
            int value;
            return int.TryParse(text, out value) ? value : 0;
        }
    }
}
