/*
 * Reads and edits the subsidy-to-outlay code mapping through the shared _model context. Listing
 * joins each mapping to its category name for one code version and logs the generated SQL. Add and
 * Del only stage changes on the context and do not save them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DBModel;

namespace ShareTable.DAO
{
    [System.ComponentModel.DataObject(true)]
    public class codSubsidyOutlayDAO : ShareTable.DAO.BaseDAO
    {
        #region CRUD

        [Serializable]
        public class codSubsidyOutlayView
        {
            public short codCodeVer { get; set; }
            public string SubCatCode { get; set; }
            public string SubCatName { get; set; }
            public string OutlayCode { get; set; }
        }

        /// <summary>
        /// The inner join on both codCodeVer and SubCatCode drops mappings that have no category
        /// name for that version. The year is matched against codCodeVer, and the query is returned
        /// unexecuted, so callers can still filter or page it.
        /// </summary>
        public IEnumerable<codSubsidyOutlayView> get_List(int tsbYear)
        {
            var q = _model.codSubsidyOutlay
                          .Join(_model.codSubsidyCatName, d => new { d.codCodeVer, d.SubCatCode }, d2 => new { d2.codCodeVer, d2.SubCatCode }, (d, d2) => new { d, d2 })
                          .Where(h => h.d.codCodeVer == tsbYear)
                          .Select(h => new codSubsidyOutlayView
                                             {
                                                 codCodeVer = h.d.codCodeVer,
                                                 SubCatCode = h.d.SubCatCode,
                                                 SubCatName = h.d2.SubCatName,
                                                 OutlayCode = h.d.OutlayCode,
                                             });
            // The cast works only while q is an entity query; the SQL is logged before anything
            // runs.
            WriteSqlLog(((System.Data.Entity.Core.Objects.ObjectQuery)(q)).ToTraceString(), ((System.Data.Entity.Core.Objects.ObjectQuery)(q)));
            return q;
        }

        public void Add(DBModel.codSubsidyOutlay data)
        {
            this._model.codSubsidyOutlay.AddObject(data);
        }

        public void Del(DBModel.codSubsidyOutlay data)
        {
            // A null argument is ignored rather than passed on to DeleteObject.
            if (data != null) this._model.codSubsidyOutlay.DeleteObject(data);
        }
        #endregion
    }
}
