// Get/set pairs over hwcksb_info / tgbs_info fields that IntelligentReportDataCheckLogic.CjHwckAndBnsh (SelectCjHwck) calls but that
// stand in no piece (obfuscated helpers, written from their uses). Where the name shows the field (bgd_no, th_qnt,
// sb_no, hwcksb_ID, sb_ym) it is read or written by that name; the fields whose names the code does not show
// (quantity, the five amounts, the eight text fields, the two code lists) come through the hidden-string provider
// (HiddenFieldName(), string.Empty) as .RowReaders's readers do: they read null / 0 and are not written.
using System;
using CertificationEntities.SC;
using DetailEntities.SC;

namespace DradaZo
{
    public partial class IntelligentReportDataCheckLogic
    {
        /// <summary>
        /// Gives the check logic typed get and set access to hwcksb_info and tgbs_info fields.
        /// Fields known by name are read and written directly, and a null object throws there. The
        /// rest go by reflection: the property name comes from HiddenFieldName(), reads go through
        /// ReadDecimal or ReadMember, and writes go through WriteMember. WriteMember returns
        /// without error when the object or name is null or empty, or when no writable public
        /// property has that name. A setter can therefore leave the object unchanged, and a getter
        /// can return 0 or an empty string, with no sign to the caller.
        /// </summary>
        private static void WriteMember(object c, string name, object value)
        {
            if (c == null || string.IsNullOrEmpty(name)) return;
            var property = c.GetType().GetProperty(name);
            if (property == null || !property.CanWrite) return;
            // ChangeType targets the underlying type of a Nullable property, so a decimal written
            // to a decimal? property goes in as a decimal. A null value is passed to SetValue
            // without conversion. A value that cannot convert, such as non-numeric text for a
            // decimal property, makes ChangeType throw.
            property.SetValue(c, value == null ? null : Convert.ChangeType(value, Nullable.GetUnderlyingType(property.PropertyType) ?? property.PropertyType), null);
        }

        /// <summary>
        /// Returns 0m when the member value is null or DBNull; otherwise it uses Convert.ToDecimal,
        /// which throws on text that does not parse as a number.
        /// </summary>
        private static decimal ReadDecimal(object c, string name)
        {
            object value = ReadMember(c, name);
            return value == null || value is DBNull ? 0m : Convert.ToDecimal(value);
        }

        /// <summary>
        /// Direct field reads; unlike the reflection accessors further down, a null argument throws
        /// NullReferenceException here.
        /// </summary>
        private static string GetBgdNo(tgbs_info c) => c.bgd_no;
        private static decimal GetThQuantity(tgbs_info c) => c.th_qnt;

        /// <summary>
        /// Direct access to the named hwcksb_info fields; the setters overwrite the field even when
        /// the value is null.
        /// </summary>
        private static string GetSbNo(hwcksb_info c) => c.sb_no;
        private static void SetSbNo(hwcksb_info c, string value) => c.sb_no = value;
        private static void SetHwcksbId(hwcksb_info c, string value) => c.hwcksb_ID = value;
        private static void SetSbYm(hwcksb_info c, string value) => c.sb_ym = value;

        /// <summary>
        /// Quantity and each amount pair below share one pattern: the getter returns 0 when the
        /// member value is null or DBNull, and the setter writes a decimal only if WriteMember
        /// finds a writable property under the name HiddenFieldName() returns.
        /// </summary>
        private static decimal GetQuantity(hwcksb_info c) => ReadDecimal(c, HiddenFieldName());
        private static void SetQuantity(hwcksb_info c, decimal value) => WriteMember(c, HiddenFieldName(), value);
        private static decimal GetYbAmount(hwcksb_info c) => ReadDecimal(c, HiddenFieldName());
        private static void SetYbAmount(hwcksb_info c, decimal value) => WriteMember(c, HiddenFieldName(), value);
        private static decimal GetRmbAmount(hwcksb_info c) => ReadDecimal(c, HiddenFieldName());
        private static void SetRmbAmount(hwcksb_info c, decimal value) => WriteMember(c, HiddenFieldName(), value);
        private static decimal GetUsdAmount(hwcksb_info c) => ReadDecimal(c, HiddenFieldName());
        private static void SetUsdAmount(hwcksb_info c, decimal value) => WriteMember(c, HiddenFieldName(), value);
        private static decimal GetZtsce(hwcksb_info c) => ReadDecimal(c, HiddenFieldName());
        private static void SetZtsce(hwcksb_info c, decimal value) => WriteMember(c, HiddenFieldName(), value);
        private static decimal GetOtherAmount(hwcksb_info c) => ReadDecimal(c, HiddenFieldName());
        private static void SetOtherAmount(hwcksb_info c, decimal value) => WriteMember(c, HiddenFieldName(), value);

        /// <summary>
        /// All eight text setters take their target name from HiddenFieldName(); when WriteMember
        /// finds no writable property by that name, the value is dropped without error.
        /// </summary>
        private static void SetTextField1(hwcksb_info c, string value) => WriteMember(c, HiddenFieldName(), value);
        private static void SetTextField2(hwcksb_info c, string value) => WriteMember(c, HiddenFieldName(), value);
        private static void SetTextField3(hwcksb_info c, string value) => WriteMember(c, HiddenFieldName(), value);
        private static void SetTextField4(hwcksb_info c, string value) => WriteMember(c, HiddenFieldName(), value);
        private static void SetTextField5(hwcksb_info c, string value) => WriteMember(c, HiddenFieldName(), value);
        private static void SetTextField6(hwcksb_info c, string value) => WriteMember(c, HiddenFieldName(), value);
        private static void SetTextField7(hwcksb_info c, string value) => WriteMember(c, HiddenFieldName(), value);
        private static void SetTextField8(hwcksb_info c, string value) => WriteMember(c, HiddenFieldName(), value);

        /// <summary>
        /// Gives an empty string instead of null when the member has no value, so callers can test
        /// or split the result without a null check.
        /// </summary>
        private static string GetPrimaryCodes(hwcksb_info c) => Convert.ToString(ReadMember(c, HiddenFieldName())) ?? string.Empty;
        private static void SetPrimaryCodes(hwcksb_info c, string value) => WriteMember(c, HiddenFieldName(), value);
        /// <summary>
        /// Same pattern as GetPrimaryCodes, for the second code list.
        /// </summary>
        private static string GetSecondaryCodes(hwcksb_info c) => Convert.ToString(ReadMember(c, HiddenFieldName())) ?? string.Empty;
        private static void SetSecondaryCodes(hwcksb_info c, string value) => WriteMember(c, HiddenFieldName(), value);
    }
}
