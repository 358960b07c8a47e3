/*
 * Static accessors that cast an untyped object to a concrete entity type and read or write one
 * field of it, plus thin bindings that forward untyped arguments to DataOperate, CommonFunctions
 * and Startup. Each member casts its object parameter directly, so an item of the wrong type
 * raises InvalidCastException, and a null item raises NullReferenceException when the field is
 * touched. Most members work on CustomsDeclarationForImport, pairing a getter and setter over the
 * same field. The members near the end read one display or code field from lookup entities such as
 * TradeMode, DeparturePort, Countries and TaxKinds. The accessors keep no state of their own; each
 * call touches only the object passed in.
 */
using System;
using Entities;
using Entities.CustomsDeclaration;
using EvmeBex;
using ETRIMP_Common;

namespace DataAccess_CustomsDeclaration
{
    public partial class CustomsDeclarationDataAccess
    {
        /// <summary>
        /// Decimal setters take a typed decimal rather than object, so the value needs no cast and
        /// cannot fail; only the cast of item can throw. SetYbAmount writes yb_amt, which
        /// GetYbAmount reads, so SetYbAmount(item, 12.50m) followed by GetYbAmount(item) returns
        /// 12.50m.
        /// </summary>
        internal static void SetYbAmount(object item, decimal value)
        {
            ((CustomsDeclarationForImport)item).yb_amt = value;
        }

        /// <summary>
        /// SetYbPrice2 writes yb_price, the same field GetYbPrice reads; the numeric suffix does
        /// not select a different field.
        /// </summary>
        internal static void SetYbPrice2(object item, decimal value)
        {
            ((CustomsDeclarationForImport)item).yb_price = value;
        }

        /// <summary>
        /// String setters cast value with (string). A null value is stored as null, but a boxed
        /// non-string such as DBNull.Value or an int throws InvalidCastException before the field
        /// changes.
        /// </summary>
        internal static void SetCjType(object item, object value)
        {
            ((CustomsDeclarationForImport)item).cj_type = (string)value;
        }

        internal static void SetTdName(object item, object value)
        {
            ((CustomsDeclarationForImport)item).tdname = (string)value;
        }

        internal static void SetYfBz(object item, object value)
        {
            ((CustomsDeclarationForImport)item).yf_bz = (string)value;
        }

        internal static void SetYfbiName(object item, object value)
        {
            ((CustomsDeclarationForImport)item).yfbiname = (string)value;
        }

        /// <summary>
        /// SetBfBz2 writes bf_bz, which GetBfBz2 reads; the bz, type and amount setters for yf, bf
        /// and zf each write their own field.
        /// </summary>
        internal static void SetBfBz2(object item, object value)
        {
            ((CustomsDeclarationForImport)item).bf_bz = (string)value;
        }

        internal static void SetBfbiName(object item, object value)
        {
            ((CustomsDeclarationForImport)item).bfbiname = (string)value;
        }

        internal static void SetZfBz2(object item, object value)
        {
            ((CustomsDeclarationForImport)item).zf_bz = (string)value;
        }

        internal static void SetZfbiName(object item, object value)
        {
            ((CustomsDeclarationForImport)item).zfbiname = (string)value;
        }
        /// <summary>
        /// yd_no is written here and read back unchanged by GetYdNo. No trimming, length check or
        /// format check is applied on either side.
        /// </summary>
        internal static void SetYdNo(object item, object value)
        {
            ((CustomsDeclarationForImport)item).yd_no = (string)value;
        }

        internal static void SetYsfs2(object item, object value)
        {
            ((CustomsDeclarationForImport)item).ysfs = (string)value;
        }

        internal static void SetZmxz2(object item, object value)
        {
            ((CustomsDeclarationForImport)item).zmxz = (string)value;
        }

        /// <summary>
        /// zmxz and zmxzname are separate fields written by separate calls. Setting one does not
        /// update the other, so a caller that changes the code must also set the name.
        /// </summary>
        internal static void SetZmxzName2(object item, object value)
        {
            ((CustomsDeclarationForImport)item).zmxzname = (string)value;
        }
        internal static void SetQyg(object item, object value)
        {
            ((CustomsDeclarationForImport)item).qyg = (string)value;
        }

        internal static void SetQygName(object item, object value)
        {
            ((CustomsDeclarationForImport)item).qygname = (string)value;
        }

        internal static void SetZhg(object item, object value)
        {
            ((CustomsDeclarationForImport)item).zhg = (string)value;
        }

        internal static void SetZhgName(object item, object value)
        {
            ((CustomsDeclarationForImport)item).zhgname = (string)value;
        }

        internal static void SetJnmdd(object item, object value)
        {
            ((CustomsDeclarationForImport)item).jnmdd = (string)value;
        }

        internal static void SetJnmddName(object item, object value)
        {
            ((CustomsDeclarationForImport)item).jnmddname = (string)value;
        }

        internal static void SetNote2(object item, object value)
        {
            ((CustomsDeclarationForImport)item).note = (string)value;
        }
        /// <summary>
        /// yf_type holds a string and yf a decimal, written by separate setters. Nothing here keeps
        /// the type consistent with the amount.
        /// </summary>
        internal static void SetYfType2(object item, object value)
        {
            ((CustomsDeclarationForImport)item).yf_type = (string)value;
        }

        internal static void SetYf(object item, decimal value)
        {
            ((CustomsDeclarationForImport)item).yf = value;
        }

        internal static void SetBfType2(object item, object value)
        {
            ((CustomsDeclarationForImport)item).bf_type = (string)value;
        }

        internal static void SetBf(object item, decimal value)
        {
            ((CustomsDeclarationForImport)item).bf = value;
        }

        internal static void SetZfType(object item, object value)
        {
            ((CustomsDeclarationForImport)item).zf_type = (string)value;
        }

        internal static void SetZf(object item, decimal value)
        {
            ((CustomsDeclarationForImport)item).zf = value;
        }
        /// <summary>
        /// tdcode is written here and read by GetTdCode. tdname has its own setter and its own
        /// getter, GetImportTdName, near the end.
        /// </summary>
        internal static void SetTdCode(object item, object value)
        {
            ((CustomsDeclarationForImport)item).tdcode = (string)value;
        }

        /// <summary>
        /// kacode is one of the few fields with both a setter and a getter, GetKaCode, in this part
        /// of the class.
        /// </summary>
        internal static void SetKaCode(object item, object value)
        {
            ((CustomsDeclarationForImport)item).kacode = (string)value;
        }

        internal static void SetYbBz2(object item, object value)
        {
            ((CustomsDeclarationForImport)item).yb_bz = (string)value;
        }



        /// <summary>
        /// Getters that return object hand back the field as it is, so an unset string field comes
        /// back as null. A value-type field would arrive boxed, as a copy that does not write back
        /// to the item.
        /// </summary>
        internal static object GetJkbgdId(object item)
        {
            return ((CustomsDeclarationForImport)item).jkbgd_ID;
        }

        internal static object GetSxhNo(object item)
        {
            return ((CustomsDeclarationForImport)item).sxh_no;
        }

        internal static object GetYlrNo(object item)
        {
            return ((CustomsDeclarationForImport)item).ylr_no;
        }



        internal static object GetBgdNo2(object item)
        {
            return ((CustomsDeclarationForImport)item).bgd_no;
        }

        internal static object GetSpxh2(object item)
        {
            return ((CustomsDeclarationForImport)item).spxh;
        }

        internal static object GetHtNo2(object item)
        {
            return ((CustomsDeclarationForImport)item).ht_no;
        }

        internal static object GetPzwh(object item)
        {
            return ((CustomsDeclarationForImport)item).pzwh;
        }

        internal static object GetShdw(object item)
        {
            return ((CustomsDeclarationForImport)item).shdw;
        }

        internal static object GetKaCode(object item)
        {
            return ((CustomsDeclarationForImport)item).kacode;
        }

        /// <summary>
        /// The DateTime getters return the value unboxed. An unset field yields default(DateTime),
        /// which equals DateTime.MinValue, rather than null.
        /// </summary>
        internal static DateTime GetLjDate(object item)
        {
            return ((CustomsDeclarationForImport)item).lj_date;
        }

        internal static DateTime GetSbDate2(object item)
        {
            return ((CustomsDeclarationForImport)item).sb_date;
        }

        internal static object GetYbBz2(object item)
        {
            return ((CustomsDeclarationForImport)item).yb_bz;
        }

        internal static object GetCmCode(object item)
        {
            return ((CustomsDeclarationForImport)item).cmcode;
        }

        internal static object GetCmName(object item)
        {
            return ((CustomsDeclarationForImport)item).cmname;
        }

        internal static object GetCmUnit(object item)
        {
            return ((CustomsDeclarationForImport)item).cmunit;
        }

        internal static object GetDownUnit(object item)
        {
            return ((CustomsDeclarationForImport)item).down_unit;
        }



        /// <summary>
        /// fd_qnt has a getter but no setter in this part of the class, so this file cannot write
        /// it.
        /// </summary>
        internal static decimal GetFdQnt(object item)
        {
            return ((CustomsDeclarationForImport)item).fd_qnt;
        }

        /// <summary>
        /// The decimal getters return the value unboxed, so a caller gets 0m for a field that was
        /// never set, not null.
        /// </summary>
        internal static decimal GetYbAmount(object item)
        {
            return ((CustomsDeclarationForImport)item).yb_amt;
        }

        internal static decimal GetYbPrice(object item)
        {
            return ((CustomsDeclarationForImport)item).yb_price;
        }

        internal static decimal GetYf2(object item)
        {
            return ((CustomsDeclarationForImport)item).yf;
        }

        internal static decimal GetBf(object item)
        {
            return ((CustomsDeclarationForImport)item).bf;
        }

        internal static decimal GetZf(object item)
        {
            return ((CustomsDeclarationForImport)item).zf;
        }

        /// <summary>
        /// The type getters return object even though the setters store strings, so callers must
        /// cast the result back to string.
        /// </summary>
        internal static object GetYfType2(object item)
        {
            return ((CustomsDeclarationForImport)item).yf_type;
        }

        internal static object GetBfType2(object item)
        {
            return ((CustomsDeclarationForImport)item).bf_type;
        }

        internal static object GetZfType(object item)
        {
            return ((CustomsDeclarationForImport)item).zf_type;
        }

        internal static object GetCjType2(object item)
        {
            return ((CustomsDeclarationForImport)item).cj_type;
        }

        internal static object GetTdCode(object item)
        {
            return ((CustomsDeclarationForImport)item).tdcode;
        }

        /// <summary>
        /// hgdjc_no, like jkbgd_ID, sxh_no, ylr_no and bgd_no, is only read here and has no
        /// matching setter in this part of the class.
        /// </summary>
        internal static object GetHgdjcNo(object item)
        {
            return ((CustomsDeclarationForImport)item).hgdjc_no;
        }

        internal static object GetYfBz2(object item)
        {
            return ((CustomsDeclarationForImport)item).yf_bz;
        }

        internal static object GetBfBz2(object item)
        {
            return ((CustomsDeclarationForImport)item).bf_bz;
        }

        internal static object GetZfBz(object item)
        {
            return ((CustomsDeclarationForImport)item).zf_bz;
        }

        internal static object GetYdNo(object item)
        {
            return ((CustomsDeclarationForImport)item).yd_no;
        }

        internal static object GetYsfs2(object item)
        {
            return ((CustomsDeclarationForImport)item).ysfs;
        }

        internal static object GetZmxz2(object item)
        {
            return ((CustomsDeclarationForImport)item).zmxz;
        }

        internal static object GetZmxzName(object item)
        {
            return ((CustomsDeclarationForImport)item).zmxzname;
        }

        internal static object GetQyg(object item)
        {
            return ((CustomsDeclarationForImport)item).qyg;
        }

        internal static object GetQygName(object item)
        {
            return ((CustomsDeclarationForImport)item).qygname;
        }

        internal static object GetZhg(object item)
        {
            return ((CustomsDeclarationForImport)item).zhg;
        }

        internal static object GetZhgName(object item)
        {
            return ((CustomsDeclarationForImport)item).zhgname;
        }

        internal static object GetJnmdd(object item)
        {
            return ((CustomsDeclarationForImport)item).jnmdd;
        }

        internal static object GetJnmddName(object item)
        {
            return ((CustomsDeclarationForImport)item).jnmddname;
        }

        internal static object GetNote(object item)
        {
            return ((CustomsDeclarationForImport)item).note;
        }
        /// <summary>
        /// operate must be a DataOperate and sql a string or null. The int that ExecuteSql returns
        /// is passed through unchanged.
        /// </summary>
        internal static int ExecuteSqlBinding(object operate, object sql)
        {
            return ((DataOperate)operate).ExecuteSql((string)sql);
        }

        /// <summary>
        /// The result of QueryData is returned as object. The caller must cast it back to the type
        /// QueryData produces.
        /// </summary>
        internal static object QueryDataBinding(object operate, object sql)
        {
            return ((DataOperate)operate).QueryData((string)sql);
        }

        /// <summary>
        /// Both arguments are cast before the call, so passing a non-Exception or a non-string
        /// throws InvalidCastException here and nothing is logged.
        /// </summary>
        internal static void WriteExceptionLogBinding(object exception, object message)
        {
            CommonFunctions.WriteExceptionLog((Exception)exception, (string)message);
        }

        /// <summary>
        /// Calls Startup.InitializationHelper.WarmUp with no guard, so each call runs WarmUp again.
        /// </summary>
        internal static void InvokeStartup()
        {
            Startup.InitializationHelper.WarmUp();
        }

        /// <summary>
        /// This reads tdname from an export declaration. GetImportTdName at the end reads the field
        /// of the same name from an import declaration, and the two cannot be swapped because each
        /// casts to its own type.
        /// </summary>
        internal static object GetExportTdName(object item)
        {
            return ((CustomsDeclarationForExport)item).tdname;
        }

        /// <summary>
        /// Each lookup getter reads one display or code field from its own entity type. Passing an
        /// entity of another lookup type throws InvalidCastException even when it has a field of
        /// the same name.
        /// </summary>
        internal static object GetTradeModeFullName(object item)
        {
            return ((TradeMode)item).eportfullName;
        }

        /// <summary>
        /// DeparturePort has two getters: this one reads name and GetDeparturePortKaName reads
        /// kaname.
        /// </summary>
        internal static object GetDeparturePortName(object item)
        {
            return ((DeparturePort)item).name;
        }

        internal static object GetExternalCurrencyName(object item)
        {
            return ((ExternalCurrencyType)item).zhbiname;
        }

        internal static object GetExchangeSettlementName(object item)
        {
            return ((ExchangeSettlement)item).jhfsname;
        }

        internal static object GetTransportationName(object item)
        {
            return ((MeansOfTransportation)item).ysfsname;
        }

        /// <summary>
        /// DomesticSources and Countries both expose eportName, but each getter casts to its own
        /// type, so the two are not interchangeable.
        /// </summary>
        internal static object GetDomesticSourceName(object item)
        {
            return ((DomesticSources)item).eportName;
        }

        internal static object GetCountryName(object item)
        {
            return ((Countries)item).eportName;
        }

        internal static object GetDestinationPortName(object item)
        {
            return ((DestinationPort)item).gkname;
        }

        /// <summary>
        /// Unlike the other lookup getters, this one returns the code field of TaxKinds, not a
        /// name.
        /// </summary>
        internal static object GetTaxKindCode(object item)
        {
            return ((TaxKinds)item).code;
        }

        internal static object GetExemptionModeName(object item)
        {
            return ((ExemptionMode)item).name;
        }

        internal static object GetDeparturePortKaName(object item)
        {
            return ((DeparturePort)item).kaname;
        }

        /// <summary>
        /// Reads the same tdname field that SetTdName writes, so the two form the getter and setter
        /// pair for the import declaration.
        /// </summary>
        internal static object GetImportTdName(object item)
        {
            return ((CustomsDeclarationForImport)item).tdname;
        }
    }
}
