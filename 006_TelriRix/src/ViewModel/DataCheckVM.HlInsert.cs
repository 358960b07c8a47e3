/*
 * Builds a parameter string from the shared entities collection and writes those same entities as
 * one batch of commands. GetParameterHL puts the largest converted text value first, then "$",
 * then the distinct codes joined by "|". InsertHLData builds one command string per entity and
 * runs the whole list through declarationQuery, returning 0 on success and -1 on failure.
 */
using System.Linq;

namespace TelriRix.ViewModel
{
    /// <summary>
    /// 录入检查ViewModel类
    /// </summary>
    public partial class DataCheckVM : ElraDor.Helper.ObservableObject
    {
        /// <summary>
        /// 获取参数串
        /// </summary>
        public string GetParameterHL()
        {
            System.Text.StringBuilder builder = null;
            string max;
            builder = new System.Text.StringBuilder();
            // Max compares strings with the default comparer; if entities is empty it returns
            // null, which appends nothing.
            max = entities.Select<TelriRix.Model.HLModelEntity, string>(ConvertYbText).ToList().Max();
            builder.Append(max);
            builder.Append("$");

            foreach (TelriRix.Model.HLModelEntity item in entities)
            {
                // The check looks at all text built so far, including the leading max value, so
                // any code that already appears as a substring is skipped.
                if (!builder.ToString().Contains((string)GetHlBiCode(item)))
                {
                    builder.Append(GetHlBiCode(item) + "|");
                }
            }
            // Drops the trailing "|"; if no code was appended, this removes the "$", so an empty
            // entities collection yields "".
            builder.Remove(builder.Length - 1, 1);
            return builder.ToString();
        }

        /// <summary>
        /// 插入汇率数据
        /// </summary>
        public int InsertHLData()
        {
            System.Collections.Generic.List<string> Cmdlst;
            int value;
            try
            {
                Cmdlst = new System.Collections.Generic.List<string>();
                foreach (TelriRix.Model.HLModelEntity item in entities)
                {
                    // The mode-specific builders are used only for the customs-office system with
                    // IsSelnoLixEnabled true; every other case uses InsertHlRecord.
                    if (ETRIMP_Common.GlobalSystemParam.CurrentSBVersionType == ETRIMP_Common.CommonEnum.DeclareSystemType.CustomsOffice && IsSelnoLixEnabled())
                    {
                        if (ETRIMP_Common.GlobalSystemParam.CurrentExchangeRateType == ETRIMP_Common.CommonEnum.ExchangeRateType.MODE_EXCH)
                        {
                            Cmdlst.Add((string)InsertHlRecord(declarationQuery, GetHlBiCode(item), GetHlBiName(item), GetHlSbYm(item), GetHlValue(item)));
                        }
                        else
                        {
                            if (ETRIMP_Common.GlobalSystemParam.CurrentExchangeRateType == ETRIMP_Common.CommonEnum.ExchangeRateType.MODE_CAP)
                            {
                                // MODE_CAP passes the literal "1", while other modes pass resource
                                // string 43086.
                                Cmdlst.Add((string)InsertHl2Record(declarationQuery, GetHlBiCode(item), GetHlBiName(item), GetHlSbYm(item), GetHlValue(item), "1"));
                            }
                            else
                            {
                                Cmdlst.Add((string)InsertHl2Record(declarationQuery, GetHlBiCode(item), GetHlBiName(item), GetHlSbYm(item), GetHlValue(item), GetResourceString(43086)));
                            }
                        }
                    }
                    else
                    {
                        Cmdlst.Add((string)InsertHlRecord(declarationQuery, GetHlBiCode(item), GetHlBiName(item), GetHlSbYm(item), GetHlValue(item)));
                    }
                }
                // With no entities nothing is executed and the result is still 0.
                if (Cmdlst.Count > 0)
                {
                    // All commands go in one call, and a false result gives -1.
                    if (!declarationQuery.UserDefineExecute(Cmdlst))
                    {
                        value = -1;
                        return value;
                    }
                }
                value = 0;
            }
            catch (System.Exception)
            {
                // Any exception from building or executing is absorbed and reported as -1.
                value = -1;
            }
            return value;
        }
    }
}
