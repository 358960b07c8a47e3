/*
 * Maps XML node names to Chinese column captions for a few feedback tables, rewrites feedback XML
 * so element text has its markup characters turned into tokens, and exposes the commands a window
 * binds to for browsing, verifying, decrypting and closing. SolveXml reads the file and calls
 * ReplaceXml on the text of each element. DecryptFeedbackFile needs a non-empty FilePath and an
 * existing report folder; it decrypts into that folder before calling ReadInFeedBackMessage.
 */
using SyneTiaBizLogic;
using ElraDor.WPFWindow;
using MahApps.Metro.Controls;
using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Entities;
using ElraDor.Helper;
using DetailEntities;
using WelveLio;
using SyneTia.View;
using ElraDor.WPFControl;
using System.Security.Principal;
using System.Windows.Forms;
using ETRIMP_Common;
using SyneTia.ViewModel;
using SyneTia.Model;

namespace SyneTia.ViewModel
{
    public partial class ReadInFeedBackViewModel : ObservableObject
    {
        /// <summary>
        /// Checks run in order, so a table-specific rule wins over the general NSRMC rule, and an
        /// unmatched name is returned unchanged.
        /// </summary>
        public string EditColumnName(string nodeName, string m_table_name)
        {
            #region 代码块
            // The table list is wrapped in commas so only whole names match: "SBZB" matches
            // ",SBZB,", while "SB" gives ",SB," and does not match.
            if (nodeName.Equals("SBH") && ",SBDATA,SBZB,SBHZ,HZDATA,".Contains("," + m_table_name + ","))
            {
                return "纳税人识别号";
            }
            if (nodeName.Equals("SWJG_DM") && (m_table_name == "SBZB" || m_table_name == "SBHZ"))
            {
                return "税务机关代码";
            }
            if (m_table_name == "SBDATA" && nodeName.Equals("RESULT"))
            {
                return "反馈结果";
            }
            if (m_table_name == "HZDATA" && nodeName.Equals("ERR_CODE"))
            {
                return "反馈说明";
            }
            // Applies to every table name.
            if (nodeName.Equals("NSRMC"))
            {
                return "纳税人名称";
            }
            if ("RZFKXX".Equals(m_table_name))
            {
                if ("XH".Equals(nodeName))
                {
                    return "序号";
                }
                if ("RZ_SWJG_DM".Equals(nodeName))
                {
                    return "主管税务机关代码";
                }
            }

            #endregion
            return nodeName;
        }
        /// <summary>
        /// 解析XML
        /// </summary>
        /// <param name="filename"></param>
        /// <returns></returns>
        public string SolveXml(string filename)
        {
            #region 代码块
            //加载读取Xml文件
            string content = string.Empty;
            // The whole file is read into memory before any rewriting.
            using (StreamReader sr = new StreamReader(filename))
            {
                content = sr.ReadToEnd();
            }
            StringBuilder sb = new StringBuilder();
            // Every closing-tag opener becomes the split marker, so each segment ends just before
            // a closing tag's name. For example, "<a><b>x<y</b></a>" splits into "<a><b>x<y", "b>"
            // and "a>".
            content = content.Replace("</", "☆");
            //按结束标记拆分的Xml节点
            string[] nodes = content.Split('☆');
            for (int i = 0; i < nodes.Length - 1; i++)
            {
                bool isAppended = false;
                //后续节点没有结束符时补上
                if (nodes[i + 1].IndexOf(">") < 0)
                {
                    nodes[i + 1] = nodes[i + 1] + ">";
                    isAppended = true;
                }
                //获取节点的Name
                string name = nodes[i + 1].Substring(0, nodes[i + 1].IndexOf(">"));
                string head = "";
                string value = "";
                if (nodes[i].IndexOf("<" + name + ">") >= 0)
                {
                    // The head runs through the matching opening tag. In the example, "<b>" is at
                    // index 3, so the head is the first 3+1+2=6 characters, "<a><b>", and the
                    // value is "x<y".
                    head = nodes[i].Substring(0, nodes[i].IndexOf("<" + name + ">") + name.Length + 2);
                    //获取Value值
                    value = nodes[i].Substring(nodes[i].IndexOf("<" + name + ">") + name.Length + 2);
                }
                else
                {
                    // With no matching opening tag in this segment, the whole segment is kept as
                    // it is and no text is escaped.
                    head = nodes[i];
                    value = "";
                }
                // In the example, "x<y" becomes "xI6y". The loop then writes "<a><b>xI6y</", then
                // "b></", and the last segment "a>" is added after it.
                value = ReplaceXml(value);
                //拼接处理后的节点
                if (isAppended)
                {
                    sb.Append(head + value);
                    // The '>' added above is removed again, and "</" is not written for this
                    // segment.
                    nodes[i + 1] = nodes[i + 1].Substring(0, nodes[i + 1].IndexOf(">"));
                }
                else
                {
                    sb.Append(head + value + "</");
                }
            }
            sb.Append(nodes[nodes.Length - 1]);
            return sb.ToString();
            #endregion
        }


        /// <summary>
        /// 替换Xml节点标识
        /// </summary>
        /// <param name="input"></param>
        /// <returns></returns>
        public string ReplaceXml(string input)
        {
            #region 处理操作
            // A null input gives an empty string.
            if (input == null)
            {
                input = "";
                return input;
            }
            //已替换过的内容先还原，避免重复替换
            if (input.IndexOf("&#10;") > 0 || input.IndexOf("I6") > 0 || input.IndexOf("I7") > 0 || input.IndexOf("I2") > 0 || input.IndexOf("I3") > 0)
            {
                // For example, "xI3" is restored to "x!" here and encoded back to "xI3" below, so
                // a value that has already been encoded comes out the same.
                input = input.Trim().Replace("&#10;", "\n");
                input = input.Trim().Replace("I6", "<");
                input = input.Trim().Replace("I7", ">");
                input = input.Trim().Replace("I2", "~");
                input = input.Trim().Replace("I3", "!");
            }
            // Newline is escaped first; the ampersand in "&#10;" is not touched afterwards.
            // Example: "a<b" becomes "aI6b".
            input = input.Trim().Replace("\n", "&#10;");
            input = input.Trim().Replace("<", "I6");
            input = input.Trim().Replace(">", "I7");
            input = input.Trim().Replace("~", "I2");
            input = input.Trim().Replace("!", "I3");
            return input;
            #endregion
        }

        /// <summary>
        /// 登录工作空间
        /// </summary>
        /// <param name="cpcode"></param>
        /// <param name="nsrdj_no"></param>
        /// <param name="shxy_no"></param>
        /// <returns></returns>
        public bool LoginSysinf(string cpcode, string nsrdj_no, string shxy_no = "")
        {
            try
            {
                return true;
            }
            catch (UnauthorizedAccessException ex)
            {
                ETRIMP_MessageBoxWPF.Show(null, "没有访问该文件的权限!");
                return false;
            }
            catch (Exception)
            {
                ETRIMP_MessageBoxWPF.Show(null, "检测平台信息失败!");
                return false;
            }
        }
        /// <summary>
        /// 文件存放路径
        /// </summary>
        public string SysinfFileURL
        {
            // The Windows system folder, for example "C:\Windows".
            get { return Environment.GetFolderPath(Environment.SpecialFolder.Windows); }
        }

        /// <summary>
        /// 解密反馈文件到报表数据目录
        /// </summary>
        private void DecryptFeedbackFile()
        {
            #region 代码块
            string desPath = null;

            #region 同步所选择的路径

            // Only an empty string stops here. A null FilePath goes on.
            if (FilePath == String.Empty)
            {
                return;
            }
            else
            {
                // Builds the ReportData folder under the application base directory. If it does
                // not exist afterwards, the method returns without decrypting.
                desPath = Create_folder( AppDomain.CurrentDomain.BaseDirectory,"ReportData",true);
                if (Directory.Exists(desPath) == false)
                {
                    return;
                }
                // The package is decrypted into the report folder before ReadInFeedBackMessage reads
                // from it.
                CommonFunctions.Fk_Decry_zip(FilePath, desPath);
                ReadInFeedBackMessage();
            }
            #endregion
            #endregion
        }
        #region 命令集
        /// <summary>
        /// 浏览命令
        /// </summary>
        public ICommand Browse
        {
            get
            {
                // A new command object is created on each read of the property.
                return new RelayCommand(() => ReadInAuditingFeedbackDirectory());
            }
        }

        /// <summary>
        /// 验证目录命令
        /// </summary>
        public ICommand btnVerifyDirectory
        {
            get
            {
                // The window parameter is not used.
                return new RelayCommand<Window>((e) => ReadInAuditingFeedbackFile());
            }
        }

        /// <summary>
        /// 成功后选取文件目录覆层
        /// </summary>
        public ICommand SuccessFlyoutPanel
        {
            get
            {
                return new RelayCommand<Window>((e) => DecryptFeedbackFile());
            }
        }

        /// <summary>
        /// 取消命令
        /// </summary>
        public ICommand CancelCommand
        {
            get
            {
                // Closes the window passed as the command parameter.
                return new RelayCommand<Window>((e) => e.Close());
            }
        }

        public ICommand FinishCommand
        {
            get
            {
                return new RelayCommand<Window>((e) =>
                {
                    // The window is closed before the flow view is shown through the shared
                    // CertificationCollectingViewModel instance.
                    e.Close();
                    CertificationCollectingViewModel.instance.FlowViewShow();
                });
            }
        }

        #endregion
    }
}
