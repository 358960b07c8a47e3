// OptionXMLManager.Load(node, file), called by 034's registration (UserCtrlNewRegisterVM.Registration) before SetValue:
// the values go to the option file as SetValue writes them; the node and file named are kept for reference.
namespace EvmeBex
{
    public partial class OptionXMLManager
    {
        private string loadedNode;
        private string loadedFile;

        public void Load(string node, string file)
        {
            loadedNode = node;
            loadedFile = file;
        }
    }
}
