/*
 * Computes a USD amount for each export customs declaration and writes it back through SQL update
 * batches. GetUsdAmt first reads one configuration row with rounding and fee settings and loads
 * the currency table. It then copies amounts between duplicate declarations and stamps USD,
 * original-currency and fee-currency rates onto each declaration. The rate updates run as one
 * batch. A second pass splits each declaration number's total amount across its rows, removes or
 * adds the fee shares, rounds, converts to USD and runs a second batch. Both passes read and
 * change the same in-memory declarations collection, so the rates must be set before amounts are
 * computed.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using Entities.CustomsDeclaration;
using Entities.ExchangeRateEntities;
using ETRIMP_Common;
using ElraDor.Helper;
using ElraDor.ResourceDic.Helper;
using TelriRix.Model;
using DuplicatePair = Duplicates.DeclarationPair<Entities.CustomsDeclaration.CustomsDeclarationForExport, Entities.CustomsDeclaration.CustomsDeclarationForExport>;
using HlMatch = HlPairJoin.KeyValueTuple<Entities.CustomsDeclaration.CustomsDeclarationForExport, Entities.ExchangeRateEntities.HlCodeEntity>;

namespace TelriRix.ViewModel
{
	public partial class DataCheckVM : ObservableObject
	{
		/// <summary>
		/// Any failure, including a missing configuration row or a zero USD rate, ends in the catch
		/// block, which marks the item and check status as Error and rethrows.
		/// </summary>
		public void GetUsdAmt()
		{
			try
			{
				// Only the first row of the first table is read; an empty result throws there and
				// never reaches the calculations.
				using (DataSet dsParam = (DataSet)GetTableInfo2(declarationQuery, BuildSql(declarationQuery, "BG_BELMETRA", "")))
				{
					var belmetraConfig = dsParam.Tables[0].Rows[0];
					bool cutrimAmtAssign = false;
					// TryParse leaves the flag false when the column text is not a boolean, so an
					// unexpected value switches the option off.
					bool.TryParse(belmetraConfig["cutrim_amt_assign"].ToString(), out cutrimAmtAssign);
					bool taxAndRegTaxTogether = false;
					bool.TryParse(belmetraConfig["tax_and_reg_tax_together"].ToString(), out taxAndRegTaxTogether);
					//附加费用比例为1时附加费用算到总申报价中
					string adFeePercent = "0";
					if (!IsTextEmpty(belmetraConfig["ad_fee_percentt"].ToString()))
					{
						adFeePercent = belmetraConfig["ad_fee_percentt"].ToString();
					}
					// Only the exact text "1" gives 2; "1.0" or any other value gives 1.
					var adFeeFunc = adFeePercent.Equals("1") ? 2 : 1;
					int decimalPlacerQty = 0;
					int.TryParse(belmetraConfig["amt_decimal_place"].ToString(), out decimalPlacerQty);
					string decimalPlacer = belmetraConfig["amt_math_method"].ToString();

					int tradeCoDecimalPlacerQty = 0;
					int.TryParse(belmetraConfig["trade_co_decimal_place"].ToString(), out tradeCoDecimalPlacerQty);
					string tradeCoDecimalPlacer = belmetraConfig["trade_co_math_method"].ToString();

					int tradeCsgDecimalPlacerQty = 0;
					int.TryParse(belmetraConfig["trade_csg_decimal_place"].ToString(), out tradeCsgDecimalPlacerQty);
					string tradeCsgDecimalPlacer = belmetraConfig["trade_csg_math_method"].ToString();
					// Stored in the hlCodes field before any of the rate matching below runs.
					hlCodes = declarationQuery.GetTableInfo<HlCodeEntity>("t_exch_code");//取得币制信息
					decimal ddeclPrice = 0;
					// Maps the decimal-place setting to a multiplier used for type "0" freight: 1
					// gives 0.01, 2 gives 0.001, and 3 parses amt_math_method. Any other value
					// leaves 0, so those fees come out as zero.
					switch (decimalPlacerQty)
					{
						case 1:
							ddeclPrice = 0.01M;
							break;
						case 2:
							ddeclPrice = 0.001M;
							break;
						case 3:
							ddeclPrice = ParseDecimal(decimalPlacer);
							break;
					}

					decimal dcoDeclPrice = 0;
					switch (tradeCoDecimalPlacerQty)
					{
						case 1:
							dcoDeclPrice = 0.01M;
							break;
						case 2:
							dcoDeclPrice = 0.001M;
							break;
						case 3:
							dcoDeclPrice = ParseDecimal(tradeCoDecimalPlacer);
							break;
					}

					decimal dcsgDeclPrice = 0;
					switch (tradeCsgDecimalPlacerQty)
					{
						case 1:
							dcsgDeclPrice = 0.01M;
							break;
						case 2:
							dcsgDeclPrice = 0.001M;
							break;
						case 3:
							dcsgDeclPrice = ParseDecimal(tradeCsgDecimalPlacer);
							break;
					}

					var collector = new DeclarationCollector();
					collector.exports = declarationQuery.SelectCkbgdDataNotFop<CustomsDeclarationForExport>();//所有满足条件的报关单

					// Pairs every declaration with every export from the collector and keeps the
					// pairs that pass HasMatchingBgdNo. The first declaration of each pair then
					// takes the second one's original-currency amount as its USD amount.
					var duplicatePairs = declarations
						.SelectMany<CustomsDeclarationForExport, CustomsDeclarationForExport, DuplicatePair>(collector.GetExports, CreateDuplicatePair)
						.Where(HasMatchingBgdNo)
						.Select(CloneDuplicatePair);
					foreach (var pair in duplicatePairs)
					{
						SetUsdAmount(pair.GetFirst(), ParseDecimal(GetYbAmount2(pair.GetSecond()).ToString()));
					}

					// Rate updates are collected here and run as one batch before the amount pass
					// starts.
					List<string> tSql = new List<string>();

					var usdRateMatches = declarations
						.SelectMany<CustomsDeclarationForExport, HlCodeEntity, HlMatch>(GetHlCodes, CreateHlMatch)
						.Where(IsMatchingYearMonthBicode)
						.Select(CloneHlMatch);
					foreach (var match in usdRateMatches)
					{
						SetUsdRate(match.GetKey(), GetHlRate(match.GetValue()));
						tSql.Add(BuildUpdateColSql(declarationQuery, GetResourceString(44142), GetUsdRate2(match.GetKey()).ToString(), GetResourceString(18924), GetDeclarationId(match.GetKey())).ToString());
					}

					var ybRateMatches = declarations
						.SelectMany<CustomsDeclarationForExport, HlCodeEntity, HlMatch>(GetHlCodesForExport, CreateHlMatchPair)
						.Where(IsMatchingYearMonthYb)
						.Select(CopyHlMatch);
					foreach (var match in ybRateMatches)
					{
						SetYbRate(match.GetKey(), GetHlRate(match.GetValue()));
						// The permission list is split on commas and must contain the resource
						// text exactly; without it the rate is still set in memory but not
						// written.
						if (GlobalSystemParam.ModulePermissions.Split(',').Contains((string)GetResourceString(38034)))
						{
							tSql.Add(BuildUpdateColSql(declarationQuery, GetResourceString(44158), GetYbRate2(match.GetKey()).ToString(), GetResourceString(18924), GetDeclarationId(match.GetKey())).ToString());
						}
					}

					var yfRateMatches = declarations
						.SelectMany<CustomsDeclarationForExport, HlCodeEntity, HlMatch>(GetHlCodesForCurrent, CreateHlMatchEntry)
						.Where(MatchesYfExport)
						.Select(CloneYfExportPair);
					foreach (var match in yfRateMatches)
					{
						SetYfRate(match.GetKey(), GetHlRate(match.GetValue()));
					}

					var bfRateMatches = declarations
						.SelectMany<CustomsDeclarationForExport, HlCodeEntity, HlMatch>(GetExportHlCodes, CreateExportPair)
						.Where(MatchesBfExport)
						.Select(CloneBfExportPair);
					foreach (var match in bfRateMatches)
					{
						SetBfRate(match.GetKey(), GetHlRate(match.GetValue()));
					}

					var zfRateMatches = declarations
						.SelectMany<CustomsDeclarationForExport, HlCodeEntity, HlMatch>(GetExportHlCodesBf, CreateBfExportPair)
						.Where(MatchesZfExport)
						.Select(CloneZfExportPair);
					foreach (var match in zfRateMatches)
					{
						SetZfRate(match.GetKey(), GetHlRate(match.GetValue()));
					}

					if (GlobalSystemParam.ModulePermissions.Split(',').Contains((string)GetResourceString(38034)))
					{
						// The report statement is only built when at least one distinct
						// declaration key exists.
						var bgdNos = declarations.Select<CustomsDeclarationForExport, string>(CastToString).Distinct();
						if (bgdNos.Any())
						{
							var writer = new ExportReportWriter();
							writer.exportItems = collector;
							writer.reportText = new StringBuilder();
							bgdNos.ToList().ForEach(writer.AppendReportLine);
							// Remove(0, 1) drops the first character of the accumulated report
							// text before it is formatted into the statement.
							tSql.Add(string.Format((string)GetResourceString(44172), writer.reportText.Remove(0, 1)));
						}
					}
					declarationQuery.UserDefineExecute(tSql);

					List<string> usdSql = new List<string>();

					// Each summary carries a declaration number, a summed amount and a row count.
					// They are copied onto every declaration with that number, and the row count
					// later decides which row takes the remainder.
					var summaries = declarations
						.Where(IsValidCodeEntry)
						.GroupBy<CustomsDeclarationForExport, string>(CastToText)
						.Select(SummarizeExportGroup);
					foreach (var summary in summaries)
					{
						foreach (var declaration in declarations)
						{
							if (TextEquals(GetBgdNo(declaration), summary.GetFirst()))
							{
								SetSumYbAmount(declaration, summary.GetSecond());
								SetCountNum(declaration, summary.GetThird());
							}
						}
					}

					var keyedGroups = declarations.AsEnumerable()
						.Where(IsPreferredCode)
						.GroupBy<CustomsDeclarationForExport, string>(CastToName)
						.Select(PairGroupWithKey);
					foreach (var group in keyedGroups)
					{
						// Sets up one matcher per keyed group. The break after the first item
						// means only the group's first declaration computes the running total,
						// which is then accumulated onto every declaration sharing its number.
						var matcher = new DuplicateExportMatcher();
						matcher.exportList = collector;
						foreach (var item in group.GetGroup())
						{
							matcher.current = item;
							var setter = new AmountSetter();
							setter.matcher = matcher;
							setter.exports = collector;
							setter.runningTotal = 0;
							decimal yfAmt = 0;
							decimal bfAmt = 0;
							decimal zfAmt = 0;
							object cjType = GetCjType(item);
							if (TextEquals(cjType, GetResourceString(44302)))
							{
								if (TextEquals(GetYfType(item), GetResourceString(27514)))
								{
									// Scales the fee by its share of the summed amount, then
									// converts it from the fee's currency by yfRate / ybRate. For
									// example, sum 1000, fee 50, both rates 7 gives 50. A zero sum
									// or zero rate gives 0 instead of dividing.
									yfAmt = GetSumYbAmount(item) != 0 ? GetSumYbAmount(item) * (GetYf(item) / GetSumYbAmount(item)) : 0;
									yfAmt = GetYbRate2(item) != 0 ? yfAmt * (GetYfRate(item) / GetYbRate2(item)) : 0;
								}
								if (TextEquals(GetBfType(item), GetResourceString(27514)))
								{
									bfAmt = GetSumYbAmount(item) != 0 ? GetSumYbAmount(item) * (GetBf(item) / GetSumYbAmount(item)) : 0;
									bfAmt = GetYbRate2(item) != 0 ? bfAmt * (GetBfRate(item) / GetYbRate2(item)) : 0;
								}
								if (TextEquals(GetZfType(item), GetResourceString(27514)))
								{
									zfAmt = GetSumYbAmount(item) != 0 ? GetSumYbAmount(item) * (GetZf(item) / GetSumYbAmount(item)) : 0;
									zfAmt = GetYbRate2(item) != 0 ? zfAmt * (GetZfRate(item) / GetYbRate2(item)) : 0;
								}
							}
							else if (TextEquals(cjType, GetResourceString(44312)))
							{
								if (TextEquals(GetYfType(item), GetResourceString(27514)))
								{
									yfAmt = GetSumYbAmount(item) != 0 ? GetSumYbAmount(item) * (GetYf(item) / GetSumYbAmount(item)) : 0;
									yfAmt = GetYbRate2(item) != 0 ? yfAmt * (GetYfRate(item) / GetYbRate2(item)) : 0;
								}
							}
							else if (TextEquals(cjType, GetResourceString(44322)))
							{
								if (TextEquals(GetBfType(item), GetResourceString(27514)))
								{
									bfAmt = GetSumYbAmount(item) != 0 ? GetSumYbAmount(item) * (GetBf(item) / GetSumYbAmount(item)) : 0;
									bfAmt = GetYbRate2(item) != 0 ? (bfAmt * GetBfRate(item)) / GetYbRate2(item) : 0;
								}
							}

							// Freight and insurance are taken out of the summed amount and the
							// other fee is added. For example, 1000 - 50 - 10 + 5 = 945.
							setter.runningTotal = GetSumYbAmount(item) - yfAmt - bfAmt + zfAmt;
							if (cutrimAmtAssign)
							{
								decimal adFeeRate = ParseDecimal(adFeePercent);
								if (taxAndRegTaxTogether)
								{
									// When tax and registration tax are together, the fee-scaled
									// sum is merged with the running total. Otherwise it replaces
									// the running total.
									setter.runningTotal = CombineDecimal(GetSumYbAmount(item) * adFeeRate, setter.runningTotal);
								}
								else
								{
									setter.runningTotal = GetSumYbAmount(item) * adFeeRate;
								}
								if (adFeeFunc == 2 && !taxAndRegTaxTogether && setter.runningTotal != 0
									&& ExceedsDecimal(AbsDecimal((setter.runningTotal - GetSumYbAmount(item) * adFeeRate) / setter.runningTotal), 1 - adFeeRate))
								{
									setter.runningTotal = GetSumYbAmount(item) * adFeeRate;
								}
							}
							// Applies the total to every declaration with the same number as the
							// group's first item, not only the group members.
							declarations.Where(matcher.IsSameBgdNo).ToList().ForEach(setter.Accumulate);
							break;
						}
					}

					var bgdGroups = declarations
						.GroupBy<CustomsDeclarationForExport, string>(CastToKey)
						.Select(WrapExportGroup);
					foreach (var bgdGroup in bgdGroups)
					{
						// rowIndex and assignedYbAmt reset for each declaration-number group, so
						// the last row's remainder only covers its own group.
						int rowIndex = 0;
						decimal assignedYbAmt = 0;
						foreach (var declaration in bgdGroup.GetGroup())
						{
							rowIndex++;
							decimal yfAmt = 0;
							decimal bfAmt = 0;
							decimal zfAmt = 0;
							decimal ybAmt = GetYbAmount2(declaration);
							decimal usdRate = GetUsdRate2(declaration);
							decimal ybRate = GetYbRate2(declaration);
							// Rows whose type matches either of these two values skip every fee
							// adjustment and keep their raw original-currency amount.
							if (StringsDiffer(GetCjType(declaration), GetResourceString(28016)) && StringsDiffer(GetCjType(declaration), GetResourceString(29626)))
							{
								decimal totalYbAmt = GetTotalYbAmount(declaration);
								object cjType = GetCjType(declaration);
								// The three flags are mutually exclusive. The all-fees type
								// adjusts freight, insurance and the other fee, the freight type
								// adjusts only freight, and the insurance type adjusts only
								// insurance.
								bool withAllFees = TextEquals(cjType, GetResourceString(44302));
								bool withFreight = !withAllFees && TextEquals(cjType, GetResourceString(44312));
								bool withInsurance = !withAllFees && !withFreight && TextEquals(cjType, GetResourceString(44322));

								if (withAllFees || withFreight)
								{
									object yfType = GetYfType(declaration);
									if (TextEquals(yfType, "0"))
									{
										// Type "0" multiplies by the rate from the decimal-place
										// setting. For example, amount 1000, freight 5, multiplier
										// 0.01 gives 50.
										yfAmt = (GetYbAmount2(declaration) * GetYf(declaration)) * ddeclPrice;
									}
									else if (TextEquals(yfType, GetResourceString(4828)))
									{
										// Freight given per unit is multiplied by quantity before
										// the currency conversion.
										yfAmt = GetQuantity(declaration) * GetYf(declaration);
										yfAmt = ybRate != 0 ? (yfAmt * GetYfRate(declaration)) / ybRate : 0;
									}
									else if (TextEquals(yfType, GetResourceString(27514)))
									{
										// Total freight is spread in proportion to this row's
										// share of the group total. For example, row 400 of total
										// 1000 with freight 50 gives 20, then times yfRate /
										// ybRate.
										yfAmt = totalYbAmt != 0 ? (GetYbAmount2(declaration) * GetYf(declaration)) / totalYbAmt : 0;
										yfAmt = ybRate != 0 ? (yfAmt * GetYfRate(declaration)) / ybRate : 0;
									}
								}

								if (withAllFees || withInsurance)
								{
									object bfType = GetBfType(declaration);
									if (TextEquals(bfType, "0"))
									{
										bfAmt = (GetYbAmount2(declaration) * GetBf(declaration)) * dcoDeclPrice;
									}
									else if (TextEquals(bfType, GetResourceString(27514)))
									{
										bfAmt = totalYbAmt != 0 ? (GetYbAmount2(declaration) * GetBf(declaration)) / totalYbAmt : 0;
										bfAmt = ybRate != 0 ? (bfAmt * GetBfRate(declaration)) / ybRate : 0;
									}
								}

								if (withAllFees)
								{
									object zfType = GetZfType(declaration);
									if (TextEquals(zfType, "0"))
									{
										zfAmt = (GetYbAmount2(declaration) * GetZf(declaration)) * dcsgDeclPrice;
									}
									else if (TextEquals(zfType, GetResourceString(27514)))
									{
										zfAmt = totalYbAmt != 0 ? (GetYbAmount2(declaration) * GetZf(declaration)) / totalYbAmt : 0;
										zfAmt = ybRate != 0 ? (zfAmt * GetZfRate(declaration)) / ybRate : 0;
									}
								}

								// The last row of a group whose freight, insurance and other fee
								// (or empty other fee) all use the proportional type takes
								// whatever is left. For example, 100.00 over three rows gives
								// 33.33, 33.33 and 33.34, so the rounded rows add up to the total
								// exactly.
								if (rowIndex == GetCountNum(declaration)
									&& TextEquals(GetYfType(declaration), GetResourceString(27514))
									&& TextEquals(GetBfType(declaration), GetResourceString(27514))
									&& (IsTextEmpty(GetZfType(declaration)) || TextEquals(GetZfType(declaration), GetResourceString(27514))))
								{
									ybAmt = GetTotalAmount(declaration) - assignedYbAmt;
								}
								else
								{
									ybAmt = GetYbAmount2(declaration) - yfAmt - bfAmt + zfAmt;
								}

								if (cutrimAmtAssign)
								{
									decimal adFeeRate = ParseDecimal(adFeePercent);
									if (taxAndRegTaxTogether)
									{
										ybAmt = CombineDecimal(GetYbAmount2(declaration) * adFeeRate, ybAmt);
									}
									else
									{
										ybAmt = GetYbAmount2(declaration) * adFeeRate;
									}
									// In the separate-tax case, resets the amount to the
									// fee-scaled value when the relative gap from it exceeds 1 -
									// adFeeRate.
									if (adFeeFunc == 2 && !taxAndRegTaxTogether && ybAmt != 0
										&& ExceedsDecimal(AbsDecimal((ybAmt - GetYbAmount2(declaration) * adFeeRate) / ybAmt), 1 - adFeeRate))
									{
										ybAmt = GetYbAmount2(declaration) * adFeeRate;
									}
								}
							}

							// Rounded before being added to assignedYbAmt, so the last row's
							// remainder is taken from the rounded values.
							ybAmt = Math.Round(ybAmt, 2, MidpointRounding.AwayFromZero);
							assignedYbAmt += ybAmt;
							// The amount is converted to USD through the two rates. For example,
							// 100 × 7.8 / 7.1 = 109.859…, which rounds to 109.86.
							decimal usdAmt = Math.Round(ybAmt * ybRate / usdRate, 2, MidpointRounding.AwayFromZero);
							usdSql.Add(BuildUpdateColSql(declarationQuery, GetResourceString(12058), usdAmt.ToString(), GetResourceString(18924), GetDeclarationId(declaration)).ToString());
							if (GlobalSystemParam.ModulePermissions.Split(',').Contains((string)GetResourceString(38034)))
							{
								usdSql.Add(BuildUpdateColSql(declarationQuery, GetResourceString(44332), ybAmt.ToString(), GetResourceString(18924), GetDeclarationId(declaration)).ToString());
							}
							// The status update is only queued when the current flag is neither of
							// the two values. The in-memory flag is set afterwards in every case.
							if (StringsDiffer(GetStatusFlag(declaration), GetResourceString(16232)) && StringsDiffer(GetStatusFlag(declaration), GetResourceString(16252)))
							{
								usdSql.Add(BuildUpdateColSql(declarationQuery, GetResourceString(16258), GetResourceString(16232), GetResourceString(18924), GetDeclarationId(declaration)).ToString());
							}
							SetStatusFlag(declaration, GetResourceString(16232));
						}
					}
					// The second batch only runs when it has statements, unlike the rate batch,
					// which always runs.
					if (usdSql.Count > 0)
					{
						declarationQuery.UserDefineExecute(usdSql);
					}
				}
			}
			catch (Exception ex)
			{
				SetItemState(ItemState.Error);
				this.CheckBgdStatus = CheckBgdStatus.Error;
				// The new exception's message is the full text of the original, and the original
				// is kept as the inner exception.
				throw new Exception(ex.ToString(), ex);
			}
		}
	}
}
