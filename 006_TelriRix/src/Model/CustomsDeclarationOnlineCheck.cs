using Entities.CustomsDeclaration;

namespace TelriRix.Model
{
    /// <summary>the request of the online commodity-code check (DataCheckVM.GetCmnameValue): trade name, enterprise and code</summary>
    public class CustomsDeclarationModel
    {
        public string tradename { get; set; }
        public string enterprisecode { get; set; }
        public string cmcode { get; set; }
    }

    /// <summary>a declaration of the white list the online check runs for: ADCode is the customs number it is sent under</summary>
    public class CustomsDeclarationByWhiteList : CustomsDeclarationForExport
    {
        public string ADCode { get; set; }
    }
}

namespace Entities.CustomsDeclaration
{
    /// <summary>a declaration with the password of its customs account (cus_pass), as the online check reads it</summary>
    public class CustomsDeclaration : CustomsDeclarationForExport
    {
        public string cus_pass { get; set; }
    }
}
