using System.Collections.ObjectModel;
using System.Text;
using ETRIMP_Common;
using System;
using System.Collections.Generic;
using Entities;
using ETRIMP_BusinessLogic;
using TalviFen;
using DalraRex.Model;

namespace DalraRex.ViewModel
{
    /// <summary>
    /// Fields the other pieces use under their obfuscated names.
    /// </summary>
    public partial class AdjustCollectBgdDataViemModel
    {
        private Dictionary<string, AdjustEntity> Lx1JAB2inO = new Dictionary<string, AdjustEntity>();
        private BizLogic ydUJUUXilC;
        private ObservableCollection<AdjustEntity> seKJTWBaLi;
        private DataAccess_CustomsDeclaration.CustomsDeclarationDataAccess JT2J5r0ekB;
        private CommonXmlManager IIhJ11sStx;
        private List<string> LxXJbI6f5I;
        private List<string> R9tJ2m5uxG;
        private ObservableCollection<CustomsDeclarationForCheckCmcode> LZlJKOZsfQ;
        private ObservableCollection<CustomsDeclarationForCheckCmcode> eEBJpp5dJT;
        private ObservableCollection<CustomsDeclarationForCheckCmcode> axpJWpEHdi;
        private List<string> zoGJ6N6nVd;
        private List<string> x8fJGIw7Q2;
        private ObservableCollection<HLModelEntity> kWfJLElq7Z;
        private string NcwJwr94Rr;
        private StringBuilder RvGJQJ0YIK;
        private List<DateTime> GpRJXhyTNA;
    }
}
