/*
 * Reads and stages changes to tsbficSubEntParaDtl rows through the _model context taken from
 * BaseDAO. getList loads the rows matching all five key parts. Add and Del only mark entities on
 * the context, leaving the actual write to a later save.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ToolsFun;
using System.ComponentModel;
using DBModel;

namespace ShareTable.DAO
{
    /// <summary>
    /// ficSubEntParaDtl 明細參數擋
    /// </summary>
    [DataObject(true)]
    public class tsbficSubEntParaDtlDAO : BaseDAO
    {
        public tsbficSubEntParaDtlDAO()
            : base() { }

        public tsbficSubEntParaDtlDAO(BaseDAO baseDao)
            : base(baseDao) { }

        #region ========== get ==========

        public List<tsbficSubEntParaDtl> getList(Int16 tsbYear, int tsbApplyNo, int tsbApplySeq, int tsbDecideNo, int tsbDecideSeq)
        {
              // ToList runs the query at once, so the result is a snapshot. No match gives an
              // empty list, not null.
              List<tsbficSubEntParaDtl> rows = _model.tsbficSubEntParaDtl
                .Where(d => d.tsbYear == tsbYear && d.tsbApplyNo == tsbApplyNo && d.tsbApplySeq == tsbApplySeq && d.tsbDecideNo == tsbDecideNo && tsbDecideSeq == d.tsbDecideSeq).ToList() ;

            return rows;
        }
        #endregion
       

        #region ==========Add Del ==========
        public void Add(tsbficSubEntParaDtl data)
        {
            _model.tsbficSubEntParaDtl.AddObject(data);
        }

        public void Del(tsbficSubEntParaDtl data)
        {
            // A null argument is ignored rather than passed to DeleteObject.
            if (data != null)
                _model.tsbficSubEntParaDtl.DeleteObject(data);
        }

        #endregion

       
    }
}
