/*
 * Works on tsbApply rows keyed by year and apply number, and hands out new numbers for them.
 * Lookups and the word-number scheme go through the shared _model context. getSystemNo instead
 * opens its own SQL connection and transaction from a connection string the caller passes in. Add
 * and Del only queue changes on the context.
 */
using DBModel;
using System;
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
        public class tsbApplyDAO : BaseDAO
        {
            public tsbApply getData(int tsbYear, int tsbApplyNo)
            {
                var ss = _model.tsbApply.Where(d => d.tsbYear == tsbYear && d.tsbApplyNo == tsbApplyNo).FirstOrDefault();
                return ss;
            }

            public bool checkIsInterest(int tsbYear, int tsbApplyNo)
            {
                var ss = _model.tsbApply.Where(d => d.tsbYear == tsbYear && d.tsbApplyNo == tsbApplyNo).FirstOrDefault();
                // Only the exact string "1" in the IsInterest text flag counts as true.
                if (ss.IsInterest == "1")
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }

            public int getSystemNo(int tsbYear, string tmpConnectionTxt)
            {
                var conn = new SqlConnection(tmpConnectionTxt);
                SqlTransaction sqlTran = null;
                conn.Open();
                // The counter call runs inside this transaction and is committed only after it
                // returns a value. An exception skips Commit and is rethrown, and the finally
                // block still closes the connection.
                sqlTran = conn.BeginTransaction();
                try
                {
                    var no = int.Parse(ToolsFun.MsDbFun.GetDbTableYearInc("actMain", "acmYear", tsbYear, "acmNo", 1, false, ref conn, ref sqlTran).ToString());
                    sqlTran.Commit();
                    return no;
                }
                catch (Exception)
                {
                    throw;
                }
                finally
                {
                    conn.Close();
                }
            }

            public string getNewWordNum(int tsbYear)
            {
                // A row counts only when both its tsbYear and its tsbBgtYear equal the argument,
                // and the highest tsbApplyWordNum is picked by text order.
                var ss = _model.tsbApply.Where(d => d.tsbYear == tsbYear && d.tsbBgtYear == tsbYear).OrderByDescending(c => c.tsbApplyWordNum).FirstOrDefault();
                if (ss == null)
                {
                    // The first number of a year is the year followed by 00001, so year 7 gives
                    // "700001". Later numbers add one to the numeric value, so "700001" leads to
                    // "700002".
                    return tsbYear + "00001";
                }
                else
                {
                    return (DBConver.ToInt(ss.tsbApplyWordNum) + 1).ToString();
                }
            }

            public void Add(DBModel.tsbApply data)
            {
                _model.tsbApply.AddObject(data);
            }

            public void Del(DBModel.tsbApply data)
            {
                if (data != null)
                {
                    _model.tsbApply.DeleteObject(data);
                }
            }
        }
    }
}
