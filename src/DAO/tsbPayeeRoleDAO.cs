/*
 * Resolves a payee role number to its name and stages inserts and deletes of role rows on the
 * entity context.
 */
using System.Linq;
using System.Web;
using System.ComponentModel;
using DBModel;

namespace ShareTable.DAO
{
    [DataObject(true)]
    public class tsbPayeeRoleDAO : BaseDAO
    {
        public string getName(string tsbPayeeRoleNo)
        {
            var q = _model.tsbPayeeRole.Where(d => d.tsbPayeeRoleNo == tsbPayeeRoleNo).FirstOrDefault();
            // A missing role gives "" instead of null, so callers can use the name directly.
            if (q == null)
                return "";
            else
                return q.tsbPayeeRoleName;
        }

        public void Add(tsbPayeeRole data)
        {
            _model.tsbPayeeRole.AddObject(data);
        }

        public void Del(tsbPayeeRole data)
        {
            if (data != null) _model.tsbPayeeRole.DeleteObject(data);
        }
    }
}
