// The write-back state of the supervision results that 014's feedback read-in (WinYZQFKViewModel.SCXmlAndDecrypt) records after
// the write-back; written from that caller: option.xml's GlobalData/recoverAddress, "1" when written back.
namespace EvmeBex
{
    public partial class OptionXMLManager
    {
        /// <summary>records whether the supervision results were written back (address: the caller passes "", unused)</summary>
        public bool recoverAddress(bool recovered, string address)
        {
            return SetOptionValue("recoverAddress", recovered ? "1" : "0");
        }
    }
}
