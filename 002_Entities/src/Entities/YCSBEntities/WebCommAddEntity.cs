/*
 * Collects the fields of a message in one mutable object that has no logic of its own. The
 * properties fall into three groups: twelve field-backed properties with NoInlining accessors,
 * then two groups of auto-properties that the comments above them tie to other message versions.
 * Nothing here checks which group a caller has filled, and every unset property stays null.
 * msgNote and dataMsg each nest a WebCommAddDataMsgEntity.
 */
namespace Entities.YCSBEntities
{
    using System.Runtime.CompilerServices;

    public class WebCommAddEntity
    {
        /// <summary>
        /// _subject backs xxly, and _businessId, _submitTime and _submitChannel back ywId, sbYm and
        /// sbPc, so the field names differ from the public names callers use.
        /// </summary>
        private string _subject;
        private
            string _qyId;
        private
            string _yhId;
        private
            string _businessId;
        private
            string _submitTime;
        private
            string _submitChannel;
        private
            string _msgId;
        private
            string _msgTitle;
        /// <summary>
        /// Typed as object, so msgContent can hold a string, a number or any nested object, and a
        /// reader has to check or cast its runtime type.
        /// </summary>
        private
            object _msgContent;
        private
            string _url;
        /// <summary>
        /// msgNote and dataMsg are separate references of the same type: setting one leaves the
        /// other null, and they point at the same instance only if a caller assigns the same object
        /// to both.
        /// </summary>
        private
            WebCommAddDataMsgEntity _msgNote;
        private
            string _ywType;
        /// <summary>
        /// The property names are the message keys; renaming any of them
        /// changes its key if the object is serialised by property name.
        /// </summary>
        public string xxly
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return this._subject;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                this._subject = value;
            }
        }

        public string qyId
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return this._qyId;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                this._qyId = value;
            }
        }

        public string yhId
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return this._yhId;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                this._yhId = value;
            }
        }

        public string ywId
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return this._businessId;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                this._businessId = value;
            }
        }

        public string sbYm
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return this._submitTime;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                this._submitTime = value;
            }
        }

        public string sbPc
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return this._submitChannel;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                this._submitChannel = value;
            }
        }

        public string msgId
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return this._msgId;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                this._msgId = value;
            }
        }

        /// <summary>
        /// This msgTitle and the msgTitle on the nested WebCommAddDataMsgEntity are independent
        /// values, and nothing copies one into the other.
        /// </summary>
        public string msgTitle
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return this._msgTitle;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                this._msgTitle = value;
            }
        }

        public object msgContent
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return this._msgContent;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                this._msgContent = value;
            }
        }

        public string url
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return this._url;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                this._url = value;
            }
        }

        public WebCommAddDataMsgEntity msgNote
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return this._msgNote;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                this._msgNote = value;
            }
        }

        public string ywType
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return this._ywType;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                this._ywType = value;
            }
        }

        // Keys of the other message version (the exemption/refund declaration's push, ExemptionTaxViewModel.ExemptionDeclarations).
        public string msgType { get; set; }
        /// <summary>
        /// These are auto-properties without NoInlining, so the JIT is free to inline their
        /// accessors.
        /// </summary>
        public string entId { get; set; }
        public string baseObj { get; set; }
        public string reqFormId { get; set; }
        public string taxpayerId { get; set; }
        public string taxPeriod { get; set; }
        public string reqFormIndex { get; set; }
        public string wfTitle { get; set; }
        public object custProp { get; set; }
        public WebCommAddDataMsgEntity dataMsg { get; set; }

        // Keys of the instant-message version (the list's receipt query, ExemptionTaxViewModel.CommandHandlers).
        public string Method { get; set; }
        public string UnitID { get; set; }
        /// <summary>
        /// UnitIDList is an array that is null by default; it is separate from the single UnitID,
        /// and nothing keeps the two consistent.
        /// </summary>
        public string[] UnitIDList { get; set; }
        public string RandomNum { get; set; }
        /// <summary>
        /// MsgType differs from msgType above only in letter case, but they are two independent C#
        /// properties, so setting one leaves the other unchanged.
        /// </summary>
        public string MsgType { get; set; }
        public string Code { get; set; }
        public string Info { get; set; }
        public string Wddh { get; set; }
    }
}
