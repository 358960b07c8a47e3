/*
 * Plain data holders for web communication requests, with no logic of their own. WebCommEditEntity
 * carries one record's sbId, an untyped msg payload, a flag, a ywlxcode and a nested
 * WebCommAddDataMsgEntity. WebCommDeleteEntity carries two id lists, and WebCommFjEntity carries
 * an attachment as two parallel name-plus-bytes pairs. Every field stays null until a caller sets
 * it.
 */
using System.Collections.Generic;

namespace Entities.YCSBEntities
{
    /// <summary>
    /// 编辑实体
    /// </summary>
    public class WebCommEditEntity
    {
        string _sbId;

        public string sbId
        {
            get { return _sbId; }
            set { _sbId = value; }
        }
        /// <summary>
        /// Typed as object, so any payload can be stored here, and readers have to cast or
        /// serialize it themselves.
        /// </summary>
        object _msg;

        public object msg
        {
            get { return _msg; }
            set { _msg = value; }
        }

        string _flag;

        public string flag
        {
            get { return _flag; }
            set { _flag = value; }
        }

        string _ywlxcode;

        public string ywlxcode
        {
            get { return _ywlxcode; }
            set { _ywlxcode = value; }
        }

        WebCommAddDataMsgEntity _dataMsg;

        public WebCommAddDataMsgEntity dataMsg
        {
            get { return _dataMsg; }
            set { _dataMsg = value; }
        }
    }

    public class WebCommDeleteEntity
    {
        /// <summary>
        /// Neither list is created by this class, so on a fresh instance both are null and calling
        /// Add on them throws until a list is assigned.
        /// </summary>
        List<string> _sbIds;

        public List<string> sbIds
        {
            get { return _sbIds; }
            set { _sbIds = value; }
        }

        List<string> _lcIds;

        public List<string> lcIds
        {
            get { return _lcIds; }
            set { _lcIds = value; }
        }
    }

    public class WebCommFjEntity
    {
        string _name;

        public string name
        {
            get { return _name; }
            set { _name = value; }
        }

        /// <summary>
        /// The setter keeps the caller's array reference, so later changes to that array show
        /// through content.
        /// </summary>
        byte[] _content;

        public byte[] content
        {
            get { return _content; }
            set { _content = value; }
        }

        // Keys of the other attachment version (ExemptionTaxViewModel.ExemptionDeclarations): file name and bytes.
        public string fileText { get; set; }
        public byte[] fileObj { get; set; }
    }
}
