/*
 * Reads, pages and updates actPlanApproval rows through the shared _model context. getData looks
 * up one row by acmYear and plnTrlAppCode, and Modify uses it to copy non-null fields onto the
 * stored row. get_List pages through a LINQ join with codTrlPlanCode, filtered by a search
 * dictionary. getList(short, …) builds SQL text and pages it through the inherited GetPageSql and
 * ExecQuery. Add, Del and Modify only change tracked state, so nothing is saved here.
 */
using DBModel;
using System;
using System.Collections.Generic;
using System.Data.Entity.Core.Objects;
using System.Linq;
using System.Data.SqlClient;
using System.Data;
using ToolsFun;

namespace ShareTable.DAO
{
    [System.ComponentModel.DataObject]
    public class actPlanApprovalDAO : BaseDAO
    {
        public actPlanApprovalDAO()
            : base()
        {
        }

        public actPlanApprovalDAO(BaseDAO baseDao)
            : base(baseDao)
        {
        }

        public virtual List<actPlanApproval> getList()
        {
            var getData = from actPlanApprovalModel in _model.actPlanApproval
                          select actPlanApprovalModel;
            // Loads the whole table into memory with no filter or order.
            return getData.ToList();
        }

        public virtual actPlanApproval getData(
            short acmYear
            , int plnTrlAppCode
            )
        {
            var getData = from actPlanApprovalModel in _model.actPlanApproval
                          where actPlanApprovalModel.acmYear == acmYear
                                && actPlanApprovalModel.plnTrlAppCode == plnTrlAppCode
                          select actPlanApprovalModel;
            // Returns null when no row matches, and Modify relies on that null to detect a missing
            // row.
            return getData.FirstOrDefault();
        }

        public virtual void Add(actPlanApproval model)
        {
            // Queues the insert, which is written when the context is saved.
            _model.actPlanApproval.AddObject(model);
        }

        public virtual void Del(actPlanApproval model)
        {
            // Marks an entity tracked by _model for deletion.
            _model.actPlanApproval.DeleteObject(model);
        }

        private string getSQL()
        {
            string strSQL = "";

            return strSQL;
        }

        public IEnumerable<actPlanApproval> get_List
          (
          short defYear              //種類
          , Dictionary<string, string> SearchValue
          , int pPageIndex //頁次(0表示第1頁)
          , int pPageSize //每頁筆數
          , out int totalCount //最後總筆數
          )
        {
            // SearchValue must hold the keys plnTrlAppCode, plnTrlAppName and plnTrlKind, because
            // a missing key makes the dictionary indexer throw KeyNotFoundException.
            int plnTrlAppCode = DBConver.ToInt(SearchValue["plnTrlAppCode"]);
            String plnTrlAppName = SearchValue["plnTrlAppName"].ToString();
            String plnTrlKind = SearchValue["plnTrlKind"].ToString();
            // An empty name becomes null, so the name filter below is skipped.
            plnTrlAppName = string.IsNullOrEmpty(plnTrlAppName) ? null : plnTrlAppName;

            // This is an inner join, so approvals whose codCodeVer and plnTrlPlanCode have no
            // codTrlPlanCode row are left out of both the count and the page. The join key uses
            // codCodeVer.Value so that both sides' anonymous key types match.
            var getData = from PA in _model.actPlanApproval
                          join JALTETOR in _model.codTrlPlanCode
                             on new { codCodeVer = PA.codCodeVer.Value, PA.plnTrlPlanCode }
                             equals new { JALTETOR.codCodeVer, JALTETOR.plnTrlPlanCode }
                          where PA.acmYear == defYear
                          select new { PA, JALTETOR };

            // Each filter is added only when its value is given, so a code of 0 or less, an empty
            // name or an empty kind leaves that condition off. The name matches by substring and
            // the kind by equality.
            if (0 < plnTrlAppCode) getData = getData.Where(m => m.PA.plnTrlAppCode == plnTrlAppCode);
            if(!string.IsNullOrEmpty(plnTrlAppName)) getData = getData.Where(m => m.PA.plnTrlAppName.Contains(plnTrlAppName));
            if(!string.IsNullOrEmpty(plnTrlKind))  getData = getData.Where(m => m.JALTETOR.plnTrlKind == plnTrlKind);

            // Counted after filtering but before paging, so totalCount covers every matching row.
            totalCount = getData.Count();
            // A fixed order is needed before Skip so that pages do not overlap. Example:
            // pPageIndex 2 with pPageSize 10 skips 20 rows and returns rows 21 to 30. The cast to
            // ObjectQuery gives access to ToTraceString for the log.
            var getData1 = getData.OrderBy(m => m.PA.plnTrlPlanCode).ThenByDescending(m => m.PA.plnTrlAppCode)
                            .Skip(pPageIndex * pPageSize).Take(pPageSize).Select(m => m.PA) as System.Data.Entity.Core.Objects.ObjectQuery<actPlanApproval>;
            // Logs the SQL text of the page query before ToList runs it.
            ShareFunc.DBFunc.WriteLinqLog(getData1.ToTraceString(), getData1);// log linq sql
            return getData1.ToList();
        }

        /// <summary>
        /// Row shape for the SQL in getList; its property names and types match the columns that
        /// query selects.
        /// </summary>
        public class actPlanApprovalView
        {
            public short acmYear { get; set; }
            public int plnTrlAppCode { get; set; }
            public string plnTrlAppName { get; set; }
            public string appTrlCountry { get; set; }
            public string appTrlCity { get; set; }
            public decimal? appTrlBudget { get; set; }
        }

        /// <summary>
        /// Builds plain SQL against actPlanApproval and returns one page of actPlanApprovalView rows,
        /// typed as objects, with the total row count in totalCount.
        /// </summary>
        public List<Object> getList(
          short defYear              //供選擇年度
          , int pPageIndex //頁次(0表示第1頁)
          , int pPageSize //每頁筆數
          , out int totalCount //最後總筆數
          )
        {
            int plnTrlAppCode = 0;
            string plnTrlAppName = "";

            string strTmpSQL = @"SELECT acmYear, plnTrlAppCode, plnTrlAppName, appTrlCountry, appTrlCity, appTrlBudget 
                FROM actPlanApproval";
            String strTmp = "";

            // acmYear is always a condition, so the query always gets a WHERE clause.
            List<SqlParameter> P = new List<SqlParameter>();
            strTmp += " acmYear=@acmYear";
            P.Add(new SqlParameter() { ParameterName = "acmYear", Value = defYear });
            if (0 < plnTrlAppCode)
            {
                if (!string.IsNullOrEmpty(strTmp)) strTmp += " AND";
                strTmp += " plnTrlAppCode=@plnTrlAppCode";
                P.Add(new SqlParameter() { ParameterName = "plnTrlAppCode", Value = plnTrlAppCode });
            }
            if (!string.IsNullOrEmpty(plnTrlAppName))
            {
                if (!string.IsNullOrEmpty(strTmp)) strTmp += " AND";
                strTmp += " plnTrlAppName LIKE @plnTrlAppName";
                plnTrlAppName = "%" + plnTrlAppName + "%";
                P.Add(new SqlParameter() { ParameterName = "plnTrlAppName", Value = plnTrlAppName });
            }

            if (!string.IsNullOrEmpty(strTmp))
                strTmpSQL += " WHERE" + strTmp;

            //totalCount
            string strCountSQL = @"SELECT COUNT(1) AS count FROM (" + strTmpSQL + ") A";
            // A SqlParameter belongs to one command only, so the count gets its own copies.
            totalCount = _model.ExecuteStoreQuery<int>(strCountSQL, P.Select(p => new SqlParameter(p.ParameterName, p.Value)).ToArray()).FirstOrDefault();

            List<object> FullList = null;

            // The page is ordered by acmYear and then plnTrlAppCode, and uses the original
            // parameters because the count took copies. Rows come back as actPlanApprovalView and
            // are returned as object.
            FullList = this.ExecQuery<actPlanApprovalView>(GetPageSql(strTmpSQL, pPageIndex, pPageSize, @"acmYear, plnTrlAppCode"), P.ToArray()).ToList<object>();

            return FullList;
        }

        public bool Modify(actPlanApproval model)
        {
            bool bModify = false;
            DateTime codModifyDTime = DateTime.Now;

            actPlanApproval actPlanApprovalModel = this.getData(
                model.acmYear
                , model.plnTrlAppCode
                );
            // A missing stored row throws, and the message carries both key values.
            if (actPlanApprovalModel == null)
            {
                throw new Exception(string.Format(@"找不到主檔!
acmYear={0}, plnTrlAppCode={1}"
                , model.acmYear
                , model.plnTrlAppCode
                ));
            }

            // Only non-null fields of model are applied, so null means leave the field unchanged,
            // and no field can be cleared through this method. Example: a model with only
            // appTrlCity set changes only appTrlCity.
            if (model.plnTrlPlanCode != null && actPlanApprovalModel.plnTrlPlanCode != model.plnTrlPlanCode)
            { bModify = true; actPlanApprovalModel.plnTrlPlanCode = model.plnTrlPlanCode; }
            if (model.plnTrlAppName != null && actPlanApprovalModel.plnTrlAppName != model.plnTrlAppName)
            { bModify = true; actPlanApprovalModel.plnTrlAppName = model.plnTrlAppName; }
            if (model.appTrlCountry != null && actPlanApprovalModel.appTrlCountry != model.appTrlCountry)
            { bModify = true; actPlanApprovalModel.appTrlCountry = model.appTrlCountry; }
            if (model.appTrlCity != null && actPlanApprovalModel.appTrlCity != model.appTrlCity)
            { bModify = true; actPlanApprovalModel.appTrlCity = model.appTrlCity; }
            if (model.appTrlSDate != null && actPlanApprovalModel.appTrlSDate != model.appTrlSDate)
            { bModify = true; actPlanApprovalModel.appTrlSDate = model.appTrlSDate; }
            if (model.appTrlEDate != null && actPlanApprovalModel.appTrlEDate != model.appTrlEDate)
            { bModify = true; actPlanApprovalModel.appTrlEDate = model.appTrlEDate; }
            if (model.plnModifyDate != null && actPlanApprovalModel.plnModifyDate != model.plnModifyDate)
            { bModify = true; actPlanApprovalModel.plnModifyDate = model.plnModifyDate; }
            if (model.plnModifyPrjNo != null && actPlanApprovalModel.plnModifyPrjNo != model.plnModifyPrjNo)
            { bModify = true; actPlanApprovalModel.plnModifyPrjNo = model.plnModifyPrjNo; }
            if (model.plnModifyFlag != null && actPlanApprovalModel.plnModifyFlag != model.plnModifyFlag)
            { bModify = true; actPlanApprovalModel.plnModifyFlag = model.plnModifyFlag; }

            // The modify time and user are stamped only when something changed.
            if (bModify)
            {
                actPlanApprovalModel.codModifyDTime = codModifyDTime;
                actPlanApprovalModel.codModifyUser = model.codModifyUser;
            }

            // True means the tracked entity has pending changes for the caller to save.
            return bModify;
        }
    }
}
