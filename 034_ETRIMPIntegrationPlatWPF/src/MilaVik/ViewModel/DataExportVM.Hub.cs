// The export of the audit feedback rows the main window hands to the export window
// (IntegrationPlatViewModel.11: WPF_DataExport(shfkList, dt)), repeated from DataExportVM.cs, whose
// body is not yet compiling (011 YearEndSettleMiddleLogic). Without that body there is no Export()
// (the file writing of the export window): the rows and header are only taken in. When the body
// comes in, delete this part.
using System.Collections.ObjectModel;
using System.Data;
using System.Linq;
using DetailEntities.SC;
using ElraDor.Helper;

namespace ETRIMP_IntegrationPlatWPF.ViewModel
{
    public partial class DataExportVM : ObservableObject
    {
        public ObservableCollection<shyd_fk> MDTExportFKCollection { get; set; }

        public DataTable TempTable { get; set; }

        public string NumDoubtfulPoint { get; set; }

        public void WPF_DataExport(ObservableCollection<shyd_fk> selectForExports, DataTable tempTable)
        {
            MDTExportFKCollection = new ObservableCollection<shyd_fk>(selectForExports.OrderBy(b => b.sb_no));
            TempTable = tempTable;
            NumDoubtfulPoint = string.Format("单证测试置灰案例数量：{0}", selectForExports.Count);
        }
    }
}
