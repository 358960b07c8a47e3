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
    public partial class ReadInFeedBackViewModel
    {
        private readonly BizLogic ChJ7qUVity = new BizLogic();

        /// <summary>
        /// Hidden-string lookup (a string table read by number, not in the repository): holds no
        /// strings and no decoder, and returns string.Empty.
        /// </summary>
        private static string fWJqHvtjAT9o6RZg4fy(int id)
        {
            return string.Empty;
        }
        private string MNA7XHqJiQ = string.Empty;
        private string HOp7cwZg4o = string.Empty;
        private string xlN7Q43rMy = string.Empty;
        private string fac70ihypJ = string.Empty;
        private bool[] P237PZDs0r = new bool[4];
        private bool Xlb7RRteBi;
            /// <summary>The open read-in screen, which the openers tell which feedback it reads (IndexOfFeedBack).</summary>
        public static ReadInFeedBackViewModel instance;

        public ReadInFeedBackViewModel()
        {
            instance = this;
        }

        /// <summary>The feedback read: 1 trade, 2 verification, 3 planning allocation BA, 4 BG (the screen refreshed after the read).</summary>
        public int IndexOfFeedBack { get; set; }

        /// <summary>False once a read fails; each run starts with it true.</summary>
        private bool errflag = true;
    }
}
