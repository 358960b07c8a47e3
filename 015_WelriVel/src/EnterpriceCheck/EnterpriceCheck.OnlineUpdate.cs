// The forms of the update calls the integration platform's online-update view model uses
// (034 UserCtrlOnlineUpdateViewModel: NewUpdate(ref reminder), SysBusinessLogic.GetSysVerInfo(url, ref
// version), SysBusinessLogic.SaveSysVerInfo(folder)) and its wizard (DownLoadWizardVersionXml); the first commit declares only the other forms.
// Written from that caller over the members that stand.
using System;
using System.Xml;

namespace WelriVel
{
    public partial class EnterpriceCheck
    {
        /// <summary>the update notes of the new version (reminder), then the update itself</summary>
        public static void NewUpdate(ref string reminder)
        {
            reminder = SysBusinessLogic.GetSysVerInfo(FrameworkInfomation.NewSysVerFol) ?? string.Empty;
            NewUpdate();
        }

        public partial class SysBusinessLogic
        {
            /// <summary>the update notes at SysVerUrl; version = the newest version known</summary>
            public static string GetSysVerInfo(string SysVerUrl, ref string version)
            {
                version = FrameworkInfomation.NewSysVersion;
                return GetSysVerInfo(SysVerUrl) ?? string.Empty;
            }

            /// <summary>
            /// records the installed update (folder newSysVerUrl) as the current version: writes the new version into the
            /// version file GetSoftwareVersioning reads (same file, node and attribute); false when it cannot be written
            /// </summary>
            public static bool SaveSysVerInfo(string newSysVerUrl)
            {
                if (string.IsNullOrEmpty(newSysVerUrl))
                {
                    return false;
                }
                try
                {
                    string file = AppDomain.CurrentDomain.BaseDirectory + LookupString(980);
                    XmlDocument doc = new XmlDocument();
                    doc.Load(file);
                    doc.SelectSingleNode(LookupString(1582)).Attributes[LookupString(1640)].InnerText = FrameworkInfomation.NewSysVersion;
                    doc.Save(file);
                }
                catch (Exception ex)
                {
                    WriteTextLog(ex.ToString());
                    return false;
                }
                FrameworkInfomation.CurrSysVersion = FrameworkInfomation.NewSysVersion;
                return true;
            }

            /// <summary>
            /// the wizard's version list (034 WizardProcessVM): the file fileName of the update bucket into the
            /// program's folder (GetObject reports and swallows a failure)
            /// </summary>
            public static void DownLoadWizardVersionXml(string fileName)
            {
                GetObject(FrameworkInfomation.BucketName, fileName, System.IO.Path.Combine(FrameworkInfomation.AppBase, fileName));
            }
        }
    }
}
