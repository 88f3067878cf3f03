/*
 * Looks up payee rows by number or by name, lists a filtered set for data-bound controls, and
 * stages inserts and deletes on the entity context.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using DBModel;
using System.ComponentModel;

namespace ShareTable.DAO
{
    [DataObject(true)]
    public class tsbPayeeDAO : BaseDAO
    {
        [DataObjectMethod(DataObjectMethodType.Select)]
        public List<tsbPayee> getList()
        {
            // Keeps only payees whose kind is "2" and whose StopFlag equals "0". A null StopFlag
            // does not match, so such rows are left out.
            var q = _model.tsbPayee.Where(d => d.tsbPayeeKind == "2" && d.StopFlag == "0").ToList();
            return q;
        }

        public int getListCount()
        {
            return getList().Count();
        }

        public tsbPayee getData(String tsbPayeeNo)
        {
            var q = _model.tsbPayee.Where(d => d.tsbPayeeNo==tsbPayeeNo).FirstOrDefault();
            return q;
        }

        public tsbPayee getDataByName(String tsbPayeeName)
        {
            // If several payees share the name, only the first row the query returns comes back;
            // null when none match.
            var q = _model.tsbPayee.Where(d => d.tsbPayeeName==tsbPayeeName).FirstOrDefault();
            return q;
        }

        public void Add(tsbPayee data)
        {
            _model.tsbPayee.AddObject(data);
        }

        public void Del(tsbPayee data)
        {
            if (data != null) _model.tsbPayee.DeleteObject(data);
        }
    }
}
