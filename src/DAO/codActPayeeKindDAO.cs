/*
 * Serves a filtered list of payee kinds, and adds or removes payee-kind rows on the context in
 * _model. The DataObject and DataObjectMethod attributes let design-time data-source tools find
 * getList as the default select.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.ComponentModel;
using DBModel;

namespace ShareTable.DAO
{
    [DataObject(true)]
    public class codActPayeeKindDAO : BaseDAO
    {
        public codActPayeeKindDAO()
        {
        }

        public codActPayeeKindDAO(BaseDAO baseDao)
            : base(baseDao)
        {
        }

        [DataObjectMethod(DataObjectMethodType.Select)]
        public List<codActPayeeKind> getList()
        {
            // Only rows at level 2 whose code begins with "2" are kept; a level-2 row with code
            // "21" passes, while a level-3 row or a code such as "31" does not.
            List<codActPayeeKind> query = _model.codActPayeeKind
                .Where(d => d.pekLevel == 2 && d.pekCode.StartsWith("2"))
                .ToList();

            return query;
        }

        /// <summary>
        /// 新增至資料庫
        /// </summary>
        /// <param name="data"></param>
        public void Add(codActPayeeKind data)
        {
            _model.codActPayeeKind.AddObject(data);
        }

        /// <summary>
        /// 由Table刪除資料
        /// </summary>
        /// <param name="data"></param>
        public void Del(codActPayeeKind data)
        {
            // A null argument is ignored, so callers can pass a lookup result without checking it
            // first.
            if ((data != null))
                _model.codActPayeeKind.DeleteObject(data);
        }
    }
}
