/*
 * Gives access to bgtTrlBudget rows through the shared _model context. It offers two single-row
 * lookups: getData by bgtNo and bgtYear, and GetData by bgtYear and bgtTrlAppCode. getList loads
 * every row, and Add and Del queue changes that are written only when the context is saved.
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
    /// 出國計畫檔 bgtTrlBudget
    /// </summary>
    [System.ComponentModel.DataObject]
    public class bgtTrlBudgetDAO : BaseDAO
    {
        public bgtTrlBudgetDAO()
            : base()
        {
        }

        public bgtTrlBudgetDAO(BaseDAO baseDao)
            : base(baseDao)
        {
        }

        public virtual List<bgtTrlBudget> getList()
        {
            var getData = from bgtTrlBudgetModel in _model.bgtTrlBudget
                          select bgtTrlBudgetModel;
            return getData.ToList();
        }

        /// <summary>
        /// Takes the number before the year, the reverse of GetData's order, and the two method
        /// names differ only in case.
        /// </summary>
        public virtual bgtTrlBudget getData(
            int bgtNo
            ,short bgtYear
            )
        {
            var getData = from bgtTrlBudgetModel in _model.bgtTrlBudget
                          where bgtTrlBudgetModel.bgtNo == bgtNo
                                && bgtTrlBudgetModel.bgtYear == bgtYear
                          select bgtTrlBudgetModel;
            return getData.FirstOrDefault();
        }

        public virtual bgtTrlBudget GetData(short bgtYear, int? bgtTrlAppCode)
        {
            // No order is given, so when several rows share the year and app code, which one
            // FirstOrDefault returns is left to the database; it returns null when none match.
            var getData = from c in _model.bgtTrlBudget
                          where c.bgtYear == bgtYear
                          && c.bgtTrlAppCode == bgtTrlAppCode
                          select c;

            return getData.FirstOrDefault();
        }

        public virtual void Add(bgtTrlBudget model)
        {
            // Queues the insert on the context without saving it.
            _model.bgtTrlBudget.AddObject(model);
        }

        public virtual void Del(bgtTrlBudget model)
        {
            _model.bgtTrlBudget.DeleteObject(model);
        }

        private string getSQL()
        {
            string strSQL = "";

            return strSQL;
        }

        public class bgtTrlBudgetView
        {
           
        }

    }
}
