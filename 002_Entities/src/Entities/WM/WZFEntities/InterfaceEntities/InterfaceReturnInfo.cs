/*
 * Holds wtdb and rdxx as plain string lists, unlike InterfaceKhxxInfo's typed lists.
 */
using System.Collections.Generic;

namespace Entities.WM.WZFEntities.InterfaceEntities
{
    public class InterfaceReturnInfo
    {
        public List<string> wtdb;

        public List<string> rdxx;
    }
}
