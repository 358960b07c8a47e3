/*
 * Carries three string values on an Expand-derived type through plain setters that raise no change
 * notice. The public names SB_YM and DZTYPE differ from their backing field names.
 */
using Entities;

namespace Entities.YCSBEntities
{
    public class DZYSUploadExpand : Expand
    {
        private string _DeclarationPeriod;
        private string _ElectronicType;
        private string _ATTA;

        public string SB_YM
        {
            get { return this._DeclarationPeriod; }
            set { this._DeclarationPeriod = value;}
        }
        public string DZTYPE
        {
            get { return this._ElectronicType; }
            set { this._ElectronicType = value;}
        }
        public string ATTA
        {
            get { return this._ATTA; }
            set { this._ATTA = value;}
        }
     }
}
