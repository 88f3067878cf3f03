/*
 * Finds tsbPayOffset rows by two different keys, and queues inserts and deletes on the shared
 * _model context.
 */
using System.ComponentModel;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Web;

using DBModel;


namespace ShareTable
{
    namespace DAO
    {
        [DataObject(true)]
        public class tsbPayOffsetDAO : BaseDAO
        {
            public tsbPayOffset getData(short tsbYear, int tsbApplyNo, int tsbApplySeq, int tsbDecideNo, int tsbDecideSeq, int tsbEstimateNo)
            {
                // This overload matches the Est columns (tsbApplyNoEst, tsbApplySeqEst,
                // tsbDecideNoEst, tsbDecideSeqEst) plus year and estimate number, so it finds an
                // offset by the estimate it belongs to.
                var ss = _model.tsbPayOffset.Where(d => d.tsbYear == tsbYear && d.tsbApplyNoEst == tsbApplyNo && d.tsbApplySeqEst == tsbApplySeq && d.tsbDecideNoEst == tsbDecideNo && d.tsbDecideSeqEst == tsbDecideSeq && d.tsbEstimateNo == tsbEstimateNo).FirstOrDefault();
                return ss;

            }


            public tsbPayOffset getData(short tsbYear, int tsbApplyNo, int tsbApplySeq, int tsbDecideNo, short tsbDecideSeq, int tsbEstimateNo, int tsbPrePayYear, int tsbPrePayNo, int tsbPayYear, int tsbPayNo)
            {
                // This overload matches the plain apply and decide columns together with the
                // estimate, pre-pay year and number, and pay year and number. All ten must match,
                // or the result is null.
                var ss = _model.tsbPayOffset.Where(d => d.tsbYear == tsbYear && d.tsbApplyNo == tsbApplyNo && d.tsbApplySeq == tsbApplySeq && d.tsbDecideNo == tsbDecideNo && d.tsbDecideSeq == tsbDecideSeq && d.tsbEstimateNo == tsbEstimateNo && d.tsbPrePayYear == tsbPrePayYear && d.tsbPrePayNo == tsbPrePayNo && d.tsbPayYear == tsbPayYear && d.tsbPayNo == tsbPayNo).FirstOrDefault();
                return ss;
            }

            public void Add(DBModel.tsbPayOffset data)
            {
                _model.tsbPayOffset.AddObject(data);
            }

            public void Del(DBModel.tsbPayOffset data)
            {
                if (data != null)
                {
                    _model.tsbPayOffset.DeleteObject(data);
                }
            }



        }
    }
}
