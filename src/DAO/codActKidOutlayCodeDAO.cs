/*
 * Reads, adds and removes rows of codActKidOutlayCode through the context in _model that BaseDAO
 * supplies. A lookup builds a query that runs at ToList or FirstOrDefault. Add and Del only change
 * what the context tracks, and the database sees those changes when the context saves.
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
    public class codActKidOutlayCodeDAO : BaseDAO
    {
        public codActKidOutlayCodeDAO()
        {
        }
        /// <summary>
        /// Builds this DAO from another BaseDAO through the base constructor.
        /// </summary>
        public codActKidOutlayCodeDAO(BaseDAO baseDao)
            : base(baseDao)
        {
        }

        /// <summary>
        /// 取得所有集合
        /// </summary>
        /// <returns></returns>
        public virtual List<codActKidOutlayCode> getList()
        {
            var query = from codActKidOutlayCodeModel in _model.codActKidOutlayCode
                        select codActKidOutlayCodeModel;
            // No ordering is applied, so the order of the rows is whatever the database returns.
            return query.ToList();


        }


        /// <summary>
        /// 取得資料
        /// </summary>
        /// <returns></returns>
        public virtual codActKidOutlayCode getData(string acmKidNum, string acvOutlayCode, short acvOutlayYear, string SubKid)
        {
            // All four values, kid number, outlay code, outlay year and SubKid, must match
            // together; a row that differs in any one of them is not returned.
            var query = from codActKidOutlayCodeModel in _model.codActKidOutlayCode
                        where codActKidOutlayCodeModel.acmKidNum == acmKidNum && codActKidOutlayCodeModel.acvOutlayCode == acvOutlayCode && codActKidOutlayCodeModel.acvOutlayYear == acvOutlayYear && codActKidOutlayCodeModel.SubKid == SubKid
                        select codActKidOutlayCodeModel;
            // Null means no row has that exact combination of four values.
            return query.FirstOrDefault();
        }


        /// <summary>
        /// 新增
        /// </summary>
        public virtual void Add(codActKidOutlayCode model)
        {
            // The entity is only marked as Added here; the insert is sent when the context saves.
            _model.codActKidOutlayCode.AddObject(model);
        }

        /// <summary>
        /// 刪除
        /// </summary>
        public virtual void Del(codActKidOutlayCode model)
        {
            // DeleteObject needs an entity that this context already tracks, such as one returned
            // by getData or getList.
            _model.codActKidOutlayCode.DeleteObject(model);
        }

        #region  SQL
        private string getSQL()
        {
            string strSQL = "";
            return strSQL;
        }

        //view model
        public class codActKidOutlayCodeView
        {

        }
        #endregion

    }
}
