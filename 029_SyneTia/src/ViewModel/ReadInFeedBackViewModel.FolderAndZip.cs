/*
 * Helpers for feedback import: one returns a subfolder path after creating it if absent, one
 * copies a file into a target folder and passes both copies to a shared routine, and one builds a
 * table delete statement.
 */
using DetailEntities;
using SyneTiaBizLogic;
using ETRIMP_Common;
using ETRIMP_BusinessLogic;
using ElraDor.Helper;
using ElraDor.WPFWindow;
using EvmeBex;
using WelveLio;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows;

namespace SyneTia.ViewModel
{
	public partial class ReadInFeedBackViewModel : ObservableObject
	{
		public string Create_folder(string path, string name, bool hide)
		{
			string Mulu = path + "\\" + name;
			if (!Directory.Exists(Mulu))
			{
				Directory.CreateDirectory(Mulu);
			}
			return Mulu;
		}

		public List<string> Fk_Decry_zip(string srcPath, string tarPath, ref int result)
		{
			// Substring keeps the last backslash, so "C:\in\a.dat" with "D:\out" gives
			// "D:\out\a.dat".
			string Mulu = tarPath + srcPath.Substring(srcPath.LastIndexOf("\\"));
			File.Copy(srcPath, Mulu, true);
			List<string> _ret = new List<string>();
			result = 0;
			_ret = CommonFunctions.FkEncodeSbFile(srcPath, Mulu, tarPath);
			return _ret;
		}

		public string Del_sql_tab(string tabname)
		{
			// No WHERE clause, so the statement targets every row.
			return "delete from " + tabname;
		}
	}
}
