using ETRIMP_Common;
using ElraDor.Helper;
using TorvoNix;
using WelveLio;
using Microsoft.Win32;
using System;
using System.Data;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using ElraDor.Model;
using Entities;
namespace ETRIMP_DetailCollectingApp.ViewModel
{
    public partial class ImportViewModel : ObservableObject
    {
        private void LoadBaseData()
        {
            Ns44d97adP = (DataTable)detailCollectionBizLogic.QueryData(_SqlZD_JD_KZXX, string.Empty, string.Empty);
            KBx4OEheyD = (DataTable)detailCollectionBizLogic.QueryData(_SqlZD_JD_ZZJG, string.Empty, string.Empty);
            Igb4SDM1Qi =  GlobalSystemParam.CollectionYwlx;
            // Collection points are loaded on the first call, before this flag is set true at the
            // end of the method, and then only when the value is in the comma-separated list.
            if (!NdH44bB6qD)
            {    
                //采集点
                if (_cjdQuhuamcList.Split(',').Contains(importEntityName))
                {
                    is14bVl6kr = detailCollectionBizLogic.QueryData<dpcode_info>(_SqlZD_JD_CJD, string.Empty).ToList();
                }
            }

            PPP4Li7iOP = (DataTable)detailCollectionBizLogic.QueryBySqlwithParam(_SqlZD_JD_PARAM, new { p_lx = CommonEnum.SysinfoKzlx.DetailControlParam }).Tables[0];
            NdH44bB6qD = true;
        }
    }
}
