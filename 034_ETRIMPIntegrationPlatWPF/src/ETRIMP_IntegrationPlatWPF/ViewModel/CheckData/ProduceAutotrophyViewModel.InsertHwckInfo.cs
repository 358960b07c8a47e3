/*
 * Builds one EDI text record for the goods-check table from a declaration object `c`. It appends a
 * start marker, then a fixed sequence of fields, each formatted by AddEdiDataEx with the table
 * name and module constant and closed by an end marker. Field values come from `c`, the method's
 * parameters, the DateOfIssue member and helper methods that derive codes from `c`. The order of
 * the Append calls fixes the field order in the returned string.
 */
using ETRIMP_IntegrationPlatWPF.Model;
using System;
using System.Text;

namespace ETRIMP_IntegrationPlatWPF.ViewModel.CheckData
{
    public partial class ProduceAutotrophyViewModel:CheckDataBase
    {
        /// <summary>
        ///自养核查货物信息
        /// </summary>
        public string InsertHwckInfo(bool isSbcmcode,CustomsDeclarationForExportDataConfirm c, DateTime m_last_date, string _sbNo)
        {
            // One builder collects the whole record, which is returned as a single string at the
            // end.
            StringBuilder sbHwck = new StringBuilder();
            // The opening marker comes from Core.EDIConst and is written once. Every field after
            // it is terminated by EDIConstHD.EDI_MESSAGE_END.
            sbHwck.Append(Core.EDIConst.EDI_MESSAGE_START);
            sbHwck.Append(AddEdiDataEx(CheckDataBase.TABLE_NAME_HWCKINFO, "호관통관번호", c.MODE_TRANS, CheckDataBase.HD_MODULE)).Append(EDIConstHD.EDI_MESSAGE_END);
            sbHwck.Append(AddEdiDataEx(CheckDataBase.TABLE_NAME_HWCKINFO, "Customs_sequence_number", c.GOODS_NO, CheckDataBase.HD_MODULE)).Append(EDIConstHD.EDI_MESSAGE_END);

            // A null Sbcmcode becomes an empty string. The value may be replaced below, and it is
            // used only when isSbcmcode is true.
            string tempSbcmCode = c.Sbcmcode != null ? (string)c.Sbcmcode : "";

            // A non-empty project code is written as-is and also forces tempSbcmCode to a fixed
            // constant. That constant reaches the output only through the isSbcmcode branch.
            if (!string.IsNullOrEmpty(c.RelaProjCode))
            {
                sbHwck.Append(AddEdiDataEx(CheckDataBase.TABLE_NAME_HWCKINFO, "프로젝트번호", c.RelaProjCode, CheckDataBase.HD_MODULE)).Append(EDIConstHD.EDI_MESSAGE_END);
                tempSbcmCode = "11003016";
            }
            else
            {
                // An empty value is still emitted so the record keeps the same number of fields
                // whichever branch runs.
                sbHwck.Append(AddEdiDataEx(CheckDataBase.TABLE_NAME_HWCKINFO, "프로젝트번호", "", CheckDataBase.HD_MODULE)).Append(EDIConstHD.EDI_MESSAGE_END);
            }

            // When isSbcmcode is true, the value is tempSbcmCode. Otherwise it is chosen from
            // Bcmfs: exactly 1 (1.00M compares equal) gives the first constant, and any other
            // value, including 0, gives the second.
            if (isSbcmcode)
                sbHwck.Append(AddEdiDataEx(CheckDataBase.TABLE_NAME_HWCKINFO, "Purpose_Code", tempSbcmCode, CheckDataBase.HD_MODULE)).Append(EDIConstHD.EDI_MESSAGE_END);
            else
                sbHwck.Append(AddEdiDataEx(CheckDataBase.TABLE_NAME_HWCKINFO, "Purpose_Code", c.Bcmfs == 1M ? "11003006" : "11003007", CheckDataBase.HD_MODULE)).Append(EDIConstHD.EDI_MESSAGE_END);

            sbHwck.Append(AddEdiDataEx(CheckDataBase.TABLE_NAME_HWCKINFO, "Business_Type ", "01", CheckDataBase.HD_MODULE)).Append(EDIConstHD.EDI_MESSAGE_END);

            // The five packaging and weight fields are filled only when MainGName has text.
            // Otherwise the else block writes five empty fields in the same positions.
            if (!string.IsNullOrEmpty(c.MainGName))
            {
                // The caller-supplied _sbNo is the value here, and the count that follows is
                // always "1".
                sbHwck.Append(AddEdiDataEx(CheckDataBase.TABLE_NAME_HWCKINFO, "Outer_Packaging_Name", _sbNo, CheckDataBase.HD_MODULE)).Append(EDIConstHD.EDI_MESSAGE_END);
                sbHwck.Append(AddEdiDataEx(CheckDataBase.TABLE_NAME_HWCKINFO, "Outer_Packaging_Count", "1", CheckDataBase.HD_MODULE)).Append(EDIConstHD.EDI_MESSAGE_END);

                // The unit is cut to at most two characters: "PCS" gives "PC", while "K" stays "K"
                // through the one-character Substring.
                if (c.GUnit.Length != 0)
                {
                    if (c.GUnit.Length >= 2)
                        sbHwck.Append(AddEdiDataEx(CheckDataBase.TABLE_NAME_HWCKINFO, "Outer_Packaging_Unit", c.GUnit.Substring(0, 2), CheckDataBase.HD_MODULE)).Append(EDIConstHD.EDI_MESSAGE_END);
                    else
                        sbHwck.Append(AddEdiDataEx(CheckDataBase.TABLE_NAME_HWCKINFO, "Outer_Packaging_Unit", c.GUnit.Substring(0, 1), CheckDataBase.HD_MODULE)).Append(EDIConstHD.EDI_MESSAGE_END);
                }
                else
                {
                    // An empty unit is replaced by a fixed default character.
                    sbHwck.Append(AddEdiDataEx(CheckDataBase.TABLE_NAME_HWCKINFO, "Outer_Packaging_Unit", "件", CheckDataBase.HD_MODULE)).Append(EDIConstHD.EDI_MESSAGE_END);
                }

                // The weight is written with exactly two decimals, so 12.5 gives "12.50" and 3
                // gives "3.00".
                sbHwck.Append(AddEdiDataEx(CheckDataBase.TABLE_NAME_HWCKINFO, "화물물품-중량단위", c.Weight.ToString("0.00"), CheckDataBase.HD_MODULE)).Append(EDIConstHD.EDI_MESSAGE_END);
                sbHwck.Append(AddEdiDataEx(CheckDataBase.TABLE_NAME_HWCKINFO, "Gross Weight Unit", "KG", CheckDataBase.HD_MODULE)).Append(EDIConstHD.EDI_MESSAGE_END);
            }
            else
            {
                sbHwck.Append(AddEdiDataEx(CheckDataBase.TABLE_NAME_HWCKINFO, "外包装件名", "", CheckDataBase.HD_MODULE)).Append(EDIConstHD.EDI_MESSAGE_END);
                sbHwck.Append(AddEdiDataEx(CheckDataBase.TABLE_NAME_HWCKINFO, "외포장건수", "", CheckDataBase.HD_MODULE)).Append(EDIConstHD.EDI_MESSAGE_END);
                sbHwck.Append(AddEdiDataEx(CheckDataBase.TABLE_NAME_HWCKINFO, "Outer_Packaging_Unit", "", CheckDataBase.HD_MODULE)).Append(EDIConstHD.EDI_MESSAGE_END);
                sbHwck.Append(AddEdiDataEx(CheckDataBase.TABLE_NAME_HWCKINFO, "화물물품-중량단위", "", CheckDataBase.HD_MODULE)).Append(EDIConstHD.EDI_MESSAGE_END);
                sbHwck.Append(AddEdiDataEx(CheckDataBase.TABLE_NAME_HWCKINFO, "Gross Weight Unit", "", CheckDataBase.HD_MODULE)).Append(EDIConstHD.EDI_MESSAGE_END);
            }

            sbHwck.Append(AddEdiDataEx(CheckDataBase.TABLE_NAME_HWCKINFO, "Importer_Code", c.OWNER_CODE, CheckDataBase.HD_MODULE)).Append(EDIConstHD.EDI_MESSAGE_END);
            sbHwck.Append(AddEdiDataEx(CheckDataBase.TABLE_NAME_HWCKINFO, "수입자-상호/성명", string.Empty, CheckDataBase.HD_MODULE)).Append(EDIConstHD.EDI_MESSAGE_END);
            sbHwck.Append(AddEdiDataEx(CheckDataBase.TABLE_NAME_HWCKINFO, "신고자부호", c.Maker_Code, CheckDataBase.HD_MODULE)).Append(EDIConstHD.EDI_MESSAGE_END);

            // Co is replaced by "" when null so that the ToString and Trim calls below do not
            // operate on null.
            object tempCustomOrg = c.Co != null ? c.Co : "";

            // The ID and name pair is filled only when the trimmed Co matches neither excluded
            // code and both Id and Name are non-null. The ID is trimmed and prefixed with "P", so
            // " 123 " becomes "P123". Otherwise both fields are empty.
            if ("O05" != tempCustomOrg.ToString().Trim() && c.Id != null && c.Name != null && !tempCustomOrg.ToString().Trim().Equals("208"))
            {
                sbHwck.Append(AddEdiDataEx(CheckDataBase.TABLE_NAME_HWCKINFO, "통관고유부호", "P" + c.Id.ToString().Trim(), CheckDataBase.HD_MODULE)).Append(EDIConstHD.EDI_MESSAGE_END);
                sbHwck.Append(AddEdiDataEx(CheckDataBase.TABLE_NAME_HWCKINFO, "통관업체상호", c.Name.ToString().Trim(), CheckDataBase.HD_MODULE)).Append(EDIConstHD.EDI_MESSAGE_END);
            }
            else
            {
                sbHwck.Append(AddEdiDataEx(CheckDataBase.TABLE_NAME_HWCKINFO, "통관고유부호", "", CheckDataBase.HD_MODULE)).Append(EDIConstHD.EDI_MESSAGE_END);
                sbHwck.Append(AddEdiDataEx(CheckDataBase.TABLE_NAME_HWCKINFO, "통관업체상호", "", CheckDataBase.HD_MODULE)).Append(EDIConstHD.EDI_MESSAGE_END);
            }

            sbHwck.Append(AddEdiDataEx(CheckDataBase.TABLE_NAME_HWCKINFO, "화주통관고유부호", string.Empty, CheckDataBase.HD_MODULE)).Append(EDIConstHD.EDI_MESSAGE_END);
            // This field reads WAY_TRANS, a different member from the WayTrans used for the
            // transport code further down.
            sbHwck.Append(AddEdiDataEx(CheckDataBase.TABLE_NAME_HWCKINFO, "화물물품-검사기관부호", c.WAY_TRANS != null ? c.WAY_TRANS : "", CheckDataBase.HD_MODULE)).Append(EDIConstHD.EDI_MESSAGE_END);
            sbHwck.Append(AddEdiDataEx(CheckDataBase.TABLE_NAME_HWCKINFO, "반입예정-세관장부호", c.No, CheckDataBase.HD_MODULE)).Append(EDIConstHD.EDI_MESSAGE_END);
            sbHwck.Append(AddEdiDataEx(CheckDataBase.TABLE_NAME_HWCKINFO, "통신사업자부호", string.Empty, CheckDataBase.HD_MODULE)).Append(EDIConstHD.EDI_MESSAGE_END);
            sbHwck.Append(AddEdiDataEx(CheckDataBase.TABLE_NAME_HWCKINFO, "수출입공고해당여부", c.Sjazcqhc.ToString(), CheckDataBase.HD_MODULE)).Append(EDIConstHD.EDI_MESSAGE_END);
            sbHwck.Append(AddEdiDataEx(CheckDataBase.TABLE_NAME_HWCKINFO, "관세감면분납부호", string.Empty, CheckDataBase.HD_MODULE)).Append(EDIConstHD.EDI_MESSAGE_END);

            // Both document-count fields are fixed at "0".
            sbHwck.Append(AddEdiDataEx(CheckDataBase.TABLE_NAME_HWCKINFO, "서류제출건수", "0", CheckDataBase.HD_MODULE)).Append(EDIConstHD.EDI_MESSAGE_END);
            sbHwck.Append(AddEdiDataEx(CheckDataBase.TABLE_NAME_HWCKINFO, "DOCUMENT_SUBMISSION_COUNT", "0", CheckDataBase.HD_MODULE)).Append(EDIConstHD.EDI_MESSAGE_END);
            // m_last_date is written as eight digits (year, month, day) with no separators.
            sbHwck.Append(AddEdiDataEx(CheckDataBase.TABLE_NAME_HWCKINFO, "분석의뢰번호", m_last_date.ToString("yyyyMMdd"), CheckDataBase.HD_MODULE)).Append(EDIConstHD.EDI_MESSAGE_END);
            // The next several values are derived from `c` by helper methods, each called once per
            // record.
            sbHwck.Append(AddEdiDataEx(CheckDataBase.TABLE_NAME_HWCKINFO, "대표통관고유부호", GetRepresentativeCustomsCode(c), CheckDataBase.HD_MODULE)).Append(EDIConstHD.EDI_MESSAGE_END);
            sbHwck.Append(AddEdiDataEx(CheckDataBase.TABLE_NAME_HWCKINFO, "화물물품수량", GetGoodsQuantity(c), CheckDataBase.HD_MODULE)).Append(EDIConstHD.EDI_MESSAGE_END);
            sbHwck.Append(AddEdiDataEx(CheckDataBase.TABLE_NAME_HWCKINFO, "화물물품-원산지관리번호(당사)", "", CheckDataBase.HD_MODULE)).Append(EDIConstHD.EDI_MESSAGE_END);
            sbHwck.Append(AddEdiDataEx(CheckDataBase.TABLE_NAME_HWCKINFO, "화물물품-원산지부호", GetOriginCode(c), CheckDataBase.HD_MODULE)).Append(EDIConstHD.EDI_MESSAGE_END);
            sbHwck.Append(AddEdiDataEx(CheckDataBase.TABLE_NAME_HWCKINFO, "통관지연세부심사구분", GetDelayReviewType(c), CheckDataBase.HD_MODULE)).Append(EDIConstHD.EDI_MESSAGE_END);
            sbHwck.Append(AddEdiDataEx(CheckDataBase.TABLE_NAME_HWCKINFO, "통관지연세부심사사유", string.Empty, CheckDataBase.HD_MODULE)).Append(EDIConstHD.EDI_MESSAGE_END);
            sbHwck.Append(AddEdiDataEx(CheckDataBase.TABLE_NAME_HWCKINFO, "통관지연세부심사요청세관", GetReviewCustomsCode(c), CheckDataBase.HD_MODULE)).Append(EDIConstHD.EDI_MESSAGE_END);
            // GetCarrierCode takes no argument, so this value does not depend on `c`.
            sbHwck.Append(AddEdiDataEx(CheckDataBase.TABLE_NAME_HWCKINFO, "선사(항공사)", GetCarrierCode(), CheckDataBase.HD_MODULE)).Append(EDIConstHD.EDI_MESSAGE_END);
            sbHwck.Append(AddEdiDataEx(CheckDataBase.TABLE_NAME_HWCKINFO, "선박(항공기)국적", string.Empty, CheckDataBase.HD_MODULE)).Append(EDIConstHD.EDI_MESSAGE_END);
            sbHwck.Append(AddEdiDataEx(CheckDataBase.TABLE_NAME_HWCKINFO, "선박(항공기)명", string.Empty, CheckDataBase.HD_MODULE)).Append(EDIConstHD.EDI_MESSAGE_END);
            sbHwck.Append(AddEdiDataEx(CheckDataBase.TABLE_NAME_HWCKINFO, "선박(항공기)입항(출항)일자", string.Empty, CheckDataBase.HD_MODULE)).Append(EDIConstHD.EDI_MESSAGE_END);

            // WayTrans is mapped through GetWayTranByFhWayTrasn only when it contains
            // non-whitespace characters. Null, empty or blank input writes an empty field.
            if (!string.IsNullOrWhiteSpace(c.WayTrans))
                sbHwck.Append(AddEdiDataEx(CheckDataBase.TABLE_NAME_HWCKINFO, "운송수단코드", GetWayTranByFhWayTrasn(c.WayTrans), CheckDataBase.HD_MODULE)).Append(EDIConstHD.EDI_MESSAGE_END);
            else
                sbHwck.Append(AddEdiDataEx(CheckDataBase.TABLE_NAME_HWCKINFO, "운송수단코드", string.Empty, CheckDataBase.HD_MODULE)).Append(EDIConstHD.EDI_MESSAGE_END);

            sbHwck.Append(AddEdiDataEx(CheckDataBase.TABLE_NAME_HWCKINFO, "예비항목", string.Empty, CheckDataBase.HD_MODULE)).Append(EDIConstHD.EDI_MESSAGE_END);
            // The value is the first four characters of the DateOfIssue member rather than
            // anything from `c`, so DateOfIssue must hold at least four characters.
            sbHwck.Append(AddEdiDataEx(CheckDataBase.TABLE_NAME_HWCKINFO, "反馈备注内容", DateOfIssue.Substring(0, 4), CheckDataBase.HD_MODULE)).Append(EDIConstHD.EDI_MESSAGE_END);

            sbHwck.Append(AddEdiDataEx(CheckDataBase.TABLE_NAME_HWCKINFO, "UN거래가구분", string.Empty, CheckDataBase.HD_MODULE)).Append(EDIConstHD.EDI_MESSAGE_END);
            // Maker_Code is written a second time here, matching the earlier field that used it.
            sbHwck.Append(AddEdiDataEx(CheckDataBase.TABLE_NAME_HWCKINFO, "대표신고인부호", c.Maker_Code, CheckDataBase.HD_MODULE)).Append(EDIConstHD.EDI_MESSAGE_END);
            sbHwck.Append(AddEdiDataEx(CheckDataBase.TABLE_NAME_HWCKINFO, "담당자명", c.Revenure_Mancode != null ? c.Revenure_Mancode : "", CheckDataBase.HD_MODULE)).Append(EDIConstHD.EDI_MESSAGE_END);
            // This reads the raw Sbcmcode, so the project-code override applied to tempSbcmCode
            // does not affect this field.
            sbHwck.Append(AddEdiDataEx(CheckDataBase.TABLE_NAME_HWCKINFO, "수입용도구분", c.Sbcmcode != null ? c.Sbcmcode : "", CheckDataBase.HD_MODULE)).Append(EDIConstHD.EDI_MESSAGE_END);
            // A new GUID is generated on every call and written in "N" format (32 hex digits, no
            // hyphens), so identical input still produces a different record each time.
            sbHwck.Append(AddEdiDataEx(CheckDataBase.TABLE_NAME_HWCKINFO, "전산처리번호", Guid.NewGuid().ToString("N"), CheckDataBase.HD_MODULE)).Append(EDIConstHD.EDI_MESSAGE_END);


            // The record ends with the last field's end marker, with no separate closing marker.
            return sbHwck.ToString();
        }
    }
}
