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
    public partial class TradeFeedbackViewModel
    {
        private readonly BizLogic SQohgGMpIH = new BizLogic();
        private Dictionary<string, Declare> Ca8tt0lKM7;
    }
}
