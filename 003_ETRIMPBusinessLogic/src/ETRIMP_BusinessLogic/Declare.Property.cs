// Declare.property (029's feedback read-in reads o.property.DeclareNo of each package entry); it stands nowhere in the
// repository: written from that caller.
namespace ETRIMP_BusinessLogic
{
    public partial class Declare
    {
        /// <summary>申报单属性 of the package entry</summary>
        public DeclareProperty property = new DeclareProperty();

        public class DeclareProperty
        {
            /// <summary>报关单号 (empty until the package names one: the read-in skips such entries)</summary>
            public object DeclareNo = string.Empty;
        }
    }
}
