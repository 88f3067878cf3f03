/*
 * Returns every codRankName row from the context in _model as a list.
 */
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using System.Web;
using System.Data.Entity.Core.Objects;
using DBModel;

namespace ShareTable.DAO
{
    public class codRankNameDAO : BaseDAO
    {
        public codRankNameDAO() { }
        public codRankNameDAO(BaseDAO baseDao) : base(baseDao) { }

        public List<codRankName> GetList()
        {
            // Select(RN => RN) keeps each entity unchanged. No filter or order is applied, so the
            // row order is set by the database.
            List<codRankName> query = _model.codRankName.Select(RN => RN)
                .ToList();

            return query;
        }
    }
}
