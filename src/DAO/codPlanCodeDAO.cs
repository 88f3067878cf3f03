/*
 * Reads plan codes (codPlanCode rows, each keyed by a code version year and a plan code) for lists
 * and lookups, and stages inserts and deletes on the context inherited from BaseDAO. getList
 * builds an Entity Framework query over one year's active plans, logs its SQL and returns it
 * unexecuted. getAllYearList runs raw SQL that also pulls in earlier-year plans charged by that
 * year's decision details. Both list methods shape rows into codPlanCodeView, but with different
 * plnPlanCode formats.
 */
using System.Collections.Generic;
using System.Linq;
using System.Data.SqlClient;
using System.Data.Entity.Core.Objects;
using DBModel;

namespace ShareTable.DAO
{
    /// <summary>
    /// 畫區計畫代號
    /// </summary>
    [System.ComponentModel.DataObject(true)]
    public class codPlanCodeDAO : BaseDAO
    {
        /// <summary>
        /// Row shape returned by both list methods: getList fills plnPlanCode with the bare code
        /// and leaves codCodeVer at zero, while getAllYearList fills plnPlanCode as year_code and
        /// sets codCodeVer.
        /// </summary>
        public class codPlanCodeView
        {
            /// <summary>
            /// 科目選單年度
            /// </summary>
            public short    codCodeVer      { get; set; }
            /// <summary>
            /// [畫區計畫代號] 畫區計畫名稱
            /// </summary>
            public string   plnPlanName     { get; set; }
            /// <summary>
            /// 畫區計畫代號
            /// </summary>
            public string   plnPlanCode     { get; set; }
            /// <summary>
            /// 是否為同線內最底層注紀
            /// </summary>
            public short plnLevelEnd { get; set; }
            /// <summary>
            /// 畫區計畫層級數
            /// </summary>
            public short plnLevel { get; set; }
        }

        #region 建構
        /// <summary>
        /// 建構式
        /// </summary>
        public codPlanCodeDAO() { }
        /// <summary>
        /// 建構式
        /// </summary>
        /// <param name="baseDao"></param>
        public codPlanCodeDAO(BaseDAO baseDao) : base(baseDao) { }
        #endregion

        #region SELECT
        #region getList()
        /// <summary>
        /// 取得所有計畫內容(過濾已停用的)
        /// </summary>
        /// <returns></returns>
        [System.ComponentModel.DataObjectMethod(System.ComponentModel.DataObjectMethodType.Select)]
        public IEnumerable<codPlanCodeView> getList(short codCodeVer)
        {
            // Keeps plans of the given version whose stop flag is null or "0", so a row flagged
            // "1" is left out. The display name puts the code in brackets, e.g. code A01 named X
            // becomes "[A01] X". The cast to ObjectQuery is what makes ToTraceString available
            // below.
            var query = _model.codPlanCode.Where(d => d.codCodeVer == codCodeVer && (d.plnStopFlag != null ? d.plnStopFlag == "0" : true))
                                          .OrderBy(d => d.plnPlanCode)
                                          .Select(d => new codPlanCodeView
                                          { 
                                              plnPlanCode = d.plnPlanCode,
                                              plnPlanName = "["+d.plnPlanCode+"] "+d.plnPlanName,
                                              plnLevelEnd = d.plnLevelEnd.Value,
                                              plnLevel    = d.plnLevel.Value
                                          }) as System.Data.Entity.Core.Objects.ObjectQuery<codPlanCodeDAO.codPlanCodeView>;
            
            // The SQL text is generated here, before any row is read, and passed with the query to
            // BaseDAO.WriteSqlLog.
            BaseDAO.WriteSqlLog(query.ToTraceString(), query);

            // Nothing has run yet: the database is queried each time the caller enumerates the
            // result, so the context must still be open then.
            return query.AsEnumerable();
        }
        #endregion
        #region getAllYearList()

        /// <summary>
        /// 取得現在年度所有計畫內容
        /// </summary>
        /// <param name="codCodeVer"></param>
        /// <param name="isAll"></param>
        /// <returns></returns>
        public IEnumerable<codPlanCodeView> getAllYearList(short codCodeVer, string isAll = "1")
        {
            // Values for the @codCodeVer and @isAll placeholders in the SQL below; no input is
            // pasted into the text.
            SqlParameter[] myParms = { new SqlParameter()
                                             {ParameterName = "codCodeVer",Value = codCodeVer},
                                             new SqlParameter()
                                             {ParameterName = "isAll",Value = isAll}};
            // The first branch runs only when isAll is '1'. It lists plans from other years that
            // this year's decision details charge to, with DISTINCT collapsing plans hit by many
            // details. The second branch lists every plan of this version, with no stop-flag
            // filter, unlike getList. Codes become year_code, e.g. 105 and A01 give "105_A01".
            // Names get a year tag such as "（105年度）[A01] X", except current-year rows when isAll
            // is not '1'. The branches cannot overlap, because the first excludes the current
            // version. Newest year sorts first.
            string sql = @"
-- DECLARE @codCodeVer AS INT
-- SET @codCodeVer = 105
-- DECLARE @isAll AS VARCHAR(1)
-- SET @isAll = '1'
----------------------------------以前年度----------------------------------
SELECT DISTINCT
	    PC.codCodeVer, 
	    CONVERT(VARCHAR, PC.codCodeVer) + '_' + PC.plnPlanCode AS plnPlanCode, 
	    '（' + CONVERT(VARCHAR, PC.codCodeVer) + '年度）' + '[' + PC.plnPlanCode + '] ' + plnPlanName AS plnPlanName, 
	    PC.plnLevelEnd ,PC.plnLevel 
FROM tsbDecideDtl DD 
	JOIN codPlanCode PC 
		ON DD.tsbOutlayYear = PC.codCodeVer AND DD.tsbPlanCode = PC.plnPlanCode
WHERE  DD.tsbOutlayYear <> DD.tsbYear AND DD.tsbYear = @codCodeVer AND @isAll = '1'
----------------------------------------------------------------------------
UNION ALL
----------------------------------現在年度----------------------------------
SELECT  PC.codCodeVer, 
        CONVERT(VARCHAR, PC.codCodeVer) + '_' + PC.plnPlanCode AS plnPlanCode, 
        CASE WHEN @isAll = '1' 
             THEN '（' + CONVERT(VARCHAR, PC.codCodeVer) + '年度）'
             ELSE '' END
            + '[' + PC.plnPlanCode + '] ' + plnPlanName AS plnPlanName, 
        PC.plnLevelEnd ,PC.plnLevel 
FROM codPlanCode PC
WHERE codCodeVer = @codCodeVer 
----------------------------------------------------------------------------
ORDER BY codCodeVer DESC, plnPlanCode
";
            // The column aliases match codPlanCodeView's property names.
            return ExecQuery<codPlanCodeView>(sql, myParms);
        }
        #endregion
        #region getNo()
        /// <summary>
        /// 依計畫名稱及年度取得計畫代號
        /// </summary>
        /// <param name="plnPlanName"></param>
        /// <param name="tsbYear"></param>
        /// <returns></returns>
        public string getNo(string plnPlanName, short tsbYear)
        {
            // Exact name match within one version. If several plans share the name, there is no
            // ordering to fix which one FirstOrDefault picks.
            var query = (from d in _model.codPlanCode
                         where d.plnPlanName == plnPlanName &&
                                 d.codCodeVer == tsbYear
                         select d).FirstOrDefault();

            // A missing plan yields an empty string, not null as codDepartNameDAO.getCode returns.
            if (query == null)
                return "";
            else
                return query.plnPlanCode;
        }
        #endregion
        #region getData()
        /// <summary>
        /// 以年度和計畫代號取得計畫資訊
        /// </summary>
        /// <param name="codCodeVer">年度</param>
        /// <param name="plnPlanCode">計畫代號</param>
        /// <returns>畫區計畫代號物件</returns>
        public codPlanCode getData(short codCodeVer, string plnPlanCode)
        {

            var query = (from d in _model.codPlanCode
                         where d.codCodeVer == codCodeVer && d.plnPlanCode == plnPlanCode
                         select d).FirstOrDefault();

            return query;
        }
        #endregion
        #endregion

        #region INSERT
        /// <summary>
        /// 新增codPlanCode
        /// </summary>
        /// <param name="data"></param>
        public void Add(codPlanCode data)
        {
            // Only marks the entity as added in the context; the insert happens when the context
            // saves changes.
            _model.codPlanCode.AddObject(data);
        }
        #endregion

        #region DELETE
        /// <summary>
        /// 刪除codPlanCode
        /// </summary>
        /// <param name="data"></param>
        public void Del(codPlanCode data)
        {
            // A null argument is ignored; otherwise the entity, which must be tracked by this
            // context, is marked for deletion.
            if (data != null)
                _model.codPlanCode.DeleteObject(data);
        }
        #endregion
    }
}
