/*
 * Provides one-member accessors for an export customs declaration. Each is a static method that
 * takes the declaration as a plain object, casts it to CustomsDeclarationForExport, and then
 * writes or reads a single member. Text setters accept the value as object and cast it to string,
 * while numeric and date setters take decimal or DateTime parameters, so callers must pass
 * already-typed values for those. Getters hand text back as object and dates as DateTime. No state
 * is held here: every call works only on the instance passed in, so calls may come in any order.
 * Two helpers sit alongside the accessors, one making a new Guid and one left-padding text.
 */
using System;
using Entities.CustomsDeclaration;
using Entities;

namespace DataAccess_CustomsDeclaration
{
    public partial class CustomsDeclarationDataAccess
    {
        /// <summary>
        /// The cast on the declaration argument is the only check made. Anything other than a
        /// CustomsDeclarationForExport throws InvalidCastException before any assignment, and a
        /// null declaration passes the cast but throws NullReferenceException on the member access.
        /// The decimal is assigned as given, with no rounding or range check, so zero or a negative
        /// amount is stored unchanged.
        /// </summary>
        internal static void SetZf2(object declaration, decimal value)
        {
            ((CustomsDeclarationForExport)declaration).zf = value;
        }

        /// <summary>
        /// Each call returns a fresh random Guid from Guid.NewGuid, and nothing is cached on the
        /// class, so repeated calls give distinct values with overwhelming likelihood.
        /// </summary>
        internal static Guid CreateGuid()
        {
            return Guid.NewGuid();
        }

        /// <summary>
        /// The (string) cast accepts null, which sets the member to null, and any string, including
        /// an empty one. A boxed number or any other non-string object throws InvalidCastException
        /// rather than being converted, so a caller holding the int 5 must call ToString first. The
        /// same rule applies to every text setter in this class.
        /// </summary>
        internal static void SetCkbgdId(object declaration, object value)
        {
            ((CustomsDeclarationForExport)declaration).ckbgd_ID = (string)value;
        }

        internal static void SetTyNo(object declaration, object value)
        {
            ((CustomsDeclarationForExport)declaration).ty_no = (string)value;
        }

        internal static void SetBgdNo(object declaration, object value)
        {
            ((CustomsDeclarationForExport)declaration).bgd_no = (string)value;
        }

        internal static void SetHgdjcNo2(object declaration, object value)
        {
            ((CustomsDeclarationForExport)declaration).hgdjc_no = (string)value;
        }

        /// <summary>
        /// Like its neighbours, this setter does not trim, validate length or check format.
        /// Whatever string arrives is stored exactly, including surrounding spaces.
        /// </summary>
        internal static void SetSbdhg(object declaration, object value)
        {
            ((CustomsDeclarationForExport)declaration).sbdhg = (string)value;
        }

        internal static void SetKacode(object declaration, object value)
        {
            ((CustomsDeclarationForExport)declaration).kacode = (string)value;
        }

        /// <summary>
        /// This setter writes the kaname member, the same one that GetKaname reads. The differing
        /// suffix on the two method names does not mean different members.
        /// </summary>
        internal static void SetKaname2(object declaration, object value)
        {
            ((CustomsDeclarationForExport)declaration).kaname = (string)value;
        }

        /// <summary>
        /// This setter writes ht_no, which GetHtNo returns. Pair methods by the member they touch,
        /// not by their names, when changing either side.
        /// </summary>
        internal static void SetHtNo2(object declaration, object value)
        {
            ((CustomsDeclarationForExport)declaration).ht_no = (string)value;
        }

        internal static void SetXmhtNo(object declaration, object value)
        {
            ((CustomsDeclarationForExport)declaration).xmht_no = (string)value;
        }

        /// <summary>
        /// This setter takes a DateTime rather than object, so the value arrives as a struct and
        /// cannot be null. A caller whose source may lack a date must choose a value itself before
        /// calling.
        /// </summary>
        internal static void SetLjDate(object declaration, DateTime value)
        {
            ((CustomsDeclarationForExport)declaration).lj_date = value;
        }

        /// <summary>
        /// This setter writes sb_date, the member GetSbDate returns, so a value stored here is what
        /// that getter reports.
        /// </summary>
        internal static void SetSbDate2(object declaration, DateTime value)
        {
            ((CustomsDeclarationForExport)declaration).sb_date = value;
        }

        internal static void SetYdNo2(object declaration, object value)
        {
            ((CustomsDeclarationForExport)declaration).yd_no = (string)value;
        }

        internal static void SetYsfs(object declaration, object value)
        {
            ((CustomsDeclarationForExport)declaration).ysfs = (string)value;
        }

        internal static void SetYsfsName(object declaration, object value)
        {
            ((CustomsDeclarationForExport)declaration).ysfsname = (string)value;
        }

        internal static void SetTrafName(object declaration, object value)
        {
            ((CustomsDeclarationForExport)declaration).traf_name = (string)value;
        }

        internal static void SetHc(object declaration, object value)
        {
            ((CustomsDeclarationForExport)declaration).hc = (string)value;
        }

        /// <summary>
        /// Like the other decimal setters, this one needs a decimal argument. An int converts
        /// implicitly at the call site, but a value held as object must first be unboxed or
        /// converted to decimal, or the call will not compile.
        /// </summary>
        internal static void SetJzxsl(object declaration, decimal value)
        {
            ((CustomsDeclarationForExport)declaration).jzxsl = value;
        }

        internal static void SetJhType(object declaration, object value)
        {
            ((CustomsDeclarationForExport)declaration).jh_type = (string)value;
        }

        internal static void SetJhName(object declaration, object value)
        {
            ((CustomsDeclarationForExport)declaration).jh_name = (string)value;
        }

        internal static void SetQyxz(object declaration, object value)
        {
            ((CustomsDeclarationForExport)declaration).qyxz = (string)value;
        }

        internal static void SetJydwbm(object declaration, object value)
        {
            ((CustomsDeclarationForExport)declaration).jydwbm = (string)value;
        }

        internal static void SetJydwmc(object declaration, object value)
        {
            ((CustomsDeclarationForExport)declaration).jydwmc = (string)value;
        }

        internal static void SetFhdwbm(object declaration, object value)
        {
            ((CustomsDeclarationForExport)declaration).fhdwbm = (string)value;
        }

        internal static void SetFhdwmc(object declaration, object value)
        {
            ((CustomsDeclarationForExport)declaration).fhdwmc = (string)value;
        }

        internal static void SetSbdwbm(object declaration, object value)
        {
            ((CustomsDeclarationForExport)declaration).sbdwbm = (string)value;
        }

        internal static void SetSbdwmc(object declaration, object value)
        {
            ((CustomsDeclarationForExport)declaration).sbdwmc = (string)value;
        }

        internal static void SetJnhyd(object declaration, object value)
        {
            ((CustomsDeclarationForExport)declaration).jnhyd = (string)value;
        }

        internal static void SetJnhydName(object declaration, object value)
        {
            ((CustomsDeclarationForExport)declaration).jnhydname = (string)value;
        }

        internal static void SetYdg(object declaration, object value)
        {
            ((CustomsDeclarationForExport)declaration).ydg = (string)value;
        }

        internal static void SetYdgName(object declaration, object value)
        {
            ((CustomsDeclarationForExport)declaration).ydgname = (string)value;
        }

        internal static void SetNsdw(object declaration, object value)
        {
            ((CustomsDeclarationForExport)declaration).nsdw = (string)value;
        }

        internal static void SetTdcode(object declaration, object value)
        {
            ((CustomsDeclarationForExport)declaration).tdcode = (string)value;
        }

        internal static void SetTdname(object declaration, object value)
        {
            ((CustomsDeclarationForExport)declaration).tdname = (string)value;
        }

        internal static void SetZyg(object declaration, object value)
        {
            ((CustomsDeclarationForExport)declaration).zyg = (string)value;
        }

        internal static void SetZygName(object declaration, object value)
        {
            ((CustomsDeclarationForExport)declaration).zygname = (string)value;
        }

        internal static void SetCjType2(object declaration, object value)
        {
            ((CustomsDeclarationForExport)declaration).cj_type = (string)value;
        }

        internal static void SetZmxz(object declaration, object value)
        {
            ((CustomsDeclarationForExport)declaration).zmxz = (string)value;
        }

        internal static void SetZmxzName(object declaration, object value)
        {
            ((CustomsDeclarationForExport)declaration).zmxzname = (string)value;
        }

        internal static void SetYfBz2(object declaration, object value)
        {
            ((CustomsDeclarationForExport)declaration).yf_bz = (string)value;
        }

        internal static void SetYfbiname(object declaration, object value)
        {
            ((CustomsDeclarationForExport)declaration).yfbiname = (string)value;
        }

        /// <summary>
        /// This setter touches only yf_hl. Nothing in this class derives one monetary member from
        /// another, so each rate, quantity and amount must be set by its own call.
        /// </summary>
        internal static void SetYfHl(object declaration, decimal value)
        {
            ((CustomsDeclarationForExport)declaration).yf_hl = value;
        }

        internal static void SetYfQnt(object declaration, decimal value)
        {
            ((CustomsDeclarationForExport)declaration).yf_qnt = value;
        }

        internal static void SetXkzNo(object declaration, object value)
        {
            ((CustomsDeclarationForExport)declaration).xkz_no = (string)value;
        }

        internal static void SetBfHl(object declaration, decimal value)
        {
            ((CustomsDeclarationForExport)declaration).bf_hl = value;
        }

        internal static void SetBfBz(object declaration, object value)
        {
            ((CustomsDeclarationForExport)declaration).bf_bz = (string)value;
        }

        internal static void SetBfbiname(object declaration, object value)
        {
            ((CustomsDeclarationForExport)declaration).bfbiname = (string)value;
        }

        internal static void SetHxdNo(object declaration, object value)
        {
            ((CustomsDeclarationForExport)declaration).hxd_no = (string)value;
        }

        internal static void SetZfHl(object declaration, decimal value)
        {
            ((CustomsDeclarationForExport)declaration).zf_hl = value;
        }

        internal static void SetZfBz(object declaration, object value)
        {
            ((CustomsDeclarationForExport)declaration).zf_bz = (string)value;
        }

        internal static void SetZfbiname(object declaration, object value)
        {
            ((CustomsDeclarationForExport)declaration).zfbiname = (string)value;
        }

        internal static void SetBzzl(object declaration, object value)
        {
            ((CustomsDeclarationForExport)declaration).bzzl = (string)value;
        }

        internal static void SetBzzlName(object declaration, object value)
        {
            ((CustomsDeclarationForExport)declaration).bzzlname = (string)value;
        }

        /// <summary>
        /// This setter stores js as a decimal, so fractional values such as 2.5 are kept as given.
        /// No rounding to a whole count happens here.
        /// </summary>
        internal static void SetJs(object declaration, decimal value)
        {
            ((CustomsDeclarationForExport)declaration).js = value;
        }

        internal static void SetMz(object declaration, decimal value)
        {
            ((CustomsDeclarationForExport)declaration).mz = value;
        }

        internal static void SetJz(object declaration, decimal value)
        {
            ((CustomsDeclarationForExport)declaration).jz = value;
        }

        internal static void SetSfdj(object declaration, object value)
        {
            ((CustomsDeclarationForExport)declaration).sfdj = (string)value;
        }

        internal static void SetSfqygts(object declaration, object value)
        {
            ((CustomsDeclarationForExport)declaration).sfqygts = (string)value;
        }

        /// <summary>
        /// A null value clears the note member, while an empty string stores an empty string. Code
        /// reading the member later sees these as different values.
        /// </summary>
        internal static void SetNote(object declaration, object value)
        {
            ((CustomsDeclarationForExport)declaration).note = (string)value;
        }

        internal static void SetLxbz(object declaration, object value)
        {
            ((CustomsDeclarationForExport)declaration).lxbz = (string)value;
        }

        internal static void SetJzxh(object declaration, object value)
        {
            ((CustomsDeclarationForExport)declaration).jzxh = (string)value;
        }

        /// <summary>
        /// PadValue left-pads text to totalWidth using paddingChar. For example, "42" with width 5
        /// and '0' gives "00042". If the text is already that long or longer, as with "123456" and
        /// width 5, PadLeft returns it unchanged and does not truncate. The result is typed object,
        /// so callers must cast it back to string before using string members.
        /// </summary>
        internal static object PadValue(object text, int totalWidth, char paddingChar)
        {
            // A null text passes the cast and then throws NullReferenceException on PadLeft. A
            // non-string text throws InvalidCastException, and a negative totalWidth throws
            // ArgumentOutOfRangeException.
            return ((string)text).PadLeft(totalWidth, paddingChar);
        }

        internal static void SetSpxh2(object declaration, object value)
        {
            ((CustomsDeclarationForExport)declaration).spxh = (string)value;
        }

        internal static void SetBaxh(object declaration, object value)
        {
            ((CustomsDeclarationForExport)declaration).baxh = (string)value;
        }

        internal static void SetCmcode2(object declaration, object value)
        {
            ((CustomsDeclarationForExport)declaration).cmcode = (string)value;
        }

        internal static void SetFjbh(object declaration, object value)
        {
            ((CustomsDeclarationForExport)declaration).fjbh = (string)value;
        }

        internal static void SetCmname2(object declaration, object value)
        {
            ((CustomsDeclarationForExport)declaration).cmname = (string)value;
        }

        internal static void SetHgcmname(object declaration, object value)
        {
            ((CustomsDeclarationForExport)declaration).hgcmname = (string)value;
        }

        internal static void SetGgxh(object declaration, object value)
        {
            ((CustomsDeclarationForExport)declaration).ggxh = (string)value;
        }

        /// <summary>
        /// This setter writes only fd_qnt. Its unit code and unit name go in through SetFdUnit and
        /// SetFdUnitName, so a quantity can be stored without any unit.
        /// </summary>
        internal static void SetFdQnt(object declaration, decimal value)
        {
            ((CustomsDeclarationForExport)declaration).fd_qnt = value;
        }

        internal static void SetFdUnit(object declaration, object value)
        {
            ((CustomsDeclarationForExport)declaration).fd_unit = (string)value;
        }

        internal static void SetFdUnitName(object declaration, object value)
        {
            ((CustomsDeclarationForExport)declaration).fd_unitname = (string)value;
        }

        internal static void SetFd2Qnt(object declaration, decimal value)
        {
            ((CustomsDeclarationForExport)declaration).fd2_qnt = value;
        }

        internal static void SetFd2Unit(object declaration, object value)
        {
            ((CustomsDeclarationForExport)declaration).fd2_unit = (string)value;
        }

        internal static void SetFd2UnitName(object declaration, object value)
        {
            ((CustomsDeclarationForExport)declaration).fd2_unitname = (string)value;
        }

        /// <summary>
        /// This setter writes only cj_qnt. Its unit code and unit name go in through SetCjUnit and
        /// SetCjUnitName as separate calls.
        /// </summary>
        internal static void SetCjQnt(object declaration, decimal value)
        {
            ((CustomsDeclarationForExport)declaration).cj_qnt = value;
        }

        internal static void SetCjUnit(object declaration, object value)
        {
            ((CustomsDeclarationForExport)declaration).cj_unit = (string)value;
        }

        internal static void SetCjUnitName(object declaration, object value)
        {
            ((CustomsDeclarationForExport)declaration).cj_unitname = (string)value;
        }

        internal static void SetMdd(object declaration, object value)
        {
            ((CustomsDeclarationForExport)declaration).mdd = (string)value;
        }

        internal static void SetMddName(object declaration, object value)
        {
            ((CustomsDeclarationForExport)declaration).mddname = (string)value;
        }

        internal static void SetYbBz(object declaration, object value)
        {
            ((CustomsDeclarationForExport)declaration).yb_bz = (string)value;
        }

        internal static void SetYbBzName(object declaration, object value)
        {
            ((CustomsDeclarationForExport)declaration).yb_bzname = (string)value;
        }

        internal static void SetYbHl(object declaration, decimal value)
        {
            ((CustomsDeclarationForExport)declaration).yb_hl = value;
        }

        internal static void SetYbPrice(object declaration, decimal value)
        {
            ((CustomsDeclarationForExport)declaration).yb_price = value;
        }

        /// <summary>
        /// This setter writes only yb_amt. It is not computed here from yb_price or any rate, and
        /// SetUsdAmt likewise stores usd_amt as passed, so nothing in this class keeps these
        /// members consistent with each other.
        /// </summary>
        internal static void SetYbAmt(object declaration, decimal value)
        {
            ((CustomsDeclarationForExport)declaration).yb_amt = value;
        }

        internal static void SetUsdHl(object declaration, decimal value)
        {
            ((CustomsDeclarationForExport)declaration).usd_hl = value;
        }

        internal static void SetUsdAmt(object declaration, decimal value)
        {
            ((CustomsDeclarationForExport)declaration).usd_amt = value;
        }

        internal static void SetSccj(object declaration, object value)
        {
            ((CustomsDeclarationForExport)declaration).sccj = (string)value;
        }

        internal static void SetZmType(object declaration, object value)
        {
            ((CustomsDeclarationForExport)declaration).zm_type = (string)value;
        }

        internal static void SetZmName(object declaration, object value)
        {
            ((CustomsDeclarationForExport)declaration).zm_name = (string)value;
        }

        internal static void SetHh(object declaration, object value)
        {
            ((CustomsDeclarationForExport)declaration).hh = (string)value;
        }

        internal static void SetBbh(object declaration, object value)
        {
            ((CustomsDeclarationForExport)declaration).bbh = (string)value;
        }

        /// <summary>
        /// This getter returns the member as object without conversion. A null ckbgd_ID comes back
        /// as null, and callers wanting a string must cast, which also succeeds for null.
        /// </summary>
        internal static object GetCkbgdId(object declaration)
        {
            return ((CustomsDeclarationForExport)declaration).ckbgd_ID;
        }

        internal static object GetTyNo(object declaration)
        {
            return ((CustomsDeclarationForExport)declaration).ty_no;
        }

        /// <summary>
        /// This getter reads the same hgdjc_no member that SetHgdjcNo2 writes. As with the other
        /// getters, a declaration of the wrong type throws InvalidCastException.
        /// </summary>
        internal static object GetHgdjcNo2(object declaration)
        {
            return ((CustomsDeclarationForExport)declaration).hgdjc_no;
        }

        internal static object GetSbdhg(object declaration)
        {
            return ((CustomsDeclarationForExport)declaration).sbdhg;
        }

        internal static object GetKacode(object declaration)
        {
            return ((CustomsDeclarationForExport)declaration).kacode;
        }

        /// <summary>
        /// This getter reads kaname, the member written by SetKaname2.
        /// </summary>
        internal static object GetKaname(object declaration)
        {
            return ((CustomsDeclarationForExport)declaration).kaname;
        }

        /// <summary>
        /// This getter returns ht_no, the member written by SetHtNo2.
        /// </summary>
        internal static object GetHtNo(object declaration)
        {
            return ((CustomsDeclarationForExport)declaration).ht_no;
        }

        internal static object GetXmhtNo(object declaration)
        {
            return ((CustomsDeclarationForExport)declaration).xmht_no;
        }

        /// <summary>
        /// This getter reads lj_date, which SetLjDate writes. It returns a DateTime rather than
        /// object, so unlike the text getters it cannot return null. Because it hands back a struct
        /// copy, changes to the returned value do not reach the declaration.
        /// </summary>
        internal static DateTime GetLjDate2(object declaration)
        {
            return ((CustomsDeclarationForExport)declaration).lj_date;
        }

        /// <summary>
        /// This getter reads the same sb_date member that SetSbDate2 writes. Like GetLjDate2, it
        /// returns a DateTime copy, not a boxed object.
        /// </summary>
        internal static DateTime GetSbDate(object declaration)
        {
            return ((CustomsDeclarationForExport)declaration).sb_date;
        }
    }
}
