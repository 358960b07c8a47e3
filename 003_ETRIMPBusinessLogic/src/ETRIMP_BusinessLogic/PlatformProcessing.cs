/*
 * Holds the shared state of the partial class PlatformProcessing: static data-access, declaration
 * business-logic and CryptCtl objects that every instance uses, plus per-instance strings for
 * connection and configuration.
 */
using Entities.CustomsDeclaration;
using DetailEntities.SC;
using DetailEntities.WM;
using Entities;
using EvmeBex;
using ExchangeRateEntities;
using Entities.MatchingDocuments;
using ETRIMP_Common;
using WelveLio;
using System.Web;
using HtmlAgilityPack;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Entities.YCSBEntities;
using ETRIMP_InterfaceClassLibraryLogic;
using System.Xml.XPath;
using Entities.PlatFormEntities;
using System.Xml.Serialization;
using DataAccess_SystemInfo;
using System.Net.Mime;
using Entities.InvoiceEntities;
using Cryp_Ctl;

using System.Xml.Xsl;
namespace ETRIMP_BusinessLogic
{
    public partial class PlatformProcessing
    {
        /// <summary>
        /// Created once when the type is initialized and shared by all instances; readonly fixes
        /// the reference, but the object itself is shared.
        /// </summary>
        private static readonly DataOperate DataOperate = new DataOperate();
        private static readonly DataOperationFunctions DataOperationFunction = new DataOperationFunctions();
        /// <summary>
        /// Per-instance values, unlike the static helpers; both start null.
        /// </summary>
        private string connectionstring = null;
        private string customCode = null;

        private static readonly DeclarationDataBusinessLogic DeclarationDataBusinessLogic = new DeclarationDataBusinessLogic();
        /// <summary>
        /// Shared by all instances and starts null; since it is not readonly, reassigning it
        /// changes it for every instance.
        /// </summary>
        private static CryptCtl HKabc = null;
        /// <summary>
        /// Not readonly, so replacing it swaps the helper for all instances at once.
        /// </summary>
        private static DataOperate commonDataOperate = new DataOperate();
        private static DataOperationFunctions dataFunctions = new DataOperationFunctions();
        // PlatformProcessing.MatchingDocumentsRefresh runs its system-info statements through this data layer.
        private static DataOperate sqlHelper = new DataOperate();
        // PlatformProcessing.GoodsExportDeclarations (hwck_sb_kjdl numbering) reads and writes through this data layer.
        private static DataOperate dataoper = new DataOperate();
        // PlatformProcessing.UsdAmounts (export declaration confirmation) queries through this data layer.
        private static DataOperate dynamicEntities = new DataOperate();
        // Cached summing delegate of PlatformProcessing.ConversionLogic (ReturnGroupDataLogic).
        private static System.Func<Entities.CustomsDeclaration.CustomsDeclarationForExportDataConfirms, decimal> falseLogic2Selector;
        /// <summary>
        /// A second DeclarationDataBusinessLogic object, separate from the readonly one above;
        /// static but reassignable.
        /// </summary>
        private static DeclarationDataBusinessLogic xtaiDeclarationLogic = new DeclarationDataBusinessLogic();
        private static CryptCtl VHHGdLoogk = null;
        /// <summary>
        /// Instance strings that stay null until set.
        /// </summary>
        private string standardDatabasePath;
        private string scOrWm;
    }
}
