using EvmeBex;
using BELMETRA_InterfaceClassLibraryLogic;

namespace MiroMex
{
    public partial class CustomerDeclarationQuery
    {
    }
}
