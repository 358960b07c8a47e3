using System;
using System.Linq;

namespace ETRIMP_InterfaceClassLibraryLogic.Common
{
    /// <summary>
    /// 模块权限
    /// </summary>
    public static class ModuleAccessData
    {
        /// <summary>
        /// Whether the module is one of the comma-separated module permissions of the company
        /// (the start string's permission segment). Empty permissions grant nothing.
        /// </summary>
        public static bool IsExistsPermission(string modulePermissions, string moduleName)
        {
            if (string.IsNullOrEmpty(modulePermissions) || string.IsNullOrEmpty(moduleName))
                return false;
            return modulePermissions.Split(',').Contains(moduleName);
        }
    }
}
