/*
 * Finds transfer rows either by their old-side year, application and kind or by their new-side
 * application and decision keys. It also counts transfers into one new-side application, and
 * stages inserts and deletes on the entity context.
 */
using System;
using System.Linq;
using System.Web;
using DBModel;
using System.ComponentModel;

namespace ShareTable.DAO
{
    [DataObject(true)]
    public class tsbTransferDAO : BaseDAO
    {
        public tsbTransfer getOldData(Int32 tsbYear, Int32 tsbApplyNo, String tsbKind)
        {
            // Searches old-side columns only; if several transfers of that kind share the same old
            // application, only the first row returned comes back.
            var q = _model.tsbTransfer.Where(d => d.tsbOldYear == tsbYear && d.tsbOldApplyNo == tsbApplyNo && d.tsbKind == tsbKind).FirstOrDefault();
            return q;
        }

        public tsbTransfer getNewData(Int32 tsbYear, Int32 tsbApplyNo, Int32 tsbApplySeq, Int32 tsbDecideNo, Int32 tsbDecideSeq)
        {
            // Searches new-side columns down to the decision line; null when that line has no
            // transfer.
            var q = _model.tsbTransfer.Where(d => d.tsbNewYear == tsbYear && d.tsbNewApplyNo == tsbApplyNo && d.tsbNewApplySeq == tsbApplySeq &&
                d.tsbNewDecideNo == tsbDecideNo && d.tsbNewDecideSeq == tsbDecideSeq).FirstOrDefault();
            return q;
        }

        public int getCount(Int32 tsbYear, Int32 tsbApplyNo)
        {
            // Counts every transfer whose new side is this year and application, across all apply
            // and decision sequences. The rows are loaded and counted in memory rather than
            // counted in SQL.
            var q = _model.tsbTransfer.Where(d => d.tsbNewYear == tsbYear && d.tsbNewApplyNo == tsbApplyNo);

            if (q == null)
                return 0;
            else
                return q.ToList().Count;
        }

        public void Add(tsbTransfer data)
        {
            _model.tsbTransfer.AddObject(data);
        }

        public void Del(tsbTransfer data)
        {
            if (data != null) _model.tsbTransfer.DeleteObject(data);
        }
    }
}
