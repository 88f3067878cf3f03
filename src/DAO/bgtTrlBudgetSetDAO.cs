/*
 * Reads, adds and removes rows of the bgtTrlBudgetSet entity set through the context held in
 * _model, which comes from BaseDAO. Queries run only when ToList or FirstOrDefault executes them.
 * Add and Del only mark entities on that context, so nothing reaches the database until the
 * context is saved.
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
    /// <summary>
    /// DataObject marks the class for design-time data-source tools such as ObjectDataSource.
    /// </summary>
    [System.ComponentModel.DataObject]
    public class bgtTrlBudgetSetDAO : BaseDAO
    {
        public bgtTrlBudgetSetDAO()
        {
        }
        /// <summary>
        /// Builds this DAO from another BaseDAO by handing it to the base constructor.
        /// </summary>
        public bgtTrlBudgetSetDAO(BaseDAO baseDao)
            : base(baseDao)
        {
        }

        /// <summary>
        /// 取得所有集合
        /// </summary>
        /// <returns></returns>
        public virtual List<bgtTrlBudgetSet> getList()
        {
            var query = from bgtTrlBudgetSetModel in _model.bgtTrlBudgetSet
                        select bgtTrlBudgetSetModel;
            return query.ToList();


        }


        /// <summary>
        /// 取得資料
        /// </summary>
        /// <returns></returns>
        public virtual bgtTrlBudgetSet getData(short bgsYear, int bgsNo)
        {
            var query = from bgtTrlBudgetSetModel in _model.bgtTrlBudgetSet
                        where bgtTrlBudgetSetModel.bgsNo == bgsNo && bgtTrlBudgetSetModel.bgsYear == bgsYear
                        select bgtTrlBudgetSetModel;
            // The row must match both year and number; null comes back when no row has that pair.
            return query.FirstOrDefault();
        }


        /// <summary>
        /// 新增
        /// </summary>
        public virtual void Add(bgtTrlBudgetSet model)
        {
            // AddObject marks the entity as Added, and the insert happens when the context saves.
            _model.bgtTrlBudgetSet.AddObject(model);
        }

        /// <summary>
        /// 刪除
        /// </summary>
        public virtual void Del(bgtTrlBudgetSet model)
        {
            // The entity must be tracked by this context, for example one returned by getData; the
            // delete runs on save.
            _model.bgtTrlBudgetSet.DeleteObject(model);
        }

        #region  SQL
        private string getSQL()
        {
            string strSQL = "";
            return strSQL;
        }

        //view model
        public class bgtTrlBudgetSetView
        {

        }
        #endregion

    }
}
