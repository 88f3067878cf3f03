/*
 * Lists unfinished-cause rows per year and type for data-bound controls, fetches one by year and
 * cause number, and stages inserts and deletes on the entity context.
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
    public class tsbUnfinishCauseDAO : BaseDAO
    {
        [DataObjectMethod(DataObjectMethodType.Select, false)]
        public List<tsbUnfinishCause> getList(Int16 tsbYear,String tsbType)
        {
            // Filters on both year and type with no ordering; an unmatched pair gives an empty
            // list, which getListCount then counts as zero.
            var q = _model.tsbUnfinishCause.Where(d => d.tsbYear == tsbYear && d.tsbType==tsbType).ToList();
            return q;
        }

        public int getListCount(Int16 tsbYear, String tsbType)
        {
            return getList(tsbYear, tsbType).Count();
        }

        public tsbUnfinishCause getData(Int16 tsbYear, Int32 tsbUfCauseNo)
        {
            // Unlike getList, this ignores the type and matches on year and cause number only; the
            // first match or null is returned.
            var q = _model.tsbUnfinishCause.Where(d => d.tsbYear == tsbYear && d.tsbUfCauseNo==tsbUfCauseNo).FirstOrDefault();
            return q;
        }

        public void Add(tsbUnfinishCause data)
        {
            _model.tsbUnfinishCause.AddObject(data);
        }

        public void Del(tsbUnfinishCause data)
        {
            if (data != null) _model.tsbUnfinishCause.DeleteObject(data);
        }
    }
}
