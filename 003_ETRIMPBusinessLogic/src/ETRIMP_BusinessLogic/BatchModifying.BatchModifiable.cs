/*
 * Decides whether an item, given by a code and a kind, may be batch modified, by comparing both
 * strings with fixed entries fetched by number from a shared string table; string == compares
 * ordinally, so case and spacing must match exactly.
 */
using System.Xml.Serialization;
using Entities;

using EvmeBex;
using DataAccess_SystemInfo;

namespace ETRIMP_BusinessLogic
{
    public partial class BatchModifying
    {
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private bool IsBatchModifiable(string code, string kind)
        {
            // These first two codes qualify whatever the kind is.
            if (code == DecodeString(26830))
            {
                return true;
            }
            if (code == DecodeString(34724))
            {
                return true;
            }
            // The next four codes qualify only together with this kind, and the one after only
            // with the kind checked below.
            if (kind == DecodeString(29694))
            {
                if (code == DecodeString(166))
                {
                    return true;
                }
                if (code == DecodeString(34746))
                {
                    return true;
                }
                if (code == DecodeString(34006))
                {
                    return true;
                }
                if (code == DecodeString(174))
                {
                    return true;
                }
            }
            if (kind == DecodeString(16830))
            {
                if (code == DecodeString(30336))
                {
                    return true;
                }
            }
            // Any other pairing of code and kind is rejected.
            return false;
        }

        /// <summary>
        /// Hidden string by number (the string table of StringResources, which returns string.Empty).
        /// </summary>
        private static string DecodeString(int id)
        {
            // The table is read again on every call; nothing here caches the result.
            return StringResources.HiddenStrings.Get(id);
        }
    }
}
