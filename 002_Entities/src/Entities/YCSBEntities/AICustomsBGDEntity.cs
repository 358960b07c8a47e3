/*
 * Holds one request's values in a mutable object with no constructor or logic: ReceiptNo,
 * ReportNo, RequestId, yhId, a date range stored as two strings, a list of bgdNo strings, a list
 * of BGDEntity rows in body and a list of key strings. Every reference field, the lists included,
 * starts as null and keeps whatever a caller last assigned. The field-backed accessors carry
 * NoInlining, so the JIT keeps each get and set as a separate call.
 */
namespace Entities.YCSBEntities
{
    using System.Collections.Generic;
    using System.Runtime.CompilerServices;

    public class AICustomsBGDEntity
    {
        private string _receiptNo;
        private string _reportNo;
        /// <summary>
        /// Both dates are plain strings, and the class checks neither their format nor that the
        /// start comes before the end.
        /// </summary>
        private string _ljDateStartDate;
        private string _ljDateEndDate;
        /// <summary>
        /// This stays null until a list is assigned, so calling bgdNo.Add on a new instance throws
        /// NullReferenceException.
        /// </summary>
        private List<string> _bgdNo;
        private string _requestId;
        private string _userId;
        /// <summary>
        /// Each BGDEntity in body carries its own bgdNo, and nothing here keeps those values in
        /// step with the bgdNo list above.
        /// </summary>
        private List<BGDEntity> _body;
        private List<string> _key;

        public string ReceiptNo
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return this._receiptNo;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                this._receiptNo = value;
            }
        }

        public string ReportNo
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return this._reportNo;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                this._reportNo = value;
            }
        }

        public string ljDateStartDate
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return this._ljDateStartDate;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                this._ljDateStartDate = value;
            }
        }

        public string ljDateEndDate
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return this._ljDateEndDate;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                this._ljDateEndDate = value;
            }
        }

        public List<string> bgdNo
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return this._bgdNo;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                this._bgdNo = value;
            }
        }

        public string RequestId
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return this._requestId;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                this._requestId = value;
            }
        }

        /// <summary>
        /// The yhId property reads and writes _userId, and callers see only the name yhId.
        /// </summary>
        public string yhId
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return this._userId;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                this._userId = value;
            }
        }

        public List<BGDEntity> body
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return this._body;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                // The setter stores the caller's list reference rather than a copy, so later
                // changes to that list show through body.
                this._body = value;
            }
        }

        public List<string> key
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return this._key;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                this._key = value;
            }
        }
        /// <summary>
        /// These are auto-properties without NoInlining, so the JIT may inline their accessors.
        /// </summary>
        public string qyId { get; set; }
        public string nsrdjNo { get; set; }
        public string shxyNo { get; set; }
    }
}
