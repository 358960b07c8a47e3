/*
 * Static wrappers that fill request entities from a cpcode (and, for the upload, an sbym value)
 * and pass them to the shared YCSBWebService instance. Each reply is cast to JObject. cpcode
 * always fills both CPCODE and FK_CPCODE.
 */
using Entities;
using Newtonsoft.Json.Linq;
using CaldaNia;

namespace TalviFen
{
  public class YCSBInterfaceLogic
  {
    /// <summary>
    /// The only wrapper that takes sbym; it is stored in FK_SB_YM.
    /// </summary>
    public static JObject JLJGFK_UP(string cpcode, string sbym)
    {
      Entities.YCSBEntities.YzqJLJGHXFKSQExpand jljgfkupExpand = new Entities.YCSBEntities.YzqJLJGHXFKSQExpand();
      jljgfkupExpand.CPCODE = cpcode;
      jljgfkupExpand.FK_CPCODE = cpcode;
      jljgfkupExpand.FK_SB_YM = sbym;
      return (JObject) YCSBWebService.Instance.JLJGFK_UP(jljgfkupExpand);
    }

    /// <summary>
    /// Builds the same YzqFKQueryExpand shape as JLJGFK_DOWN. The two differ only in which service
    /// method is called.
    /// </summary>
    public static JObject JLJGFK_SEL(string cpcode)
    {
      Entities.YCSBEntities.YzqFKQueryExpand jljgfkSelExpand = new Entities.YCSBEntities.YzqFKQueryExpand();
      jljgfkSelExpand.CPCODE = cpcode;
      jljgfkSelExpand.FK_CPCODE = cpcode;
      return (JObject) YCSBWebService.Instance.JLJGFK_SEL(jljgfkSelExpand);
    }

    public static JObject JLJGFK_DOWN(string cpcode)
    {
      Entities.YCSBEntities.YzqFKQueryExpand jljgfkDownExpand = new Entities.YCSBEntities.YzqFKQueryExpand();
      jljgfkDownExpand.CPCODE = cpcode;
      jljgfkDownExpand.FK_CPCODE = cpcode;
      return (JObject) YCSBWebService.Instance.JLJGFK_DOWN(jljgfkDownExpand);
    }
  }
}
