/*
 * Reads outlay codes of one code version from the entity model for lists, drop-downs and lookups,
 * and stages inserts and deletes of them. Every list query keeps only rows whose stop flag is "0"
 * or null, while getData ignores the flag. The getList overloads and getList2 project rows into
 * codOutlayCodeView, whose display name puts the code in brackets before the name. They also pass
 * the built SQL text to WriteSqlLog before running it. AddObject and DeleteObject only change the
 * context's tracked state, so nothing reaches the table until the context's changes are saved.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using DBModel;
using System.ComponentModel;
using System.Data;
using System.Data.Entity.Core.Objects;
using shareFunction01;

namespace ShareTable.DAO
{
    [DataObject(true)]
    public class codOutlayCodeDAO : BaseDAO
    {
        /// <summary>
        /// Returns full entities, not views, sorted by code text so that a parent code comes right
        /// before its children, e.g. "51" before "5101".
        /// </summary>
        public List<codOutlayCode> GetListBycodCodeVer(Int16 codCodeVer)
        {
            var q = from CV in _model.codOutlayCode
                    where CV.codCodeVer == codCodeVer && (CV.oulStopFlag ?? "0") == "0"
                    orderby CV.oulOutlayCode
                    select CV;
            return q.ToList();
        }

        /// <summary>
        /// Narrows the same set to codes beginning with the given text, still in code order; e.g.
        /// "51" yields "51", "5101" and "510102".
        /// </summary>
        public List<codOutlayCode> GetListByOutlayCode(Int16 codCodeVer, string oulOutlayCode)
        {
            var q = from CV in _model.codOutlayCode
                    where CV.codCodeVer == codCodeVer && (CV.oulStopFlag ?? "0") == "0" && CV.oulOutlayCode.StartsWith(oulOutlayCode)
                    orderby CV.oulOutlayCode
                    select CV;
            return q.ToList();
        }

        [DataObjectMethod(DataObjectMethodType.Select, false)]
        public List<codOutlayCodeView> getList(Int16 codCodeVer)
        {
            // The suffix comes from oulLevelEnd: 1 gives ",1", 2 gives ",2" and any other value
            // gives ",99", so code "51" named "Travel" with oulLevelEnd 1 becomes "[51] Travel,1".
            // The cast to ObjectQuery is what makes ToTraceString available for the log call.
            var q = _model.codOutlayCode.Where(d => d.codCodeVer == codCodeVer && (d.oulStopFlag != null ? (d.oulStopFlag == "0") : true)).Select(d => new codOutlayCodeView
            {
                oulOutlayCode = d.oulOutlayCode,
                oulOutlayName = "[" + d.oulOutlayCode + "] " + d.oulOutlayName + (d.oulLevelEnd == 1 ? ",1" : (d.oulLevelEnd == 2 ? ",2" : ",99"))
            }) as ObjectQuery<codOutlayCodeView>;
            WriteSqlLog(q.ToTraceString(), q);
            return q.ToList();
        }

        public int getListCount(Int16 codCodeVer)
        {
            // Runs the whole getList query and counts the materialized list, so it costs as much
            // as fetching the rows.
            return getList(codCodeVer).Count();
        }

        [DataObjectMethod(DataObjectMethodType.Select, false)]
        public List<codOutlayCodeView> getList(Int16 codCodeVer, String oulOutlayCode)
        {
            // First replaces the argument with its level-2 ancestor, meaning the active level-2
            // code that the argument starts with. For example, "510102" with level-2 code "51"
            // becomes "51". A code with no such ancestor, such as a level-1 code, is kept.
            oulOutlayCode = _model.codOutlayCode.Where(d => d.codCodeVer == codCodeVer && (d.oulStopFlag != null ? d.oulStopFlag == "0" : true) && oulOutlayCode.StartsWith(d.oulOutlayCode) && d.oulLevel == 2
                ).Select(d => d.oulOutlayCode).FirstOrDefault() ?? oulOutlayCode;
            // Second step: returns every active code under the resolved prefix, without the level
            // suffix and in no set order; e.g. prefix "51" returns "[51] ...", "[5101] ..." and
            // "[510102] ...".
            var q = _model.codOutlayCode.Where(d => d.codCodeVer == codCodeVer && (d.oulStopFlag != null ? d.oulStopFlag == "0" : true) && d.oulOutlayCode.StartsWith(oulOutlayCode)
                ).Select(d => new codOutlayCodeView
                {
                    oulOutlayCode = d.oulOutlayCode,
                    oulOutlayName = "[" + d.oulOutlayCode + "] " + d.oulOutlayName
                }) as ObjectQuery<codOutlayCodeView>;

            DataTable dt = q.LinqQueryToDataTable();

            WriteSqlLog(q.ToTraceString(), q);
            return q.ToList();
        }

        public int getListCount(Int16 codCodeVer, String oulOutlayCode)
        {
            // Goes through the same ancestor lookup as getList, then counts the fetched list.
            return getList(codCodeVer, oulOutlayCode).Count();
        }

        [DataObjectMethod(DataObjectMethodType.Select, false)]
        public List<codOutlayCodeView> getList2(Int16 codCodeVer, String oulOutlayCode)
        {
            // Keeps only rows whose oulLevelEnd is 99. No ancestor lookup is done, so the prefix
            // is used exactly as passed.
            var q = _model.codOutlayCode.Where(d => d.codCodeVer == codCodeVer && (d.oulStopFlag != null ? d.oulStopFlag == "0" : true) && d.oulLevelEnd == 99
                && d.oulOutlayCode.StartsWith(oulOutlayCode)
                ).Select(d => new codOutlayCodeView
                {
                    oulOutlayCode = d.oulOutlayCode,
                    oulOutlayName = "[" + d.oulOutlayCode + "] " + d.oulOutlayName
                }) as ObjectQuery<codOutlayCodeView>;
            WriteSqlLog(q.ToTraceString(), q);
            return q.ToList();
        }

        public codOutlayCode getData(Int16 codCodeVer, String oulOutlayCode)
        {
            // Exact match on version and code, stopped codes included; returns null when none
            // exists.
            var q = _model.codOutlayCode.Where(d => d.codCodeVer == codCodeVer && d.oulOutlayCode==oulOutlayCode).FirstOrDefault();
            return q;
        }

        public void Add(codOutlayCode data)
        {
            _model.codOutlayCode.AddObject(data);
        }

        public void Del(codOutlayCode data)
        {
            // A null argument is ignored, so a getData result can be passed straight in.
            if (data != null) _model.codOutlayCode.DeleteObject(data);
        }

        /// <summary>
        /// Row shape returned by the list methods: the plain code plus the bracketed display name
        /// built in the queries.
        /// </summary>
        public class codOutlayCodeView
        {
            public String oulOutlayName { get; set; }
            public String oulOutlayCode { get; set; }
        }
    }
}
