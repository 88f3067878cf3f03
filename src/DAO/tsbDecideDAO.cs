/*
 * Reads and changes tsbDecide rows through the shared _model context; each row hangs under an
 * apply by year and apply number and carries its own decide number.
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
        public class tsbDecideDAO : BaseDAO
        {
            public tsbDecide getData(int tsbYear, int tsbApplyNo, int tsbDecideNo)
            {
                var ss = _model.tsbDecide.Where(d => d.tsbYear == tsbYear && d.tsbApplyNo == tsbApplyNo && d.tsbDecideNo == tsbDecideNo).FirstOrDefault();
                return ss;
            }

            public int getSystemNo(int tsbYear, int tsbApplyNo)
            {
                // Decide numbers restart for each year and apply number. The first is 1, and later
                // ones are the current highest tsbDecideNo plus one, so 2 gives 3.
                var ss = _model.tsbDecide.Where(d => d.tsbYear == tsbYear && d.tsbApplyNo == tsbApplyNo).OrderByDescending(d => d.tsbDecideNo).FirstOrDefault();
                if (ss == null)
                {
                    return 1;
                }
                else
                {
                    return ss.tsbDecideNo + 1;
                }
            }

            public void Add(DBModel.tsbDecide data)
            {
                _model.tsbDecide.AddObject(data);
            }

            /// <summary>
            /// A null argument is ignored.
            /// </summary>
            public void Del(DBModel.tsbDecide data)
            {
                if (data != null)
                {
                    _model.tsbDecide.DeleteObject(data);
                }
            }
        }
    }
}
