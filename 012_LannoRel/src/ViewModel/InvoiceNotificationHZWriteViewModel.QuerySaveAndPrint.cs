/*
 * Queries, saves and prints invoice write-back data in a WPF view model that pairs FpDetailInfo
 * invoices with kp_tzd notices and kp_tzd_glxx links. QueryData can zero checks and quantities
 * before the base reload, and OpenSelectItemDetail passes the selected invoice to LoadData.
 * AddNewItem is the main path. It deletes existing rows through InvoiceDataLogic, stamps ids and
 * audit fields on links, and reshapes the tzdList and glxxList of each selected invoice. It then
 * saves notices and links, writes the invoices and reports the outcome through the shared
 * LowerRightMsgViewModel.Current. Each of these steps sets WaitImg true while it runs and false
 * afterwards; AddNewItem does so in finally.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using System.Windows;

using ElraDor.Helper;
using ElraDor.ViewModel;
using ElraDor.WPFWindow;

using SeldaLix;
using LannoRel.Model;
using ETRIMP_Common;
using Entities;
using Entities.WM.RiskControlEntities;

namespace LannoRel.ViewModel
{
    /// <summary>
    /// 开票申请信息ViewModel
    /// </summary>
    public class InvoiceNotificationHZWriteViewModel : ObservableObject
    {
        #region  查询

        /// <summary>
        /// 查询数据
        /// </summary>
        public override void QueryData()
        {
            //蒙版
            this.WaitImg = true;

            //清空选择框
            if (CheckedAllFlag == true)
            {
                // This runs only when CheckedAllFlag compares equal to true. Otherwise checks and
                // quantities stay as they were when the base reload runs.
                ClearCheckBox();
            }
            //重新加载
            base.QueryData();
            //蒙版
            WaitImg = false;
        }

        /// <summary>
        /// 展示页面信息
        /// </summary>
        public override void OpenSelectItemDetail()
        {
            // SelectItem is passed as it is. LoadData returns at once on null, so opening with
            // nothing selected only toggles WaitImg.
            this.WaitImg = true;
            LoadData(SelectItem);
            this.WaitImg = false;
        }

        /// <summary>
        /// 加载页面信息
        /// </summary>
        /// <param name="item"></param>
        private void LoadData(FpDetailInfo item)
        {
            // A null item returns before SelectFpDetailItem is touched, so the previous selection
            // stays in place.
            if (item == null)
            {
                return;
            }

            // AddNewItem reads this property right after calling LoadData and binds it as the
            // DataContext of mainStackPanel.
            this.SelectFpDetailItem = item;

            #region 合计额计算
            foreach (FpDetailInfo p in FpDetailList)
            {
                decimal totalQnt = 0;
                p.glxxList.ForEach((i) =>
                {
                    if (i.bgd_no == item.bgd_no)
                    {
                        totalQnt += i.dq_qnt;
                    }

                });
            }
            #endregion

        }

        public void CheckChuck(FpDetailInfo item) 
        {
            decimal wkqnt = 0;
            // SelectItemKp_tzd is cast with as to kp_tzd_glxx. When it is not that type the cast
            // yields null, and reading bgd_no throws NullReferenceException.
            item.glxxList.ForEach((i) =>
            {
                if (i.bgd_no == (SelectItemKp_tzd as kp_tzd_glxx).bgd_no)
                {
                    wkqnt += i.dq_qnt;
                }
            });
            // This second pass zeroes wk_qnt on every link of the item whose bgd_no matches the
            // selected link. For example, one match with dq_qnt 5 and wk_qnt 2 moves the running
            // total from 5 to 3.
            item.glxxList.ForEach((i) =>
            {
                if (i.bgd_no == (SelectItemKp_tzd as kp_tzd_glxx).bgd_no)
                {
                    wkqnt -= i.wk_qnt;
                    i.wk_qnt = 0;
                }

            });
        }

        /// <summary>
        /// 通知单选中事件
        /// </summary>
        public override void ChangeChecked()
        {
        }

        /// <summary>
        /// 清除用户选择
        /// </summary>
        private void ClearCheckBox()
        {
            // The empty catch swallows any exception, for example a null glxxList, and leaves the
            // clearing partly done with nothing logged.
            try
            {
                // 清空通知单选择
                foreach (kp_tzd ktd in TzdDetailList)
                {
                    if (ktd.Checked == true)
                    {
                        ktd.Checked = false;
                    }
                }
                // 清空发票开票和回写数量
                for (int i = 0; i < FpDetailList.Count; i++)
                {
                    //回写数量清零
                    FpDetailList[i].glxxList.ForEach((j =>
                    {
                        // Both wk_qnt and dq_qnt are zeroed on every link of every invoice in
                        // FpDetailList, not only on the selected invoices.
                        j.wk_qnt = 0;
                    }));

                    //开票数量清零
                    FpDetailList[i].glxxList.ForEach((j =>
                    {
                        j.dq_qnt = 0;
                    }));
                }

            }
            catch
            {

            }
        }
        #endregion

        #region 保存

        /// <summary>
        /// 保存发票回写信息
        /// </summary>
        public override void AddNewItem()
        {
            // The whole save runs inside try. Any exception goes to WriteExceptionLog, and finally
            // clears WaitImg whether the method returns normally or logs.
            try
            {
                //蒙版
                this.WaitImg = true;

                // SelectFpDetailList must hold at least one invoice. An empty list throws here,
                // and the save ends in the catch before any delete runs.
                LoadData(this.SelectFpDetailList[0]);
                mainStackPanel.DataContext = this.SelectFpDetailItem;

                //1.取消已经绑定的原始数据
                InvoiceDataLogic helper = new InvoiceDataLogic();
                // These two deletes are keyed by the kp_no of the selected notice and the glxx_no
                // of the selected link. A null SelectItemKp_tzd or SelectItemKp_tzd_glxx throws
                // here.
                var reuslt = helper.DeleteData("kp_tzd", "kp_no", SelectItemKp_tzd.kp_no);

                var reuslt1 = helper.DeleteData("kp_tzd_glxx", "glxx_no", SelectItemKp_tzd_glxx.glxx_no);

                // For each link the jump test is true only when the link has a kp_no and
                // TzdDetailList holds exactly one notice equal to SelectItemKp_tzd.
                foreach (kp_tzd_glxx glxx in this.TzdGlxxDetailList)
                {
                    //1.如果生成的开票通知单主表kp_tzd
                    // 判断是否为从通知单跳转过来的数据
                    bool tiaozhuanD = false;
                    if (glxx.kp_no != null)
                    {
                        if ((this.TzdDetailList.Count == 1 && this.TzdDetailList[0].Equals(this.SelectItemKp_tzd)))
                        {
                            tiaozhuanD = true;
                        }
                    }

                    InvoiceDataLogic helper1 = new InvoiceDataLogic();
                    var reusltG = helper1.DeleteData("glz_no", "glxx_no");
                    if (tiaozhuanD == false)
                    {
                        // When the jump test fails, a delete runs for each notice kp_no and each
                        // link glxx_no, then three for the selected notice's bgd_no. The continue
                        // statements inside the inner loops only move on to their next item.
                        foreach (kp_tzd data in this.TzdDetailList)
                        {
                            var result3 = helper.DeleteData("kp_no", data.kp_no);

                            if (result3 == true)
                            {
                                continue;
                            }
                        }
                        foreach (kp_tzd_glxx data1 in this.TzdGlxxDetailList)
                        {
                            var result7 = helper.DeleteData("glz_no", data1.glxx_no);

                            if (result7 == true)
                            {
                                continue;
                            }
                        }
                        var result8 = helper1.DeleteData("bgd_no", SelectItemKp_tzd.bgd_no);

                        var result10 = helper1.DeleteData("bgd_no", SelectItemKp_tzd.bgd_no);

                        var result9 = helper1.DeleteData("bgd_no", SelectItemKp_tzd.bgd_no);
                        // A true result8 skips the second test for this link and moves on to the
                        // next link.
                        if (result8 == true)
                        {
                            continue;
                        }
                    }

                    //2.如果生成的开票通知单主表kp_tzd_glzx
                    tiaozhuanD = false;
                    if(glxx.kp_no != null)
                    {
                        // This test uses the same conditions as the first, so it gives the same
                        // value for this link. When it is false, one more bgd_no delete runs.
                        if (this.TzdDetailList.Count == 1 && this.TzdDetailList[0].Equals(this.SelectItemKp_tzd))
                        {
                            tiaozhuanD = true;
                        }
                    }

                    if (tiaozhuanD == false)
                    {
                        var result9 = helper1.DeleteData("bgd_no", SelectItemKp_tzd.bgd_no);
                        if (result9 == true)
                        {
                            continue;
                        }
                    }
                }

                bool insertOK = false;
                bool updateOK = false;
                bool insert = false;

                if (SelectItemKp_tzd != null)
                {
                    // Find returns the first invoice whose bgd_no equals the selected notice's, or
                    // null, in which case no link is stamped.
                    var ListItem = FpDetailList.Find((j => j.bgd_no == SelectItemKp_tzd.bgd_no));

                    if (ListItem != null)
                    {
                        ListItem.glxxList.ForEach((p) =>
                        {
                            if (p.wk_qnt != 0)
                            {

                                // Each link with a nonzero wk_qnt gets a new GUID that serves as
                                // both id and glxx_no. One DateTime.Now read gives insert_time and
                                // update_time the same value.
                                p.id = System.Guid.NewGuid().ToString();
                                p.glxx_no = p.id;
                                DateTime date = System.DateTime.Now;
                                p.insert_op_id = CommonCtrl.LoginInfo.UserID;
                                p.insert_dept_id = CommonCtrl.LoginInfo.DeptID;
                                p.insert_time = date;
                                p.update_op_id = CommonCtrl.LoginInfo.UserID;
                                p.update_time = date;
                            }
                        }); 
                    }
                }

                //通知单生成发票

                foreach (FpDetailInfo fp in SelectFpDetailList)
                {
                    //1已开发票数据
                    fp.glxxList.Add(this.SelectItemKp_tzd_glxx);
                    // The same selected link and notice objects are appended to every selected
                    // invoice by reference. The code below works on index 0, which holds these
                    // objects only when the lists were empty before.
                    fp.tzdList.Add(this.SelectItemKp_tzd);
                }

                //2开票通知单数据
                foreach (FpDetailInfo p in SelectFpDetailList)
                {
                    foreach (kp_tzd item1 in TzdDetailList)
                    {
                        // The first notice with a null kp_no is copied into tzdList[0], so its
                        // kp_no becomes null, and delected and SetMaster are reset to false.
                        if (item1.kp_no == null)
                        {
                            p.tzdList[0].kp_no = item1.kp_no;
                            p.tzdList[0].id = item1.id;
                            p.tzdList[0].bgd_no = item1.bgd_no;
                            p.tzdList[0].delected = false;
                            p.tzdList[0].SetMaster = false;
                            break;
                        }
                    }
                    // The first link's wk_qnt is zeroed before matching, so it stays zero unless a
                    // link below matches.
                    p.glxxList[0].wk_qnt = 0;
                    foreach (kp_tzd_glxx item in TzdGlxxDetailList)
                    {
                        // Only links with a nonzero wk_qnt and a kp_no count. When bgd_no matches
                        // tzdList[0], the notice and link are filled from that link, stamped with
                        // the current user and time, and marked SetMaster. With several matches,
                        // the last one's values remain.
                        if (item.wk_qnt != 0 && item.kp_no != null)
                        {
                            insert = false;
                            updateOK = false;

                            if (p.tzdList[0].bgd_no == item.bgd_no)
                            {
                                p.tzdList[0].kp_no = item.kp_no;
                                p.tzdList[0].id = item.id;
                                p.tzdList[0].update_op_id = CommonCtrl.LoginInfo.UserID;
                                p.tzdList[0].update_time = System.DateTime.Now;
                                p.tzdList[0].bgd_no = item.bgd_no;
                                p.tzdList[0].delected = item.Delected;
                                p.tzdList[0].SetMaster = true;

                                p.glxxList[0].kp_no = item.kp_no;
                                p.glxxList[0].glxx_no = item.glxx_no;
                                p.glxxList[0].insert_op_id = item.insert_op_id;
                                p.glxxList[0].insert_time = item.insert_time;
                                p.glxxList[0].update_op_id = CommonCtrl.LoginInfo.UserID;
                                p.glxxList[0].update_time = System.DateTime.Now;
                                p.glxxList[0].bgd_no = item.bgd_no;
                                p.glxxList[0].tzd_no = item.bgd_no;
                                p.glxxList[0].wk_qnt = item.wk_qnt;
                                p.glxxList[0].SetMaster = true;
                            }
                        }
                    }


                }
                //判断FpDetailList是否存在已开票但删除了的通知单
                foreach (FpDetailInfo p in SelectFpDetailList)
                {
                    foreach (kp_tzd_glxx item in TzdGlxxDetailList)
                    {
                        // The lists are cleared as soon as one link's id differs from
                        // tzdList[0].id. If this happens before the last link, the next pass reads
                        // index 0 of an empty list and throws into the outer catch.
                        if (p.tzdList[0].id != item.id)
                        {
                            p.glxxList.Clear();
                            p.tzdList.Clear();
                        }
                    }
                }

                // 生成状态判断
                SaveType = 1;
                //修改单
                if ((TzdGlxxDetailList.Count == 1 && TzdGlxxDetailList[0].kp_no != null))
                {
                    // SaveType becomes 2 only when there is exactly one link and it has a kp_no.
                    // It drops back to 1 if any notice on the first invoice of FpDetailList has
                    // another bgd_no. With the selected bgd_no X, notices X, X give 2 and X, Y
                    // give 1.
                    SaveType = 2;//部分开
                    foreach(kp_tzd ktd in this.FpDetailList[0].tzdList)
                    {
                        if (ktd.bgd_no != SelectItemKp_tzd.bgd_no)
                        {
                            SaveType = 1;//全开
                        }
                    }

                }

                bool testsave = false;
                foreach (FpDetailInfo FpItem in SelectFpDetailList)
                {
                    //如果生成发票
                    var fpMaster = FpItem.tzdList.Where(i => i.MasterFlag == true);
                    // An invoice is skipped when its first notice has no kp_no and no notice has
                    // MasterFlag true. An empty tzdList throws on the index.
                    if (FpItem.tzdList[0].kp_no == null && fpMaster.ToList().Count == 0)
                    {
                        continue;
                    }
                    testsave = false;
                    foreach (kp_tzd_glxx glxx in TzdGlxxDetailList)
                    {

                        // Only links without a kp_no whose bgd_no equals the first notice's are
                        // handled. testsave is reset per invoice, so each invoice's glxxList can
                        // be cleared once here.
                        if (FpItem.tzdList[0].bgd_no == glxx.bgd_no && glxx.kp_no == null)
                        {
                            //已开票的数据
                            if (FpItem.tzdList[0].kp_no != null && FpItem.tzdList[0].MasterFlag == true)
                            {
                                // An issued master notice copies MasterQNT into the link's wk_qnt
                                // before the link gets its new id and stamps.
                                glxx.wk_qnt = FpItem.tzdList[0].MasterQNT;
                            }
                            //未开票的数据
                            if (insert == false)
                            {
                                glxx.id = System.Guid.NewGuid().ToString();
                                glxx.glxx_no = glxx.id;
                                DateTime date = System.DateTime.Now;
                                glxx.insert_op_id = CommonCtrl.LoginInfo.UserID;
                                glxx.insert_dept_id = CommonCtrl.LoginInfo.DeptID;
                                glxx.insert_time = date;
                                glxx.update_op_id = CommonCtrl.LoginInfo.UserID;
                                glxx.update_time = date;
                                if (testsave == false)
                                {
                                    FpItem.glxxList.Clear();
                                }
                            }
                            //数量修改
                            else
                            {
                                FpItem.glxxList[0].kp_no = glxx.kp_no;
                                FpItem.glxxList[0].glxx_no = glxx.glxx_no;
                                FpItem.glxxList[0].insert_op_id = glxx.insert_op_id;
                                FpItem.glxxList[0].insert_time = glxx.insert_time;
                                FpItem.glxxList[0].update_op_id = CommonCtrl.LoginInfo.UserID;
                                FpItem.glxxList[0].update_time = System.DateTime.Now;
                                FpItem.glxxList[0].bgd_no = glxx.bgd_no;
                                FpItem.glxxList[0].tzd_no = glxx.bgd_no;
                                FpItem.glxxList[0].wk_qnt = glxx.wk_qnt;
                                testsave = true;
                                continue;
                            }
                        }
                    }

                }

                //判断FpDetailList是否存在已开票但删除了的通知单
                foreach (FpDetailInfo p in SelectFpDetailList)
                {
                    // An invoice is kept only if some link matches both the bgd_no of its first
                    // notice and the kp_no of its first link. Otherwise both lists are emptied. A
                    // glxxList cleared above throws here on index 0.
                    bool yesorno = false;
                    foreach (kp_tzd_glxx item in TzdGlxxDetailList)
                    {
                        if (p.tzdList[0].bgd_no == item.bgd_no && p.glxxList[0].kp_no == item.kp_no)
                        {
                            yesorno = true;
                        }
                    }

                    if (yesorno == false)
                    {
                        p.glxxList.Clear();
                        p.tzdList.Clear();
                    }
                }

                foreach (kp_tzd data in TzdDetailList)
                {
                    // Each notice is saved with kp_no as the key column and an object carrying
                    // kp_no and bgd_no. Any true result sets updateOK.
                    var result = helper.CreateModelSaveData(data, "kp_tzd", new string[] { "kp_no" }, new

                    {
                        kp_no = data.kp_no,
                        bgd_no = data.bgd_no,

                    });

                    if (result == true)
                    {
                        updateOK = true;
                        continue;
                    }

                }

                foreach (kp_tzd_glxx data1 in this.TzdGlxxDetailList)
                {
                    // Links with zero wk_qnt are flagged Delected and not saved. Each remaining
                    // link runs a bgd_no delete and then a save keyed by glxx_no.
                    if (data1.wk_qnt == 0)
                    {
                        data1.Delected = true;
                        continue;
                    }

                    var result4 = helper.DeleteData("bgd_no", data1.bgd_no);

                    var result1 = helper.CreateModelSaveData(data1, "kp_tzd_glxx", new string[] { "glxx_no" }, new

                    {
                        glxx_no = data1.glxx_no,

                    });

                    if (result1 == true)
                    {
                        updateOK = true;
                        continue;
                    }
                }

                InvoiceDataLogic helper2 = new InvoiceDataLogic();
                List<FpDetailInfo> list = new List<FpDetailInfo>();

                list.Clear();
                // The selected invoices are written.
                list.AddRange(this.SelectFpDetailList);
                // The selected invoices are written in one call, and insertOK is set only on a
                // true result.
                var result2 = helper2.Write(list);

                if (result2 == true)
                {
                    insertOK = true;
                }

                // When no link has a kp_no, a bgd_no delete runs for each notice of the first
                // invoice in FpDetailList. An empty FpDetailList throws here.
                List<kp_tzd_glxx> OpenGlxxList = TzdGlxxDetailList.ToList().FindAll(p => p.kp_no != null);
                if (OpenGlxxList.Count == 0)
                {
                    foreach (kp_tzd ktd in this.FpDetailList[0].tzdList)
                    {

                        var result3 = helper.DeleteData("bgd_no", ktd.bgd_no);
                    }

                }

                // Success needs at least one true notice or link save and a true Write. Otherwise
                // the error message is shown and only TzdDetailList is cleared.
                if (updateOK == true && insertOK == true)
                {
                    // The defaults are the first link and notice, so both lists must be non-empty.
                    // The loop moves the pair to one whose link bgd_no matches a Delected link.
                    // Index 1 is checked after index 0, so a match there wins, and TzdDetailList
                    // must then hold two notices. The last matching item decides.
                    kp_tzd_glxx itemDelectedGlxx = TzdGlxxDetailList[0];
                    kp_tzd itemDelectedKp_tzd = TzdDetailList[0];

                    foreach (FpDetailInfo p in this.FpDetailList)
                    {
                        foreach (kp_tzd_glxx item in p.glxxList)
                        {
                            if (item.Delected == true)
                            {
                                if (this.TzdGlxxDetailList.Count == 1)
                                {
                                    if (this.TzdGlxxDetailList[0].bgd_no == item.bgd_no)
                                    {
                                        itemDelectedGlxx = TzdGlxxDetailList[0];
                                        itemDelectedKp_tzd = TzdDetailList[0];
                                    }
                                }

                                if (this.TzdGlxxDetailList.Count > 1)
                                {
                                    if (this.TzdGlxxDetailList[0].bgd_no == item.bgd_no)
                                    {
                                        itemDelectedGlxx = TzdGlxxDetailList[0];
                                        itemDelectedKp_tzd = TzdDetailList[0];
                                    }

                                    if (this.TzdGlxxDetailList[1].bgd_no == item.bgd_no)
                                    {
                                        itemDelectedGlxx = TzdGlxxDetailList[1];
                                        itemDelectedKp_tzd = TzdDetailList[1];
                                    }

                                }

                            }
                        }
                    }

                    var result6 = helper.DeleteData("bgd_no", itemDelectedGlxx.bgd_no);

                    var result7 = helper.DeleteData("bgd_no", itemDelectedGlxx.bgd_no);
                    var result8 = helper.DeleteData("bgd_no", itemDelectedKp_tzd.bgd_no);

                    var result9 = helper.DeleteData("bgd_no", itemDelectedKp_tzd.bgd_no);

                    System.Collections.Hashtable hashtable = new System.Collections.Hashtable();
                    // Every link's wk_qnt is zeroed, and the table maps bgd_no to kp_no with later
                    // links overwriting earlier ones. For links (A, K1) and (A, K2), a notice with
                    // bgd_no A and no kp_no receives K2.
                    foreach (kp_tzd_glxx ktg in this.TzdGlxxDetailList)
                    {
                        ktg.wk_qnt = 0;
                        // A null bgd_no throws. The outer catch then logs it, and no success
                        // message is shown even though the saves have already run.
                        hashtable[ktg.bgd_no] = ktg.kp_no;
                    }

                    foreach (kp_tzd tzd1 in this.TzdDetailList)
                    {
                        if (tzd1.kp_no == null)
                        {
                            if (hashtable.ContainsKey(tzd1.bgd_no))
                            {
                                // A matching link without a kp_no leaves kp_no null.
                                tzd1.kp_no = hashtable[tzd1.bgd_no] as string;
                            }
                        }

                    }

                    //已开票

                    LowerRightMsgViewModel.Current.IsEnableClick = false;
                    LowerRightMsgViewModel.Current.ShowState = ShowState.Success;
                    LowerRightMsgViewModel.Current.Text = "已开发票保存成功!   单击这里关闭";
                    LowerRightMsgViewModel.Current.Title = "发票开票成功";

                    // Assigning an empty handler first drops the handlers left on the shared
                    // message by earlier saves. The handler added next raises ReturnDataEvent with
                    // this view model.
                    LowerRightMsgViewModel.Current.ClickEvent = () =>
                    {
                    };

                    LowerRightMsgViewModel.Current.ClickText = "打开开票通知单";
                    // ReturnDataEvent is invoked directly, so it needs a subscriber by the time
                    // the message is clicked.
                    LowerRightMsgViewModel.Current.ClickEvent += () => { this.ReturnDataEvent(this, null); };

                    // QueryData reloads the lists and sets WaitImg false before finally does. The
                    // page then closes, and TzdDetailList is emptied last.
                    QueryData();
                    ClosePage();
                    this.TzdDetailList.Clear();

                }
                else
                {
                    LowerRightMsgViewModel.Current.IsEnableClick = false;
                    LowerRightMsgViewModel.Current.ShowState = ShowState.Error;
                    LowerRightMsgViewModel.Current.Text = "开票失败,匹配发票查询失败,请检查数据并联系管理员";
                    LowerRightMsgViewModel.Current.Title = "发票开票失败";

                    this.TzdDetailList.Clear();
                }

                // Returning from inside try still runs finally, so WaitImg is cleared on both
                // outcomes.
                return;
            }
            catch (Exception ex)
            {
                // This text only goes to the log. This path sets nothing on
                // LowerRightMsgViewModel.
                var ExText = "开票失败，点击这里重新操作";
                CommonFunctions.WriteExceptionLog(ex, ExText);
            }
            finally
            {
                this.WaitImg = false;
            }

        }

        private void UpdateValue_C(kp_tzd originData, System.Type newType, object newObject)
        {
            // Property values are copied by name from the runtime type of originData onto
            // newObject. For each property of newType, the first property with the same name is
            // read. Types are not compared, so a mismatched property type or a missing setter
            // makes SetValue throw.
            var newProperties = newType.GetProperties();
            var originType = originData.GetType();
            var properties = originType.GetProperties();

            //更新对象
            foreach (var newProperty in newProperties)
            {
                foreach (var property in properties)
                {
                    if (newProperty.Name == property.Name)
                    {
                        newProperty.SetValue(newObject, property.GetValue(originData, null), null);
                        break;
                    }
                }
            }
        }

        #endregion

        #region 打印

        /// <summary>
        /// 打印发票头缓存数据
        /// </summary>
        public Dictionary<string, ParentClass> TzdDetailDictionary = new Dictionary<string, ParentClass>();


        #endregion
    }
}
