/*
 * Holds eight string values as plain auto-properties with no logic, so each starts null and
 * accepts any string.
 */
namespace Entities.WM.WZFEntities.InterfaceEntities
{
    public class InterfaceRdxxInfo
    {
        
        public string khxxID { get; set; }

        public string nsrdjNo { get; set; }

        public string name { get; set; }

        public string cpcode { get; set; }

        public string shxyNo { get; set; }

        public string bkname { get; set; }

        public string accNo { get; set; }

        /// <summary>
        /// Like the others, viewID is not checked or tied to another property.
        /// </summary>
        public string viewID { get; set; }
    }
}
