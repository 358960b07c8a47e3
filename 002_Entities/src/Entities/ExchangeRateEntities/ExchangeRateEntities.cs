using System.Data;

namespace Entities.ExchangeRateEntities
{
    public partial class BicodesResultSel
    {
        /// <summary>
        /// Public fields rather than properties, so they are not visible to property-based data
        /// binding.
        /// </summary>
        public DataTable bicodes;

        /// <summary>Called by the constructor; nothing in the code says what it sets, so the fields keep their defaults.</summary>
        private static void Initialize(object target) { }

        public BicodesResultSel()
        {
            // Initialize is defined in another part of this partial class and runs on every
            // construction.
            Initialize(this);
        }
    }

    public partial class BicodesResultIns
    {
        public string success_flag;
        public string success_msg;

        /// <summary>Called by the constructor; nothing in the code says what it sets, so the fields keep their defaults.</summary>
        private static void Initialize(object target) { }

        public BicodesResultIns()
        {
            Initialize(this);
        }
    }
}
