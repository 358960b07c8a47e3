/*
 * Takes one customs declaration line and the invoice lines offered for it, and turns the chosen
 * invoice lines into matched rows through GetNewMatchingFpModel. The finished
 * MatchingModifyNewModel goes to ApplyUpdates on the UI thread. Which lines are taken depends on
 * how curBtyx compares with strings decrypted by resource id. One group merges all lines and
 * reconciles their quantity, one takes lines until the declaration has no quantity left, and one
 * takes a single line matched on name, quantity and unit or on spxh. The method sets iszdpp and
 * iszdpp2 flags on the shared declaration and invoice objects and writes keyValuePairs, so
 * branches that filter on those flags skip lines already used.
 */
using ETRIMP_Common;
using Entities.MatchingDocuments;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections.ObjectModel;
using Entities;
using ETRIMP_MatchingDocumentsApp.Model;
using Entities.InvoiceEntities;
using System.Windows;
using Entities.CustomsDeclaration;

namespace ETRIMP_MatchingDocumentsApp.ViewModel
{
    public partial class ManuallyConfigureTheFormViewModel : ElraDor.Helper.ObservableObject
    {
        #region 手动配单
        /// <summary>
        /// Builds the match for curBgd from curMatchingFpModels and, where supplied, the
        /// curXfsinvoiceDzs invoice items. Nothing is returned; the result reaches the screen only
        /// through ApplyUpdates. The arguments are changed in place: flags on curBgd and on the
        /// invoice lines, and entries in keyValuePairs. If the chosen branch leaves Fp empty,
        /// ApplyUpdates is not called.
        /// </summary>
        private void ApplyMatchingDocuments(NewMatchingBgdModel curBgd,
            IEnumerable<NewMatchingFpModel> curMatchingFpModels,
            Dictionary<string, bool> keyValuePairs, string curBtyx = "",
            IEnumerable<InvoiceItem> curXfsinvoiceDzs = null)
        {
            // Everything runs inside one try block. A failure part-way leaves any flags already
            // set in place, and ApplyUpdates is skipped.
            try
            {
                // isExit is true when JbsCmcodeInfo holds any entry whose cmcode_ID is
                // "DeclarationWithoutTax". It is only used as the fourth argument to
                // GetNewMatchingFpModel.
                bool isExit = JbsCmcodeInfo.Count(j => j.cmcode_ID == "DeclarationWithoutTax") > 0;

                // One MatchingModifyNewModel collects the result. Bgd is the declaration line, Fp
                // holds the matched invoice rows, FpZdpd holds the row most recently built, and
                // xfsFp holds the invoice items.
                MatchingModifyNewModel matchingModify = new MatchingModifyNewModel();
                matchingModify.Bgd = curBgd;

                // First group: the strings from resources 16796 and 17014. Both gather every
                // offered invoice line into Fp, merge equal rows, and then force the QntZS total
                // to equal the declaration's fd_qnt.
                if (curBtyx == Formatting.CryptoHelper.DecryptResourceString(16796)
                    || curBtyx == Formatting.CryptoHelper.DecryptResourceString(17014))
                {
                    // For 17014 the lines come only from each model's VatInvoiceDz list. A model
                    // with an empty list contributes nothing, and a null list throws
                    // NullReferenceException, which the catch logs.
                    if (curBtyx == Formatting.CryptoHelper.DecryptResourceString(17014))
                    {
                        foreach (var item in curMatchingFpModels)
                        {
                            foreach (var item2 in item.VatInvoiceDz)
                            {
                                // Setting iszdpp2 marks the invoice line as taken, so the branches
                                // that filter on iszdpp2 == false will not offer it again.
                                item2.iszdpp2 = true;

                                // Each call builds a fresh row. Every call in this method passes
                                // true as the last argument except the one in the 17286 branch,
                                // which passes false.
                                matchingModify.FpZdpd = GetNewMatchingFpModel(true, item2, curBgd, isExit, 0, 0, new decimal(0), true);

                                // The first row has nothing to merge with, so it falls through to
                                // the Add below.
                                if (matchingModify.Fp != null && matchingModify.Fp.Count() > 0)
                                {

                                    // Rows merge only when Name, Unit, Price, CODE, IsSTR and
                                    // Cyzhmc all agree. The query is deferred, so Count() and each
                                    // First() below run it again. This is harmless because only
                                    // the summed amounts change, and none of the compared fields
                                    // do.
                                    var aa = matchingModify.Fp.Where(a => a.Name == matchingModify.FpZdpd.Name && a.Unit == matchingModify.FpZdpd.Unit && a.Price == matchingModify.FpZdpd.Price
                                    && a.CODE == matchingModify.FpZdpd.CODE && matchingModify.FpZdpd.IsSTR == a.IsSTR && matchingModify.FpZdpd.Cyzhmc == a.Cyzhmc);

                                    // The new row is merged only when exactly one equal row
                                    // exists. With no equal row, or with two or more already
                                    // present, the new row is appended instead.
                                    if (aa != null && aa.Count() == 1)
                                    {
                                        // Tax, amount, refund, used quantity and QntZS are added
                                        // into the merged line.
                                        aa.First().SeUse += matchingModify.FpZdpd.SeUse;
                                        aa.First().JeUse += matchingModify.FpZdpd.JeUse;
                                        aa.First().TsAmt += matchingModify.FpZdpd.TsAmt;
                                        aa.First().QntUse += matchingModify.FpZdpd.QntUse;
                                        aa.First().QntZS += matchingModify.FpZdpd.QntZS;
                                        // continue skips the Add below, so a merged row is not
                                        // appended a second time.
                                        continue;
                                    }
                                }
                                matchingModify.Fp.Add(matchingModify.FpZdpd);

                            }
                        }
                    }
                    else
                    {

                        // For 16796, a model with VatInvoiceDz entries is expanded into those
                        // entries, and a model without any is matched as a line itself. Merging
                        // follows the same rule as in the 17014 branch.
                        foreach (NewMatchingFpModel item in curMatchingFpModels)
                        {

                            if (item.VatInvoiceDz != null && item.VatInvoiceDz.Count > 0)
                            {
                                foreach (NewMatchingFpModel item2 in item.VatInvoiceDz)
                                {
                                    item2.iszdpp2 = true;

                                    matchingModify.FpZdpd = GetNewMatchingFpModel(true, item2, curBgd, isExit, 0, 0, new decimal(0), true);

                                    if (matchingModify.Fp != null && matchingModify.Fp.Count() > 0)
                                    {

                                        var aa = matchingModify.Fp.Where(a => a.Name == matchingModify.FpZdpd.Name && a.Unit == matchingModify.FpZdpd.Unit && a.Price == matchingModify.FpZdpd.Price
                                        && a.CODE == matchingModify.FpZdpd.CODE && matchingModify.FpZdpd.IsSTR == a.IsSTR && matchingModify.FpZdpd.Cyzhmc == a.Cyzhmc);

                                        if (aa != null && aa.Count() == 1)
                                        {
                                            aa.First().SeUse += matchingModify.FpZdpd.SeUse;
                                            aa.First().JeUse += matchingModify.FpZdpd.JeUse;
                                            aa.First().TsAmt += matchingModify.FpZdpd.TsAmt;
                                            aa.First().QntUse += matchingModify.FpZdpd.QntUse;
                                            aa.First().QntZS += matchingModify.FpZdpd.QntZS;
                                            continue;
                                        }
                                    }
                                    matchingModify.Fp.Add(matchingModify.FpZdpd);

                                }

                            }
                            else
                            {
                                // Here the model itself is flagged and built, in place of its
                                // detail lines.
                                item.iszdpp2 = true;

                                matchingModify.FpZdpd = GetNewMatchingFpModel(true, item, curBgd, isExit, 0, 0, new decimal(0), true);

                                if (matchingModify.Fp != null && matchingModify.Fp.Count() > 0)
                                {

                                    var aa = matchingModify.Fp.Where(a => a.Name == matchingModify.FpZdpd.Name && a.Unit == matchingModify.FpZdpd.Unit && a.Price == matchingModify.FpZdpd.Price
                                    && a.CODE == matchingModify.FpZdpd.CODE && matchingModify.FpZdpd.IsSTR == a.IsSTR && matchingModify.FpZdpd.Cyzhmc == a.Cyzhmc);

                                    if (aa != null && aa.Count() == 1)
                                    {
                                        aa.First().SeUse += matchingModify.FpZdpd.SeUse;
                                        aa.First().JeUse += matchingModify.FpZdpd.JeUse;
                                        aa.First().TsAmt += matchingModify.FpZdpd.TsAmt;
                                        aa.First().QntUse += matchingModify.FpZdpd.QntUse;
                                        aa.First().QntZS += matchingModify.FpZdpd.QntZS;
                                        continue;
                                    }
                                }
                                matchingModify.Fp.Add(matchingModify.FpZdpd);
                            }
                        }
                    }

                    // we_qnt is the declaration quantity that the QntZS of all rows must add up
                    // to.
                    var we_qnt = matchingModify.Bgd.fd_qnt;

                    foreach (var item in matchingModify.Fp)
                    {
                        // Rounding to 4 decimals first lets the correction below absorb the
                        // rounding residue. A null QntZS throws here on .Value, and the catch logs
                        // it.
                        item.QntZS = Math.Round(item.QntZS.Value, 4);
                    }

                    // Sum over decimal? skips nulls and returns 0 for an empty Fp, so this .Value
                    // does not fail.
                    var matchingFp_qnt = matchingModify.Fp.Sum(a => a.QntZS).Value;

                    // The whole difference goes onto the first row. For example, with fd_qnt 10
                    // and three rows of 3.3333, the sum is 9.9999, so the first row becomes 3.3334
                    // and the total is 10. If Fp is empty and fd_qnt is not zero, First() throws
                    // and the catch logs it.
                    if (matchingFp_qnt > we_qnt)
                    {
                        matchingModify.Fp.First().QntZS -= (matchingFp_qnt - we_qnt);
                    }
                    else if (matchingFp_qnt < we_qnt)
                    {
                        matchingModify.Fp.First().QntZS += (we_qnt - matchingFp_qnt);
                    }

                    // In this group the declaration line is marked matched however many rows were
                    // built.
                    curBgd.iszdpp = true;

                    // Every supplied invoice item is taken whole, with no name or unit filter,
                    // then flagged iszdpp and listed in xfsFp.
                    if (curXfsinvoiceDzs != null)
                    {
                        foreach (var item in curXfsinvoiceDzs)
                        {
                            item.iszdpp = true;
                            matchingModify.xfsFp.Add(item);
                        }
                    }
                }
                else if (curBtyx.Contains(Formatting.CryptoHelper.DecryptResourceString(17264)))
                {
                    // Second group: curBtyx contains the resource 17264 string. The exact 17286
                    // value takes one invoice line. Any other value in this group walks the lines
                    // until curBgd.Ky_qnt reaches zero.
                    if (curBtyx == Formatting.CryptoHelper.DecryptResourceString(17286))
                    {
                        // The name filter applies only when invoice items were supplied and
                        // hgcmname is not a substring of the resource 16986 string. Otherwise
                        // every offered model stays a candidate, and the first one is taken even
                        // if it is already flagged iszdpp2.
                        if (!Formatting.CryptoHelper.DecryptResourceString(16986).Contains(curBgd.hgcmname) && curXfsinvoiceDzs != null)
                        {
                            curMatchingFpModels = from Matching in curMatchingFpModels
                                                  where Matching.Name == curBgd.hgcmname
                                                  && Matching.Unit == curBgd.fd_unit
                                                  && Matching.iszdpp2 == false
                                                  select Matching;
                        }

                        // First() throws when no model passes the filter; the catch then logs the
                        // error and nothing is applied. This branch passes false as the last
                        // argument and does not set iszdpp2 on the chosen model.
                        matchingModify.FpZdpd = GetNewMatchingFpModel(true, curMatchingFpModels.First(), curBgd, isExit, 0, 0, new decimal(0), false);
                        matchingModify.Fp.Add(matchingModify.FpZdpd);

                        // The invoice item is found by comparing hwmc with the declaration's name
                        // and cj_unit with its fd_unit, skipping items already flagged iszdpp.
                        if (curXfsinvoiceDzs != null && !Formatting.CryptoHelper.DecryptResourceString(16986).Contains(curBgd.hgcmname))
                        {
                            var curXfsFpInfos = from XfsDz in curXfsinvoiceDzs
                                                where XfsDz.hwmc == curBgd.hgcmname
                                                && XfsDz.cj_unit == curBgd.fd_unit
                                                && XfsDz.iszdpp == false
                                                select XfsDz;

                            if (curXfsFpInfos != null && curXfsFpInfos.Count() > 0)
                            {
                                // The Add must come before the flag is set. The query is deferred
                                // and filters on iszdpp == false, so once the item is flagged, a
                                // fresh First() returns the next unused item instead of this one.
                                matchingModify.xfsFp.Add(curXfsFpInfos.First());

                                curXfsFpInfos.First().iszdpp = true;
                            }
                        }

                        // The declaration is marked matched even when no invoice item was found.
                        curBgd.iszdpp = true;
                    }
                    else
                    {
                        // Walks the models in order and skips those already flagged iszdpp. Each
                        // model taken becomes its own row, with no merging.
                        foreach (var item in curMatchingFpModels)
                        {
                            if (!item.iszdpp)
                            {
                                matchingModify.FpZdpd = GetNewMatchingFpModel(true, item, curBgd, isExit, 0, 0,
                                  new decimal(0), true);

                                if (matchingModify.Fp != null && matchingModify.Fp.Count() > 0)
                                {

                                    matchingModify.Fp.Add(matchingModify.FpZdpd);
                                }
                                else
                                {
                                    matchingModify.Fp.Add(matchingModify.FpZdpd);
                                }
                                // Unlike the 17286 branch, this lookup does not exclude items
                                // already flagged iszdpp, so one invoice item can be split across
                                // several rows.
                                if (curXfsinvoiceDzs != null && curXfsinvoiceDzs.Count() > 0
                                    && !Formatting.CryptoHelper.DecryptResourceString(16986).Contains(curBgd.hgcmname))
                                {
                                    var curXfsFpInfos = from XfsDz in curXfsinvoiceDzs
                                                        where XfsDz.hwmc == curBgd.hgcmname
                                                        && XfsDz.cj_unit == curBgd.fd_unit
                                                        select XfsDz;

                                    if (curXfsFpInfos != null && curXfsFpInfos.Count() > 0)
                                    {
                                        // The copy, not curXfsFpInfos.First(), is edited and
                                        // listed in xfsFp. The source item's qnt, se and je are
                                        // only read.
                                        InvoiceItem copiedItem = new InvoiceItem();

                                        copiedItem = CommonFunctions.GetCopyObject(curXfsFpInfos.First());

                                        // The copy's quantity is set to the quantity this row
                                        // used.
                                        copiedItem.qnt = matchingModify.FpZdpd.QntUse;

                                        // se and je are scaled by the share of the source quantity
                                        // used and rounded to 2 decimals. For example, source qnt
                                        // 100, se 13 and je 100 with QntUse 40 give se 5.20 and je
                                        // 40.00.
                                        copiedItem.se = Math.Round(copiedItem.qnt / curXfsFpInfos.First().qnt * curXfsFpInfos.First().se, 2);
                                        copiedItem.je = Math.Round(copiedItem.qnt / curXfsFpInfos.First().qnt * curXfsFpInfos.First().je, 2);


                                        // item.iszdpp was false on entering this block, so the
                                        // source invoice item is flagged only if item.iszdpp
                                        // changed during the calls above.
                                        if (item.iszdpp)
                                        {
                                            curXfsFpInfos.First().iszdpp = true;
                                        }

                                        matchingModify.xfsFp.Add(copiedItem);
                                    }
                                }
                                // Ky_qnt is read after each row is built. Once it is exactly zero,
                                // the declaration is marked matched and the loop stops. If it
                                // never reaches zero, curBgd.iszdpp is left unchanged.
                                if (curBgd.Ky_qnt == 0.00M)
                                {
                                    curBgd.iszdpp = true;
                                    break;
                                }
                            }
                        }
                    }
                }
                else
                {
                    // Third group. The 16720 value matches a single model by text: hwmc, qnt and
                    // dw joined into one string must contain hgcmname, cj_qnt and cj_unit joined
                    // the same way. For example, hwmc "Bolt", qnt 5 and dw "kg" give "Bolt5kg". It
                    // is a substring test, so extra text around the match still passes, and
                    // numbers compare as their ToString text.
                    if (curBtyx == Formatting.CryptoHelper.DecryptResourceString(16720))
                    {
                        foreach (var item in curMatchingFpModels)
                        {
                            if (item.iszdpp2 == false && (item.hwmc + item.qnt + item.dw).Contains(matchingModify.Bgd.hgcmname + matchingModify.Bgd.cj_qnt + matchingModify.Bgd.cj_unit))
                            {
                                item.iszdpp2 = true;

                                matchingModify.FpZdpd = GetNewMatchingFpModel(true, item, curBgd, isExit, 0, 0,
                                  new decimal(0), true);
                                // Fp is replaced by a new collection that holds only this row.
                                matchingModify.Fp = new ObservableCollection<NewMatchingFpModel>();
                                matchingModify.Fp.Add(matchingModify.FpZdpd);

                                // The key uses the cj fields unless cj_unit equals the resource
                                // 14368 string. In that case it uses fd, unless fd_unit also
                                // equals it, and then fd2. Add throws on a key already present;
                                // the catch logs it, curBgd is not marked, ApplyUpdates is
                                // skipped, and the model keeps its iszdpp2 flag.
                                if (curBgd.cj_unit != Formatting.CryptoHelper.DecryptResourceString(14368))
                                {
                                    keyValuePairs.Add(curBgd.spxh + curBgd.hgcmname.Trim() + curBgd.cj_qnt + curBgd.cj_unit, false);
                                }
                                else if (curBgd.fd_unit != Formatting.CryptoHelper.DecryptResourceString(14368))
                                {
                                    keyValuePairs.Add(curBgd.spxh + curBgd.hgcmname.Trim() + curBgd.fd_qnt + curBgd.fd_unit, false);
                                }
                                else
                                {
                                    keyValuePairs.Add(curBgd.spxh + curBgd.hgcmname.Trim() + curBgd.fd2_qnt + curBgd.fd2_unit, false);
                                }
                                curBgd.iszdpp = true;

                                // Only the first matching model is used.
                                break;

                            }
                        }
                    }
                    else
                    {
                        // Only the first model's VatInvoiceDz list is searched, and First() throws
                        // if no models were offered.
                        var curMatchingSrFpModel = curMatchingFpModels.First().VatInvoiceDz;
                        foreach (var item in curMatchingSrFpModel)
                        {
                            if (item.iszdpp2 == false)
                            {
                                // For 17316, a line matches on equal spxh alone.
                                if (curBtyx == Formatting.CryptoHelper.DecryptResourceString(17316))
                                {
                                    if (item.spxh == curBgd.spxh)
                                    {
                                        item.iszdpp2 = true;

                                        matchingModify.FpZdpd = GetNewMatchingFpModel(true, item, curBgd, isExit, 0, 0, new decimal(0), true);
                                        matchingModify.Fp = new ObservableCollection<NewMatchingFpModel>();
                                        matchingModify.Fp.Add(matchingModify.FpZdpd);

                                        // The key prefix is spxh passed through
                                        // CommonFunctions.GetConvertSpxh, so it can differ from
                                        // the raw spxh used in the 16720 branch's keys.
                                        var tmpSPXH = CommonFunctions.GetConvertSpxh(curBgd.spxh);

                                        // Here the first unit that equals the resource 14368
                                        // string picks the quantity and unit, checked in the order
                                        // fd, cj, fd2, with fd as the fallback. The indexer adds a
                                        // missing key or overwrites an existing one, so a
                                        // duplicate key does not fail here.
                                        if (curBgd.fd_unit == Formatting.CryptoHelper.DecryptResourceString(14368))
                                        {
                                            keyValuePairs[tmpSPXH + curBgd.hgcmname.Trim() + curBgd.fd_qnt + curBgd.fd_unit] = true;
                                        }
                                        else if (curBgd.cj_unit == Formatting.CryptoHelper.DecryptResourceString(14368))
                                        {
                                            keyValuePairs[tmpSPXH + curBgd.hgcmname.Trim() + curBgd.cj_qnt + curBgd.cj_unit] = true;
                                        }
                                        else if (curBgd.fd2_unit == Formatting.CryptoHelper.DecryptResourceString(14368))
                                        {
                                            keyValuePairs[tmpSPXH + curBgd.hgcmname.Trim() + curBgd.fd2_qnt + curBgd.fd2_unit] = true;
                                        }
                                        else
                                        {
                                            keyValuePairs[tmpSPXH + curBgd.hgcmname.Trim() + curBgd.fd_qnt + curBgd.fd_unit] = true;
                                        }

                                        curBgd.iszdpp = true;
                                        break;
                                    }
                                }
                                else if (Formatting.CryptoHelper.DecryptResourceString(17332).Contains(curBtyx))
                                {
                                    // Reached when curBtyx is a substring of the resource 17332
                                    // string. A line qualifies if its joined hwmc, qnt and dw
                                    // contain the declaration name together with the cj, fd2 or fd
                                    // quantity and unit, tried in that order.
                                    var isEnable = false;
                                    if ((item.hwmc + item.qnt + item.dw).Contains(matchingModify.Bgd.hgcmname + matchingModify.Bgd.cj_qnt + matchingModify.Bgd.cj_unit))
                                    {
                                        isEnable = true;
                                    }
                                    else if ((item.hwmc + item.qnt + item.dw).Contains(matchingModify.Bgd.hgcmname + matchingModify.Bgd.fd2_qnt + matchingModify.Bgd.fd2_unit))
                                    {
                                        isEnable = true;
                                    }
                                    else if ((item.hwmc + item.qnt + item.dw).Contains(matchingModify.Bgd.hgcmname + matchingModify.Bgd.fd_qnt + matchingModify.Bgd.fd_unit))
                                    {
                                        isEnable = true;
                                    }
                                    // If curBtyx is in the 17332 string but is none of the three
                                    // values below, the line is flagged and Fp is replaced without
                                    // a break. A later qualifying line then replaces Fp again, so
                                    // the last one is applied.
                                    if (isEnable)
                                    {
                                        item.iszdpp2 = true;

                                        matchingModify.FpZdpd = GetNewMatchingFpModel(true, item, curBgd, isExit, 0, 0, new decimal(0), true);
                                        matchingModify.Fp = new ObservableCollection<NewMatchingFpModel>();
                                        matchingModify.Fp.Add(matchingModify.FpZdpd);


                                        // The three values differ only in the key prefix: spxh for
                                        // 16516, bgd_no for 16598, and the converted spxh for
                                        // 16498. The unit order for choosing the quantity is the
                                        // same as in the 17316 branch.
                                        if (curBtyx == Formatting.CryptoHelper.DecryptResourceString(16516))
                                        {
                                            if (curBgd.fd_unit == Formatting.CryptoHelper.DecryptResourceString(14368))
                                            {
                                                keyValuePairs[curBgd.spxh + curBgd.hgcmname.Trim() + curBgd.fd_qnt + curBgd.fd_unit] = true;
                                            }
                                            else if (curBgd.cj_unit == Formatting.CryptoHelper.DecryptResourceString(14368))
                                            {
                                                keyValuePairs[curBgd.spxh + curBgd.hgcmname.Trim() + curBgd.cj_qnt + curBgd.cj_unit] = true;
                                            }
                                            else if (curBgd.fd2_unit == Formatting.CryptoHelper.DecryptResourceString(14368))
                                            {
                                                keyValuePairs[curBgd.spxh + curBgd.hgcmname.Trim() + curBgd.fd2_qnt + curBgd.fd2_unit] = true;
                                            }
                                            else
                                            {
                                                keyValuePairs[curBgd.spxh + curBgd.hgcmname.Trim() + curBgd.fd_qnt + curBgd.fd_unit] = true;
                                            }
                                            curBgd.iszdpp = true;

                                            break;

                                        }
                                        else if (curBtyx == Formatting.CryptoHelper.DecryptResourceString(16598))
                                        {
                                            if (curBgd.fd_unit == Formatting.CryptoHelper.DecryptResourceString(14368))
                                            {
                                                keyValuePairs[curBgd.bgd_no + curBgd.hgcmname.Trim() + curBgd.fd_qnt + curBgd.fd_unit] = true;
                                            }
                                            else if (curBgd.cj_unit == Formatting.CryptoHelper.DecryptResourceString(14368))
                                            {
                                                keyValuePairs[curBgd.bgd_no + curBgd.hgcmname.Trim() + curBgd.cj_qnt + curBgd.cj_unit] = true;
                                            }
                                            else if (curBgd.fd2_unit == Formatting.CryptoHelper.DecryptResourceString(14368))
                                            {
                                                keyValuePairs[curBgd.bgd_no + curBgd.hgcmname.Trim() + curBgd.fd2_qnt + curBgd.fd2_unit] = true;
                                            }
                                            else
                                            {
                                                keyValuePairs[curBgd.bgd_no + curBgd.hgcmname.Trim() + curBgd.fd_qnt + curBgd.fd_unit] = true;
                                            }
                                            curBgd.iszdpp = true;

                                            break;

                                        }
                                        else if (curBtyx == Formatting.CryptoHelper.DecryptResourceString(16498))
                                        {
                                            var tmpSPXH = CommonFunctions.GetConvertSpxh(curBgd.spxh);
                                            if (curBgd.fd_unit == Formatting.CryptoHelper.DecryptResourceString(14368))
                                            {
                                                keyValuePairs[tmpSPXH + curBgd.hgcmname.Trim() + curBgd.fd_qnt + curBgd.fd_unit] = true;
                                            }
                                            else if (curBgd.cj_unit == Formatting.CryptoHelper.DecryptResourceString(14368))
                                            {
                                                keyValuePairs[tmpSPXH + curBgd.hgcmname.Trim() + curBgd.cj_qnt + curBgd.cj_unit] = true;
                                            }
                                            else if (curBgd.fd2_unit == Formatting.CryptoHelper.DecryptResourceString(14368))
                                            {
                                                keyValuePairs[tmpSPXH + curBgd.hgcmname.Trim() + curBgd.fd2_qnt + curBgd.fd2_unit] = true;
                                            }
                                            else
                                            {
                                                keyValuePairs[tmpSPXH + curBgd.hgcmname.Trim() + curBgd.fd_qnt + curBgd.fd_unit] = true;
                                            }
                                            curBgd.iszdpp = true;

                                            // Each of these cases stops the scan at the first
                                            // qualifying line.
                                            break;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }

                // Only a non-empty Fp is applied.
                if (matchingModify.Fp != null && matchingModify.Fp.Count() > 0)
                {
                    // Dispatcher.Invoke runs ApplyUpdates on the UI thread and waits for it to
                    // finish. An exception inside ApplyUpdates comes back here and is logged.
                    Application.Current.Dispatcher.Invoke(new Action(() =>
                    {
                        ApplyUpdates(matchingModify);
                    }));
                }
            }
            catch (Exception ex)
            {
                // Errors are logged with the resource 17378 message and not rethrown, so the
                // caller gets no sign of failure.
                CommonFunctions.WriteExceptionLog(ex, Formatting.CryptoHelper.DecryptResourceString(17378));
            }
        }
        #endregion

    }
}
