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
    public partial class CustomsDownloadViewModel
    {

        /// <summary>
        /// Hidden-string lookup (a string table read by number, not in the repository): holds no
        /// strings and no decoder, and returns string.Empty.
        /// </summary>
        private static string GetString(int id)
        {
            return string.Empty;
        }
        private bool oXNI9BVx9h;
        private int tJmI8VB17x;
        private bool CvvILrDnx9;
        private int NZAI58jq64;
        private int Ay6I1QLm4n;
        private int l2UIg6PHoE;
        private string gIYA1TE6R1;
    }
}
