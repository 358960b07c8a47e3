/*
 * Menu option ids from 0 to 10. 系统参数 is an alias of General, so both equal 0, and ToString on 0
 * may return either name.
 */
namespace ElraDor.ViewModel
{
    public enum OptionMenu
    {
        General = 0,
        ExportForm = 1,
        ExchangeRateList = 2,
        CertificationCollecting = 3,
        MatchingDocuments = 4,
        GuideBilling = 5,
        DetailCollecting = 6,
        RiskControl = 7,
        UserManager = 8,
        CompanyManager = 9,
        FTCS = 10,
        系统参数 = General,
    }
}
