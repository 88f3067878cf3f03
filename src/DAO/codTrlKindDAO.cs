/*
 * Reads, adds and removes codTrlKind rows through the context in _model. There are two list
 * methods whose names differ only in case: GetList sorts by codTrlKindCode, while getList applies
 * no sort. Add and Del only mark entities, and the database changes when the context saves.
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
    public class codTrlKindDAO : BaseDAO
    {
        public codTrlKindDAO()
        {
        }
        /// <summary>
        /// Builds this DAO from another BaseDAO through the base constructor.
        /// </summary>
        public codTrlKindDAO(BaseDAO baseDao)
            : base(baseDao)
        {
        }

        /// <summary>
        /// 依職類代碼ㄅㄆ順序，取得所有集合
        /// </summary>
        /// <returns></returns>
        public virtual List<codTrlKind> GetList()
        {
            // The sort runs in SQL on the code column, so the database collation sets the order of
            // the codes.
            var query = _model.codTrlKind.OrderBy(codTrlKindModel => codTrlKindModel.codTrlKindCode);
            return query.ToList();
        }

        /// <summary>
        /// 取得所有集合
        /// </summary>
        /// <returns></returns>
        public virtual List<codTrlKind> getList()
        {
            // No order is applied here; use GetList when the display order matters.
            var query = from codTrlKindModel in _model.codTrlKind
                        select codTrlKindModel;
            return query.ToList();
        }

        /// <summary>
        /// 取得資料
        /// </summary>
        /// <returns></returns>
        public virtual codTrlKind getData(string codTrlKindCode)
        {
            var query = from codTrlKindModel in _model.codTrlKind
                        where codTrlKindModel.codTrlKindCode == codTrlKindCode
                        select codTrlKindModel;
            // Null when no kind has that code.
            return query.FirstOrDefault();
        }

        /// <summary>
        /// 新增
        /// </summary>
        public virtual void Add(codTrlKind model)
        {
            _model.codTrlKind.AddObject(model);
        }

        /// <summary>
        /// 刪除
        /// </summary>
        public virtual void Del(codTrlKind model)
        {
            // Needs an entity that this context tracks, for example one returned by getData.
            _model.codTrlKind.DeleteObject(model);
        }

        #region SQL
        private string getSQL()
        {
            string strSQL = "";
            return strSQL;
        }

        //view model
        public class codTrlKindView
        {

        }
        #endregion
    }
}
