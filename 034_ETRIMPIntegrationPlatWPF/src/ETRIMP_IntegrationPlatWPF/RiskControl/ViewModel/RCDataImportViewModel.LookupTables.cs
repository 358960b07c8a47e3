using ETRIMP_Common;
using ElraDor.Helper;
using DradaZo;
using System.Data;
namespace ETRIMP_IntegrationPlatWPF.RiskControl.ViewModel
{
    public partial class RCDataImportViewModel : ObservableObject
    {
        /// <summary>
        /// Loaded on first read: the getter calls the business layer once and caches the first
        /// table of the result. The other table properties below follow the same pattern, each with
        /// its own query key and its own cached field.
        /// </summary>
        public DataTable DtCjfs
        {
            get
            {
                string condition;
                // A null field is the only "not loaded" marker. Assigning null through the setter
                // makes the next read query the business layer again.
                if (FV8KD1XOwk == null)
                {
                    condition = "程序加载中，请稍候...";
                    // The call must return a set with at least one table, or this read throws. Any
                    // further tables in the set are dropped. Several properties share this key,
                    // but each one runs its own call and keeps its own result.
                    FV8KD1XOwk = QgAox2dia8.GetRiskDataImportList(condition).Tables[0];
                }
                return FV8KD1XOwk;
            }
            // Replaces the cached table without querying. No property-change notification is
            // raised here, so bindings see the new table only when they next read the property.
            set
            {
                FV8KD1XOwk = value;
            }
        }
        /// <summary>
        /// Same lazy pattern as DtCjfs: the first read runs the query, and later reads return the
        /// cached table until it is replaced.
        /// </summary>
        public DataTable Dtxmht
        {
            get
            {
                string condition;
                if (x7mKE708TW == null)
                {
                    condition = "程序加载中，请稍候...";
                    x7mKE708TW = QgAox2dia8.GetRiskDataImportList(condition).Tables[0];
                }

                return x7mKE708TW;
            }
            set
            {
                x7mKE708TW = value;
            }
        }

        public DataTable Dtysfs
        {
            get
            {
                string condition;

                if (yJPKkjsLbg == null)
                {
                    condition = "程序加载中，请稍候...";
                    yJPKkjsLbg = QgAox2dia8.GetRiskDataImportList(condition).Tables[0];
                }
                return yJPKkjsLbg;
            }

            set
            {
                yJPKkjsLbg = value;
            }
        }

        public DataTable DtGbcode
        {
            get
            {
                string condition;

                if (K1gKvkqnKQ == null)
                {
                    condition = "程序加载中，请稍候...";
                    K1gKvkqnKQ = QgAox2dia8.GetRiskDataImportList(condition).Tables[0];
                }

                return K1gKvkqnKQ;
            }

            set
            {
                K1gKvkqnKQ = value;
            }
        }

        public DataTable Dtfkfs
        {
            get
            {
                string condition;
                if (x7dKguIXny == null)
                {
                    condition = "程序加载中，请稍候...";
                    x7dKguIXny = QgAox2dia8.GetRiskDataImportList(condition).Tables[0];
                }

                return x7dKguIXny;
            }

            set
            {
                x7dKguIXny = value;
            }
        }

        public DataTable DtHdgs
        {
            get
            {
                string condition;

                if (pRZKRHMKFa == null)
                {
                    condition = "程序加载中，请稍候...";
                    pRZKRHMKFa = QgAox2dia8.GetRiskDataImportList(condition).Tables[0];
                }

                return pRZKRHMKFa;
            }

            set
            {
                pRZKRHMKFa = value;
            }
        }

        public DataTable DtGxht
        {
            get
            {
                string condition;

                if (kZrKtqfNjK == null)
                {
                    condition = "程序加载中，请稍候...";
                    kZrKtqfNjK = QgAox2dia8.GetRiskDataImportList(condition).Tables[0];
                }

                return kZrKtqfNjK;
            }

            set
            {
                kZrKtqfNjK = value;
            }
        }

        public DataTable DtHdxy
        {
            get
            {
                string condition;
                if (RHmKLjqas6 == null)
                {
                    condition = "程序加载中，请稍候...";
                    RHmKLjqas6 = QgAox2dia8.GetRiskDataImportList(condition).Tables[0];
                }

                return RHmKLjqas6;
            }
            set
            {
                RHmKLjqas6 = value;
            }
        }

        public DataTable DtKhh
        {
            get
            {
                string condition;

                if (BSfKd5dq9C == null)
                {
                    condition = "程序加载中，请稍候...";
                    BSfKd5dq9C = QgAox2dia8.GetRiskDataImportList(condition).Tables[0];
                }
                return BSfKd5dq9C;
            }

            set
            {
                BSfKd5dq9C = value;
            }
        }

        public DataTable DtYsxy
        {
            get
            {
                string condition;
                if (E1wKO5yCTH == null)
                {
                    condition = "程序加载中，请稍候...";
                    E1wKO5yCTH = QgAox2dia8.GetRiskDataImportList(condition).Tables[0];
                }

                return E1wKO5yCTH;
            }

            set
            {
                E1wKO5yCTH = value;
            }
        }

        public DataTable DtGhs
        {
            get
            {
                string condition;

                if (BwqKGljACx == null)
                {
                    condition = "程序加载中，请稍候...";
                    BwqKGljACx = QgAox2dia8.GetRiskDataImportList(condition).Tables[0];
                }
                return BwqKGljACx;
            }

            set
            {
                BwqKGljACx = value;
            }
        }

        public DataTable DtGouGhs
        {
            get
            {
                string condition;

                if (yfrKortjfl == null)
                {
                    condition = "程序加载中，请稍候...";
                    yfrKortjfl = QgAox2dia8.GetRiskDataImportList(condition).Tables[0];
                }

                return yfrKortjfl;
            }

            set
            {
                yfrKortjfl = value;
            }
        }

        /// <summary>
        /// This is the only table whose key is chosen by the current declaration-system type. The
        /// type is read on first access only, so a later change of type has no effect until the
        /// table is reset to null.
        /// </summary>
        public DataTable DtWs
        {
            get
            {
                string condition;
                if (uSRKK6GFEX == null)
                {
                    // Both branches set the same key, so the system type does not change what this
                    // table loads today. A branch must be edited to make the two types differ.
                    if (((object)GlobalSystemParam.CurrentSBVersionType).Equals((object)CommonEnum.DeclareSystemType.NewSystem))
                    {
                        condition = "1,2,4";
                    }
                    else
                    {
                        condition = "1,2,4";
                    }
                    // Same rule as the other tables: only the first table of the returned set is
                    // kept, and the read throws if the set has no tables.
                    uSRKK6GFEX = QgAox2dia8.GetRiskDataImportList(condition).Tables[0];
                }
                return uSRKK6GFEX;
            }

            set
            {
                uSRKK6GFEX = value;
            }
        }

        public DataTable DtGwGhs
        {
            get
            {
                string condition;

                if (qa9Ks0NsAy == null)
                {
                    condition = "程序加载中，请稍候...";
                    qa9Ks0NsAy = QgAox2dia8.GetRiskDataImportList(condition).Tables[0];
                }


                return qa9Ks0NsAy;
            }

            set
            {
                qa9Ks0NsAy = value;
            }
        }

        public DataTable DtGhsYx
        {
            get
            {
                string condition;

                if (aA5Km3nWmi == null)
                {
                    condition = "程序加载中，请稍候...";
                    aA5Km3nWmi = QgAox2dia8.GetRiskDataImportList(condition).Tables[0];
                }


                return aA5Km3nWmi;
            }

            set
            {
                aA5Km3nWmi = value;
            }
        }

        public DataTable DtGouGxHt
        {
            get
            {
                string condition;

                if (HmLK7JB8lL == null)
                {
                    condition = "程序加载中，请稍候...";
                    HmLK7JB8lL = QgAox2dia8.GetRiskDataImportList(condition).Tables[0];
                }

                return HmLK7JB8lL;
            }

            set
            {
                HmLK7JB8lL = value;
            }
        }

        public DataTable DtBicod
        {
            get
            {
                string condition;

                if (eF3K51X8vf == null)
                {
                    condition = "程序加载中，请稍候...";
                    eF3K51X8vf = QgAox2dia8.GetRiskDataImportList(condition).Tables[0];
                }
                return eF3K51X8vf;
            }

            set
            {
                eF3K51X8vf = value;
            }
        }

        /// <summary>
        /// This table and the next two are queried with a key that differs from the one most other
        /// tables pass. Each still caches its own result.
        /// </summary>
        public DataTable Dtwtxy
        {
            get
            {
                string condition;

                if (lECKPMObWA == null)
                {
                    condition = "";
                    lECKPMObWA = QgAox2dia8.GetRiskDataImportList(condition).Tables[0];
                }
                return lECKPMObWA;
            }

            set
            {
                lECKPMObWA = value;
            }
        }

        public DataTable DtJhfs
        {
            get
            {
                string condition;

                if (fL7K0c0Upp == null)
                {
                    condition = "";
                    fL7K0c0Upp = QgAox2dia8.GetRiskDataImportList(condition).Tables[0];
                }
                return fL7K0c0Upp;
            }

            set
            {
                fL7K0c0Upp = value;
            }
        }

        public DataTable DtBnsh
        {
            get
            {
                string condition;

                if (L17KeoHEeR == null)
                {
                    condition = "";
                    L17KeoHEeR = QgAox2dia8.GetRiskDataImportList(condition).Tables[0];
                }
                return L17KeoHEeR;
            }

            set
            {
                L17KeoHEeR = value;
            }
        }
    }
}
