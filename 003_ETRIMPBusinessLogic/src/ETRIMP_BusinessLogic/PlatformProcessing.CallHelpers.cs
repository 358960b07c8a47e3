/*
 * Wraps single framework and application calls behind static methods that take loosely typed
 * object arguments, cast them to the concrete types each call needs, and hand back the result as
 * object, int, bool, decimal or Type. Every method is marked NoInlining, so it stays its own call
 * frame instead of being folded into its caller. The helpers keep no state of their own. The
 * GlobalSystemParam ones read or replace process-wide static values, so SetCmcodeInfo changes what
 * GetCmcodeInfo returns for every caller. An argument of the wrong type fails at the cast with
 * InvalidCastException.
 */
using System;
using EvmeBex;
using ETRIMP_Common;
using Entities;
using System.Collections.ObjectModel;
using System.Data;
using System.IO;
using System.Runtime.CompilerServices;
using System.Text;
using System.Threading;
using System.Xml;
using Cryp_Ctl;
using Entities.CustomsDeclaration;
using DetailEntities.SC;
using DetailEntities.WM;
using Entities.MatchingDocuments;
using static Entities.PlatFormEntities.SystemInfoEntities;
namespace ETRIMP_BusinessLogic
{
	public partial class PlatformProcessing
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object StringBuilderAppendFormat(object builder, object format, object arg)
		{
			// AppendFormat returns the same builder, so the result can be chained; a placeholder
			// beyond the single argument, such as "{1}", throws FormatException.
			return ((StringBuilder)builder).AppendFormat((string)format, arg);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static int FpModelCollectionCount(object collection)
		{
			return ((Collection<NewMatchingFpModel>)collection).Count;
		}

		/// <summary>
		/// RemoveAt shifts later items down one slot, so removing index 2 of 5 puts the old item 3
		/// at index 2; an index below 0 or at or above FpModelCollectionCount throws
		/// ArgumentOutOfRangeException.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void FpModelCollectionRemoveAt(object collection, int index)
		{
			((Collection<NewMatchingFpModel>)collection).RemoveAt(index);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object DataColumnsAdd(object columns, object name, Type type)
		{
			// A name already present in the collection throws DuplicateNameException; the new
			// DataColumn is returned so it can be given a caption or used as a key.
			return ((DataColumnCollection)columns).Add((string)name, type);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object DataColumnsGet(object columns, object name)
		{
			// The name lookup returns null instead of throwing when no column matches, and
			// DataColumnSetCaption would then fail on that null.
			return ((DataColumnCollection)columns)[(string)name];
		}

		/// <summary>
		/// Setting PrimaryKey makes the listed columns unique and throws if existing rows already
		/// repeat a key value; DataRowsAdd then rejects duplicates and DataSetMergeTable matches
		/// rows by it.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void DataTableSetPrimaryKey(object table, object keys)
		{
			((DataTable)table).PrimaryKey = (DataColumn[])keys;
		}

		/// <summary>
		/// Caption changes only the display label; the ColumnName that DataColumnsGet looks up
		/// stays the same.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void DataColumnSetCaption(object column, object caption)
		{
			((DataColumn)column).Caption = (string)caption;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static Guid NewGuid()
		{
			return Guid.NewGuid();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object DataRowsAdd(object rows, object values)
		{
			// Values fill columns by position: fewer values than columns leave the rest at their
			// defaults, more throw ArgumentException, and a repeated primary key value throws
			// ConstraintException.
			return ((DataRowCollection)rows).Add((object[])values);
		}

		/// <summary>
		/// The table's name at merge time decides which table in the set receives the rows, matched
		/// by primary key; a name the set lacks adds a new table.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void DataSetMergeTable(object dataSet, object table)
		{
			((DataSet)dataSet).Merge((DataTable)table);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void DataTableSetName(object table, object name)
		{
			((DataTable)table).TableName = (string)name;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static int DataOperateExecute(object operate, object sql)
		{
			// Returns the int from DataOperate.UserDefinedExecute; the SQL text is passed on
			// unchanged.
			return ((DataOperate)operate).UserDefinedExecute((string)sql);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object DataRowGetItem(object row, int index)
		{
			// The index is a zero-based column position; out of range throws
			// IndexOutOfRangeException, and a database null comes back as DBNull.Value, not null.
			return ((DataRow)row)[index];
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object StringTrimEnd(object text, object chars)
		{
			// A null or empty char array makes TrimEnd strip trailing whitespace instead; "12.500"
			// trimmed with {'0'} gives "12.5".
			return ((string)text).TrimEnd((char[])chars);
		}

		/// <summary>
		/// EndEdit commits an edit opened with BeginEdit; with no edit in progress it has no
		/// effect.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void DataRowEndEdit(object row)
		{
			((DataRow)row).EndEdit();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object SimplifyMergeTaxAddLink(object table)
		{
			return SimplifyMergeTax.AddLink((DataTable)table);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object SimplifyMergeTaxAddValueLink(object row)
		{
			return SimplifyMergeTax.AddValueLink((DataRow)row);
		}

		/// <summary>
		/// AcceptChanges marks every row Unchanged and drops rows marked Deleted, so earlier
		/// changes stop showing as pending.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void DataTableAcceptChanges(object table)
		{
			((DataTable)table).AcceptChanges();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object ConcatFour(object first, object second, object third, object fourth)
		{
			// string.Concat treats null entries as empty, so ("A", null, "B", "C") yields "ABC".
			return string.Concat(new string[]
			{
				(string)first,
				(string)second,
				(string)third,
				(string)fourth
			});
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object FormatArray(object format, object args)
		{
			// The array supplies {0}, {1} and so on by position; a placeholder past its end throws
			// FormatException.
			return string.Format((string)format, (object[])args);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object StringPadLeft(object text, int totalWidth, char paddingChar)
		{
			// PadLeft returns the text unchanged when totalWidth is not larger than its length:
			// "7" with width 3 and '0' gives "007", while "1234" stays "1234".
			return ((string)text).PadLeft(totalWidth, paddingChar);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object FormatThree(object format, object arg0, object arg1, object arg2)
		{
			return string.Format((string)format, arg0, arg1, arg2);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetExportPath(object manager)
		{
			return ((CommonXmlManager)manager).GetExportPath();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static bool StringEndsWith(object text, object value)
		{
			// This EndsWith overload compares with the current culture, not ordinally.
			return ((string)text).EndsWith((string)value);
		}

		/// <summary>
		/// Create does nothing when the directory already exists.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void DirectoryCreate(object directory)
		{
			((DirectoryInfo)directory).Create();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetBucketName()
		{
			// BucketName and UpgradeCmcodeXml are process-wide static values read at call time,
			// not copies held here.
			return GlobalSystemParam.BucketName;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetUpgradeCmcodeXml()
		{
			return GlobalSystemParam.UpgradeCmcodeXml;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object OssGetObject(object helper, object bucketName, object key)
		{
			return ((OssHelper)helper).GetObject((string)bucketName, (string)key);
		}

		/// <summary>
		/// LoadXml replaces the document's entire contents and throws XmlException on malformed
		/// text.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void XmlLoad(object document, object xml)
		{
			((XmlDocument)document).LoadXml((string)xml);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object XmlSelectNodes(object node, object xpath)
		{
			// The XPath is evaluated relative to this node; no match yields an empty list, not
			// null.
			return ((XmlNode)node).SelectNodes((string)xpath);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object XmlNodeListGetItem(object nodes, int index)
		{
			// The XmlNodeList indexer returns null for an index outside the list rather than
			// throwing.
			return ((XmlNodeList)nodes)[index];
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static int CompareStrings(object first, object second)
		{
			return CommonFunctions.CompareStr((string)first, (string)second);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void MonitorExit(object lockObject)
		{
			// Monitor.Exit must run on the thread that holds the lock on this same object,
			// otherwise it throws SynchronizationLockException.
			Monitor.Exit(lockObject);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object VfpExecuteScalar(object helper, object sql, object parameters)
		{
			// The parameters array is passed through as is to VFPDBHelper, as it is for
			// ExecuteDataSet below.
			return ((VFPDBHelper)helper).ExecuteScalar((string)sql, (object[])parameters);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object VfpExecuteDataSet(object helper, object sql, object tableName, object parameters)
		{
			return ((VFPDBHelper)helper).ExecuteDataSet((string)sql, (string)tableName, (object[])parameters);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetSlpzSql()
		{
			return CommonSqls.GetSlpzSql;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object QueryDataSet(object functions, object sql)
		{
			return ((DataOperationFunctions)functions).QueryDataSqlDs((string)sql);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object QueryDataTable(object functions, object sql)
		{
			return ((DataOperationFunctions)functions).QueryDataSqlDt((string)sql);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SetCmcodeInfo(object table)
		{
			// The table is stored by reference, so later edits to it are visible to every
			// GetCmcodeInfo caller.
			GlobalSystemParam.DTCmcodeInfo = (DataTable)table;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetCmcodeInfo()
		{
			return GlobalSystemParam.DTCmcodeInfo;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static Type GetTypeFromClsid(Guid clsid)
		{
			// GetTypeFromCLSID returns a Type for the COM class; CreateInstance is what actually
			// builds the object, and that is where an unregistered class fails.
			return Type.GetTypeFromCLSID(clsid);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object CreateInstance(Type type)
		{
			return Activator.CreateInstance(type);
		}

		/// <summary>
		/// CheckKey, ErrCode and CloseDevice each act on the _CryptCtl instance passed in; ErrCode
		/// is read in its own call, so it reports the instance's state at that moment.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void CryptCheckKey(object crypt)
		{
			((_CryptCtl)crypt).CheckKey();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static int CryptErrCode(object crypt)
		{
			return ((_CryptCtl)crypt).ErrCode;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetNsrdjNo(object systemInfo)
		{
			return ((SystemInfoEntity)systemInfo).Nsrdj_no;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetShxyNo(object systemInfo)
		{
			return ((SystemInfoEntity)systemInfo).Shxy_no;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void CryptCloseDevice(object crypt)
		{
			((_CryptCtl)crypt).CloseDevice();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetDbtsBgdNo(object info)
		{
			return ((dbts_info)info).bgd_no;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetHwcksbYm(object info)
		{
			return ((hwcksb_info)info).sb_ym;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetExportCjType(object declaration)
		{
			// The declaration getters all cast to CustomsDeclarationForExport; yb_amt comes back
			// as decimal, the other fields as object.
			return ((CustomsDeclarationForExport)declaration).cj_type;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetExportBgdNo(object declaration)
		{
			return ((CustomsDeclarationForExport)declaration).bgd_no;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static decimal GetExportYbAmt(object declaration)
		{
			return ((CustomsDeclarationForExport)declaration).yb_amt;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetExportYfType(object declaration)
		{
			return ((CustomsDeclarationForExport)declaration).yf_type;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetExportBfType(object declaration)
		{
			return ((CustomsDeclarationForExport)declaration).bf_type;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetExportZfType(object declaration)
		{
			return ((CustomsDeclarationForExport)declaration).zf_type;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetAdjustmentCmcode(object code)
		{
			return ((AdjustmentCommodityCode)code).cmcode;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetConfirmTzCmcode(object confirm)
		{
			return ((CustomsDeclarationForExportDataConfirms)confirm).tz_cmcode;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetCommodityCmcode(object code)
		{
			return ((CommodityCode)code).cmcode;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetXmlNodeName(object node)
		{
			return ((XmlNode)node).Name;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetXmlNodeValue(object node)
		{
			// Value is null for element nodes and set only for nodes such as attributes and text,
			// whereas Name is set for every node.
			return ((XmlNode)node).Value;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetExportSpxh(object declaration)
		{
			return ((CustomsDeclarationForExport)declaration).spxh;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetBgdModelTzCmcode(object model)
		{
			return ((NewMatchingBgdModel)model).TzCmcode;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetPurchaseZyfpNo(object detail)
		{
			// The purchase getters cast to PurchaseDetailDeclarationEntity; amt and qnt come back
			// as decimal, zyfp_no and cmname as object.
			return ((PurchaseDetailDeclarationEntity)detail).zyfp_no;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetPurchaseCmname(object detail)
		{
			return ((PurchaseDetailDeclarationEntity)detail).cmname;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static decimal GetPurchaseAmt(object detail)
		{
			return ((PurchaseDetailDeclarationEntity)detail).amt;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static decimal GetPurchaseQnt(object detail)
		{
			return ((PurchaseDetailDeclarationEntity)detail).qnt;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetImportZyfpNo(object detail)
		{
			// The import getters cast to ImportDetails; zyfp_no and dzfp_no are separate fields,
			// each read on its own.
			return ((ImportDetails)detail).zyfp_no;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetImportCmname(object detail)
		{
			return ((ImportDetails)detail).cmname;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static decimal GetImportQnt(object detail)
		{
			return ((ImportDetails)detail).qnt;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static decimal GetImportAmt(object detail)
		{
			return ((ImportDetails)detail).amt;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetImportDzfpNo(object detail)
		{
			return ((ImportDetails)detail).dzfp_no;
		}
	}
}
