using System;
using System.Collections.Generic;
using Entities;
using ETRIMP_BusinessLogic;
using TalviFen;
using DalraRex.Model;

namespace DalraRex.ViewModel
{
    /// <summary>
    /// Fields the other pieces use under their obfuscated names and the hidden-string lookup.
    /// </summary>
    public partial class AdjustmentViewModel
    {
        private readonly BizLogic iaPbUrpdHH = new BizLogic();

        /// <summary>
        /// Hidden-string lookup (a string table read by number, not in the repository): holds no
        /// strings and no decoder, and returns string.Empty.
        /// </summary>
        private static string TtxEkKYZlIktaCWiG6s(int id)
        {
            return string.Empty;
        }
        private Dictionary<string, ParentClass> rAebHOpaH4 = new Dictionary<string, ParentClass>();
        private readonly BizLogic Ys5bspuVa3 = new BizLogic();
        private IList<Entities.ExchangeRateEntities.HlCodeEntity> BZxbMKG6Sv;
        private IList<CurrencyType> vK0blTAI8O;
        private string wIqbr5imXQ;
        private System.Data.DataTable femb3FWP1j;
        private List<string> CJcb4y0pJ2 = new List<string>();
        private List<string> CxDb8caMOC = new List<string>();
        private List<string> AqRbFe8yyw = new List<string>();
    }
}
