/*
 * Partial view-model logic for business-information checks on a declaration. Matching shyd_fk
 * records are copied into two grid collections whose visibility follows their contents. Trade
 * lines are filtered and marked before the shared ResultDataSet is read. An archived record is
 * turned into a print entity and sent either as a report or as a bad sheet. Failures in that step
 * are reported in a message box rather than rethrown.
 */
using System;
using System.Collections.ObjectModel;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;

using DetailEntities.SC;
using DetailEntities.WM;
using ETRIMP_BusinessLogic;
using ElraDor.Helper;
using ElraDor.WPFWindow;
using EvmeBex;
using Microsoft.Win32;

using OnlineDeclarationAppAppBizLogic;

namespace ZaltaVik.ViewModel
{
    public partial class DoubtfulPointInfoViewModel:ObservableObject
    {
           /// <summary>
           /// Each input drives its own grid. shfkex fills ColumnsQksmData and sets SecVis, while
           /// Accshkfex fills ColumnsQksmDataqk2 and sets FirVis. An empty input only hides its
           /// grid and leaves the grid collection as it was.
           /// </summary>
           public void GetSCJS_Info(ObservableCollection<shyd_fk> shfkex, ObservableCollection<shyd_fk> Accshkfex
            )
        {
            if (shfkex.Count > 0)
            {
                SecVis = Visibility.Visible;
                DataGridQuickUpdate.CopyCollection(ColumnsQksmData, shfkex);
            }
            else
            {
                SecVis = Visibility.Collapsed;
            }

            if (Accshkfex.Count > 0)
            {
                DataGridQuickUpdate.CopyCollection(ColumnsQksmDataqk2, Accshkfex);
                FirVis = Visibility.Visible;
            }
            else
            {
                FirVis = Visibility.Collapsed;
            }
        }

        public DataSet CalcleReportForData(
           ObservableCollection<ExportDetailDeclarationEntity> tradeList,
           shyd_fk entFK, bool ALLed, string cmcode)
        {
            // The first subset matches on ldlp_no and sb_no, and the second on ldlp_no and the
            // given cmcode. A line that meets both rules appears in both lists.
            var trlistJS = tradeList.Where(e => e.ldlp_no == entFK.ldlp_no && e.sb_no == entFK.sb_no).ToList();
            var trlistZh = tradeList.Where(e => e.ldlp_no == entFK.ldlp_no && e.cmcode == cmcode).ToList();

             // The Select sets Selected to ALLed on each matched entity, so the change also shows
             // in tradeList. ToList forces this to happen before SCJSpg and AccCalcle run.
             SCJSpg(trlistJS.Select(e => { e.Selected = ALLed; return e; }).ToList());
             AccCalcle(trlistZh.Select(e => { e.Selected = ALLed; return e; }).ToList());


            // Only the first row of the first table is read. A negative "sckj" makes the method
            // return null instead of the data set.
            return ResultDataSet.Tables[0].Rows[0].Field<int>("sckj") < 0 ? null : ResultDataSet;
        }
        public void IntelligentBussinessInformationCheck(string cmcode)
        {
            // CheckSysInfo is evaluated before BaoGuanGoods runs. Whether the grids are inserted
            // depends on that earlier result, not on anything BaoGuanGoods does.
            bool bindCHA = CheckSysInfo(cmcode);
           BaoGuanGoods();
            if(bindCHA)
            {
            Ins_shyc_bgd(ColumnsQksmData);
                Ins_shyc_bgd(ColumnsQksmDataqk2);
            }

            }

        private void ExecFK(shyd_fk shfkex,int exect)
        {
            bool? bsk = null;
            if (ResultDataSet.Tables != null)
            {
                // When exect is 2, bsk stays null, so no prompt is shown and nothing is inserted.
                if (exect != 2)
                { 
                    // The prompt gives the row count of the first result table and asks whether to
                    // view the doubtful-point records. Only OK leads to the insert below.
                    bsk = ETRIMP_MessageBoxWPF.Show(null, "抛单前存在" + ResultDataSet.Tables[0].Rows.Count + "条疑点信息，是否查看疑点信息？", ETRIMP_MessageBoxCaption.提示, ETRIMP_MessageBoxIcon.Information, ETRIMP_MessageBoxButtons.OKCancel);
            
                }

                if (bsk != null && bsk == true)
                {
                    IntelligentCheckScore.Ins_shyc_bgd(ResultDataSet.Tables[0]);
                }
            }
        }

        public void BaoGuanGoods()
        {
            // FirstOrDefault gives null when no archived record matches CurrentShydFk.ldlp_no, and
            // then nothing is built or sent.
            TemPrintEntity tem = LG.QueryableArchived.Where(e=>e.ldpl_no == CurrentShydFk.ldlp_no).Select(e => new TemPrintEntity {
                CurrentAgentUrl = e.UserUnitCode,
                CurrentAgentName = e.UserUnitName,
                CurrentUserName = e.UserPersonName,
                CurrentUserTel = e.UserPersonTel,
                CustomsCode = e.PresentCustomCode,
                ldpl_no = e.ldpl_no,
                reserved1 = e.SeaShippingDate.ToString("yyyy-MM-dd") ?? " ",
                vessel_name = e.VesselName,
                salesman = e.SalesPerson,
                EntrustingManCode = e.EntrustingManCode,
                EntrustingManName = e.EntrustingManName,

            }).FirstOrDefault();
            if (tem == null)
                return;

            // Fields are joined with single spaces, except that today's date, reserved1 and
            // UserManager are appended with no separator between them.
            tem.reserved2 = tem.CurrentAgentName + " " + tem.EntrustingManName + " " + tem.salesman + " " + tem.vessel_name + " " + tem.CustomsCode + " " + DateTime.Now.ToString("yyyy-MM-dd") + tem.reserved1 + tem.UserManager + " " + tem.CurrentAgentUrl + " " + tem.CurrentUserName + " " + tem.CurrentUserTel+ " "+tem.EntrustingManCode + " " + " ";
            try
            {
                string shyc_bgd = "#= (Base64|)LAkEAlnOvYrocflP9fTTBw== =#";
                shyc_bgd += "#= (Base64|)JQ6/MfOmksIpHnnhmrqijw== =#";
                SqlParameter[] sqlParameter = {
                       new SqlParameter{ ParameterName = "@ldlp_no",Value = tem.ldpl_no }
          };

            DataSet ds = SqlHelper.GetDataSet("#= (Base64|)ou6Ojgva3dZg3KOh/zDkrp0LJDNd1Rx9j81XRar1IvranBpESqYrTaGfyJpKrxCzcwNEMIke5FApxszrt1Fh1U5Bp9N3wwRBZni+SFwsB4/LHGXSr66qIUhDtL02jpmR =#", CommandType.Text,
               shyc_bgd, sqlParameter);


                // Three returned tables select the report path. Table 2 supplies the report rows,
                // and row 0 of table 1 supplies the "rktj" and "hz" values.
                if (ds.Tables.Count == 3)
                {

                    tem.AuditDate = DateTime.Now;



                    tem.CurrentOprName = App.CurrentUserInfo.EmployeeName;
                    tem.CurrentOprID = App.CurrentUserInfo.EmployeeName;


                    InsertReportTable(Guid.NewGuid().ToString(), out Guid reportCode, ds.Tables[2], reportEntity: new RepBadEntity(tem) { reserved2 = tem.reserved2, reserved1="#= (Base64|)mg4nZP2/u0q0R3bPUBLly1bwQ8z8YLSQCeQ8dEt5UbY= =#", reserved3 = ds.Tables[1].Rows[0]["rktj"].ToString(), reserved4 = ds.Tables[1].Rows[0]["hz"].ToString() });

                    
                }
                else
                {
                    string sqlTem = "#= (Base64|)eKjFSOZ4CnV9rWw6H7MnRAInRf6eDKqmaTEuJVRaxkTwTl/6tN6p7jTkmAYCPohsIARLivtgsB/m58Nle0h5AQ== =#";
                    // data_from records the outcome of SendBadSheet: 3 on success and 4 on
                    // failure.
                    if (SendBadSheet(tem, sqlTem))
                        tem.data_from = 3;
                    else
                        tem.data_from = 4;

                }
            }
            catch (Exception c1)
            {
                // The full exception text is shown to the user, and the method then returns
                // normally.
                ETRIMP_MessageBoxWPF.Show(null, c1.ToString()+"#= (Base64|)x8iA7ApVkio+XxgKxKt1eQ== =#", ETRIMP_MessageBoxCaption.提示, ETRIMP_MessageBoxIcon.Error, ETRIMP_MessageBoxButtons.OK);
            }
            finally
            {
           
            }

        }
    }
}
