using Microsoft.Reporting.WinForms;
using System.Collections.Generic;
using System.Data;
using DradaZo;
using ETRIMP_Common;

namespace ETRIMP_IntegrationPlatWPF.Model
{
    //为报表打印类提供实体数据(存储待打印的各类数据)
    public class PrintCollectionEntity
    {
        /// <summary>
        /// 打印表单类型(例如:需求计划表)
        /// </summary>
        public string PrintTableName { get; set; }

        /// <summary>
        /// 打印表单数据集合(例如:list<ABC>)
        /// </summary>
        public List<object> PrintTableListData { get; set; }

        /// <summary>
        /// 打印表单数据DataSet(例如:DataSet<ABC>)
        /// </summary>
        public DataSet PrintTableDsData { get; set; }

        /// <summary>
        /// 打印报表名称(例如:DemandPlanReport.rdlc)
        /// </summary>
        public string PrintTableReportName { get; set; }

        /// <summary>
        /// 打印表单所需参数列表
        /// </summary>
        public List<ReportParameter> PrintReportParameterList { get; set; }

        /// <summary>
        /// 打印表单版本类型
        /// </summary>
        public string CurrentSBVersionType { get; set; }

        /// <summary>the report's code, its set of codes (the declaration system), title and bound data (the quick declaration's print list)</summary>
        public string reportCode { get; set; }
        public string reportCodes { get; set; }
        public string Title { get; set; }
        public object ReportBind { get; set; }
    }
}
