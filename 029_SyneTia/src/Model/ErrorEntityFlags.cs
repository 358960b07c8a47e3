// The error entities' start-up (FieldExistsCheck / 初始化), which their constructors call but no file declares:
// written from those callers. Every error flag of the entity starts cleared.
using System.Linq;
using System.Reflection;
using ElraDor.Helper;

namespace SyneTia.Model
{
    public static class ErrorEntityFlags
    {
        /// <summary>each bool flag of the error entity set to false</summary>
        public static void FieldExistsCheck(this ObservableObject self, object errorEntity)
        {
            foreach (PropertyInfo p in errorEntity.GetType().GetProperties().Where(p => p.PropertyType == typeof(bool) && p.CanWrite))
                p.SetValue(errorEntity, false, null);
        }
    }

    public partial class SCWtckInfoTaxErrorEntiy
    {
        /// <summary>初始化: every error flag cleared</summary>
        private void 初始化()
        {
            this.FieldExistsCheck(this);
        }
    }
}
