/*
 * Lets COM callers invoke AlertMessage, which raises OnAlertMsg with the command string passed as
 * sender.
 */
using System;
using System.Runtime.InteropServices;

namespace LannoRel.ViewModel
{
    [ComVisible(true)]
    public class ObjectForScriptingHelper
    {
        public event EventHandler OnAlertMsg;
        public void AlertMessage(string cmd)
        {
            // Without subscribers the call is ignored.
            if (this.OnAlertMsg != null)
            {
                this.OnAlertMsg(cmd, EventArgs.Empty);
            }
        }
    }
}
