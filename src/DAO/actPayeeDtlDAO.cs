/*
 * Reads actPayeeDtl detail rows keyed by aceYear, aceNo and acdNo through the inherited _model
 * context, and works out the next acdNo for an aceYear/aceNo pair. Add and Del only stage inserts
 * and deletions on that context, so the changes reach the database when the context is saved.
 */
namespace ShareTable.DAO {
    using DBModel;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Linq;

    [DataObject(true)]
    public class actPayeeDtlDAO : BaseDAO {
        public actPayeeDtlDAO() {
        }

        public actPayeeDtlDAO(BaseDAO baseDao)
            : base(baseDao) {
        }

        public actPayeeDtl getData(int aceYear, int aceNo, int acdNo) {
            actPayeeDtl data = _model.actPayeeDtl.Where(d => d.aceYear == aceYear && d.aceNo == aceNo && d.acdNo == acdNo).FirstOrDefault();
            return data;
        }

        public List<actPayeeDtl> getList(int aceYear, int aceNo) {
            List<actPayeeDtl> ret = _model.actPayeeDtl.Where(d => d.aceYear == aceYear && d.aceNo == aceNo).ToList();
            return ret;
        }

        /// <summary>
        /// Takes the highest saved acdNo plus one. Only when no saved row exists does it look at
        /// the ZTempActPayeeDtlSelect rows. For example, saved rows 1 to 3 give 4 even if the
        /// temporary table holds 7. With no saved rows and a temporary maximum of 2 it gives 3, and
        /// with neither it gives 1.
        /// </summary>
        public int getNewNo(int aceYear, int aceNo) {
            //已存檔的明細
            actPayeeDtl oldDtl = _model.actPayeeDtl.Where(d => d.aceYear == aceYear && d.aceNo == aceNo).OrderByDescending(d => d.acdNo).FirstOrDefault();
            if (oldDtl == null) {
                //暫存檔的明細
                ZTempActPayeeDtlSelect tmpDtl = _model.ZTempActPayeeDtlSelect.Where(d => d.aceYear == aceYear && d.aceNo == aceNo)
                    .OrderByDescending(d => d.acdNo).FirstOrDefault();
                if (tmpDtl == null) return 1;
                else return tmpDtl.acdNo + 1;
            } else return oldDtl.acdNo + 1;

        }

        public void Add(actPayeeDtl data) {
            _model.actPayeeDtl.AddObject(data);
        }

        public void Del(actPayeeDtl data) {
            // A null argument is ignored rather than passed to DeleteObject.
            if (data != null) _model.actPayeeDtl.DeleteObject(data);
        }
    }
}
