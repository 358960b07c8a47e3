/*
 * Groups two public list fields, wtdb and rdxx, which are null until assigned.
 */
using System.Collections.Generic;

namespace Entities.WM.WZFEntities.InterfaceEntities
{
    public class InterfaceKhxxInfo
    {
        public List<InterfaceWtdbInfo> wtdb;

        public List<InterfaceRdxxInfo> rdxx;
    }
}
