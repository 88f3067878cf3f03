/*
 * Manages the members listed under a plan application, keyed by year, application code and member
 * number ctmNo, on the context in _model. Single Add and Del only mark entities until the context
 * saves. The list Add numbers its members before adding them. The list Del reloads each member by
 * key before removing it. Del(year, code) instead sends a DELETE to the database at once.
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
    public class codTrlMemberDAO : BaseDAO
    {
        public codTrlMemberDAO()
        {
        }
        /// <summary>
        /// Builds this DAO from another BaseDAO through the base constructor.
        /// </summary>
        public codTrlMemberDAO(BaseDAO baseDao)
            : base(baseDao)
        {
        }

        /// <summary>
        /// 取得所有集合
        /// </summary>
        /// <returns></returns>
        public virtual List<codTrlMember> getList()
        {
            var query = from codTrlMemberModel in _model.codTrlMember
                        select codTrlMemberModel;
            return query.ToList();


        }

        public virtual List<object> GetListByYearCode(short acmYear, int plnTrlAppCode)
        {
            // Projects only the listed member columns into an anonymous type, so the entities are
            // not loaded in full.
            var query = from c in _model.codTrlMember
                        where c.acmYear == acmYear && c.plnTrlAppCode == plnTrlAppCode
                        select new { c.ctmNo, c.ctmDelegateFlag, c.ctmPayUnitNo, c.ctmPayUnitName, c.ctmPayUserNo, c.ctmPayUserName, c.ctmUnitName, c.ctmUserName, c.ctmUserTitle };

            // The anonymous rows are returned as object, so callers can reach their fields only
            // through data binding, reflection or dynamic access, not through typed properties.
            return query.ToList<object>();
        }

        /// <summary>
        /// 取得資料
        /// </summary>
        /// <returns></returns>
        public virtual codTrlMember getData(short acmYear, int ctmNo, int plnTrlAppCode)
        {
            // Year, member number and application code must all match; null otherwise.
            var query = from c in _model.codTrlMember
                        where c.acmYear == acmYear && c.ctmNo == ctmNo && c.plnTrlAppCode == plnTrlAppCode
                        select c;
            return query.FirstOrDefault();
        }


        /// <summary>
        /// 新增(指定)
        /// </summary>
        public virtual void Add(codTrlMember model)
        {
            _model.codTrlMember.AddObject(model);
        }

        public void Add(List<codTrlMember> model)
        {
            // Each item's ctmNo is overwritten with its position plus one, so a list of three gets
            // 1, 2 and 3 whatever numbers it held before. An empty list adds nothing.
            for (int i = 0; i < model.Count; i++)
            {
                model[i].ctmNo = (1 + i);

                // Calls the virtual single Add, so an override of that method also applies to the
                // batch.
                Add(model[i]);
            }
        }

        /// <summary>
        /// 刪除(指定)
        /// </summary>
        public virtual void Del(codTrlMember model)
        {
            _model.codTrlMember.DeleteObject(model);
        }

        /// <summary>
        /// 刪除(批次)
        /// </summary>
        public void Del(List<codTrlMember> models)
        {
            // Each item is reloaded by key; a row that is already gone is skipped.
            foreach (codTrlMember model in models)
            {
                // Reloading gives an instance tracked by this context, which DeleteObject
                // requires; the instances passed in need not be attached.
                codTrlMember data = this.getData(model.acmYear, model.ctmNo, model.plnTrlAppCode);
                if (data != null) _model.codTrlMember.DeleteObject(data);
            }

        }


        /// <summary>
        /// 刪除(依年度與計畫申請書)
        /// </summary>
        public virtual void Del(short acmYear, int plnTrlAppCode)
        {
            // ExecuteStoreCommand runs this DELETE against the database at once, without waiting
            // for a save. Members that this context already tracks stay tracked, even after their
            // rows are gone.
            string cmdText = @"DELETE FROM codTrlMember WHERE acmYear=@acmYear AND plnTrlAppCode=@plnTrlAppCode";
            // The values are sent as parameters named to match @acmYear and @plnTrlAppCode in the
            // command text.
            SqlParameter[] parms = { new SqlParameter() { ParameterName = "acmYear", Value = acmYear },
                                     new SqlParameter() { ParameterName = "plnTrlAppCode", Value = plnTrlAppCode }};
            _model.ExecuteStoreCommand(cmdText, parms);
        }

        #region  SQL
        private string getSQL()
        {
            string strSQL = "";
            return strSQL;
        }

        //view model
        public class codTrlMemberView
        {

        }
        #endregion

    }
}
