/*
 * Fetches a prepayment header by its five-part key and issues the next prepayment number within
 * one year, application and decision. Inserts and deletes are only staged on the entity context.
 */
using System;
using System.Linq;
using System.Web;
using DBModel;
using System.ComponentModel;

namespace ShareTable.DAO
{
    [DataObject(true)]
    public class tsbPrePayDAO : BaseDAO
    {
        public tsbPrePay getData(Int16 tsbYear, Int32 tsbApplyNo, Int32 tsbDecideNo, Int32 tsbPrePayYear, Int32 tsbPrePayNo)
        {
            // Returns null when no header matches all five values.
            var q = _model.tsbPrePay.Where(d => d.tsbYear == tsbYear && d.tsbApplyNo == tsbApplyNo &&
                d.tsbDecideNo == tsbDecideNo && d.tsbPrePayYear == tsbPrePayYear && d.tsbPrePayNo == tsbPrePayNo).FirstOrDefault();
            return q;
        }

        public int getNewNo(Int16 tsbYear, Int32 tsbApplyNo, Int32 tsbDecideNo)
        {
            // Numbers are counted per year, application and decision across all prepayment years:
            // the highest existing tsbPrePayNo plus one. With 1, 2 and 5 present the result is 6,
            // and gaps are not reused.
            var data = _model.tsbPrePay.Where(d => d.tsbYear == tsbYear && d.tsbApplyNo == tsbApplyNo &&
                d.tsbDecideNo == tsbDecideNo).OrderByDescending(d => d.tsbPrePayNo).FirstOrDefault();

            // A decision with no prepayment yet starts numbering at 1.
            if (data == null)
                return 1;
            else
                return data.tsbPrePayNo + 1;
        }

        public void Add(tsbPrePay data)
        {
            _model.tsbPrePay.AddObject(data);
        }

        public void Del(tsbPrePay data)
        {
            if (data != null) _model.tsbPrePay.DeleteObject(data);
        }
    }
}
