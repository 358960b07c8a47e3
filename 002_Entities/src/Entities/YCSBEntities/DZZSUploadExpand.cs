/*
 * Extends DZYSUploadExpand with two more plain string properties, so an instance holds five values
 * in all, and YS_SB_ID is stored in the field _TaxDeclarationId.
 */
using Entities;

namespace Entities.YCSBEntities
{
    public class DZZSUploadExpand: DZYSUploadExpand
    {
        private string _SB_MODE;
        private string _TaxDeclarationId;

        public string SB_MODE
        {
            get { return this._SB_MODE; }
            set { this._SB_MODE = value;}
        }
        public string YS_SB_ID
        {
            get { return this._TaxDeclarationId; }
            set { this._TaxDeclarationId = value;}
        }
     }
}
