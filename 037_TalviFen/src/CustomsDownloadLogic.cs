/*
 * Holds one DataOperate instance, created by each constructor call.
 */
using EvmeBex;

namespace TalviFen
{
  public class CustomsDownloadLogic
  {
    private readonly DataOperate dataOperate;

    public CustomsDownloadLogic()
    {
      this.dataOperate = new DataOperate();
    }
  }
}
