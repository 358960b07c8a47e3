/*
 * Sets up the shared state of this partial class and maps a node name to a column name. The
 * instance constructor creates six empty collections and then calls ConfigInit. The static
 * constructor creates one DataOperate shared by every instance. EditWMColumnName checks rules
 * based on the node name and table name, returns the first matching text from LookupText, and
 * otherwise returns the node name unchanged.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ETRIMP_Common;
using ETRIMP_BusinessLogic;
using EvmeBex;
using StringResources;


namespace OnlineDeclarationAppAppBizLogic
{
    public partial class FeedBackClassLibrary
    {
        public FeedBackClassLibrary()
        {
            // All six collections exist before ConfigInit is called, so none of them is null while
            // it runs.
            jhOldField = new List<string>();
            jhSbFieldDic = new Dictionary<string, string>();
            jhFkFieldDic = new Dictionary<string, string>();
            hzOldField = new List<string>();
            HzSbFieldMap = new Dictionary<string, string>();
            HzFkFieldMap = new Dictionary<string, string>();
            this.ConfigInit();
        }
        static FeedBackClassLibrary()
        {
            // This runs once for the type before its first use, so every instance shares this
            // single DataOperate.
            dataOperate = new DataOperate();
        }

        internal static string LookupText(int id)
        {
            // Every text this file compares or returns is resolved here at run time from its
            // numeric id.
            return StringTable.Get(id);
        }

        /// <summary>
        /// The rules are checked from top to bottom and the first match returns. A null nodeName
        /// throws on Equals.
        /// </summary>
        public string EditWMColumnName(string nodeName, string m_table_name)
        {
            if (nodeName.Equals(LookupText(83072)))
            {
                if (m_table_name == LookupText(2882) || m_table_name == LookupText(8336))
                {
                    return LookupText(83088);
                }
            }
            // The table name, with text 4018 added on both sides, must appear inside text 82954.
            if (nodeName.Equals(LookupText(82936)) && LookupText(82954).Contains(LookupText(4018) + m_table_name + LookupText(4018)))
            {
                return LookupText(83052);
            }
            if (m_table_name == LookupText(83342))
            {
                if (nodeName.Equals(LookupText(83366)))
                {
                    return LookupText(83382);
                }
                if (nodeName.Equals(LookupText(83394)))
                {
                    return LookupText(83416);
                }
                if (nodeName.Equals(LookupText(83432)))
                {
                    return LookupText(81470);
                }
                // Node 83432 returns 81470 immediately, so it never goes on to become 83448.
                if (nodeName.Equals(LookupText(81470)))
                {
                    return LookupText(83448);
                }
            }
            if (m_table_name == LookupText(83460))
            {
                if (nodeName.Equals(LookupText(83482)))
                {
                    return LookupText(81504);
                }
                if (nodeName.Equals(LookupText(79780)))
                {
                    return LookupText(83498);
                }
                if (nodeName.Equals(LookupText(83518)))
                {
                    return LookupText(83532);
                }
                if (nodeName.Equals(LookupText(83546)))
                {
                    return LookupText(83568);
                }
                // This reverses the previous rule. The return stops the two rules from undoing
                // each other.
                if (nodeName.Equals(LookupText(83568)))
                {
                    return LookupText(83546);
                }
            }
            if (m_table_name == LookupText(83584) && nodeName.Equals(LookupText(83122)))
            {
                return LookupText(83138);
            }
            // This rule holds for any table, but only when no earlier rule matched.
            if (nodeName.Equals(LookupText(83248)))
            {
                return LookupText(26678);
            }
            return nodeName;
        }
    }
}
