// Members of IntelligentBussinessInformationCheckScore that 014's doubtful-point screen
// (DoubtfulPointInfoViewModel, field informationCheckScore) calls but that stand nowhere in the repository,
// written from those calls. Tables and columns come from the entities the callers read
// (shyd_fk, ycsblshInfo); values go in as conditions/parameters.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using EvmeBex;

namespace OnlineDeclarationAppAppBizLogic
{
    public partial class IntelligentBussinessInformationCheckScore
    {
        private static Tuple<string, QueryCondition, object>[] Where(string column, object value)
        {
            return new[] { new Tuple<string, QueryCondition, object>(column, QueryCondition.等于, value ?? string.Empty) };
        }

        /// <summary>生产企业审核反馈: the feedback records (shyd_fk) of the declaration YCID.</summary>
        public ObservableCollection<T> YcsbReadSCfk<T>(string ycid)
        {
            return new ObservableCollection<T>(dao.Query<T>("shyd_fk", Where("FK_ID", ycid)));
        }

        /// <summary>外贸企业审核反馈: the feedback records (shyd_fk) of the declaration YCID.</summary>
        public ObservableCollection<T> YcsbReadWMfk<T>(string ycid)
        {
            return new ObservableCollection<T>(dao.Query<T>("shyd_fk", Where("FK_ID", ycid)));
        }

        /// <summary>系统参数: the T_SYSCONFIG row of this parameter number (CanshuBH; value in CanshuL), null when none.</summary>
        public object GetSysConfig(string key)
        {
            DataSet ds = dao.GetDsByTableNameAndWhere("T_SYSCONFIG", Where("CanshuBH", key));
            if (ds == null || ds.Tables.Count == 0 || ds.Tables[0].Rows.Count == 0)
                return null;
            return ds;
        }

        /// <summary>审核反馈成果: the feedback records of the project (projects[0]: project code in FK_ID, projects[1]: batch in PC).</summary>
        public DataSet GetAuditFeedBack(string[] projects)
        {
            var condition = new List<Tuple<string, QueryCondition, object>>();
            condition.Add(new Tuple<string, QueryCondition, object>("FK_ID", QueryCondition.等于, projects.Length > 0 ? projects[0] ?? string.Empty : string.Empty));
            if (projects.Length > 1)
                condition.Add(new Tuple<string, QueryCondition, object>("PC", QueryCondition.等于, projects[1] ?? string.Empty));
            return dao.GetDsByTableNameAndWhere("shyd_fk", condition.ToArray());
        }
    }
}
