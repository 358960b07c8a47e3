/*
 * Defines plain data classes for a service message. A ServiceEntity wraps one ServiceBody, which
 * splits into a Head of transaction and return-status fields and a Body holding QS001 and QS002
 * parts. Head.EXPAND is typed as the base Expand, so either subclass declared here can be assigned
 * to it to carry extra fields.
 */
using Entities.InvoiceEntities;
using Entities.YCSBEntities;
using System.Collections.Generic;

namespace Entities.EVBEVELEntities
{
    public class ServiceEntity
    {
        public ServiceBody SERVICE { get; set; }
    }
    public class ServiceBody
    {
        public Head HEAD { get; set; }
        public Body BODY { get; set; }
    }
    public class Head
    {
        public string CHANNEL_ID { get; set; }
        public string TRAN_ID { get; set; }
        public string TRAN_SWCODE { get; set; }
        public string TRAN_TOKEN { get; set; }
        public string TRAN_SEQ { get; set; }
        public string TRAN_DATE { get; set; }
        public RtnStatusInfo RTN_STATUS_INFO { get; set; }
        public RtnDataInfo RTN_DATA_INFO { get; set; }
        public Expand EXPAND { get; set; }
    }
    public class RtnStatusInfo
    {
        public string RTN_CODE { get; set; }
        public string RTN_MSG { get; set; }
        public string code { get; set; }
        public string msg { get; set; }
    }
    public class RtnDataInfo
    {
        /// <summary>
        /// Page totals and page numbers are strings, so any numeric check or arithmetic must parse
        /// them first.
        /// </summary>
        public string PAGE_TOTAL_NUM { get; set; }
        public string PAGE_NUM { get; set; }
    }
    public class Body
    {
        public QS001 QS001 { get; set; }
        public QS002 QS002 { get; set; }
    }
    public class RZFPQueryExpand : Expand
    {
        public string FK_CPCODE { get; set; }
    }
    public class RiskInfoQueryExpand : Expand
    {
        /// <summary>
        /// No list is created by default, so TABLE is null until it is assigned.
        /// </summary>
        public List<RiskInfoQuery> TABLE { get; set; }
        public string PAGE_PER_NUM { get; set; }
        public string PAGE_NEXT_NUM { get; set; }
    }
}
