/*
 * Wraps a single InterfaceKhxxInfo payload in a public field named data.
 */
namespace Entities.WM.WZFEntities.InterfaceEntities
{
    public class InterfaceKhxxData
    {
        public InterfaceKhxxInfo data;
    }
}
