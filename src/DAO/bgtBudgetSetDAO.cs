/*
 * Gives access to bgtBudgetSet rows through the shared _model context. getList loads every row,
 * and getData finds one row by bgsYear and bgsNo. Add and Del queue an insert or a delete that
 * takes effect only when the context is saved.
 */
using DBModel;
using System.Collections.Generic;
using System.Data.Entity.Core.Objects;
using System.Linq;
using System.Data.SqlClient;
using ToolsFun;

namespace ShareTable.DAO
{
    /// <summary>
    /// 匯入單位預算設定檔 bgtBudgetSet
    /// </summary>
    [System.ComponentModel.DataObject]
    public class bgtBudgetSetDAO : BaseDAO
    {
        public bgtBudgetSetDAO()
            : base()
        {
        }

        public bgtBudgetSetDAO(BaseDAO baseDao)
            : base(baseDao)
        {
        }

        public virtual List<bgtBudgetSet> getList()
        {
            // No filter or order is applied, so the whole table is read.
            var getData = from bgtBudgetSetModel in _model.bgtBudgetSet
                          select bgtBudgetSetModel;
            return getData.ToList();
        }

        public virtual bgtBudgetSet getData(
            short bgsYear
            , int bgsNo
            )
        {
            // Both keys must match, and FirstOrDefault yields null when no row does.
            var getData = from bgtBudgetSetModel in _model.bgtBudgetSet
                          where bgtBudgetSetModel.bgsNo == bgsNo
                                && bgtBudgetSetModel.bgsYear == bgsYear
                          select bgtBudgetSetModel;
            return getData.FirstOrDefault();
        }

        public virtual void Add(bgtBudgetSet model)
        {
            // Queues the insert on the context without saving it.
            _model.bgtBudgetSet.AddObject(model);
        }

        public virtual void Del(bgtBudgetSet model)
        {
            _model.bgtBudgetSet.DeleteObject(model);
        }

        private string getSQL()
        {
            string strSQL = "";

            return strSQL;
        }

        public class bgtTrlBudgetSetView
        {
           
        }

    }
}
