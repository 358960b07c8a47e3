using EvmeBex;
using ETRIMP_InterfaceClassLibraryLogic;

namespace MiroMex
{
    public partial class CustomerDeclarationQuery
    {
    }
}
