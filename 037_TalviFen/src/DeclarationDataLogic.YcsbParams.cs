/*
 * Picks two ConfigEntities values from the current SbType and returns them through out parameters
 * for loading download receipts. JLBA, JLHX and JLBG all share Irraecodeforbi as the first value
 * and differ only in the second.
 */
using System.Security.Cryptography;
using ETRIMP_BusinessLogic;
using Entities;
using EvmeBex;
using ETRIMP_Common;
using Entities.YCSBEntities;
using ETRIMP_InterfaceClassLibraryLogic;
using CaldaNia;

namespace TalviFen
{
    /// <summary>
    /// 处理订阅回执处理类
    /// </summary>
    public partial class DeclarationDataLogic
    {
        /// <summary>
        /// 获取用于加载下载回执数据时的订阅号、类型
        /// </summary>
        public void GetYcsbParams(out string _ysbdzysb, out string _lcid)
        {
            // Every branch assigns both out parameters, which C# requires before the method
            // returns.
            switch (SbType)
            {
                case SbType.JLBA:
                    _ysbdzysb = ConfigEntities.Irraecodeforbi;
                    _lcid = ConfigEntities.Pmeilhgtointforlocalnproc;
                    break;
                case SbType.JLHX:
                    _ysbdzysb = ConfigEntities.Irraecodeforbi;
                    _lcid = ConfigEntities.Lecdjckpointforanalynproc;
                    break;
                case SbType.JLBG:
                    _ysbdzysb = ConfigEntities.Irraecodeforbi;
                    _lcid = ConfigEntities.Reportfornendprocco;
                    break;
                // Any other SbType yields two empty strings instead of throwing, so callers
                // receive empty values.
                default:
                    _ysbdzysb = "";
                    _lcid = "";
                    break;

            }
        }
    }
}
