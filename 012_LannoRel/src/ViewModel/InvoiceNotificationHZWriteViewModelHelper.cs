/*
 * Fetches enterprise registration data through CustomerServiceHelper and loads a summary's invoice
 * detail rows through BraroRexService into DeclarationsFpDetailCollection.
 * GetDeclarationFpDetailCollection fetches only when that collection is null or empty. It then
 * passes the rows to GetDeclarationFpDetailByResult, which selects the first row, sets
 * ShowMemoryTable and clears WaitImgWriteHzd.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LannoRel.Model;
using Entities.WM.RiskControlEntities;
using System.Collections.ObjectModel;
using Entities.PlatFormEntities;
using System.Windows;
using Entities;
using System.Windows.Threading;

namespace LannoRel.ViewModel
{
    public partial class InvoiceNotificationHZWriteViewModel
    {
        #region Method


        //查询当前AD域要进出口企业的海关注册号
        string GetHGZC_No(string QYSHXYDM)
        {
            // Returns an empty string if no record matches QYSHXYDM.
            string HGZC_No = "";
            IList<EnterpriceRDXXEntity> rdx = CustomerServiceHelper.GetRDXXByQYSHXYDM(QYSHXYDM);
            if (rdx.Count > 0)
                HGZC_No = rdx[0].HGMA;
            return HGZC_No;
        }

        /// <summary>
        /// 第一注册人
        /// </summary>
        /// <param name="QYSHXYDM"></param>
        /// <returns></returns>
        EnterpriceRDXXEntity GetRdxxEntity(string QYSHXYDM)
        {
            return CustomerServiceHelper.GetRDXXDWXZBYQYSHXYDM(QYSHXYDM);
        }
        ghs GetGhs(string QYSHXYDM)
        {
            IList<ghs> ghsList = CustomerServiceHelper.GetGhs(QYSHXYDM);
            // Expects the service to return at least one record and returns the first.
            return ghsList[0];
        }
        void GetDeclarationFpDetailCollection(string hzdh)
        {
            // A collection that already has rows is kept, so a call with another hzdh does not
            // refetch until it is emptied.
            if (DeclarationsFpDetailCollection == null || DeclarationsFpDetailCollection.Count <= 0)
            {
           
                // BeginInvoke only queues the flag change on the UI thread; the fetch below runs
                // on the calling thread without waiting for it.
                Application.Current.Dispatcher.BeginInvoke(new Action(() => WaitImgWriteHzd = true));
                DeclarationsFpDetailCollection = null;
                var fpDetailList = BraroRexService.GetDetailfpList(hzdh);
                GetDeclarationFpDetailByResult(fpDetailList);
            }
        }
        void GetDeclarationFpDetailByResult(List<FpDetailInfo> fpDetailList)
        {
            DeclarationsFpDetailCollection = new ObservableCollection<FpDetailInfo>(fpDetailList);

            if (DeclarationsFpDetailCollection == null)
            {
                ShowMemoryTable = true;
                WaitImgWriteHzd = false;
            }
            else
            {
                // Example: three rows select the first and set ShowMemoryTable to false; zero rows
                // leave the selection unchanged and set it to true.
                if (DeclarationsFpDetailCollection.Count > 0)
                {
                    SelectFpDetailItem = DeclarationsFpDetailCollection[0];

                    ShowMemoryTable = false;
                }
                else
                {
                    ShowMemoryTable = true;
                }
                WaitImgWriteHzd = false;
            }
        }

    }
}
#endregion
