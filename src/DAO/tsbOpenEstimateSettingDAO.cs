/*
 * Looks up the tsbOpenEstimateSetting row for a given year and returns the first match or null. It
 * also queues inserts and deletes of such rows on the shared _model context.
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
        public class tsbOpenEstimateSettingDAO : BaseDAO
        {
            public tsbOpenEstimateSetting getData(short tsbYear)
            {
                var data = _model.tsbOpenEstimateSetting.Where(d => d.tsbYear == tsbYear).FirstOrDefault();
                return data;
            }

            public void Add(DBModel.tsbOpenEstimateSetting data)
            {
                _model.tsbOpenEstimateSetting.AddObject(data);
            }

            /// <summary>
            /// A null setting, which getData returns for a year with no row, is ignored.
            /// </summary>
            public void Del(DBModel.tsbOpenEstimateSetting data)
            {
                if (data != null)
                {
                    _model.tsbOpenEstimateSetting.DeleteObject(data);
                }
            }
            
        }
    }
}
