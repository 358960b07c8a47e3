/*
 * Collects check failures for a declaration batch and sets up defaults for this view. ESB_Checked
 * reads the shared reportEntity and runs one header-and-goods check. It then runs one check per
 * row of reportEntity.mxList, and turns each non-empty message from ToCheckText into a
 * SerialNumberToRepeatEntity. GetDataAsync reports success with no rows, and the constructor fills
 * the year-month, batch, mode, number and timestamp fields.
 */
#region

using ETRIMP_Common;
using ElraDor.Helper;
using DradaZo;
using ETRIMP_IntegrationPlatWPF.Model;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Entities;
using Entities.MatchingDocuments;


#endregion

namespace ETRIMP_IntegrationPlatWPF.ViewModel.CheckData
    {
    public partial class ForeignTradeAgencyViewModel : CheckDataBase
        {
        #region 校验方法

        /// <summary>
        /// Returns an empty list when every check message is null or empty. Both record kinds use
        /// maxDigitalPlanNo as both number and serial number.
        /// </summary>
        private List<SerialNumberToRepeatEntity> ESB_Checked(string maxDigitalPlanNo)
            {
            var resultList = new List<SerialNumberToRepeatEntity>();

            var checkLogic = new IntelligentReportDataCheckLogic();

            //检查货物信息表信息与其他表是否都已发送表体任务
            var checkResult = ToCheckText(checkLogic.Chk_AllTables_Npc_No_ReInfo(reportEntity.Ys_pc, reportEntity.Yb_bz, maxDigitalPlanNo));

            if (!string.IsNullOrEmpty(checkResult))
                {
                var entiry = new SerialNumberToRepeatEntity
                    {
                        InfoTableName = InfoTableNames.表头信息及货物信息,
                        InfoNumber = maxDigitalPlanNo,
                        InfoSerialNum = maxDigitalPlanNo,
                        InfoErrorStatus = checkResult
                    };
                resultList.Add(entiry);
                }


            // An empty mxList means only the header check runs. The last argument is true when
            // IsHaveMx is false or the row's no is 1; with IsHaveMx true and no equal to 2, false
            // is passed.
            foreach (var mx in reportEntity.mxList)
                {
                //检查货单信息表信息
                checkResult = ToCheckText(checkLogic.Chk_AllTables_Hpc_No_ReInfo(reportEntity.Ys_pc, reportEntity.Yb_bz,
                    maxDigitalPlanNo, mx.Entry_id, mx.Ems_no,
                    !reportEntity.IsHaveMx || mx.no == 1));
                if (!string.IsNullOrEmpty(checkResult))
                    {
                    // InfoPc falls back to the report's Ys_pc when the row's Ck_pcno is null or
                    // empty.
                    var entiry = new SerialNumberToRepeatEntity
                        {
                            InfoTableName = InfoTableNames.货单信息,
                            InfoCkshFlag = mx.Ems_no,
                            InfoBnshFlag = mx.Entry_id,
                            InfoNumber = maxDigitalPlanNo,
                            InfoSerialNum = maxDigitalPlanNo,
                            InfoErrorStatus = checkResult,
                            InfoPc = string.IsNullOrEmpty(mx.Ck_pcno) ? reportEntity.Ys_pc : mx.Ck_pcno,
                            InfoCmcode = mx.Cmcode
                        };
                    resultList.Add(entiry);
                    }
                }

            return resultList;

            }

        #endregion

        #region 数据

        /// <summary>
        /// Declared async but never awaits, so it completes synchronously with true and an empty
        /// list.
        /// </summary>
        protected override async Task<Tuple<bool, List<BallInformationDataBase>>> GetDataAsync()
            {
            return new Tuple<bool, List<BallInformationDataBase>>(true, new List<BallInformationDataBase>());
            }

        #endregion


        #region DataBinding

        private string NowNum { get; set; }
        private string NowDateTime { get; set; }

        #endregion

        #region 构造方法

        public ForeignTradeAgencyViewModel()
            {
            this.Sbym = DateTime.Now.ToString("yyyyMM");
            this.Sbpc = string.Empty;
            this.CancelOrDeclare = "申报";

            this.NowNum = string.Empty;


            // Minute-precision timestamp, captured once when the view model is constructed.
            this.NowDateTime = DateTime.Now.ToString("yyyy-MM-dd HH:mm");
            }

        #endregion

        }
    }
