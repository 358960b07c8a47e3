// The step 014's feedback read-in (WinYZQFKViewModel.SCXmlAndDecrypt) runs after importing the business-document XML; written from
// that caller: the time the feedback was processed goes to option.xml (GlobalData/ProcessResultTime).
using System;
using EvmeBex;

namespace ETRIMP_BusinessLogic
{
    public partial class PlatformProcessing
    {
        public void SaveProcessResult()
        {
            new OptionXMLManager().SetOptionValue("ProcessResultTime", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
        }
    }
}
