/*
 * Wraps one ckbgd_fpzz record and turns its fields into display strings. The constructor and the
 * Ckbgdfpzz property share one backing field, and every getter reads from it when called. So
 * replacing the record changes what all the getters return, and each getter needs that record to
 * be non-null.
 */
using System.Linq;
using Entities.InvoiceEntities;

namespace LannoRel.Model
{
    /// <summary>
    /// ckbgd_fpzz Model
    /// </summary>
    public partial class CkbgdFpzzModel
    {
        private ckbgd_fpzz _ckbgdfpzz;
        public ckbgd_fpzz Ckbgdfpzz
        {
            get { return _ckbgdfpzz; }
            set { _ckbgdfpzz = value; }
        }

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="ckbgdfpzz"></param>
        public CkbgdFpzzModel(ckbgd_fpzz ckbgdfpzz)
        {
            _ckbgdfpzz = ckbgdfpzz;
        }

        /// <summary>
        /// 数量
        /// </summary>
        public string Quantity
        {
            get 
            {
                // Joins the four fields in order with single spaces, and a null field prints as
                // empty text. For example, cj_qnt 5, cj_unit "KG" and both fd fields null give "5
                // KG  ", with two trailing spaces.
                return string.Format("{0} {1} {2} {3}", _ckbgdfpzz.cj_qnt, _ckbgdfpzz.cj_unit,
                    _ckbgdfpzz.fd_qnt,_ckbgdfpzz.fd_unit);
            }
        }

        /// <summary>
        /// 单价
        /// </summary>
        public string Price
        { 
            get 
            {
                // The price reuses cj_unit, the same unit as the first pair in Quantity. So pri
                // 3.5 with "KG" gives "3.5 KG".
                return string.Format("{0} {1}", _ckbgdfpzz.pri, _ckbgdfpzz.cj_unit);
            }
        }

        /// <summary>
        /// 商品名称
        /// </summary>
        public string Description
        {
            get {

                // When description is null or empty, only cmname is shown, with no leading space.
                // Otherwise description "A" and cmname "B" give "A B".
                if (!string.IsNullOrEmpty(_ckbgdfpzz.description))
                {
                    return string.Concat(_ckbgdfpzz.description, " ", _ckbgdfpzz.cmname);
                }
                else
                {
                    return _ckbgdfpzz.cmname;
                }
            }
        }

        /// <summary>
        /// 金额
        /// </summary>
        public string Amount
        {
            // Puts yb_bz before amt, so the order is the reverse of Price, where the value comes
            // first.
            get { return string.Format("{0} {1}", _ckbgdfpzz.yb_bz, _ckbgdfpzz.amt); }
        }
    }
}
