/*
 * Defines the nested block that WebCommAddEntity holds in both msgNote and dataMsg. It has two
 * text parts, a list of WebCommFjEntity items in fjList, and the auto-properties msgTitle and
 * custProp.
 */
namespace Entities.YCSBEntities
{
    using System.Collections.Generic;
    using System.Runtime.CompilerServices;

    public class WebCommAddDataMsgEntity
    {
        private string _templateMsg;
        private string _extraMsg;
        /// <summary>
        /// The list starts as null, so a caller must assign one before adding items, and the setter
        /// keeps the given reference rather than a copy.
        /// </summary>
        private List<WebCommFjEntity> _fjList;

        public string templateMsg
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return this._templateMsg;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                this._templateMsg = value;
            }
        }

        public string extraMsg
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return this._extraMsg;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                this._extraMsg = value;
            }
        }

        public List<WebCommFjEntity> fjList
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return this._fjList;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                this._fjList = value;
            }
        }

        // Keys of the other message version (ExemptionTaxViewModel.ExemptionDeclarations).
        public string msgTitle { get; set; }
        /// <summary>
        /// custProp is a string here but an object on WebCommAddEntity, so moving a value from that
        /// one to this one needs a conversion.
        /// </summary>
        public string custProp { get; set; }
    }
}
