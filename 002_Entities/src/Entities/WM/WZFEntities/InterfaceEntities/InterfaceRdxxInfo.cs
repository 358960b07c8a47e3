namespace Entities.WM.WZFEntities.InterfaceEntities
{
    /// <summary>
    /// Flat taxpayer summary for the external interface. Its property names match the scdb_info
    /// properties they mirror, except viewID, which corresponds to view_ID.
    /// </summary>
    public class InterfaceRdxxInfo
    {
        
        public string KhxxId { get; set; }

        public string NsrdjNo { get; set; }

        public string Name { get; set; }

        public string cpcode { get; set; }

        public string ShxyNo { get; set; }

        public string bkname { get; set; }

        public string AccountNumber { get; set; }

        /// <summary>
        /// Named viewID, without the underscore used in scdb_info.view_ID, so name-based mapping
        /// between the two will not match it.
        /// </summary>
        public string viewID { get; set; }
    }
}
