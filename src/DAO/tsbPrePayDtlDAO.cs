/*
 * Reads prepayment detail rows, either all details of one application and decision line or all
 * lines belonging to one prepayment, and stages their inserts and deletes on the entity context.
 * getData picks a single row by the full seven-part key.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using DBModel;
using System.ComponentModel;

namespace ShareTable.DAO
{
    [DataObject(true)]
    public class tsbPrePayDtlDAO : BaseDAO
    {
        [DataObjectMethod(DataObjectMethodType.Select, false)]
        public List<tsbPrePayDtl> getList(Int16 tsbYear, Int32 tsbApplyNo, Int32 tsbApplySeq, Int32 tsbDecideNo, Int32 tsbDecideSeq)
        {
            // Newest prepayment number first, so the latest prepayment for this line is at the
            // top.
            var q = _model.tsbPrePayDtl.Where(d => d.tsbYear == tsbYear && d.tsbApplyNo == tsbApplyNo && d.tsbApplySeq == tsbApplySeq && d.tsbDecideNo == tsbDecideNo &&
                d.tsbDecideSeq == tsbDecideSeq).OrderByDescending(d => d.tsbPrePayNo).ToList();

            return q;
        }

        /// <summary>
        /// Groups by prepayment instead of by line: tsbApplySeq and tsbDecideSeq are not filtered,
        /// so every line the prepayment covers is returned, unordered. A call whose first argument
        /// is an Int16 binds to the other overload, so pass an Int32 year to reach this one.
        /// </summary>
        public List<tsbPrePayDtl> getList(Int32 tsbYear, Int32 tsbApplyNo, Int32 tsbDecideNo, Int32 tsbPrePayYear,
            Int32 tsbPrePayNo)
        {
            var q =
                _model.tsbPrePayDtl.Where(
                    d =>
                    d.tsbYear == tsbYear && d.tsbApplyNo == tsbApplyNo && d.tsbDecideNo == tsbDecideNo &&
                    d.tsbPrePayYear == tsbPrePayYear && d.tsbPrePayNo == tsbPrePayNo).ToList();

            return q;
        }

        public tsbPrePayDtl getData(Int16 tsbYear, Int32 tsbApplyNo, Int32 tsbApplySeq, Int32 tsbDecideNo, Int32 tsbDecideSeq, Int32 tsbPrePayYear, Int32 tsbPrePayNo)
        {
            // Null when no row matches all seven values.
            var q = _model.tsbPrePayDtl.Where(d => d.tsbYear == tsbYear && d.tsbApplyNo == tsbApplyNo && d.tsbApplySeq == tsbApplySeq && d.tsbDecideNo == tsbDecideNo &&
                d.tsbDecideSeq == tsbDecideSeq && d.tsbPrePayYear == tsbPrePayYear && d.tsbPrePayNo == tsbPrePayNo).FirstOrDefault();
            return q;
        }

        public void Add(tsbPrePayDtl data)
        {
            _model.tsbPrePayDtl.AddObject(data);
        }

        public void Del(tsbPrePayDtl data)
        {
            if (data != null) _model.tsbPrePayDtl.DeleteObject(data);
        }
    }
}
