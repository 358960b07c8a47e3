/*
 * Bundles the settings for one declaration upload into a mutable object. These include identifying
 * codes such as the customs code and declaration type, the target table and its type, the upload
 * file name, and the encoding used for CSV-to-TXT conversion. Every value except the foreign-trade
 * flag starts null and must be set by the caller. The flag defaults to true, and the empty
 * constructor changes nothing.
 */
using System;

namespace Entities.YCSBEntities
{
    /// <summary>
    /// 宣告上傳參數
    /// </summary>
    public class DeclareUpLoadParameter
    {
        /// <summary>
        /// Initialized to true, so a newly created instance reports foreign trade until a caller
        /// sets it to false.
        /// </summary>
        private Boolean _isForeignTrade=true;

        public Boolean IsForeignTrade
        {
            get { return _isForeignTrade; }
            set { _isForeignTrade = value; }
        }

        private String _sbym;

        public String _Sbym
        {
            get { return _sbym; }
            set { _sbym = value; }
        }

        private String _sbpc;

        public String _Sbpc
        {
            get { return _sbpc; }
            set { _sbpc = value; }
        }

        /// <summary>
        /// 海關代碼
        /// </summary>
        private String _cpcode;

        public String _Cpcode
        {
            get { return _cpcode; }
            set { _cpcode = value; }
        }

        private String _ysbdzysb;

        public String _YSBDZYSB
        {
            get { return _ysbdzysb; }
            set { _ysbdzysb = value; }
        }

        /// <summary>
        /// 報關類型
        /// </summary>
        private String _dzType;

        public String _DzTYPE
        {
            get { return _dzType; }
            set { _dzType = value; }
        }

        /// <summary>
        /// 表名(table表名)
        /// </summary>
        private String _ycsbTabName;

        public String _YcsbTabName
        {
            get { return _ycsbTabName; }
            set { _ycsbTabName = value; }
        }

        /// <summary>
        /// 表類型(Q,R,U等)
        /// </summary>
        private String _ycsbTabType;

        /// <summary>
        /// Stored as free text; nothing here restricts it to the Q, R or U style values.
        /// </summary>
        public String _YcsbTabType
        {
            get { return _ycsbTabType; }
            set { _ycsbTabType = value; }
        }

        /// <summary>
        /// 上傳文件名稱(不含附件目錄)
        /// </summary>
        private String _filename;

        public String _Filename
        {
            get { return _filename; }
            set { _filename = value; }
        }

        /// <summary>
        /// CSV檔轉TXT字符編碼(cp936/utf-8)
        /// </summary>
        private String _lcid;

        /// <summary>
        /// Holds a code-page name string such as cp936 rather than a numeric locale ID.
        /// </summary>
        public String _LCID
        {
            get { return _lcid; }
            set { _lcid = value; }
        }

        /// <summary>
        /// 构造
        /// </summary>
        public DeclareUpLoadParameter()
        {
        }
    }
}
