/*
 * Holds one row of export declaration values in nine private fields. Each field is exposed through
 * a public read-write property with no validation, conversion or change notification, so values
 * come back exactly as stored. Strings stay null and the two decimal amounts stay at 0m until set.
 * Two static methods return constant flags and read no instance state.
 */
using System.Runtime.CompilerServices;

namespace ETRIMP_ControlLibrary
{
    /// <summary>
    /// Only the implicit parameterless constructor exists, so an instance starts empty and is
    /// filled through the setters.
    /// </summary>
    public class ShowExportDeclaration
    {
        /// <summary>
        /// Backing field for mddm. Field names and property names differ, so code that binds or
        /// reflects by property name sees mddm, not shipmentReference.
        /// </summary>
        private string shipmentReference;
        private string cmCode;
        private string cmNameGg;
        /// <summary>
        /// Held as a string, so sldw accepts any text and nothing here parses it as a number.
        /// Arithmetic with yb_price needs a conversion first.
        /// </summary>
        private string soldWeight;
        private string materialDescription;
        /// <summary>
        /// These amounts are decimal so money totals avoid binary rounding. Nothing here ties
        /// yb_amt to yb_price or the weight.
        /// </summary>
        private decimal unitPrice;
        private decimal totalAmount;
        private string biCode;
        private string zmName;

        /// <summary>
        /// The get and set accessors of every property are marked NoInlining, so each read and
        /// write is a real method call.
        /// </summary>
        public string mddm
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return shipmentReference;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set {
                shipmentReference = value;
            }
        }

        /// <summary>
        /// Like every setter here, this stores null or empty text without a check.
        /// </summary>
        public string cmcode
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return cmCode;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set {
                cmCode = value;
            }
        }

        public string cmnamegg
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return cmNameGg;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set {
                cmNameGg = value;
            }
        }

        public string sldw
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return soldWeight;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set {
                soldWeight = value;
            }
        }

        public string spxh
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return materialDescription;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set {
                materialDescription = value;
            }
        }

        public decimal yb_price
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return unitPrice;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set {
                unitPrice = value;
            }
        }

        public decimal yb_amt
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return totalAmount;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set {
                totalAmount = value;
            }
        }

        /// <summary>
        /// Stored and returned as given, with no link to any other field.
        /// </summary>
        public string bicode
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return biCode;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set {
                biCode = value;
            }
        }

        public string zm_name
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return zmName;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set {
                zmName = value;
            }
        }

        /// <summary>
        /// Returns true unconditionally, so a check on it always takes the allowed branch.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool IsExportAllowed()
        {
            return true;
        }

        /// <summary>
        /// Returns false unconditionally, the opposite of IsExportAllowed. It reads no fields, so
        /// its answer is the same for every instance.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool IsExportBlocked()
        {
            return false;
        }
    }
}
