/*
 * Defines the objects returned by the customs declaration interface, plus several status and count
 * holders. Every constructor calls ClearProperties, which uses reflection to reset the object's
 * public, writable, non-indexed properties to their type defaults. InterfaceResultEntity offers
 * two sets of names for the same values: ResultCode, ResultMsg and ResultObj read and write code,
 * msg and body. The other classes reach the helper through the using static import.
 */
using System;
using static Entities.InterfaceResultEntity;

namespace Entities
{
    /// <summary>
    /// 报关接口 返回对象
    /// </summary> 
    public partial class InterfaceResultEntity
    {

        /// <summary>
        /// code, msg and body are the backing store for ResultCode, ResultMsg and ResultObj, so
        /// setting either name changes both.
        /// </summary>
        public string code { get; set; }
        public string msg { get; set; }
        public object body { get; set; }

        /// <summary>
        /// Puts every writable property of the target back to its type's default (null, 0, false).
        /// </summary>
        internal static void ClearProperties(object target)
        {
            // GetProperties() without binding flags returns only public properties, so non-public
            // ones keep whatever value they already had.
            foreach (System.Reflection.PropertyInfo property in target.GetType().GetProperties())
            {
                // Indexers are skipped because SetValue with a null index array would fail with a
                // parameter count mismatch.
                if (property.CanWrite && property.GetIndexParameters().Length == 0)
                {
                    // Value types get Activator.CreateInstance, which equals default: int and
                    // decimal become 0 and DateTime becomes DateTime.MinValue. Reference types,
                    // string included, become null.
                    property.SetValue(target, property.PropertyType.IsValueType ? System.Activator.CreateInstance(property.PropertyType) : null, null);
                }
            }
        }

        public InterfaceResultEntity()
        {
            // The constructor body runs after property initializers, so any initializer added to
            // this class would be overwritten here.
            ClearProperties(this);
        }
        public string Code { get; set; }
        public string Status { get; set; }
        public object Data { get; set; }
        public object Entity { get; set; }
        public string Message { get; set; }
        public string MessageCode { get; set; }
        public string RESULT { get; set; }
        public string MESSAGE { get; set; }
        public string ResultCode { get { return code; } set { code = value; } }
        public string ResultMsg { get { return msg; } set { msg = value; } }
        public object ResultObj { get { return body; } set { body = value; } }
        /// <summary>
        /// fkjl is null after construction, so callers must assign a collection before adding to
        /// it.
        /// </summary>
        public System.Collections.ObjectModel.ObservableCollection<feedback> fkjl { get; set; }
    }


        /// <summary>
        /// fk数据状态
        /// </summary>
        public partial class FkResultEntity
        {
            /// <summary>
            /// 文件名
            /// </summary>
            public string fileName { get; set; }

            public string Attachment { get; set; }

            public FkResultEntity()
            {
                ClearProperties(this);
            }
        }


        /// <summary>
        /// 登账列表、核放单数据状态
        /// </summary>
        public partial class DownloadCountEntity
        {

            /// <summary>
            /// 新增加数量
            /// </summary>
            public string addCount { get; set; }
            /// <summary>
            /// 过滤数量
            /// </summary>
            public string skipCount { get; set; }

            public DownloadCountEntity()
            {
                ClearProperties(this);
            }
        }

        public partial class DownloadTimeSpan
        {

            /// <summary>
            /// 开始时间
            /// </summary>
            public DateTime StartTime { get; set; }
            /// <summary>
            /// 结束时间
            /// </summary>
            public DateTime EndTime { get; set; }

            public DownloadTimeSpan()
            {
                // StartTime and EndTime start at DateTime.MinValue, not at the current time.
                ClearProperties(this);
            }
        }

        /// <summary>
        /// 异常核放单数据状态
        /// </summary>
        public partial class DeclareNotFeedbackDataResultEntity
        {

            /// <summary>
            /// 核放单数量
            /// </summary>
            public int bgdCount { get; set; }

            /// <summary>
            /// 核放单美元金额
            /// </summary>
            public string DeclarationUsdAmount { get; set; }

            /// <summary>
            /// 核放单人名币金额
            /// </summary>
            public decimal DeclarationRmbAmount { get; set; }

            /// <summary>
            /// 登账数量
            /// </summary>
            public int dlzmCount { get; set; }

            /// <summary>
            /// 登账美元金额
            /// </summary>
            public decimal PendingUsdAmount { get; set; }

            /// <summary>
            /// 登账人名币金额
            /// </summary>
            public decimal PendingRmbAmount { get; set; }

            public DeclareNotFeedbackDataResultEntity()
            {
                // DeclarationUsdAmount is a string and becomes null, while the int and decimal
                // amounts become 0.
                ClearProperties(this);
            }
    }
}
