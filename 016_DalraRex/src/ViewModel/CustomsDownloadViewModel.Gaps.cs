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
        private string FIdIRumB7i = string.Empty;
        private string kF1IXss0hT;
        private string lnnIs6w6Sd;
        private string LgPIxK0Jlv;
        private string o25IJhIOga;
        private string Re7IjS80Hw;
        private string CS9IQdKC9t;
        private string zS3A4PaVVU;
        private bool l3yI73AxWc;
        private List<string> xItAA6gMHm = new List<string>();
        private List<string> ytYAK0EeTR = new List<string>();
        private List<string> kXxAI94Cbd = new List<string>();
        private List<string> xS3ACuDjh4 = new List<string>();
        private int c9aIFgiPZ9;
        private int bYCI4MnlvX;
        private System.Data.DataTable VOUA8APn9p;
        private List<HLModelEntity> RctA5UUROB = new List<HLModelEntity>();
    }
}
