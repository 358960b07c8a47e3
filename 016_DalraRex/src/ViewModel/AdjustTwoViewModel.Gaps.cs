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
    public partial class AdjustTwoViewModel
    {
        private readonly BizLogic txVn5w2N9v = new BizLogic();
    }
}
