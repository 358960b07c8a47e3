/*
 * Collects the column names found under the first child of an XML grid node, each passed through
 * ChangeText, and checks them against the columns of a DataTable. Any exception thrown inside is
 * caught here and never reaches the caller.
 */
using System;

namespace SyneTia.ViewModel
{
    using System.Collections.Generic;
    using System.Data;
    using System.Linq;
    using System.Runtime.CompilerServices;
    using System.Xml;
    using ETRIMP_BusinessLogic;
    using SyneTiaBizLogic;
    using ElraDor.Helper;

    public partial class ReadInFeedBackViewModel : ObservableObject
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
		public void CmcodeMbClForXml(XmlNode gridNode, Dictionary<string, string> dic, System.Data.DataTable dt)
		{
			try
			{
				var lst = new List<string>();
				// Only the first child is read; if gridNode has no children, node is null and the
				// foreach throws, which the catch absorbs.
				var node = gridNode.FirstChild;
				foreach (XmlNode nd in node)
				{
                    // The checks below compare against these converted names, not the raw element
                    // names.
                    lst.Add(ChangeText(nd.Name));
				}

                if (!dt.Columns.Contains("C000495") || !dt.Columns.Contains("C000497") ||
                    lst.Contains("C000495") ||
                    lst.Contains("C000497"))
                {
                    if (dt.Columns.Contains("C000495") )
                    {
                        if (lst.Contains("C000495"))
                        {
                        }
                    }
                }

                #region 依主檔轉換年(取資訊回填主檔)
                if (dt.Columns.Contains("C000792") && dt.Columns.Contains("C000793"))
                {
                    if (lst.Contains("C000793"))
                    {
                    }
                }

                #endregion
            }
            catch (Exception exc)
            {

            }
        }
    }
} 
