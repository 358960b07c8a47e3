/*
 * A view model for a form that edits one tszl_sb record. LoadData fetches the row for a given
 * sb_ym and keeps its ss_ytse_lj as a base value. When the ss_ytse_ztz text box loses focus,
 * ss_ytse_lj is recomputed from that base. SaveCommand writes every field back in one UPDATE keyed
 * by tszlsb_ID and then closes the window. LoadData should run before any editing, or the base
 * stays 0. Failures in loading, focus handling and saving are logged and never rethrown.
 */
using ElraDor.Helper;
using System.Windows.Controls;
using ETRIMP_Common;
using ElraDor.Interactivity;
using DradaZo;
using DetailEntities.SC;
using System;
using System.Windows;
using System.Windows.Input;

namespace ETRIMP_IntegrationPlatWPF.ViewModel
{
    public class WinTSZLViewModel : ObservableObject
    {
        private readonly IntelligentReportDataCheckLogic m_DataCheckLogic;
        /// <summary>
        /// The ss_ytse_lj value as loaded, used as the fixed base that the typed ss_ytse_ztz amount
        /// is added to; it stays 0 if LoadData never ran or failed.
        /// </summary>
        private decimal dataValue = (decimal)0.00;
        private tszl_sb _dataEntity;
        #region property
        public tszl_sb DataEntity
        {
            get { return _dataEntity; }
            // Raising the change lets bindings switch to the entity that LoadData puts in place.
            set { _dataEntity = value; RaisePropertyChanged("DataEntity"); }
        }
        #endregion
        #region 构造函数
        public WinTSZLViewModel()
        {
            m_DataCheckLogic = new IntelligentReportDataCheckLogic();
            DataEntity = new tszl_sb();
        }
        #endregion
        #region 命令
        public ICommand LostFocusCommand
        {
            get
            {
                // Each read of the property builds a new command. Only a TextBox sender is
                // handled, and its Name is what chooses the field.
                return new RelayCommand<ExCommandParameter>((p) =>
                {
                    try
                    {
                        if (p.Sender is TextBox)
                        {
                            TextBox tb = (TextBox)p.Sender;
                            UpdateDate(tb.Name, tb.Text);
                        }
                    }
                    catch (Exception ex)
                    {
                        CommonFunctions.WriteExceptionLog(ex, "文本框失去焦点时出现问题!");
                    }
                });
            }
        }
        private void UpdateDate(string fieldName, string fieldValue)
        {
            // The name check is case-sensitive and every other field is ignored. For example, if
            // the loaded ss_ytse_lj is 100 and 25 is typed, the total becomes 125; typing 30
            // afterwards gives 130, not 155, because the base is always dataValue.
            if (fieldName.Equals("ss_ytse_ztz"))//手动填写的ss_ytse_ztz的时候特殊处理
            {
                DataEntity.ss_ytse_lj = dataValue + CommonFunctions.ToDecimal(fieldValue);
            }
        }
        #endregion preview command
        #region save command
        public ICommand SaveCommand
        {
            get
            {
                // The window closes only after UpdateData returns, so a failed save leaves it open
                // and logs the error.
                return new RelayCommand<Window>((p) => {
                    try
                    {
                        UpdateData();
                        if (p != null)
                        {
                            p.Close();
                        }
                    }
                    catch (Exception ex)
                    {
                        CommonFunctions.WriteExceptionLog(ex, "加载数据出现异常");
                    }
                });
            }
        }

        public void UpdateData()
        {
            // Numeric fields are concatenated unquoted using their default string form. Only note,
            // flag and bsy are quoted and passed through EscapeSql. The row to update is chosen by
            // tszlsb_ID.
            string strSql = string.Empty;
            //ss_ytse_lj由手动填写的ss_ytse_ztz汇总计算出来
            strSql = "update tszl_sb set sb_ym=" + DataEntity.sb_ym + ",dqck_num=" + DataEntity.dqck_num
                + ",dqck_rec=" + DataEntity.dqck_rec + ",qqck_num=" + DataEntity.qqck_num + ",qqck_rec=" + DataEntity.qqck_rec
                + ",gjys_num=" + DataEntity.gjys_num + ",gjys_rec=" + DataEntity.gjys_rec + ",yfsj_num=" + DataEntity.yfsj_num
                + ",yfsj_rec=" + DataEntity.yfsj_rec + ",syyk_num=" + DataEntity.syyk_num + ",syyk_rec=" + DataEntity.syyk_rec
                + ",tshz_num=" + DataEntity.tshz_num + ",inv_num=" + DataEntity.inv_num
                + ",ck_usd_amt=" + DataEntity.ck_usd_amt
                + ",ckbgd_num=" + DataEntity.ckbgd_num
                + ",dlck_num=" + DataEntity.dlck_num 
                + ",hxd_num=" + DataEntity.hxd_num
                +",yqzm_num="+DataEntity.yqzm_num+",qtpz_num=" + DataEntity.qtpz_num
                + ",yfsjdj_num=" + DataEntity.yfsjdj_num + ",yfsjht_num=" + DataEntity.yfsjht_num + ",yfsjfp_num=" + DataEntity.yfsjfp_num
                + ",yfsjpz_num=" + DataEntity.yfsjpz_num + ",ljjk_num=" + DataEntity.ljjk_num + ",ljjk_rec=" + DataEntity.ljjk_rec
                + ",scdj_num=" + DataEntity.scdj_num + ",scdj_rec=" + DataEntity.scdj_rec + ",schx_num=" + DataEntity.schx_num + ",schx_rec=" + DataEntity.schx_rec + ",bslj_num=" + DataEntity.bslj_num + ",bslj_rec=" + DataEntity.bslj_rec
                + ",msyc_num=" + DataEntity.msyc_num + ",msyc_rec=" + DataEntity.msyc_rec
                + ",jk_usd_amt=" + DataEntity.jk_usd_amt
                + ",jkbgd_num=" + DataEntity.jkbgd_num
                + ",dljk_num=" + DataEntity.dljk_num
                + ",ss_ytse=" + DataEntity.ss_ytse + ",ss_ytse_lj=" + DataEntity.ss_ytse_lj + ",note='" + EscapeSql(DataEntity.note) + "'"
                + ",flag='" + EscapeSql(DataEntity.flag) + "',bsy='" + EscapeSql(DataEntity.bsy) + "' where tszlsb_ID=" + DataEntity.tszlsb_ID + " ";
            // The whole record is written by this one statement.
            m_DataCheckLogic.ExecuteSql(strSql);
        }

        private static string EscapeSql(object value)
        {
            // Doubling each quote keeps the text inside its literal, so it's becomes it''s. A null
            // value is written as an empty string.
            return value == null ? string.Empty : value.ToString().Replace("'", "''");
        }
        #endregion

        /// <summary>
        /// 根据申报月份获取统计资料申报表数据
        /// </summary>
        /// <param name="sb_ym"></param>
        public void LoadData(string sb_ym)
        {
            try
            {
                // Only the first result is used. An empty result throws, and because the
                // assignment never happens, DataEntity and dataValue keep their previous values.
                DataEntity = m_DataCheckLogic.GetTszlDataBySbym<DetailEntities.SC.tszl_sb>(sb_ym)[0];
                // This captures the base before any edits, which UpdateDate relies on.
                dataValue = DataEntity.ss_ytse_lj;
            }
            catch (Exception ex)
            {
                CommonFunctions.WriteExceptionLog(ex, "加载数据出现异常");
            }
        }

        #region cancel command
        public ICommand CancelCommand
        {
            get
            {
                // Closing here skips UpdateData, so edits remain in DataEntity but are never
                // written.
                return new RelayCommand<Window>((p) =>
                {
                    if (p != null)
                    {
                        p.Close();
                    }
                });
            }
        }
        #endregion
    }
}
