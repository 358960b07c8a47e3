/*
 * Keeps a declaration record and a message chosen in the constructor. It also exposes a command
 * that opens the attachment window for that record, shows it modally, and then closes the window
 * passed as the command parameter.
 */
using Entities.YCSBEntities;
using ETRIMP_Common;
using ElraDor.Helper;
using ElraDor.ViewModel;
using ElraDor.WPFCommonWindow;
using System;
using System.Linq;
using System.Windows;
namespace ZaltaVik.ViewModel
{
    public class MessageFlzlViewModel : ObservableObject
    {
        /// <summary>
        /// 申报里信息
        /// </summary>
        private YcsblshInfo ycsblshInfo;


        private string msgText = "";

        /// <summary>
        /// 消息提示
        /// </summary>
        public string MsgText
        {
            get { return msgText; }
            set
            {
                msgText = value;
                RaisePropertyChanged("msgText");
            }
        }


        #region Construct

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="info"></param>
        /// <param name="msgIndex"></param>
        public MessageFlzlViewModel(YcsblshInfo info, int msgIndex)
        {
            ycsblshInfo = info;
            // Only indexes 0 and 1 set a message. Any other value, such as 2, leaves MsgText as
            // the empty string it starts with.
            if (msgIndex == 0)
                MsgText = "0";
            else if (msgIndex == 1)
                MsgText = "1";
        }

        #endregion
        /// <summary>
        /// 打开附件
        /// </summary>
        public System.Windows.Input.ICommand OpenFlzlCommand
        {
            // A new command is built on each read, and with no record it does nothing. An unknown
            // tabName makes the dictionary lookup throw; that and any other failure is only
            // logged, and the calling window stays open. The owner is the active window, or null
            // if none is active.
            get { return new RelayCommand<Window>(e => { try { if (ycsblshInfo != null) { AttachedInformationWindow window = new AttachedInformationWindow(); window.Owner = System.Windows.Application.Current.Windows.Cast<Window>().FirstOrDefault(a => a.IsActive); ((AttachedInformationViewModel)window.DataContext).Index = 2; ((AttachedInformationViewModel)window.DataContext).tableEnum = ETRIMP_Common.GlobalSystemParam.FlzlTableNameDic[ycsblshInfo.tabName]; ((AttachedInformationViewModel)window.DataContext).InitCheck(ycsblshInfo.sb_ym, ycsblshInfo.sb_pc, ycsblshInfo.GUID, null); window.ShowDialog(); e.Close(); } } catch (Exception ex) { CommonFunctions.WriteExceptionLog(ex, "OpenFlzlCommand出错"); } }); }
        }

   }
}
