/*
 * Drives a two-page feedback dialog. On the choice page the user picks a contact channel, enters a
 * contact number and ticks feedback options; the submit page takes free text. The constructor
 * fills the channel dictionary and loads options from FeedbackLogic as generated CheckBox controls
 * ordered by Sequence. BtnTypeCommand validates the contact data and, on success, stores the type
 * id and swaps the pages. SubmitOpinions then saves the ticked options and the text through
 * FeedbackLogic, each as JSON, and reads back a success flag and a message. Validation, the
 * submit-button state and both saves share the FeedBackInfo entity and Contact.
 */
using ETRIMP_Common;
using ElraDor.Helper;
using ElraDor.Interactivity;
using ElraDor.WPFWindow;
using DradaZo;
using ETRIMP_IntegrationPlatWPF.Helper;
using ETRIMP_IntegrationPlatWPF.Model;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace ETRIMP_IntegrationPlatWPF.ViewModel
{
    /// <summary>
    /// Each property setter raises PropertyChanged with its own name as a literal string, so
    /// renaming a property means changing that string as well.
    /// </summary>
    public class FeedbackViewModel : ObservableObject
    {
        #region 字段
        private Visibility _SCVisibility;
        /// <summary>
        /// Created once in the constructor and used for the option load and for both saves.
        /// </summary>
        private FeedbackLogic _Logic = null;
        private Visibility _ContactErroVisibility;
        private string _Contact;
        private string _SuggestText;
        private Visibility _CheckListVisibility;
        private ObservableCollection<CheckBox> _CheckItemShource;
        private Dictionary<string, string> _DicContactWaySource;
        /// <summary>
        /// Set only by BtnTypeCommand after validation passes, then copied into both save payloads;
        /// it stays null until that has happened once.
        /// </summary>
        private string _TypeId;
        /// <summary>
        /// Never assigned in the constructor, so it starts at default(Visibility), which is
        /// Visible, and the choice page shows first.
        /// </summary>
        private Visibility _ChoicePageVisible;
        private Visibility _SubmitPageVisible;
        private FeedBackInfoEntity _FeedBackInfo;
        private string _ContactNumErrorText;
        private bool _IsSubmitOpinionsEnabled;
        #endregion

        #region 构造
        /// <summary>
        /// 构造
        /// </summary>
        public FeedbackViewModel()
        {
            // Created before GetCheckListData runs below, because that method calls into it.
            _Logic = new FeedbackLogic();

            SubmitPageVisible = Visibility.Collapsed;
            ContactErroVisibility = Visibility.Collapsed;
            // Must be assigned before anything reads FeedBackInfo or sets Contact, since both
            // paths run SetIsSubmitOpinionsEnabled, which dereferences _FeedBackInfo.
            FeedBackInfo = new FeedBackInfoEntity();

            //初始化联系渠道字典
            DicContactWaySource = new Dictionary<string, string>();
            #region 加载所有产品渠道
            // The keys are the same literals VerificationContact compares ContactWay against: the
            // first three are checked as numbers, the fourth as an e-mail address. All four map to
            // the same value.
            DicContactWaySource.Add("QQ群", "BELMETRA-企业版");
            DicContactWaySource.Add("FF0000", "BELMETRA-企业版");
            DicContactWaySource.Add("电话", "BELMETRA-企业版");
            DicContactWaySource.Add("邮件", "BELMETRA-企业版");
            #endregion
            //获取反馈类型数据
            GetCheckListData();
            //企业版  
            if (GlobalSystemParam.CurrentSBVersionType == ETRIMP_Common.CommonEnum.DeclareSystemType.EntPersion)
            {
                // Outside this version type, SCVisibility keeps its default, Visible.
                SCVisibility = Visibility.Collapsed;
            }
        }
        #endregion

        #region 属性
        /// <summary>
        /// 错误标签布局
        /// </summary>
        public Visibility SCVisibility
        {
            get { return _SCVisibility; }
            set { _SCVisibility = value; RaisePropertyChanged("SCVisibility"); }
        }
        /// <summary>
        /// 联系方式错误界面布局
        /// </summary>
        public Visibility ContactErroVisibility
        {
            get { return _ContactErroVisibility; }
            set { _ContactErroVisibility = value; ; RaisePropertyChanged("ContactErroVisibility"); }
        }
        /// <summary>
        /// 联系方式
        /// </summary>
        public string Contact
        {
            get { return _Contact; }
            set
            {
                _Contact = value;
                RaisePropertyChanged("Contact");
                // The submit-button state is recomputed on every edit of Contact.
                SetIsSubmitOpinionsEnabled();
            }
        }
        /// <summary>
        /// 反馈意见
        /// </summary>
        public string SuggestText
        {
            get { return _SuggestText; }
            set { _SuggestText = value; RaisePropertyChanged("SuggestText"); }
        }
        /// <summary>
        /// 反馈类型布局
        /// </summary>
        public Visibility CheckListVisibility
        {
            get { return _CheckListVisibility; }
            set { _CheckListVisibility = value; RaisePropertyChanged("CheckListVisibility"); }
        }
        /// <summary>
        /// 反馈类型数据源
        /// </summary>
        public ObservableCollection<CheckBox> CheckItemShource
        {
            get { return _CheckItemShource; }
            set { _CheckItemShource = value; RaisePropertyChanged("CheckItemShource"); }
        }
        /// <summary>
        /// 联系渠道数据源
        /// </summary>
        public Dictionary<string, string> DicContactWaySource
        {
            get { return _DicContactWaySource; }
            set { _DicContactWaySource = value; RaisePropertyChanged("DicContactWaySource"); }
        }
        /// <summary>
        /// 是否选择界面
        /// </summary>
        public Visibility ChoicePageVisible
        {
            get { return _ChoicePageVisible; }
            set { _ChoicePageVisible = value; RaisePropertyChanged("ChoicePageVisible"); }
        }
        /// <summary>
        /// 反馈提交界面
        /// </summary>
        public Visibility SubmitPageVisible
        {
            get { return _SubmitPageVisible; }
            set { _SubmitPageVisible = value; RaisePropertyChanged("SubmitPageVisible"); }
        }
        /// <summary>
        /// 反馈基本信息
        /// </summary>
        public FeedBackInfoEntity FeedBackInfo
        {
            // Every read of the entity also recomputes IsSubmitOpinionsEnabled, so each binding
            // read refreshes the submit-button state.
            get { SetIsSubmitOpinionsEnabled(); return _FeedBackInfo; }
            set { _FeedBackInfo = value; RaisePropertyChanged("FeedBackInfo"); }
        }
        /// <summary>
        /// 联系方式提示语
        /// </summary>
        public string ContactNumErrorText
        {
            get { return _ContactNumErrorText; }
            set { _ContactNumErrorText = value; RaisePropertyChanged("ContactNumErrorText"); }
        }

        /// <summary>
        /// 提交反馈按钮是否可用
        /// </summary>
        public bool IsSubmitOpinionsEnabled
        {
            get { return _IsSubmitOpinionsEnabled; }
            set { _IsSubmitOpinionsEnabled = value; RaisePropertyChanged("IsSubmitOpinionsEnabled"); }
        }
        #endregion

        #region 私有
        /// <summary>
        /// 获取反馈意见类型数据源
        /// </summary>
        private void GetCheckListData()
        {
            try
            {
                // A collection that already exists is cleared rather than replaced, so a bound
                // list keeps the same reference.
                if (CheckItemShource == null)
                {
                    CheckItemShource = new ObservableCollection<CheckBox>();
                }
                else
                {
                    CheckItemShource.Clear();
                }

                var strJosnType = _Logic.GetCheckListResponse();
                // If the response deserializes to null, list.Count throws and the catch below
                // reports the failure.
                var list = JsonHelper.DeserializeJsonToObject<List<SuggestOptionEntity>>(strJosnType);
                if (list.Count > 0)
                {
                    // Ordered by Sequence ascending: options with sequences 3, 1, 2 appear as 1,
                    // 2, 3.
                    list = list.OrderBy(b => b.Sequence).ToList();
                    foreach (var item in list)
                    {
                        CheckBox service = new CheckBox();
                        // A blank Subject shows the Message alone. Otherwise Subject and Message
                        // appear on two lines: Subject "A" with Message "B" gives "A\r\nB".
                        if (string.IsNullOrWhiteSpace(item.Subject))
                        {
                            service.Content = item.Message;
                        }
                        else
                        {
                            service.Content = string.Format("{0}\r\n{1}", item.Subject, item.Message);
                        }
                        // SaveOption reads this Tag back with an (int) unboxing cast, which
                        // succeeds only when Tag holds an int.
                        service.Tag = item.Id;
                        CheckItemShource.Add(service);
                    }
                }
                else
                {
                    //隐藏布局
                    CheckListVisibility = Visibility.Collapsed;
                }
            }
            catch (Exception)
            {
                // Any failure during loading, including the service call, leaves the collection
                // empty or partly filled and only shows a message box.
                ETRIMP_MessageBoxWPF.Show(null, "很抱歉，历史数据获取失败", ETRIMP_MessageBoxCaption.消息, ETRIMP_MessageBoxIcon.Stop, ETRIMP_MessageBoxButtons.OK);
            }
        }

        /// <summary>
        /// 判断提交的联系方式
        /// </summary>
        /// <returns></returns>
        private bool VerificationContact()
        {
            // The previous format message is cleared first, so a pass or a blank-field failure
            // leaves no stale text.
            ContactNumErrorText = "";
            //空判断
            if (string.IsNullOrWhiteSpace(FeedBackInfo.ContactNum))
            {
                // Any of the three blank checks shows the generic contact error and skips the
                // format checks.
                ContactErroVisibility = Visibility.Visible;
                return false;
            }
            if (string.IsNullOrWhiteSpace(FeedBackInfo.ContactWay))
            {
                ContactErroVisibility = Visibility.Visible;
                return false;
            }
            if (string.IsNullOrWhiteSpace(Contact))
            {
                ContactErroVisibility = Visibility.Visible;
                return false;
            }
            // Hidden rather than Collapsed, so the error label keeps its space in the layout.
            ContactErroVisibility = Visibility.Hidden;
            //判断选择的渠道是属于哪个类型

            //数字类渠道
            long num = 0;
            // Numeric channels must parse as a long: "12345" passes, while "123-45" or a number
            // beyond long's range fails with a message.
            if (FeedBackInfo.ContactWay == "QQ群" || FeedBackInfo.ContactWay == "FF0000" || FeedBackInfo.ContactWay == "电话")
            {
                if (!long.TryParse(FeedBackInfo.ContactNum, out num))
                {
                    ContactNumErrorText = "请输入数字";
                    return false;
                }
            }
            var patt = "^(\\w)+(\\.\\w+)*@(\\w)+((\\.\\w+)+)$";
            var reg = new System.Text.RegularExpressions.Regex(patt);
            // A channel other than the four dictionary keys reaches true without any format check.
            if (FeedBackInfo.ContactWay == "邮件")
            {
                if (!reg.IsMatch(FeedBackInfo.ContactNum))
                {
                    ContactNumErrorText = "请输入正确的邮箱";
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// 设置是否提交反馈按钮是否能提交
        /// </summary>
        private void SetIsSubmitOpinionsEnabled()
        {
            // Uses IsNullOrEmpty, unlike the whitespace checks in VerificationContact, so a
            // contact of only spaces enables the button yet still fails validation on submit.
            bool IsEnabled = true;
            if (string.IsNullOrEmpty(_FeedBackInfo.ContactNum))
            {
                IsEnabled = false;
            }
            if (string.IsNullOrEmpty(_FeedBackInfo.ContactWay))
            {
                IsEnabled = false;
            }
            if (string.IsNullOrEmpty(Contact))
            {
                IsEnabled = false;
            }
            this.IsSubmitOpinionsEnabled = IsEnabled;
        }

        /// <summary>
        /// 保存需要反馈的意见
        /// </summary>
        /// <param name="IsSaveSuccess"></param>
        /// <returns></returns>
        private bool SaveSuggest(out string IsSaveSuccess)
        {
            // Identity fields are taken from SysInformation.SysInfo at save time; TypeId is
            // whatever BtnTypeCommand last stored.
            FeedBackInfo.Cpcode = SysInformation.SysInfo.Cpcode;
            FeedBackInfo.ShxyNo = SysInformation.SysInfo.Shxy_no;
            FeedBackInfo.NsrdjNo = SysInformation.SysInfo.Nsrdj_no;
            FeedBackInfo.TypeId = _TypeId;
            var strFeedBackInfo = JsonHelper.SerializeObject(FeedBackInfo);
            // Contact and SuggestText are passed alongside the serialized entity, not inside it.
            string strResult = _Logic.SaveSuggest(strFeedBackInfo, Contact, SuggestText);
            // A null deserialization result throws on the next line; SubmitOpinions catches it and
            // shows its generic message.
            HttpSaveResultEntity httpSaveResult = JsonHelper.DeserializeJsonToObject<HttpSaveResultEntity>(strResult);
            IsSaveSuccess = httpSaveResult.message;
            return httpSaveResult.success;
        }

        /// <summary>
        /// 保存需要反馈的选项 
        /// </summary>
        /// <returns></returns>
        private bool SaveOption(out string IsSaveSuccess)
        {
            var feedBackSaveOption = new FeedBackSaveOptionEntity();
            feedBackSaveOption.ContactWay = FeedBackInfo.ContactWay;
            feedBackSaveOption.ContactNum = FeedBackInfo.ContactNum;
            feedBackSaveOption.Cpcode = SysInformation.SysInfo.Cpcode;
            feedBackSaveOption.ShxyNo = SysInformation.SysInfo.Shxy_no;
            feedBackSaveOption.NsrdjNo = SysInformation.SysInfo.Nsrdj_no;
            feedBackSaveOption.TypeId = _TypeId;
            // Only ticked boxes are sent, each as an IdEntity built from its Tag.
            feedBackSaveOption.chooses = CheckItemShource.Where(b => b.IsChecked == true).Select(b => new IdEntity((int)b.Tag)).ToList();

            var strResult2 = _Logic.SaveOption(JsonHelper.SerializeObject(feedBackSaveOption), Contact);
            HttpSaveResultEntity httpSaveResult = JsonHelper.DeserializeJsonToObject<HttpSaveResultEntity>(strResult2);
            IsSaveSuccess = httpSaveResult.message;
            return httpSaveResult.success;
        }
        #endregion

        #region 命令
        /// <summary>
        /// 反馈类型
        /// </summary>
        public ICommand BtnTypeCommand
        {
            get
            {
                // The getter builds a new command object on every read of the property.
                return new RelayCommand<ExCommandParameter>((ExCommandParameter parameter) =>
                 {
                     //联系方式验证通过后进入提交界面
                     if (VerificationContact())
                     {
                         // The command parameter's Parameter value becomes the feedback type id
                         // used by both saves.
                         _TypeId = parameter.Parameter.ToString();
                         ContactNumErrorText = "";
                         ChoicePageVisible = Visibility.Collapsed;
                         SubmitPageVisible = Visibility.Visible;
                     }
                     else
                     {
                         // On failure the choice page stays visible, showing the error label or
                         // message that VerificationContact set.
                         ChoicePageVisible = Visibility.Visible;
                         SubmitPageVisible = Visibility.Collapsed;
                     }

                 });
            }
        }

        /// <summary>
        /// 返回上一步
        /// </summary>
        public ICommand BtnBackCommand
        {
            get
            {
                return new RelayCommand(() =>
               {
                   // Only the text is cleared; ticked boxes, contact fields and _TypeId all
                   // remain.
                   SuggestText = "";
                   ChoicePageVisible = Visibility.Visible;
                   SubmitPageVisible = Visibility.Collapsed;
               });
            }
        }

        /// <summary>
        /// 提交反馈
        /// </summary>

        public ICommand SubmitOpinions
        {
            get
            {
                // The window is closed through DialogResult only when there is no text left to
                // submit.
                return new RelayCommand<Window>((Window window) =>
                {
                    #region 提交意见
                    try
                    {
                        string IsSaveSuccess;

                        // Contact validation runs only when at least one option is ticked; a
                        // text-only submission skips it.
                        if (CheckItemShource.Where(b => b.IsChecked == true).Count() > 0)
                        {
                            if (!VerificationContact())
                            {
                                ChoicePageVisible = Visibility.Visible;
                                SubmitPageVisible = Visibility.Collapsed;
                                return;
                            }
                            // A failed option save shows the returned message and stops here, so
                            // the dialog neither continues to the text step nor closes.
                            if (!SaveOption(out IsSaveSuccess))
                            {
                                ETRIMP_MessageBoxWPF.Show(null, IsSaveSuccess ?? "数据异常", ETRIMP_MessageBoxCaption.消息, ETRIMP_MessageBoxIcon.Stop, ETRIMP_MessageBoxButtons.OK);
                                return;
                            }
                        }

                        // Text is saved after the options. If the option save succeeded but this
                        // one fails, the options stay saved and the message box is shown.
                        if (!string.IsNullOrWhiteSpace(SuggestText))
                        {
                            if (!SaveSuggest(out IsSaveSuccess))
                            {
                                ETRIMP_MessageBoxWPF.Show(null, IsSaveSuccess ?? "数据异常", ETRIMP_MessageBoxCaption.消息, ETRIMP_MessageBoxIcon.Stop, ETRIMP_MessageBoxButtons.OK);
                                return;
                            }
                            // After a successful text save the dialog stays open and returns to
                            // the choice page with the text cleared.
                            SuggestText = "";
                            ChoicePageVisible = Visibility.Visible;
                            SubmitPageVisible = Visibility.Collapsed;
                        }
                        else if (window != null)
                        {
                            // Reached when no text was entered, including when nothing was ticked
                            // either. Setting DialogResult closes a window opened with ShowDialog.
                            window.DialogResult = true;
                        }
                    }
                    #region 出错
                    catch (Exception)
                    {
                        // Any exception in either save, including a deserialization failure, ends
                        // here with a generic message and the dialog left open.
                        ETRIMP_MessageBoxWPF.Show(null, "数据异常", ETRIMP_MessageBoxCaption.消息, ETRIMP_MessageBoxIcon.Stop, ETRIMP_MessageBoxButtons.OK);
                    }
                    #endregion
                    #endregion
                });
            }
        }
        #endregion

    }
}
