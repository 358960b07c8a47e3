/*
 * Carries three string values on top of Expand. The setters only store the value and raise no
 * change notification, and both dates stay unparsed text.
 */
namespace Entities.YCSBEntities
{
   public class BgdSQExpand : Expand
    {
       private string bGD_NO;
       public string BGD_NO
       {
           get { return bGD_NO; }
           set 
           {
               bGD_NO = value;
            }
       }
       private string sTART_LJ_DATE;
       public string START_LJ_DATE
       {
           get { return sTART_LJ_DATE; }
           set
           {
               // No format or ordering check links START_LJ_DATE to END_LJ_DATE.
               sTART_LJ_DATE = value;
           }
       }
       private string eND_LJ_DATE;
       public string END_LJ_DATE
       {
           get { return eND_LJ_DATE; }
           set
           {
               eND_LJ_DATE = value;
           }
       }
    }
}
