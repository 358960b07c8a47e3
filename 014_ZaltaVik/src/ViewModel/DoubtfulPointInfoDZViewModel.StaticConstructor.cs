/*
 * Builds the shared business-information and report-data check objects once, in the view model's
 * static constructor.
 */
using IntelligentReportDataCheckLogic = DradaZo.IntelligentReportDataCheckLogic;
using ElraDor.Helper;
using OnlineDeclarationAppAppBizLogic;

namespace ZaltaVik.ViewModel
{
    public partial class DoubtfulPointInfoDZViewModel : ObservableObject
    {
        static DoubtfulPointInfoDZViewModel()
        {
            // Both fields must be static to be assigned here, so every view model instance shares
            // these two objects.
            tfi2wXBUYY = new IntelligentBussinessInformationCheckScore();
            meU2lWlsyJ = new IntelligentReportDataCheckLogic();
        }
    }
}
