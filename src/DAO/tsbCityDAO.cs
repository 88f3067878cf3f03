/*
 * Translates between city names and tsbCityID values in tsbCity in both directions, and queues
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
        public class tsbCityDAO : BaseDAO
        {
            public string getNo(string tsbCityName)
            {
                var ss = _model.tsbCity.Where(d => d.tsbCityName == tsbCityName).FirstOrDefault();
                if (ss == null)
                {
                    // No match yields an empty string, never null.
                    return "";
                }
                else
                {
                    return ss.tsbCityID;
                }
            }

            public string getName(string tsbCityID)
            {
                // This is the reverse lookup by ID; an unknown ID likewise returns an empty
                // string.
                var ss = _model.tsbCity.Where(d => d.tsbCityID == tsbCityID).FirstOrDefault();
                if (ss == null)
                {
                    return "";
                }
                else
                {
                    return ss.tsbCityName;
                }
            }

            public void Add(DBModel.tsbCity data)
            {
                _model.tsbCity.AddObject(data);
            }

            /// <summary>
            /// Null is skipped. Both Add and Del only mark the entity on the context, and the
            /// database changes when the context is saved.
            /// </summary>
            public void Del(DBModel.tsbCity data)
            {
                if (data != null)
                {
                    _model.tsbCity.DeleteObject(data);
                }
            }
        }
    }
}
