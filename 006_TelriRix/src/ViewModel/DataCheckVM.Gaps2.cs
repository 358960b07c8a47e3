using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Text;
using ETRIMP_BusinessLogic;
using ETRIMP_Common;
using Entities.CustomsDeclaration;

namespace TelriRix.ViewModel
{
    public partial class DataCheckVM
    {
        // Fields and closure members the check's pieces use and that stand nowhere, typed as their
        // uses need (waits: timeoutInterval/delayMilliseconds/checkDelay/checkSleepMilliseconds/iCatchKey are the
        // sleeps of the check loops, set by the constructor where one sets them).
        private int timeoutInterval;
        private int delayMilliseconds;
        private int checkDelay;
        private int checkSleepMilliseconds;
        private int iCatchKey;
        private PlatformProcessing platformProcessing;
        /// <summary>the CA password check of the upload (BizCheckCaPwd)</summary>
        private PlatformProcessing checkPlatformProcessing = new PlatformProcessing();
        private CommonXmlManager configXmlManager;
        private static readonly string DefaultString = string.Empty;

        public string SearchTxt { get; set; }
        public string ShipOrder { get; set; }
        public string ShipOrderS { get; set; }
        public string ErrorMsg { get; set; }
        public bool IsTianShuiShip { get; set; }
        public bool UpLoading { get; set; }
        public List<string> CargoorProduct_HL { get; set; } = new List<string>();

        private static string GetPropertyName<T>(Expression<Func<T>> property)
        {
            return ElraDor.Model.Common.GetPropertyName(property);
        }

        /// <summary>
        /// The declarations the duplicate-amount pass pairs every checked declaration with
        /// (SelectMany over all of them; HasMatchingBgdNo keeps the pairs that match).
        /// </summary>
        private sealed class DeclarationCollector
        {
            public IList<CustomsDeclarationForExport> exports;

            public IEnumerable<CustomsDeclarationForExport> GetExports(CustomsDeclarationForExport e)
            {
                return exports ?? new List<CustomsDeclarationForExport>();
            }
        }

        /// <summary>Collects the customs numbers of the rate report, each after a separator.</summary>
        private sealed class ExportReportWriter
        {
            public DeclarationCollector exportItems;
            public StringBuilder reportText;

            public void AppendReportLine(string bgdNo)
            {
                reportText.Append(",").Append(bgdNo);
            }
        }

        /// <summary>The line whose group is being spread; matches the lines of the same customs number.</summary>
        private sealed class DuplicateExportMatcher
        {
            public DeclarationCollector exportList;
            public CustomsDeclarationForExport current;

            public bool IsSameBgdNo(CustomsDeclarationForExport e)
            {
                return e.bgd_no == current.bgd_no;
            }
        }

        private sealed partial class AmountSetter
        {
            public DuplicateExportMatcher matcher;
            public DeclarationCollector exports;
            public decimal runningTotal;

            /// <summary>Every line of the customs number gets the group's FOB total.</summary>
            public void Accumulate(CustomsDeclarationForExport e)
            {
                SetFobAmount(e, runningTotal);
            }
        }

        private sealed partial class ColumnCheckContext
        {
            public DataCheckVM Owner;
            public List<string> Lines;
            public List<string> RemovedCodes;
        }
    }
}
