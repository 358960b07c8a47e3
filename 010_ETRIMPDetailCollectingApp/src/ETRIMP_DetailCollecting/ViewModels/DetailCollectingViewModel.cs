/*
 * Prepares entity metadata and recalculates the derived numeric fields of one row for the
 * detail-collecting view model. LoadEntityColumns asks the business-logic object in pvl8ot05MA for
 * entity properties and keeps them in PGS8050SiN. From those properties it fills wMx8sGpWID and
 * ALF8QFEZti for the given entity. CalculateRow takes an entity name and a row dictionary, picks
 * one formula set by comparing the name with resource strings, and writes the results back into
 * the same dictionary, where later steps read fields that earlier steps wrote. CalculateRow turns
 * exceptions into a log entry and a false result, while LoadEntityColumns lets them reach its
 * caller.
 */
namespace ETRIMP_DetailCollecting.ViewModels
{
    using System.Collections.Generic;
using System;

    internal partial class DetailCollectingViewModel : ElraDor.Helper.ObservableObject
    {
        /// <summary>
        /// Refreshes the cached entity metadata, working on "ExportDetailDeclarationEntity" when no
        /// argument is given. pvl8ot05MA must hold a DradaZo.DetailCollectionBizLogic, or the casts
        /// throw InvalidCastException. There is no try block, so any exception here goes to the
        /// caller. NoInlining keeps the JIT from folding this method into its callers, so it keeps
        /// its own stack frame.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void LoadEntityColumns(string entityName = "ExportDetailDeclarationEntity")
        {
            PGS8050SiN = ((DradaZo.DetailCollectionBizLogic)pvl8ot05MA).GetEntityProperty();
            // When GetEntityProperty returns null, wMx8sGpWID and ALF8QFEZti both keep the values
            // they held before, so callers may see data from an earlier load.
            if (PGS8050SiN != null)
            {
            // This is a two-level lookup, first by entity name and then by the key from
            // HiddenString(28800), and the value found is stored as text. It runs before the
            // column fetch, so if it throws, ALF8QFEZti is not updated.
            wMx8sGpWID = PGS8050SiN[entityName][(string)HiddenString(28800)].ToString();
            // The column list comes from the same property object that was just fetched, passed
            // back together with the entity name, so both fields describe one load.
            ALF8QFEZti = ((DradaZo.DetailCollectionBizLogic)pvl8ot05MA).GetEntityColums(PGS8050SiN, entityName);
            }
        }
        /// <summary>
        /// Recomputes the derived fields of one row in place for the given entity, reading and
        /// writing the dictionary through keys from StringResources.HiddenStrings.Get. Names are
        /// compared with string ==, an exact ordinal match. A name that matches no branch leaves
        /// the row untouched and still returns true. Each read goes through ToString and then
        /// CommonFunctions.ToDecimal, so a missing key throws KeyNotFoundException and a null value
        /// throws NullReferenceException, and the catch below handles both.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private bool CalculateRow (string entityName, Dictionary<string, object> row)
        {
            // Steps write to the row as they go. When one step throws, the fields set before it
            // stay changed even though the method returns false.
            try
            {
                // The branch for Get(37600) is a strict chain in which each step reads what the
                // step before it wrote, so reordering the steps changes the results.
                if (entityName == StringResources.HiddenStrings.Get (37600))
                {
                        // Field 684 is recomputed only when the factor in 10258 is non-zero.
                        // Otherwise 684 keeps its incoming value, and the rest of the branch uses
                        // that value.
                        if (ETRIMP_Common.CommonFunctions.ToDecimal(row[StringResources.HiddenStrings.Get (10258)].ToString ()) != 0)
                        {
                            // Worked number: if 652 yields 1000 and 10258 yields 15, then 1000 *
                            // 15 / 100 = 150 is passed to RoundDecimal with 2 and stored under
                            // 684.
                            row[StringResources.HiddenStrings.Get (684)] = ETRIMP_Common.CommonFunctions.RoundDecimal (ETRIMP_Common.CommonFunctions.ToDecimal (row[StringResources.HiddenStrings.Get (652)].ToString ()) * ETRIMP_Common.CommonFunctions.ToDecimal (row[StringResources.HiddenStrings.Get (10258)].ToString ()) / 100, 2);
                        }
                        // Field 716 is written only when the divisor in 10242 is non-zero, which
                        // avoids division by zero; otherwise 716 keeps its old value.
                        if (ETRIMP_Common.CommonFunctions.ToDecimal(row[StringResources.HiddenStrings.Get (10242)].ToString()) != 0)
                        {
                            // This takes 684 back as a percentage of 10242: with 684 = 150 and
                            // 10242 = 600, 150 / 600 * 100 = 25.
                            row[StringResources.HiddenStrings.Get (716)] = ETRIMP_Common.CommonFunctions.RoundDecimal (ETRIMP_Common.CommonFunctions.ToDecimal (row[StringResources.HiddenStrings.Get (684)].ToString ()) / ETRIMP_Common.CommonFunctions.ToDecimal (row[StringResources.HiddenStrings.Get (10242)].ToString ()) * 100, 2);
                        }
                        // Field 37362 is 684 less 37748, for example 150 - 30 = 120, and it feeds
                        // both 748 and 774 below.
                        row[StringResources.HiddenStrings.Get (37362)] = ETRIMP_Common.CommonFunctions.RoundDecimal (ETRIMP_Common.CommonFunctions.ToDecimal (row[StringResources.HiddenStrings.Get (684)].ToString ()) - ETRIMP_Common.CommonFunctions.ToDecimal (row[StringResources.HiddenStrings.Get (37748)].ToString ()), 2);
                        // When 32968 is below 10446, the difference 32968 - 10446 is negative, and
                        // 748 is set to 0m instead of being multiplied by it.
                        if (ETRIMP_Common.CommonFunctions.ToDecimal(row[StringResources.HiddenStrings.Get (32968)].ToString()) < ETRIMP_Common.CommonFunctions.ToDecimal(row[StringResources.HiddenStrings.Get (10446)].ToString()))
                        {
                           row[StringResources.HiddenStrings.Get (748)] = 0m;
                        }
                        else
                        {
                           // Example: 37362 = 120, 32968 = 20 and 10446 = 15 give 120 * (20 - 15)
                           // = 600. Unlike 774, this step has no division by 100.
                           row[StringResources.HiddenStrings.Get (748)] = ETRIMP_Common.CommonFunctions.RoundDecimal (ETRIMP_Common.CommonFunctions.ToDecimal (row[StringResources.HiddenStrings.Get (37362)].ToString ()) * (ETRIMP_Common.CommonFunctions.ToDecimal (row[StringResources.HiddenStrings.Get (32968)].ToString ()) - ETRIMP_Common.CommonFunctions.ToDecimal (row[StringResources.HiddenStrings.Get (10446)].ToString ())), 2);
                        }
                        // Field 774 applies 10446 as a percentage of 37362: 120 * 15 / 100 = 18.
                        row[StringResources.HiddenStrings.Get (774)] = ETRIMP_Common.CommonFunctions.RoundDecimal (ETRIMP_Common.CommonFunctions.ToDecimal (row[StringResources.HiddenStrings.Get (37362)].ToString ()) * ETRIMP_Common.CommonFunctions.ToDecimal (row[StringResources.HiddenStrings.Get (10446)].ToString ()) / 100, 2);
                }
                else if (entityName == StringResources.HiddenStrings.Get (37622))
                {
                        // The branch for Get(37622) first derives 37378 as 37790 percent of 37768,
                        // for example 2000 * 10 / 100 = 200. It then runs the same chain as the
                        // first branch.
                        row[StringResources.HiddenStrings.Get (37378)] = ETRIMP_Common.CommonFunctions.RoundDecimal (ETRIMP_Common.CommonFunctions.ToDecimal (row[StringResources.HiddenStrings.Get (37768)].ToString ()) * ETRIMP_Common.CommonFunctions.ToDecimal (row[StringResources.HiddenStrings.Get (37790)].ToString ()) / 100, 2);
                        // Field 37402 is guarded the same way as 716 and is written only when
                        // 37810 is non-zero.
                        if (ETRIMP_Common.CommonFunctions.ToDecimal(row[StringResources.HiddenStrings.Get (37810)].ToString()) != 0)
                        {
                           row[StringResources.HiddenStrings.Get (37402)] = ETRIMP_Common.CommonFunctions.RoundDecimal (ETRIMP_Common.CommonFunctions.ToDecimal (row[StringResources.HiddenStrings.Get (37378)].ToString ()) / ETRIMP_Common.CommonFunctions.ToDecimal (row[StringResources.HiddenStrings.Get (37810)].ToString ()) * 100, 2);
                        }
                        if (ETRIMP_Common.CommonFunctions.ToDecimal(row[StringResources.HiddenStrings.Get (10258)].ToString()) != 0)
                        {
                           row[StringResources.HiddenStrings.Get (684)] = ETRIMP_Common.CommonFunctions.RoundDecimal (ETRIMP_Common.CommonFunctions.ToDecimal (row[StringResources.HiddenStrings.Get (652)].ToString ()) * ETRIMP_Common.CommonFunctions.ToDecimal (row[StringResources.HiddenStrings.Get (10258)].ToString ()) / 100, 2);
                        }
                        if (ETRIMP_Common.CommonFunctions.ToDecimal(row[StringResources.HiddenStrings.Get (10242)].ToString()) != 0)
                        {
                           row[StringResources.HiddenStrings.Get (716)] = ETRIMP_Common.CommonFunctions.RoundDecimal (ETRIMP_Common.CommonFunctions.ToDecimal (row[StringResources.HiddenStrings.Get (684)].ToString ()) / ETRIMP_Common.CommonFunctions.ToDecimal (row[StringResources.HiddenStrings.Get (10242)].ToString ()) * 100, 2);
                        }
                        // Here 37362 takes 684 as it is, with no subtraction of 37748 and no
                        // RoundDecimal call, unlike the branches for 37600 and 37670.
                        row[StringResources.HiddenStrings.Get (37362)] = ETRIMP_Common.CommonFunctions.ToDecimal (row[StringResources.HiddenStrings.Get (684)].ToString ());
                        if (ETRIMP_Common.CommonFunctions.ToDecimal(row[StringResources.HiddenStrings.Get (32968)].ToString()) < ETRIMP_Common.CommonFunctions.ToDecimal(row[StringResources.HiddenStrings.Get (10446)].ToString()))
                        {
                           row[StringResources.HiddenStrings.Get (748)] = 0m;
                        }
                        else
                        {
                           row[StringResources.HiddenStrings.Get (748)] = ETRIMP_Common.CommonFunctions.RoundDecimal (ETRIMP_Common.CommonFunctions.ToDecimal (row[StringResources.HiddenStrings.Get (37362)].ToString ()) * (ETRIMP_Common.CommonFunctions.ToDecimal (row[StringResources.HiddenStrings.Get (32968)].ToString ()) - ETRIMP_Common.CommonFunctions.ToDecimal (row[StringResources.HiddenStrings.Get (10446)].ToString ())), 2);
                        }
                        // Because 37362 is a copy of 684, 684 = 150 and 10446 = 15 give 22.5
                        // before rounding, whatever 37748 holds.
                        row[StringResources.HiddenStrings.Get (774)] = ETRIMP_Common.CommonFunctions.RoundDecimal (ETRIMP_Common.CommonFunctions.ToDecimal (row[StringResources.HiddenStrings.Get (37362)].ToString ()) * ETRIMP_Common.CommonFunctions.ToDecimal (row[StringResources.HiddenStrings.Get (10446)].ToString ()) / 100, 2);
                }
                else if (entityName == StringResources.HiddenStrings.Get (37644))
                {
                        // The branch for Get(37644) stores its results as strings via ToString,
                        // not as decimals like the other branches. Field 37426 is 37832 less
                        // 37852.
                        row[StringResources.HiddenStrings.Get (37426)] = ETRIMP_Common.CommonFunctions.RoundDecimal (ETRIMP_Common.CommonFunctions.ToDecimal (row[StringResources.HiddenStrings.Get (37832)].ToString ()) - ETRIMP_Common.CommonFunctions.ToDecimal (row[StringResources.HiddenStrings.Get (37852)].ToString ()), 2).ToString ();
                        // This line reads the 37426 value written on the line above, so it must
                        // stay after that line. For example, 37832 = 500, 37852 = 100 and 37872 =
                        // 50 give 400 and then 350.
                        row[StringResources.HiddenStrings.Get (37446)] = ETRIMP_Common.CommonFunctions.RoundDecimal (ETRIMP_Common.CommonFunctions.ToDecimal (row[StringResources.HiddenStrings.Get (37426)].ToString ()) - ETRIMP_Common.CommonFunctions.ToDecimal (row[StringResources.HiddenStrings.Get (37872)].ToString ()), 2).ToString ();
                }
                else if (entityName == StringResources.HiddenStrings.Get (37670))
                {
                        // The branch for Get(37670) matches the Get(37622) branch, except that
                        // 37362 is 684 minus 37748, as in the first branch.
                        row[StringResources.HiddenStrings.Get (37378)] = ETRIMP_Common.CommonFunctions.RoundDecimal (ETRIMP_Common.CommonFunctions.ToDecimal (row[StringResources.HiddenStrings.Get (37768)].ToString ()) * ETRIMP_Common.CommonFunctions.ToDecimal (row[StringResources.HiddenStrings.Get (37790)].ToString ()) / 100, 2);
                        if (ETRIMP_Common.CommonFunctions.ToDecimal(row[StringResources.HiddenStrings.Get (37810)].ToString()) != 0)
                        {
                           row[StringResources.HiddenStrings.Get (37402)] = ETRIMP_Common.CommonFunctions.RoundDecimal (ETRIMP_Common.CommonFunctions.ToDecimal (row[StringResources.HiddenStrings.Get (37378)].ToString ()) / ETRIMP_Common.CommonFunctions.ToDecimal (row[StringResources.HiddenStrings.Get (37810)].ToString ()) * 100, 2);
                        }
                        if (ETRIMP_Common.CommonFunctions.ToDecimal(row[StringResources.HiddenStrings.Get (10258)].ToString()) != 0)
                        {
                           row[StringResources.HiddenStrings.Get (684)] = ETRIMP_Common.CommonFunctions.RoundDecimal (ETRIMP_Common.CommonFunctions.ToDecimal (row[StringResources.HiddenStrings.Get (652)].ToString ()) * ETRIMP_Common.CommonFunctions.ToDecimal (row[StringResources.HiddenStrings.Get (10258)].ToString ()) / 100, 2);
                        }
                        if (ETRIMP_Common.CommonFunctions.ToDecimal(row[StringResources.HiddenStrings.Get (10242)].ToString()) != 0)
                        {
                           row[StringResources.HiddenStrings.Get (716)] = ETRIMP_Common.CommonFunctions.RoundDecimal (ETRIMP_Common.CommonFunctions.ToDecimal (row[StringResources.HiddenStrings.Get (684)].ToString ()) / ETRIMP_Common.CommonFunctions.ToDecimal (row[StringResources.HiddenStrings.Get (10242)].ToString ()) * 100, 2);
                        }
                        // This subtraction, with its rounding, is the only step that sets this
                        // branch apart from the Get(37622) one.
                        row[StringResources.HiddenStrings.Get (37362)] = ETRIMP_Common.CommonFunctions.RoundDecimal (ETRIMP_Common.CommonFunctions.ToDecimal (row[StringResources.HiddenStrings.Get (684)].ToString ()) - ETRIMP_Common.CommonFunctions.ToDecimal (row[StringResources.HiddenStrings.Get (37748)].ToString ()), 2);
                        if (ETRIMP_Common.CommonFunctions.ToDecimal(row[StringResources.HiddenStrings.Get (32968)].ToString()) < ETRIMP_Common.CommonFunctions.ToDecimal(row[StringResources.HiddenStrings.Get (10446)].ToString()))
                        {
                           row[StringResources.HiddenStrings.Get (748)] = 0m;
                        }
                        else
                        {
                           row[StringResources.HiddenStrings.Get (748)] = ETRIMP_Common.CommonFunctions.RoundDecimal (ETRIMP_Common.CommonFunctions.ToDecimal (row[StringResources.HiddenStrings.Get (37362)].ToString ()) * (ETRIMP_Common.CommonFunctions.ToDecimal (row[StringResources.HiddenStrings.Get (32968)].ToString ()) - ETRIMP_Common.CommonFunctions.ToDecimal (row[StringResources.HiddenStrings.Get (10446)].ToString ())), 2);
                        }
                        row[StringResources.HiddenStrings.Get (774)] = ETRIMP_Common.CommonFunctions.RoundDecimal (ETRIMP_Common.CommonFunctions.ToDecimal (row[StringResources.HiddenStrings.Get (37362)].ToString ()) * ETRIMP_Common.CommonFunctions.ToDecimal (row[StringResources.HiddenStrings.Get (10446)].ToString ()) / 100, 2);
                }
                else if (entityName == StringResources.HiddenStrings.Get (20686))
                {
                        // The branch for Get(20686) only computes 684 and then 716 from it, each
                        // behind its non-zero guard. It does not touch 37362, 748 or 774.
                        if (ETRIMP_Common.CommonFunctions.ToDecimal(row[StringResources.HiddenStrings.Get (10258)].ToString()) != 0)
                        {
                           row[StringResources.HiddenStrings.Get (684)] = ETRIMP_Common.CommonFunctions.RoundDecimal (ETRIMP_Common.CommonFunctions.ToDecimal (row[StringResources.HiddenStrings.Get (652)].ToString ()) * ETRIMP_Common.CommonFunctions.ToDecimal (row[StringResources.HiddenStrings.Get (10258)].ToString ()) / 100, 2);
                        }
                        if (ETRIMP_Common.CommonFunctions.ToDecimal(row[StringResources.HiddenStrings.Get (10242)].ToString()) != 0)
                        {
                           row[StringResources.HiddenStrings.Get (716)] = ETRIMP_Common.CommonFunctions.RoundDecimal (ETRIMP_Common.CommonFunctions.ToDecimal (row[StringResources.HiddenStrings.Get (684)].ToString ()) / ETRIMP_Common.CommonFunctions.ToDecimal (row[StringResources.HiddenStrings.Get (10242)].ToString ()) * 100, 2);
                        }
                }
                else if (entityName == StringResources.HiddenStrings.Get (37696))
                {
                        // Get(37696) does the same two guarded steps as Get(20686).
                        if (ETRIMP_Common.CommonFunctions.ToDecimal(row[StringResources.HiddenStrings.Get (10258)].ToString()) != 0)
                        {
                           row[StringResources.HiddenStrings.Get (684)] = ETRIMP_Common.CommonFunctions.RoundDecimal (ETRIMP_Common.CommonFunctions.ToDecimal (row[StringResources.HiddenStrings.Get (652)].ToString ()) * ETRIMP_Common.CommonFunctions.ToDecimal (row[StringResources.HiddenStrings.Get (10258)].ToString ()) / 100, 2);
                        }
                        if (ETRIMP_Common.CommonFunctions.ToDecimal(row[StringResources.HiddenStrings.Get (10242)].ToString()) != 0)
                        {
                           row[StringResources.HiddenStrings.Get (716)] = ETRIMP_Common.CommonFunctions.RoundDecimal (ETRIMP_Common.CommonFunctions.ToDecimal (row[StringResources.HiddenStrings.Get (684)].ToString ()) / ETRIMP_Common.CommonFunctions.ToDecimal (row[StringResources.HiddenStrings.Get (10242)].ToString ()) * 100, 2);
                        }
                }
                else if (entityName == StringResources.HiddenStrings.Get (37722))
                {
                        // Get(37722) only updates 684, so 716 keeps whatever the row held even
                        // when 684 changes.
                        if (ETRIMP_Common.CommonFunctions.ToDecimal(row[StringResources.HiddenStrings.Get (10258)].ToString()) != 0)
                        {
                           row[StringResources.HiddenStrings.Get (684)] = ETRIMP_Common.CommonFunctions.RoundDecimal (ETRIMP_Common.CommonFunctions.ToDecimal (row[StringResources.HiddenStrings.Get (652)].ToString ()) * ETRIMP_Common.CommonFunctions.ToDecimal (row[StringResources.HiddenStrings.Get (10258)].ToString ()) / 100, 2);
                        }
                }
                else if (entityName == StringResources.HiddenStrings.Get (19408))
                {
                        // Get(19408) computes 684 and then 716 from it, as the Get(20686) branch
                        // does.
                        if (ETRIMP_Common.CommonFunctions.ToDecimal(row[StringResources.HiddenStrings.Get (10258)].ToString()) != 0)
                        {
                           row[StringResources.HiddenStrings.Get (684)] = ETRIMP_Common.CommonFunctions.RoundDecimal (ETRIMP_Common.CommonFunctions.ToDecimal (row[StringResources.HiddenStrings.Get (652)].ToString ()) * ETRIMP_Common.CommonFunctions.ToDecimal (row[StringResources.HiddenStrings.Get (10258)].ToString ()) / 100, 2);
                        }
                        if (ETRIMP_Common.CommonFunctions.ToDecimal(row[StringResources.HiddenStrings.Get (10242)].ToString()) != 0 && ETRIMP_Common.CommonFunctions.ToDecimal(row[StringResources.HiddenStrings.Get (10242)].ToString()) != 0)
                        {
                           row[StringResources.HiddenStrings.Get (716)] = ETRIMP_Common.CommonFunctions.RoundDecimal (ETRIMP_Common.CommonFunctions.ToDecimal (row[StringResources.HiddenStrings.Get (684)].ToString ()) / ETRIMP_Common.CommonFunctions.ToDecimal (row[StringResources.HiddenStrings.Get (10242)].ToString ()) * 100, 2);
                        }
                }
                else if (entityName == StringResources.HiddenStrings.Get (20292))
                {
                        // Get(20292) works from 2190 alone, and 2208 is 20364 percent of it. For
                        // example, 2190 = 400 and 20364 = 5 give 20. There is no zero guard here
                        // because nothing is divided by a row value.
                        row[StringResources.HiddenStrings.Get (2208)] = ETRIMP_Common.CommonFunctions.RoundDecimal (ETRIMP_Common.CommonFunctions.ToDecimal (row[StringResources.HiddenStrings.Get (2190)].ToString ()) * ETRIMP_Common.CommonFunctions.ToDecimal (row[StringResources.HiddenStrings.Get (20364)].ToString ()) / 100, 2);
                        // Field 774 here is 10446 percent of 2190 rather than of 37362 as in the
                        // other branches: 400 * 15 / 100 = 60.
                        row[StringResources.HiddenStrings.Get (774)] = ETRIMP_Common.CommonFunctions.RoundDecimal (ETRIMP_Common.CommonFunctions.ToDecimal (row[StringResources.HiddenStrings.Get (2190)].ToString ()) * ETRIMP_Common.CommonFunctions.ToDecimal (row[StringResources.HiddenStrings.Get (10446)].ToString ()) / 100, 2);
                }
                // This line is reached after any branch or none, so true means that no exception
                // occurred, not that a formula ran.
                return true;
            }
            catch (Exception ex)
            {
                // The exception is logged with the Get(37890) text. The caller sees only false and
                // must treat the row as possibly half updated.
                ETRIMP_Common.CommonFunctions.WriteExceptionLog(ex, StringResources.HiddenStrings.Get (37890));
                return false;
            }
        }
    }
}
