/*
 * Builds the parameter objects for a report. Under the 江海关申报 declaration system it loads the
 * shyd_fk detail records, the YdCode list and the xxbq_fk label records, each through QcfimmYBgO
 * with XiniEQj5B6. Under any other system type it returns an empty list.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using ETRIMP_Common;
using ElraDor.Helper;
using TorvoNix;

namespace ETRIMP_DetailCollectingApp.ViewModel {
    public partial class ReportPrintViewModel : ObservableObject {
        #region ** Private ***       
        private List<object> GetFkReportParam() {
            List<object> reportParamList = new List<object>();
            if (GlobalSystemParam.CurrentSBVersionType == ETRIMP_Common.CommonEnum.DeclareSystemType.江海关申报) {
                IList<Entities.YdCode> ydcodes = QcfimmYBgO.GetYdcodeShydfk(XiniEQj5B6);
                ObservableCollection<DetailEntities.SC.shyd_fk> zzmxs = QcfimmYBgO.YcsbReadSCfk<DetailEntities.SC.shyd_fk>(XiniEQj5B6);
                // The order of adding sets each item's index: records at 0, codes at 1, labels at
                // 2, even though the codes are loaded first.
                reportParamList.Add(zzmxs);
                reportParamList.Add(ydcodes);

                if (GlobalSystemParam.CurrentSBVersionType == ETRIMP_Common.CommonEnum.DeclareSystemType.江海关申报) {
                    IList<DetailEntities.SC.xxbq_fk> listLabel = QcfimmYBgO.GetXxbqFkInfo(XiniEQj5B6);
                    reportParamList.Add(listLabel);
                }
            }
            // Under other system types this list is empty, not null.
            return reportParamList;
        }
        #endregion ** End Private ***

        }
}
