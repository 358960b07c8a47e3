using System;
using ETRIMP_Common;
using ElraDor.WPFWindow;
using ZalraRel;

namespace ETRIMP_MatchingDocumentsApp
{
    class Program
    {
        [STAThread]
        private static void Main(string[] args)
        {
            // The window opens only when the launch arguments pass 036's start check.
            if (new MatchingDocumentBizLogic().CheckGlobleParam(args))
            {
                // this year's matching tables, after their forms in 036's MatchingDocuments.sql
                new MatchingDocumentBizLogic().CreateYearTables();
                var app = new App();
                app.InitializeComponent();
                app.Run();
            }
            else
            {
                ETRIMP_MessageBoxWPF.Show(null, string.Format("请从（{0}）系统重新登录进入", GlobalSystemParam.SysName), ETRIMP_MessageBoxCaption.Prompt, ETRIMP_MessageBoxIcon.Warning, ETRIMP_MessageBoxButtons.OK);
            }
        }
    }
}
