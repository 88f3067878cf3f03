/*
 * Translates between area names and area numbers in tsbCityArea in both directions, and queues
 * inserts and deletes on the shared _model context.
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
        public class tsbCityAreaDAO : BaseDAO
        {
            public string getNo(string tsbCityAreaName)
            {
                // The name must match exactly; when several rows share it, the first row the query
                // returns is used.
                var ss = _model.tsbCityArea.Where(d => d.tsbCityAreaName == tsbCityAreaName).FirstOrDefault();
                if (ss == null)
                {
                    // An unknown name gives an empty string rather than null, so callers can use
                    // the result without a null check.
                    return "";
                }
                else
                {
                    return ss.tsbCityAreaNo;
                }
            }

            public string getName(string tsbCityAreaNo)
            {
                var ss = _model.tsbCityArea.Where(d => d.tsbCityAreaNo == tsbCityAreaNo).FirstOrDefault();
                if (ss == null)
                {
                    return "";
                }
                else
                {
                    return ss.tsbCityAreaName;
                }
            }

            public void Add(DBModel.tsbCityArea data)
            {
                _model.tsbCityArea.AddObject(data);
            }

            public void Del(DBModel.tsbCityArea data)
            {
                if (data != null)
                {
                    _model.tsbCityArea.DeleteObject(data);
                }
            }
        }
    }
}
