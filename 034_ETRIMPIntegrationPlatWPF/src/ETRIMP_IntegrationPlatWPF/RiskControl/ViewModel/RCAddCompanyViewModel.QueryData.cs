/*
 * Runs the company search on a thread-pool task while a timer advances the progress value Jindu.
 * The timer ends the search once that value reaches 100.
 */
using Entities;
using ETRIMP_Common;
using ElraDor;
using ElraDor.WPFWindow;
using Entities.WM.RiskControlEntities;
using System;
using System.Windows.Controls;
using DradaZo;
using System.Threading.Tasks;
using System.Windows;
using ETRIMP_InterfaceClassLibraryLogic;
using Entities.WM.WZFEntities;

namespace ETRIMP_IntegrationPlatWPF.RiskControl.ViewModel
{
    public partial class RCAddCompanyViewModel : AddUpdBaseVM
    {
        #region Method
        void timerTimeout_Tick(object sender, EventArgs e)
        {
            // Progress climbs one step per tick and holds at 90 until something else sets Jindu to
            // 100. Only then does the timer stop and the panel show.
            if (Jindu == 100)
            {
                QueryCompleted();
                QueryTimer.Stop();
            }
            else if (Jindu != 90)
            {
                Jindu += 1;
            }
        }

        public void QueryData()
        {
            System.Action act = new System.Action(RunSearchME);
            Task.Factory.StartNew(act);
        }

        private void QueryCompleted()
        {
            this.IsSearching = false;
            this.IsComplete = true;

            // 显示Panel
            SetVisibility(this, Visibility.Visible);
        }
        #endregion
    }
}
