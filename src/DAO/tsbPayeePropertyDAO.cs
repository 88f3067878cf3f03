/*
 * Resolves a payee property number to its name and stages inserts and deletes of property rows on
 * the entity context.
 */
using System.Linq;
using System.Web;
using System.ComponentModel;
using DBModel;

namespace ShareTable.DAO
{
    [DataObject(true)]
    public class tsbPayeePropertyDAO : BaseDAO
    {
        public string getName(string tsbPayeePropertyNo)
        {
            var q = _model.tsbPayeeProperty.Where(d => d.tsbPayeePropertyNo == tsbPayeePropertyNo).FirstOrDefault();
            // An unknown number yields an empty string rather than null, so the result can be
            // shown or concatenated without a null check.
            if (q == null)
                return "";
            else
                return q.tsbPayeePropertyName;
        }

        public void Add(tsbPayeeProperty data)
        {
            _model.tsbPayeeProperty.AddObject(data);
        }

        public void Del(tsbPayeeProperty data)
        {
            if (data != null) _model.tsbPayeeProperty.DeleteObject(data);
        }
    }
}
