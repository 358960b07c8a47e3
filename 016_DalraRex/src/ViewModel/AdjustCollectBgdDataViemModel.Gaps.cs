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
    }
}
