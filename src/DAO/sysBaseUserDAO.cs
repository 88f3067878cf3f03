/*
 * Reads and changes rows of the sysBaseUser set through the shared _model context inherited from
 * BaseDAO: lookup by alias, the next key number, and queued inserts or deletes. Add and Del only
 * mark changes on the context, so the caller must save the context afterwards.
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
        public class sysBaseUserDAO : BaseDAO
        {
            public sysBaseUser getData(string usrAlias)
            {
                var ss = _model.sysBaseUser.Where(d => d.usrAlias == usrAlias).FirstOrDefault();
                return ss;
            }

            public int getNewNo()
            {
                // Takes the row with the highest PK_usrNo and adds one, so a highest value of 41
                // gives 42; an empty set starts at 1.
                var ss = _model.sysBaseUser.OrderByDescending(d => d.PK_usrNo).FirstOrDefault();
                if (ss == null)
                {
                    return 1;
                }
                else
                {
                    return ss.PK_usrNo + 1;
                }
            }

            public void Add(DBModel.sysBaseUser data)
            {
                _model.sysBaseUser.AddObject(data);
            }

            public void Del(DBModel.sysBaseUser data)
            {
                if (data != null)
                {
                    _model.sysBaseUser.DeleteObject(data);
                }
            }
        }
    }
}
