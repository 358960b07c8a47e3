/*
 * Builds the text of one SQL insert statement for an invoice row in one of four tables, taking
 * values from the declaration record, the enterprise record and the supplier record. The table
 * name picks one of three variants in two places: the value right after ID, and a block of three
 * values near the end. Every other value is appended in a fixed order that must match the column
 * list. Each value goes through Utility.SqlSafe with its trailing comma, and the last one ends
 * with ");". The caller gets a single statement to run.
 */
using System;

using System.Text;

using System.Runtime.CompilerServices;

using Entities.PlatFormEntities;

using Entities.WM.RiskControlEntities;

using ETRIMP_Common;




namespace DradaZo

{

    public partial class RiskControlBizLogic

    {

        /// <summary>
        /// NoInlining keeps this method as its own frame in stack traces rather than folded into
        /// its caller.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]

        public String GetInserthzdData(Entities.WM.RiskControlEntities.DeclarationRecord Data, string hzd_id, EnterpriceRDXXEntity rdxx, Entities.WM.RiskControlEntities.GhsRecord ghsData, string gxht_no,
            string kptzs, decimal Sum_je, decimal Sum_se, decimal jshjXx, string kp_hzd_no, string kp_tzd_id, string Tabname)

        {

            // Tabname is concatenated straight into the statement text. Only these four names are
            // accepted, and anything else throws before any text is built.
            if (Tabname != "G_ZZSFPXX_KP" && Tabname != "G_ZZSFPXX_KP_TEMP" && Tabname != "G_ZZSFPXX_GMF" && Tabname != "G_ZZSFPXX_XSF")

            {

                throw new ArgumentException("Unsupported table name.", "Tabname");

            }

            StringBuilder sqlstr = new StringBuilder();

            // The column list has two variable parts keyed by Tabname. The values appended below
            // must follow the same branching, or columns and values shift against each other.
            sqlstr.Append("insert into " + Tabname + "(ID,"); 

            if (Tabname == "G_ZZSFPXX_KP" || Tabname == "G_ZZSFPXX_KP_TEMP")

            {

                sqlstr.Append("KPJH,");

            }

            else if (Tabname == "G_ZZSFPXX_GMF")

            {

                sqlstr.Append("GMF_NSRMC,GMF_NSRSBH,");

            }

            else if (Tabname == "G_ZZSFPXX_XSF")

            {

                sqlstr.Append("XSF_NSRMC,XSF_NSRSBH,");

            }

            // The shared columns follow the table-specific ones. From here the order of Append
            // calls has to match this list position by position.
            sqlstr.Append("ZGSWJG_DM,ZGSWJG_MC,FPZL_DM,FPZL_MC,FP_DM,FP_HM,KCE,ZYSPMC,JSHJ,BZ,SKR,FHR,KPY,KPR,ZFBS,XSDJBH,QDBZ,DCBZ,LZFPXZ_DM,LZFPXZ_MC,FPHM_HM,JSHJ_DX,ZRZ,JKQXL,GXHT_NO,GXHT_NAME,GXHT_DATE,KCFS,KPXM,HTLXSJ,HTLXR,HTRQ,HTZT,HTJE,FWRQQ,FWRQZ,FWDZ,JFGLH,CNT_TAX_PRIOD,CNT_BATCH_CODE,CNT_SELLER_ADDR,CNT_SELLER_NATIONAL,GTTXBJ,GYLSFPHM,FPDM,SKPDM,SKPMC,DKBZ,KPJBZ, KP_HZD_NO, KP_TZD_ID, KP_TZD_SBH, KP_TZD_MC, KP_ZGSWJG_DM, KP_ZGSWJG_MC, ChargeSFZJLX, ChargeSFZJHM, ChargeSFZJLXMC, SBURL, KPZT_DM, KPZT_MC, GMF_DZ, GMF_DH, GMF_YHZH, GMF_NSRDZDAH,XSF_DZ, XSF_DH, XSF_YHZH, XSF_NSRDZDAH)");

            sqlstr.Append(" values(");

            // The ID value comes from hzd_id and is passed on as given, with no default when it is
            // empty.
            sqlstr.Append(Utility.SqlSafe(hzd_id + ","));

            if (Tabname == "G_ZZSFPXX_KP")

            {

                // This value is quoted here with its single quotes doubled, unlike the
                // SqlSafe-wrapped values. A null kp_hzd_no becomes an empty quoted string, for
                // example "'',".
                sqlstr.Append(string.Format("'{0}',", (kp_hzd_no ?? "").Replace("'", "''")));

            }
            else if (Tabname == "G_ZZSFPXX_KP_TEMP")
            {
                // The temporary table puts the enterprise's BGQDM in the same slot where the main
                // table puts kp_hzd_no.
                sqlstr.Append(string.Format("'{0}',", (rdxx.BGQDM ?? "").Replace("'", "''")));
            }

            else if (Tabname == "G_ZZSFPXX_GMF")

            {

                // The buyer and seller tables each fill two slots: taxpayer name and then taxpayer
                // ID. An empty value still emits an empty entry so that the count stays right.
                if (!string.IsNullOrEmpty(Data.GMF_NSRMC))

                {

                    sqlstr.Append(Utility.SqlSafe(Data.GMF_NSRMC+ ","));

                }

                else

                {

                    sqlstr.Append(Utility.SqlSafe("" + ","));

                }

                if (!string.IsNullOrEmpty(Data.GMF_NSRSBH))

                {

                    sqlstr.Append(Utility.SqlSafe(Data.GMF_NSRSBH + ","));

                }

                else

                {

                    sqlstr.Append(Utility.SqlSafe("" + ","));

                }

            }

            else if (Tabname == "G_ZZSFPXX_XSF")

            {

                if (!string.IsNullOrEmpty(Data.XSF_NSRMC))

                {

                    sqlstr.Append(Utility.SqlSafe(Data.XSF_NSRMC + ","));

                }

                else

                {

                    sqlstr.Append(Utility.SqlSafe("" + ","));

                }

                if (!string.IsNullOrEmpty(Data.XSF_NSRSBH))

                {

                    sqlstr.Append(Utility.SqlSafe(Data.XSF_NSRSBH + ","));

                }

                else

                {

                    sqlstr.Append(Utility.SqlSafe("" + ","));

                }

            }

            // Both variants now have the same number of values, so the shared part is appended the
            // same way for every table.
            sqlstr.Append(Utility.SqlSafe(rdxx.BSZXJGDM + ","));

            sqlstr.Append(Utility.SqlSafe(rdxx.BSZXJGMC + ","));

            sqlstr.Append(Utility.SqlSafe(Data.FPZL_DM + ","));

            sqlstr.Append(Utility.SqlSafe(Data.FPZL_MC + ","));

            sqlstr.Append(Utility.SqlSafe(Data.FP_DM + ","));

            sqlstr.Append(Utility.SqlSafe(Data.FP_HM + ","));

            // KCE is compared with null rather than with an empty string, so only a null value
            // falls back to the empty entry.
            if (Data.KCE != null)

            {

                sqlstr.Append(Utility.SqlSafe(Data.KCE + ","));

            }

            else

            {

                sqlstr.Append(Utility.SqlSafe("" + ","));

            }

            if (Data.ZYSPMC != null)

            {

                // ZYSPMC holds Base64 text of GB2312 bytes. Invalid Base64 makes
                // Convert.FromBase64String throw a FormatException, which ends the whole build.
                string splist = Encoding.GetEncoding("GB2312").GetString(Convert.FromBase64String(Data.ZYSPMC));
                // The decoded text is cut to its first 1000 characters. A 1500-character list
                // keeps characters 0 to 999.
                if (splist.Length > 1000)
                {
                    splist = splist.Substring(0,1000);
                }
               

                sqlstr.Append(Utility.SqlSafe(splist + ","));

            }

            else

            {

                sqlstr.Append(Utility.SqlSafe("" + ","));

            }

            // JSHJ is the jshjXx passed in, not a value from Data, and it is written with
            // decimal.ToString under the current culture.
            if (string.IsNullOrEmpty(jshjXx.ToString()))

            {

                sqlstr.Append(Utility.SqlSafe("" + ","));

            }

            else

            {

                sqlstr.Append(Utility.SqlSafe(jshjXx.ToString() + ","));

            }

            if (!string.IsNullOrEmpty(Data.BZ))

            {

                // BZ is decoded the same way as ZYSPMC (Base64, then GB2312) but is not shortened.
                sqlstr.Append(Utility.SqlSafe(Encoding.GetEncoding("GB2312").GetString(Convert.FromBase64String(Data.BZ)) + ","));

            }

            else

            {

                sqlstr.Append(Utility.SqlSafe("" + ","));

            }

            if (!string.IsNullOrEmpty(Data.SKR))

            {

                sqlstr.Append(Utility.SqlSafe(Data.SKR + ","));

            }

            else

            {

                sqlstr.Append(Utility.SqlSafe("" + ","));

            }

            if (!string.IsNullOrEmpty(Data.FHR))

            {

                sqlstr.Append(Utility.SqlSafe(Data.FHR + ","));

            }

            else

            {

                sqlstr.Append(Utility.SqlSafe("" + ","));

            }

            // The next two values come from the enterprise record (name, then GD_XM), not from the
            // declaration.
            sqlstr.Append(Utility.SqlSafe(rdxx.name + ","));

            sqlstr.Append(Utility.SqlSafe(rdxx.GD_XM + ","));

            if (!string.IsNullOrEmpty(Data.ZFBS))

            {

                sqlstr.Append(Utility.SqlSafe(Data.ZFBS + ","));

            }

            else

            {

                // An empty ZFBS is written as 0 rather than as an empty entry.
                sqlstr.Append(Utility.SqlSafe(0 + ","));

            }

            sqlstr.Append(Utility.SqlSafe("" + ","));

            sqlstr.Append(Utility.SqlSafe("" + ","));

            sqlstr.Append(Utility.SqlSafe((Data.FPHM_HM==null ? "" : Data.FPHM_HM) + ","));

            sqlstr.Append(Utility.SqlSafe((Data.JSHJ_DX==null ?"" : Data.JSHJ_DX) + ","));

            // A null ZRZ becomes 0. Otherwise its own value is turned into text.
            sqlstr.Append(Utility.SqlSafe((Data.ZRZ == null ? 0 : Data.ZRZ) + ","));

            if (!string.IsNullOrEmpty(Data.JKQXL))

            {

                sqlstr.Append(Utility.SqlSafe(Data.JKQXL + ","));

            }

            else

            {

                sqlstr.Append(Utility.SqlSafe("" + ","));

            }

            // GXHT_NO-side data is written from gxht_no only when kp_hzd_no is non-empty. With no
            // summary number, this slot stays empty whatever gxht_no holds.
            if (!string.IsNullOrEmpty(kp_hzd_no))

            {

                sqlstr.Append(Utility.SqlSafe(gxht_no + ","));

            }

            else

            {

                sqlstr.Append(Utility.SqlSafe("" + ","));

            }

            // Without a supplier record, two empty entries keep the same count as the branch that
            // has one.
            if (ghsData != null)

            {

                if (!string.IsNullOrEmpty(ghsData.NSRMC))

                {

                    sqlstr.Append(Utility.SqlSafe("" + ","));

                }

                else

                {

                    sqlstr.Append(Utility.SqlSafe("" + ","));

                }

                // ghsData.DZSJ is the only supplier field written. An empty value falls back to an
                // empty entry.
                if (!string.IsNullOrEmpty(ghsData.DZSJ))

                {

                    sqlstr.Append(Utility.SqlSafe(ghsData.DZSJ + ","));

                }

                else

                {

                    sqlstr.Append(Utility.SqlSafe("" + ","));

                }

            }

            else

            {

                sqlstr.Append(Utility.SqlSafe("" + ","));

                sqlstr.Append(Utility.SqlSafe("" + ","));

            }

            // These two timestamps come from separate DateTime.Now reads in yyyy-MM-dd HH:mm:ss
            // form. If a second boundary falls between the reads, they can differ.
            sqlstr.Append(Utility.SqlSafe(DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + ","));

            sqlstr.Append(Utility.SqlSafe(DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + ","));

            sqlstr.Append(Utility.SqlSafe("" + ","));

            sqlstr.Append(Utility.SqlSafe("" + ","));

            sqlstr.Append(Utility.SqlSafe("" + ","));

            sqlstr.Append(Utility.SqlSafe("" + ","));

            sqlstr.Append(Utility.SqlSafe("" + ","));

            sqlstr.Append(Utility.SqlSafe("" + ","));

            sqlstr.Append(Utility.SqlSafe("" + ","));

            sqlstr.Append(Utility.SqlSafe("" + ","));

            sqlstr.Append(Utility.SqlSafe("" + ","));

            sqlstr.Append(Utility.SqlSafe("" + ","));

            sqlstr.Append(Utility.SqlSafe("" + ","));

            sqlstr.Append(Utility.SqlSafe("" + ","));

            sqlstr.Append(Utility.SqlSafe("" + ","));

            sqlstr.Append(Utility.SqlSafe("" + ","));

            // SBURL is copied from the declaration as it is, and empty when unset.
            if (!string.IsNullOrEmpty(Data.SBURL))

            {

                sqlstr.Append(Utility.SqlSafe(Data.SBURL + ","));

            }

            else

            {

                sqlstr.Append(Utility.SqlSafe("" + ","));

            }

            sqlstr.Append(Utility.SqlSafe("" + ","));

            sqlstr.Append(Utility.SqlSafe("" + ","));

            sqlstr.Append(Utility.SqlSafe("" + ","));

            sqlstr.Append(Utility.SqlSafe("" + ","));

            // Every branch of this block appends exactly three values, so the tail after it lines
            // up the same way for every table name.
            if (Tabname=="G_ZZSFPXX_KP"|| Tabname == "G_ZZSFPXX_KP_TEMP")

            {

                sqlstr.Append(Utility.SqlSafe("" + ","));

                sqlstr.Append(Utility.SqlSafe("" + ","));

                sqlstr.Append(Utility.SqlSafe("" + ","));

            }

            else if (Tabname == "G_ZZSFPXX_GMF")

            {

                sqlstr.Append(Utility.SqlSafe("" + ","));

                sqlstr.Append(Utility.SqlSafe("" + ","));

                if (!string.IsNullOrEmpty(Data.GMF_YHZH))

                {

                    sqlstr.Append(Utility.SqlSafe(Data.GMF_YHZH + ","));

                }

                else

                {

                    sqlstr.Append(Utility.SqlSafe("" + ","));

                }

            }

            else if (Tabname == "G_ZZSFPXX_XSF")

            {

                // The seller table takes address, phone and bank account from Data. The buyer
                // table fills two empty entries and then GMF_YHZH.
                if (!string.IsNullOrEmpty(Data.XSF_DZ))

                {

                    sqlstr.Append(Utility.SqlSafe(Data.XSF_DZ.ToString() + ","));
                }

                else

                {

                    sqlstr.Append(Utility.SqlSafe("" + ","));

                }

                if (!string.IsNullOrEmpty(Data.XSF_DH))

                {

                    sqlstr.Append(Utility.SqlSafe(Data.XSF_DH.ToString() + ","));

                }

                else

                {

                    sqlstr.Append(Utility.SqlSafe("" + ","));

                }

                if (!string.IsNullOrEmpty(Data.XSF_YHZH))

                {

                    sqlstr.Append(Utility.SqlSafe(Data.XSF_YHZH.ToString() + ","));

                }

                else

                {

                    sqlstr.Append(Utility.SqlSafe("" + ","));

                }

            }

            sqlstr.Append(Utility.SqlSafe("" + ","));

            // kp_tzd_id is written when given. Otherwise it is an empty entry.
            sqlstr.Append(Utility.SqlSafe((string.IsNullOrEmpty(kp_tzd_id) == true ? "" : kp_tzd_id) + ","));

            // The enterprise's registration number, GD_XM and office code/name are repeated here
            // after appearing earlier in the row.
            sqlstr.Append(Utility.SqlSafe(rdxx.nsrdj_no + ","));

            sqlstr.Append(Utility.SqlSafe(rdxx.GD_XM + ","));

            sqlstr.Append(Utility.SqlSafe(rdxx.BSZXJGDM + ","));

            sqlstr.Append(Utility.SqlSafe(rdxx.BSZXJGMC + ","));

            sqlstr.Append(Utility.SqlSafe("" + ","));



            sqlstr.Append(Utility.SqlSafe("" + ","));

            sqlstr.Append(Utility.SqlSafe("" + ","));

            sqlstr.Append(Utility.SqlSafe("" + ","));

            sqlstr.Append(Utility.SqlSafe("" + ","));

            sqlstr.Append(Utility.SqlSafe("" + ","));

            sqlstr.Append(Utility.SqlSafe("" + ","));

            sqlstr.Append(Utility.SqlSafe("" + ","));

            sqlstr.Append(Utility.SqlSafe("" + ","));

            sqlstr.Append(Utility.SqlSafe("" + ","));

            sqlstr.Append(Utility.SqlSafe("" + ","));

            // Only the last value closes the list. It ends the statement with ");" instead of a
            // comma.
            sqlstr.Append(Utility.SqlSafe("" + ");"));

            return sqlstr.ToString();

        }

    }

}
