/*
 * Fetches the fileDetail rows that belong to one fimPK value, using the context in _model.
 */
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using System.Web;
using System.Data.Entity.Core.Objects;
using DBModel;
using MyLibrary;

namespace ShareTable.DAO
{
    public class fileDetailDAO : BaseDAO
    {
        public fileDetailDAO() { }
        public fileDetailDAO(BaseDAO baseDao) : base(baseDao) { }

        public List<fileDetail> GetList(string fimPK)
        {
            // Every detail row whose fimPK equals the argument is returned, in no set order; the
            // list is empty when none match.
            var query = _model.fileDetail
                .Where(fd => fd.fimPK == fimPK);
            return query.ToList();
        }
    }
}
