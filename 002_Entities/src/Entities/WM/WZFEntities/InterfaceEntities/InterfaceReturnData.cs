/*
 * Reply shape: message and flag strings, an err holding string lists, and a list of data items.
 */
using System.Collections.Generic;

namespace Entities.WM.WZFEntities.InterfaceEntities
{
    public class InterfaceReturnData
    {
        public string message;

        public string flag;

        public InterfaceReturnInfo err;

        public List<InterfaceReturnRdxxInfo> data;
    }
}
