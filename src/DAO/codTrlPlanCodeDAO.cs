/*
 * Reads, adds and removes plan codes in codTrlPlanCode on the context in _model, keyed by code
 * version and plan code. GetDataByPlnTrlAppCode goes through actPlanApproval to find the plan code
 * used by one application. Add and Del only mark entities until the context saves.
 * codTrlPlanCodeView holds a flat shape of the plan-code fields.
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
    public class codTrlPlanCodeDAO : BaseDAO
    {
        public codTrlPlanCodeDAO()
        {
        }
        /// <summary>
        /// Builds this DAO from another BaseDAO through the base constructor.
        /// </summary>
        public codTrlPlanCodeDAO(BaseDAO baseDao)
            : base(baseDao)
        {
        }


        /// <summary>
        /// 取得所有集合
        /// </summary>
        /// <returns></returns>
        public virtual List<codTrlPlanCode> getList()
        {
            var query = from codTrlPlanCodeModel in _model.codTrlPlanCode
                        select codTrlPlanCodeModel;
            return query.ToList();


        }

        /// <summary>
        /// 依版次
        /// </summary>
        /// <param name="codCodeVer">版次</param>
        /// <returns></returns>
        public List<codTrlPlanCode> getListByYear(short codCodeVer)
        {
            // Only codes of the given version are returned, with the highest plan code first, for
            // example "B10" before "A05". The ordering runs in SQL, so string collation decides
            // the order.
            var query = _model.codTrlPlanCode.Where(c => c.codCodeVer == codCodeVer)
                .OrderByDescending(c => c.plnTrlPlanCode);

            return query.ToList();
        }

        /// <summary>
        /// 取得資料
        /// </summary>
        /// <returns></returns>
        public virtual codTrlPlanCode getData(short codCodeVer, string plnTrlPlanCode)
        {
            // Both version and plan code must match; null otherwise.
            var query = from codTrlPlanCodeModel in _model.codTrlPlanCode
                        where codTrlPlanCodeModel.codCodeVer == codCodeVer && codTrlPlanCodeModel.plnTrlPlanCode == plnTrlPlanCode
                        select codTrlPlanCodeModel;
            return query.FirstOrDefault();
        }


        /// <summary>
        /// 取得計畫代碼等級 By 計畫申請書
        /// </summary>
        /// <returns></returns>
        public virtual codTrlPlanCode GetDataByPlnTrlAppCode(short acmYear, int plnTrlAppCode)
        {
            // Joins each plan code to approvals on the pair (version, plan code). The approval's
            // version is cast to short so that both anonymous key objects have the same member
            // names and types, which a composite-key join needs.
            var query = _model.codTrlPlanCode
            .Join(_model.actPlanApproval, TPC => new { TPC.codCodeVer, TPC.plnTrlPlanCode }, 
                                     PA => new { codCodeVer = (short)PA.codCodeVer,
                                     PA.plnTrlPlanCode }, (TPC, PA) => new { TPC, PA })
            .Where(q => q.PA.plnTrlAppCode == plnTrlAppCode && q.PA.acmYear == acmYear)
            .Select(h => h.TPC);

            // No ordering is set, so if several joined rows match, which one comes back is not
            // fixed; null when none match.
            return query.FirstOrDefault();
        }


        /// <summary>
        /// 新增
        /// </summary>
        public virtual void Add(codTrlPlanCode model)
        {
            _model.codTrlPlanCode.AddObject(model);
        }

        /// <summary>
        /// 刪除
        /// </summary>
        public virtual void Del(codTrlPlanCode model)
        {
            // Needs an entity that this context tracks, for example one returned by getData.
            _model.codTrlPlanCode.DeleteObject(model);
        }

        #region  SQL
        private string getSQL()
        {
            string strSQL = "";
            return strSQL;
        }

        //view model
        public class codTrlPlanCodeView
        {
            /// <summary>
            /// Version here is int, while the entity queries above compare it as short.
            /// </summary>
            public int codCodeVer { get; set; }
            public string plnTrlPlanCode { get; set; }
            public string plnTrlPlanName { get; set; }
            /// <summary>
            /// plnLevel and plnLevelEnd are nullable, so a plan code may lack either bound.
            /// </summary>
            public int? plnLevel { get; set; }
            public int? plnLevelEnd { get; set; }
            public string codTrlKindCode { get; set; }
            public int? codPrjNo { get; set; }
            public string plnAliasNo { get; set; }
            public string plnTrlKind { get; set; }
        }
        #endregion

    }
}
