/*
 * Supplies DataTable properties on the risk-control data import view model. Each one is filled
 * lazily from _riskControlBiz.GetRiskDataImportList and cached in its own backing field. Every
 * getter follows one pattern: when the field is null it builds a condition string, runs the query
 * and keeps the first table of the returned DataSet. Every later read returns that cached table.
 * Setters only overwrite the field, so assigning null makes the next read query again, and
 * _riskControlBiz must be set before any of these properties is first read. Most properties pass
 * the same literal text as the condition; DtWs passes a code list and the last three pass an empty
 * string.
 */
using ETRIMP_Common;
using ElraDor.Helper;
using DradaZo;
using System.Data;
namespace ETRIMP_IntegrationPlatWPF.RiskControl.ViewModel
{
    public partial class RCDataImportViewModel : ObservableObject
    {
        /// <summary>
        /// The query runs synchronously inside the getter, so whatever first reads DtCjfs waits for
        /// the data load to finish.
        /// </summary>
        public DataTable DtCjfs
        {
            get
            {
                string condition;
                // The null check is the only cache test: a table that comes back with zero rows is
                // still non-null and is kept, so it is never reloaded by reading again.
                if (_dtCjfs == null)
                {
                    condition = "程序加载中，请稍候...";
                    // Only Tables[0] is kept and any further tables in the DataSet are dropped. If
                    // the DataSet has no tables this index throws before the field is assigned,
                    // leaving it null so the next read tries the query again.
                    _dtCjfs = _riskControlBiz.GetRiskDataImportList(condition).Tables[0];
                }
                return _dtCjfs;
            }
            set
            {
                // Assigning replaces the cached table without querying. Assigning null clears the
                // cache, so the following get reruns GetRiskDataImportList.
                _dtCjfs = value;
            }
        }
        /// <summary>
        /// Same lazy pattern as DtCjfs but with its own backing field, so it queries independently
        /// even though the condition text is identical.
        /// </summary>
        public DataTable Dtxmht
        {
            get
            {
                string condition;
                if (_dtxmht == null)
                {
                    condition = "程序加载中，请稍候...";
                    // Because each field caches separately, reading all sixteen properties that
                    // pass this text runs the same query sixteen times, once per field.
                    _dtxmht = _riskControlBiz.GetRiskDataImportList(condition).Tables[0];
                }

                return _dtxmht;
            }
            set
            {
                _dtxmht = value;
            }
        }

        public DataTable Dtysfs
        {
            get
            {
                string condition;

                if (_dtysfs == null)
                {
                    condition = "程序加载中，请稍候...";
                    // Whether this returns the same DataTable instance as the other properties is
                    // decided by the business layer; the cache here only avoids repeat calls for
                    // this one field.
                    _dtysfs = _riskControlBiz.GetRiskDataImportList(condition).Tables[0];
                }
                return _dtysfs;
            }

            set
            {
                _dtysfs = value;
            }
        }

        public DataTable DtGbcode
        {
            get
            {
                string condition;

                if (_dtGbcode == null)
                {
                    condition = "程序加载中，请稍候...";
                    _dtGbcode = _riskControlBiz.GetRiskDataImportList(condition).Tables[0];
                }

                return _dtGbcode;
            }

            set
            {
                _dtGbcode = value;
            }
        }

        public DataTable Dtfkfs
        {
            get
            {
                string condition;
                if (_dtfkfs == null)
                {
                    condition = "程序加载中，请稍候...";
                    _dtfkfs = _riskControlBiz.GetRiskDataImportList(condition).Tables[0];
                }

                // Once loaded, this returns the same DataTable instance on every read, so row
                // edits made through one binding are seen by every other reader of Dtfkfs.
                return _dtfkfs;
            }

            set
            {
                _dtfkfs = value;
            }
        }

        public DataTable DtHdgs
        {
            get
            {
                string condition;

                if (_dtHdgs == null)
                {
                    condition = "程序加载中，请稍候...";
                    _dtHdgs = _riskControlBiz.GetRiskDataImportList(condition).Tables[0];
                }

                return _dtHdgs;
            }

            set
            {
                _dtHdgs = value;
            }
        }

        public DataTable DtGxht
        {
            get
            {
                string condition;

                if (_dtGxht == null)
                {
                    condition = "程序加载中，请稍候...";
                    _dtGxht = _riskControlBiz.GetRiskDataImportList(condition).Tables[0];
                }

                return _dtGxht;
            }

            set
            {
                _dtGxht = value;
            }
        }

        public DataTable DtHdxy
        {
            get
            {
                string condition;
                if (_dtHdxy == null)
                {
                    condition = "程序加载中，请稍候...";
                    _dtHdxy = _riskControlBiz.GetRiskDataImportList(condition).Tables[0];
                }

                return _dtHdxy;
            }
            set
            {
                _dtHdxy = value;
            }
        }

        public DataTable DtKhh
        {
            get
            {
                string condition;

                if (_dtKhh == null)
                {
                    condition = "程序加载中，请稍候...";
                    // The condition variable is assigned only inside this branch and is not used
                    // after it, so a cached read does no work beyond the null test.
                    _dtKhh = _riskControlBiz.GetRiskDataImportList(condition).Tables[0];
                }
                return _dtKhh;
            }

            set
            {
                _dtKhh = value;
            }
        }

        public DataTable DtYsxy
        {
            get
            {
                string condition;
                if (_dtYsxy == null)
                {
                    condition = "程序加载中，请稍候...";
                    _dtYsxy = _riskControlBiz.GetRiskDataImportList(condition).Tables[0];
                }

                return _dtYsxy;
            }

            set
            {
                _dtYsxy = value;
            }
        }

        public DataTable DtGhs
        {
            get
            {
                string condition;

                if (_dtGhs == null)
                {
                    condition = "程序加载中，请稍候...";
                    _dtGhs = _riskControlBiz.GetRiskDataImportList(condition).Tables[0];
                }
                return _dtGhs;
            }

            set
            {
                _dtGhs = value;
            }
        }

        public DataTable DtGouGhs
        {
            get
            {
                string condition;

                if (_dtGouGhs == null)
                {
                    condition = "程序加载中，请稍候...";
                    _dtGouGhs = _riskControlBiz.GetRiskDataImportList(condition).Tables[0];
                }

                return _dtGouGhs;
            }

            set
            {
                _dtGouGhs = value;
            }
        }

        /// <summary>
        /// Unlike the other properties, DtWs passes a comma-separated code list as the condition,
        /// chosen after checking the current declare-system type.
        /// </summary>
        public DataTable DtWs
        {
            get
            {
                string condition;
                if (_dtWs == null)
                {
                    // Both enum values are boxed and compared with Equals, which is true only when
                    // the enum type and the numeric value both match.
                    if (((object)GlobalSystemParam.CurrentSBVersionType).Equals((object)CommonEnum.DeclareSystemType.NewSystem))
                    {
                        // Both branches assign "1,2,4", so the query is the same whichever
                        // declare-system type is current.
                        condition = "1,2,4";
                    }
                    else
                    {
                        condition = "1,2,4";
                    }
                    // The list is passed as one string, such as "1,2,4", not as separate values;
                    // splitting it is left to GetRiskDataImportList.
                    _dtWs = _riskControlBiz.GetRiskDataImportList(condition).Tables[0];
                }
                return _dtWs;
            }

            set
            {
                _dtWs = value;
            }
        }

        public DataTable DtGwGhs
        {
            get
            {
                string condition;

                if (_dtGwGhs == null)
                {
                    condition = "程序加载中，请稍候...";
                    // As with the other cached lists, a failing query throws out of this getter
                    // and leaves _dtGwGhs null for the next attempt.
                    _dtGwGhs = _riskControlBiz.GetRiskDataImportList(condition).Tables[0];
                }


                return _dtGwGhs;
            }

            set
            {
                _dtGwGhs = value;
            }
        }

        public DataTable DtGhsYx
        {
            get
            {
                string condition;

                if (_dtGhsYx == null)
                {
                    condition = "程序加载中，请稍候...";
                    _dtGhsYx = _riskControlBiz.GetRiskDataImportList(condition).Tables[0];
                }


                return _dtGhsYx;
            }

            set
            {
                _dtGhsYx = value;
            }
        }

        public DataTable DtGouGxHt
        {
            get
            {
                string condition;

                if (_dtGouGxHt == null)
                {
                    condition = "程序加载中，请稍候...";
                    // The result is cached on first read, so later changes to the data behind the
                    // query are not seen until DtGouGxHt is set to null or replaced.
                    _dtGouGxHt = _riskControlBiz.GetRiskDataImportList(condition).Tables[0];
                }

                return _dtGouGxHt;
            }

            set
            {
                _dtGouGxHt = value;
            }
        }

        public DataTable DtBicod
        {
            get
            {
                string condition;

                if (_dtBicod == null)
                {
                    condition = "程序加载中，请稍候...";
                    _dtBicod = _riskControlBiz.GetRiskDataImportList(condition).Tables[0];
                }
                return _dtBicod;
            }

            set
            {
                _dtBicod = value;
            }
        }

        public DataTable Dtwtxy
        {
            get
            {
                string condition;

                if (_dtwtxy == null)
                {
                    // Here, and in DtJhfs and DtBnsh below, an empty condition is passed instead
                    // of the text the earlier properties use; the result is cached the same way.
                    condition = "";
                    _dtwtxy = _riskControlBiz.GetRiskDataImportList(condition).Tables[0];
                }
                return _dtwtxy;
            }

            set
            {
                _dtwtxy = value;
            }
        }

        public DataTable DtJhfs
        {
            get
            {
                string condition;

                if (_dtJhfs == null)
                {
                    condition = "";
                    // Same empty condition as Dtwtxy, but held in a separate field, so this
                    // repeats the query rather than reusing that table.
                    _dtJhfs = _riskControlBiz.GetRiskDataImportList(condition).Tables[0];
                }
                return _dtJhfs;
            }

            set
            {
                _dtJhfs = value;
            }
        }

        public DataTable DtBnsh
        {
            get
            {
                string condition;

                if (_dtBnsh == null)
                {
                    condition = "";
                    _dtBnsh = _riskControlBiz.GetRiskDataImportList(condition).Tables[0];
                }
                return _dtBnsh;
            }

            set
            {
                // Like every setter in this file, this only swaps the field and runs no further
                // logic.
                _dtBnsh = value;
            }
        }
    }
}
