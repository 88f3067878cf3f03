/*
 * Reads and changes tsbApplyDtl detail rows through the shared _model context; each row is keyed
 * by year, apply number and a sequence within that apply.
 */
using DBModel;
using System.ComponentModel;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Web;

namespace ShareTable
{
    namespace DAO
    {
        [DataObject(true)]
        public class tsbApplyDtlDAO : BaseDAO
        {
            public tsbApplyDtl getData(int tsbYear, int tsbApplyNo, int tsbApplySeq)
            {
                var ss = _model.tsbApplyDtl.Where(d => d.tsbYear == tsbYear && d.tsbApplyNo == tsbApplyNo && d.tsbApplySeq == tsbApplySeq).FirstOrDefault();
                return ss;
            }

            public int getNewSeq(int tsbYear, int tsbApplyNo)
            {
                // Sequences are counted per year and apply number. With no detail rows yet the
                // next sequence is 1; otherwise it is the highest tsbApplySeq plus one, so 3 gives
                // 4.
                var ss = _model.tsbApplyDtl.Where(d => d.tsbYear == tsbYear && d.tsbApplyNo == tsbApplyNo).OrderByDescending(d => d.tsbApplySeq).FirstOrDefault();
                if (ss == null)
                {
                    return 1;
                }
                else
                {
                    return ss.tsbApplySeq + 1;
                }
            }

            public void Add(DBModel.tsbApplyDtl data)
            {
                _model.tsbApplyDtl.AddObject(data);
            }

            /// <summary>
            /// A null argument is ignored, so a getData result can be passed straight in.
            /// </summary>
            public void Del(DBModel.tsbApplyDtl data)
            {
                if (data != null)
                {
                    _model.tsbApplyDtl.DeleteObject(data);
                }
            }
        }
    }
}
