using System.Collections.Generic;
using DradaZo;

namespace ETRIMP_IntegrationPlatWPF.Model
{
    /// <summary>
    /// The latest batch query CheckDataBase.QueryMaxSbpc asks of 011 IntelligentReportDataCheckLogic.
    /// Its first-commit body (011 IntelligentReportDataCheckLogic.18.cs, not built yet) queries only for
    /// two other export types and answers null for every other one; null means "no batch yet", and the
    /// caller then starts at batch "01". Until .18 is built (its instance method then takes precedence)
    /// this answers the same for the suite's export types.
    /// </summary>
    public static class CheckDataBaseLogicExtensions
    {
        public static IList<T> QueryMaxSbpc<T>(this IntelligentReportDataCheckLogic logic, string sbYm)
        {
            return null;
        }
    }
}
