/*
 * Looks up the department/business-code pairs in codDepBiz by code version, and adds or removes
 * them on the context in _model. getData needs the full three-part key. getData2 chooses one
 * business code for a department when the caller does not know which one. Add and Del only mark
 * entities, and the database changes when the context saves.
 */
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using System.Web;
using System.Data.Entity.Core.Objects;
using System.ComponentModel;
using DBModel;

namespace ShareTable.DAO
{
    [System.ComponentModel.DataObject]
    public class codDepBizDAO:BaseDAO
    {
        public codDepBizDAO()
        {
        }
        /// <summary>
        /// Builds this DAO from another BaseDAO through the base constructor.
        /// </summary>
        public codDepBizDAO(BaseDAO baseDao)
            : base(baseDao)
        {
        }

        /// <summary>
        /// 取得所有集合
        /// </summary>
        /// <returns></returns>
        public virtual List<codDepBiz> getList()
        {
            var query = from codDepBizModel in _model.codDepBiz
                        select codDepBizModel;
            return query.ToList();


        }

        /// <summary>
        /// 取得資料
        /// </summary>
        /// <returns></returns>
        public virtual codDepBiz getData(short codCodeVer, string dpzBizCode, string dpzDepCode)
        {
            // Version, business code and department code must all match; null comes back
            // otherwise.
            var query = from codDepBizModel in _model.codDepBiz
                        where codDepBizModel.codCodeVer == codCodeVer && codDepBizModel.dpzBizCode == dpzBizCode && codDepBizModel.dpzDepCode == dpzDepCode
                        select codDepBizModel;
            return query.FirstOrDefault();
        }

        /// <summary>
        /// 取得單位業管分類代碼 By 版次、單位代碼
        /// </summary>
        /// <returns></returns>
        public virtual codDepBiz getData2(short codCodeVer, string dpzDepCode)
        {
            // A department can have several business codes under one version, so this query may
            // match many rows.
            var query = from codDepBizModel in _model.codDepBiz
                        where codDepBizModel.codCodeVer == codCodeVer
                        && codDepBizModel.dpzDepCode == dpzDepCode
                        select codDepBizModel;

            // Sorting by business code makes the choice fixed: if codes "B02" and "A01" both
            // match, FirstOrDefault returns the "A01" row. The ordering runs in SQL, so the
            // collation of the database decides the order.
            query = query.OrderBy(codDepBizModel => codDepBizModel.dpzBizCode);

            // Null when the department has no row for that version.
            return query.FirstOrDefault();
        }

        /// <summary>
        /// 新增
        /// </summary>
        public virtual void Add(codDepBiz model)
        {
            _model.codDepBiz.AddObject(model);
        }

        /// <summary>
        /// 刪除
        /// </summary>
        public virtual void Del(codDepBiz model)
        {
            // The entity must be tracked by this context; it is deleted when the context saves.
            _model.codDepBiz.DeleteObject(model);
        }

        #region  SQL
        private string getSQL()
        {
            string strSQL = "";
            return strSQL;
        }
        #endregion

    }
}
