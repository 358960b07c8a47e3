/*
 * Runs a dialog that asks for a CA password, checks it through IntelligentReportDataCheckLogic and
 * closes the owning window with a result. Both commands take the dialog Window as their parameter.
 * They report the outcome by setting its DialogResult, while Msg carries the text shown to the
 * user.
 */
using System;
using System.Linq;
using System.Windows.Input;
using ElraDor.Helper;
using System.Windows;
using DradaZo;

namespace ETRIMP_IntegrationPlatWPF.ViewModel
{
    public class CaPasswordViewModel : ObservableObject
    {
        /// <summary>
        /// 智能审单数据校验处理
        /// </summary>
        private readonly IntelligentReportDataCheckLogic mIdcLogic = new IntelligentReportDataCheckLogic();

        private string mCaPwd = "";
        /// <summary>
        /// ca密码输入框，用来验证输入的密码是否正确
        /// </summary>
        public string CaPwd
        {
            get
            {
                return mCaPwd;
            }
            set
            {
                mCaPwd = value;
                RaisePropertyChanged("CaPwd");
            }
        }

        private string mMsg = "";
        /// <summary>
        /// 提示消息，用来描述修改Ca中心密码的提示
        /// </summary>
        public string Msg
        {
            get
            {
                return mMsg;
            }
            set
            {
                mMsg = value;
                RaisePropertyChanged("Msg");
            }
        }

        /// <summary>
        /// Attempts left. It drops by one each time the check's message contains the
        /// invalid-region-code text, starting from 5.
        /// </summary>
        private int icount = 5;

        /// <summary>
        /// Holds the message returned by the last CheckCaPwd call. It is cleared before each check
        /// and again after a successful one.
        /// </summary>
        public string _checkCaMsg = string.Empty;
        /// <summary>
        /// 取消按钮执行的事件
        /// </summary>
        public ICommand CancelCommand
        {
            // A new command is built on every get, and it closes the dialog with a false result.
            get { return new RelayCommand<Window>((b) => { b.DialogResult = false; }); }
        }

        /// <summary>
        /// 修改Ca中心密码的执行事件
        /// </summary>
        public ICommand PasswordEditCommand
        {
            get
            {
                return new RelayCommand<Window>((b) =>
                {
                    if (icount < 0)
                    {
                        Msg = "密码输入次数已用完";
                        return;
                    }
                    Msg = "";
                    _checkCaMsg = "";
                    // Empty or null input is rejected before the logic object is called, so it
                    // does not use up an attempt.
                    if (string.IsNullOrEmpty(CaPwd))
                    {
                        Msg = "密码有误，请重新输入";
                        return;
                    }
                    if (mIdcLogic.CheckCaPwd(true, CaPwd, out _checkCaMsg))
                    {
                        _checkCaMsg = "";
                        mIdcLogic.UpdateCaPwd(CaPwd);
                        b.DialogResult = true;
                        return;
                    }
                    // Only this message counts as a wrong password. Any other failure still saves
                    // the password and closes the dialog with a true result, as the lines below
                    // do.
                    if (_checkCaMsg.Contains("不是有效的地区代码"))
                    {
                        icount--;
                        Msg = $"密码有误，你还有{icount}次输入机会";
                        return;
                    }
                    mIdcLogic.UpdateCaPwd(CaPwd);
                    b.DialogResult = true;
                });
            }
        }

        public CaPasswordViewModel()
        {
        }

    }
}
