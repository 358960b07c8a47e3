/*
 * A request model of string-valued properties with public getters and setters, so callers set only
 * the fields they need; the two deal times and the need-count flag are also held as strings.
 */
using System;

namespace LannoRel.Model
{
    public class JkSdRequestParam
    {
        public String entryId { get; set; }
        public String taxId { get; set; }
        public String billNo { get; set; }
        public String contrNo { get; set; }
        public String ownerName { get; set; }
        public String taxType { get; set; }
        public String declPort { get; set; }
        public String handOrgName { get; set; }
        public String protocolNo { get; set; }
        public String extendField1 { get; set; }
        public String dealTimeStart { get; set; }
        public String dealTimeEnd { get; set; }
        public String isNeedCount { get; set; }

    }
}
