/*
 * Wraps one NORVIREXEntities object context for data access. The default constructor creates a
 * context, while the copy constructor shares another DAO's context so several DAOs can work in one
 * unit of work. Raw SQL goes through ExecSQL or ExecQuery, which log the text and parameters and
 * then run it on the context's store connection. Count and GetPageSql build on this by wrapping
 * caller SQL as a subquery.
 */
using System;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Text;
using System.Web;

using DBModel;


namespace ShareTable.DAO
{
    public class BaseDAO : IDisposable
    {
        public NORVIREXEntities EntitiesModel
        {
            get { return _model; }
        }
        protected NORVIREXEntities _model = null;       

        public BaseDAO()
        {
            _model = new NORVIREXEntities();
        }

        public BaseDAO(BaseDAO bdao)
        {
            // The context is shared, not copied, so disposing either DAO disposes it for both.
            _model = bdao.EntitiesModel;
        }

        public int Count(string commandText, System.Data.SqlClient.SqlParameter[] parameters = null)
        {
            // The caller's SQL becomes a derived table aliased A, so each of its columns needs a
            // name.
            var sql = this.ExecQuery<int>("SELECT COUNT(*) as count FROM (" + commandText + ") A", parameters);
            return sql.FirstOrDefault();
        }

        public void ExecSQL(string commandText, System.Data.SqlClient.SqlParameter[] parameters = null)
        {
            ShareFunc.DBFunc.WriteSqlLog(commandText, parameters, _model.Connection.ConnectionString);
            _model.ExecuteStoreCommand(commandText, parameters);
        }

        public System.Collections.Generic.IEnumerable<T> ExecQuery<T>(string commandText, System.Data.SqlClient.SqlParameter[] parameters = null)
        {
            ShareFunc.DBFunc.WriteSqlLog(commandText, parameters, _model.Connection.ConnectionString);
            // The store query result can be enumerated only once, so callers that read it twice
            // should materialize it first.
            var result = _model.ExecuteStoreQuery<T>(commandText, parameters).AsEnumerable();
            return result;
        }

        public virtual void Save()
        {
            // Commits pending changes for every DAO that shares this context.
            _model.SaveChanges();
        }

        public void Dispose()
        {
            _model.Dispose();
        }

        /// <summary>
        /// Log帶入DataModel的DetailSql
        /// </summary>
        /// <param name="pDataModel">DataModel</param>
        protected static void WriteSqlLog(string pSql, dynamic pDataModel)
        {
            ShareFunc.DBFunc.WriteLinqLog(typeof(ShareFunc.DBFunc), pSql, pDataModel);
        }

        /// <summary> 
        /// 使用ROW_NUMBER分頁語法 
        /// </summary> 
        /// <param name="sql">要進行分頁的SQL語法</param> 
        /// <param name="pageNum">要顯示的頁數(由0開始)</param> 
        /// <param name="pageSize">每頁顯示幾筆資料</param> 
        /// <param name="orderBy">ROW_NUMBER需使用的排序(請勿使用別名)</param> 
        /// <returns>回傳Row Number的SQL分頁語法</returns> 
        protected string GetPageSql(string sql, int pageNum, int pageSize, string orderBy)
        {
            // Rows are numbered from 1 and both bounds are inclusive; for example, pageNum 2 with
            // pageSize 10 gives rows 21 to 30.
            int startRow = pageNum * pageSize + 1;
            int endRow = (pageNum + 1) * pageSize;
            return (string.Format(@"
SELECT  * FROM 
(
    SELECT ROW_NUMBER() OVER (ORDER BY {0}) AS RowNum, ORI_DT.* FROM 
    (
------------------------------- 原始程式碼 Start -------------------------------
{1}
------------------------------- 原始程式碼  End  -------------------------------
    ) ORI_DT
) ORI_ROWDT
WHERE ORI_ROWDT.RowNum >= {2} AND ORI_ROWDT.ROWNUM <= {3}
", orderBy, sql, startRow, endRow));
        }
    }
}
