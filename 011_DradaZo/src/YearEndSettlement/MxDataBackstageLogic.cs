/*
 * Runs two lookup queries and returns the first matching row inside an InterfaceResultEntity,
 * together with a status code and message. Each public method picks a SQL template and builds a
 * condition from sbym, whose form is chosen by HelpFuncationProvider.QueryIsPc. It fills the
 * template with string.Format and hands the text to the shared DataOperate instance. Values from
 * callers pass through EscapeSqlLiteral before str2Array turns them into a list. Failures inside
 * the try become a failure result, but the opening argument check throws to the caller.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Entities;

using EvmeBex;
using ETRIMP_Common;
using ETRIMP_BusinessLogic;
using System.Data.SqlClient;
using Entities.CustomsDeclaration;

namespace DradaZo.YearEndSettlement
{
    public partial class MxDataBackstageLogic
    {
        /// <summary>
        /// Shared by both query methods; each call builds its SQL text afresh, so no query state is
        /// kept between calls.
        /// </summary>
        private DataOperate dataOperate = new DataOperate();

        private DataOperationFunctions dataOperationFunctions = new DataOperationFunctions();

        /// <summary>
        /// When QueryIsPc returns 4 or 6, the condition comes from sbym split by str2Array. Any
        /// other result falls back to a date range built from startTime and endTime. isWm changes
        /// both the condition template and the source name.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public Entities.InterfaceResultEntity DeclareNotFeedbackDataQuery(bool isWm, string sbym, string startTime, string endTime, string sbpc = "")
        {
            // This check runs before the try, so blank sbym and startTime together throw to the
            // caller rather than producing a result.
            if (string.IsNullOrWhiteSpace(sbym) && string.IsNullOrWhiteSpace(startTime))
            {
                throw new Exception(HiddenString(313804));
            }
            // The template receives the source name as argument 0 and the condition as argument 1.
            string sqlFormat = HiddenString(313816);
            Entities.InterfaceResultEntity interfaceResultEntity = new Entities.InterfaceResultEntity();
            try
            {
                string condition = string.Empty;
                if (HelpFuncationProvider.QueryIsPc(sbym) == 4)
                {
                    // With isWm, the condition is only the sbym part. Otherwise a fixed prefix is
                    // placed before it.
                    if (!isWm)
                    {
                        condition = HiddenString(316318);
                    }
                    condition += string.Format(HiddenString(316568), HelpFuncationProvider.str2Array(EscapeSqlLiteral(sbym), HiddenString(1654), HiddenString(85352)));
                }
                else if (HelpFuncationProvider.QueryIsPc(sbym) == 6)
                {
                    if (isWm)
                    {
                        condition = string.Format(HiddenString(316876), HelpFuncationProvider.str2Array(EscapeSqlLiteral(sbym), HiddenString(1654), HiddenString(85352)));
                        // sbpc narrows the query only in this isWm case of the 6 branch;
                        // everywhere else it is ignored.
                        if (!string.IsNullOrWhiteSpace(sbpc))
                        {
                            condition += string.Format(HiddenString(75010), HelpFuncationProvider.str2Array(EscapeSqlLiteral(sbpc), HiddenString(1654), HiddenString(85352)));
                        }
                    }
                    else
                    {
                        condition = string.Format(HiddenString(316912), HelpFuncationProvider.str2Array(EscapeSqlLiteral(sbym), HiddenString(1654), HiddenString(85352)));
                    }
                }
                else
                {
                    // Reached when sbym is present but QueryIsPc does not return 4 or 6. Blank
                    // dates then throw the validation message, and the catch maps it to its own
                    // code.
                    if (string.IsNullOrWhiteSpace(startTime) || string.IsNullOrWhiteSpace(endTime))
                    {
                        throw new Exception(HiddenString(313804));
                    }
                    // Convert.ToDateTime throws FormatException on unparsable text, which the
                    // catch reports as code "0" with the message appended.
                    System.DateTime beginDate = System.Convert.ToDateTime(startTime);
                    System.DateTime endDate = System.Convert.ToDateTime(endTime);
                    condition = string.Format(HiddenString(317074), beginDate.ToString(HiddenString(45708)), endDate.ToString(HiddenString(45708)));
                }
                string sourceName = HiddenString(24370);
                if (isWm)
                {
                    sourceName = HiddenString(50096);
                }
                System.Collections.Generic.IList<Entities.DeclareNotFeedbackDataResultEntity> list = dataOperate.QueryData<Entities.DeclareNotFeedbackDataResultEntity>(string.Format(sqlFormat, sourceName, condition));
                interfaceResultEntity.Code = 200.ToString();
                interfaceResultEntity.Message = ETRIMP_Common.CommonEnum.InterfaceResultCodeEnum.Success.ToString();
                // Only the first row is kept. An empty or null list still gives Code "200" with
                // Data null.
                interfaceResultEntity.Data = list != null && Enumerable.Any(list) ? Enumerable.First(list) : null;
            }
            catch (Exception ex)
            {
                interfaceResultEntity.Data = null;
                // Matching on the message text separates validation failures from other errors. If
                // the thrown message changed without this one, validation failures would fall into
                // the generic branch.
                if (ex.Message == HiddenString(313804))
                {
                    interfaceResultEntity.Code = HiddenString(317158);
                    interfaceResultEntity.Message = ex.Message;
                }
                else
                {
                    interfaceResultEntity.Code = 0.ToString();
                    interfaceResultEntity.Message = string.Concat(ETRIMP_Common.CommonEnum.InterfaceResultCodeEnum.Fail, HiddenString(55544), ex.Message);
                }
            }
            return interfaceResultEntity;
        }

        /// <summary>
        /// Follows the same pattern with a single template argument for the condition, chosen by
        /// isWm. There is no date fallback, so sbym must give 4 or 6.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public Entities.InterfaceResultEntity DeferTaxRefundQuery(bool isWm, string sbym, string sbpc = "")
        {
            // A blank sbym throws to the caller before the try, as in the method above.
            if (string.IsNullOrWhiteSpace(sbym))
            {
                throw new Exception(HiddenString(313804));
            }
            string sqlFormat = string.Empty;
            if (isWm)
            {
                sqlFormat = HiddenString(317502);
            }
            else
            {
                sqlFormat = HiddenString(317168);
            }
            Entities.InterfaceResultEntity interfaceResultEntity = new Entities.InterfaceResultEntity();
            try
            {
                string condition = string.Empty;
                if (HelpFuncationProvider.QueryIsPc(sbym) == 4)
                {
                    condition = string.Format(HiddenString(319170), HelpFuncationProvider.str2Array(EscapeSqlLiteral(sbym), HiddenString(1654), HiddenString(85352)));
                }
                else if (HelpFuncationProvider.QueryIsPc(sbym) == 6)
                {
                    condition = string.Format(HiddenString(316876), HelpFuncationProvider.str2Array(EscapeSqlLiteral(sbym), HiddenString(1654), HiddenString(85352)));
                    // sbpc is added only when isWm is set and QueryIsPc returned 6.
                    if (isWm && !string.IsNullOrWhiteSpace(sbpc))
                    {
                        condition += string.Format(HiddenString(75010), HelpFuncationProvider.str2Array(EscapeSqlLiteral(sbpc), HiddenString(1654), HiddenString(85352)));
                    }
                }
                else
                {
                    // Thrown inside the try, so an unrecognized sbym comes back as code "0" with
                    // the message appended. It does not propagate.
                    throw new Exception(HiddenString(313804));
                }
                System.Collections.Generic.IList<Entities.DeferTaxRefundResultEntity> list = dataOperate.QueryData<Entities.DeferTaxRefundResultEntity>(string.Format(sqlFormat, condition));
                interfaceResultEntity.Code = 200.ToString();
                interfaceResultEntity.Message = ETRIMP_Common.CommonEnum.InterfaceResultCodeEnum.Success.ToString();
                interfaceResultEntity.Data = System.Linq.Enumerable.Any<Entities.DeferTaxRefundResultEntity>(list) ? System.Linq.Enumerable.First<Entities.DeferTaxRefundResultEntity>(list) : null;
            }
            catch (Exception ex)
            {
                interfaceResultEntity.Code = 0.ToString();
                interfaceResultEntity.Message = string.Concat(ETRIMP_Common.CommonEnum.InterfaceResultCodeEnum.Fail, HiddenString(55544), ex.Message);
                interfaceResultEntity.Data = null;
            }
            return interfaceResultEntity;
        }

        /// <summary>
        /// Doubles each single quote so the value can sit inside a single-quoted SQL literal;
        /// "O'Neil" becomes "O''Neil". A null value is returned as null.
        /// </summary>
        private static string EscapeSqlLiteral(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }
    }
}
