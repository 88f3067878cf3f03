/*
 * Gives reads and pending writes for actPay rows on the inherited _model context. getList returns
 * the full table and getData returns one row by acmNo, acmYear, acpPayNo and acpPayYear. Add and
 * Del only mark entities for insert or delete until that shared context is saved.
 */
using System.Collections.Generic;
using System.Linq;
using DBModel;
using System.ComponentModel;
using System.Data.SqlClient;

namespace ShareTable.DAO
{
    [DataObject(true)]
    public class actPayDAO : BaseDAO
    {
        #region 查詢

        /// <summary>
        /// 查詢actPay全部資料
        /// </summary>
        public virtual List<actPay> getList()
        {
            var q = from actPayModel in _model.actPay
                    select actPayModel;

            // ToList runs the query at once and loads every actPay row into memory.
            return q.ToList();
        }

        /// <summary>
        /// 查詢特定actPay資料
        /// </summary>
        public virtual actPay getData(
int acmNo, 
short acmYear, 
short acpPayNo, 
short acpPayYear)
        {
            // The four values form the lookup key, and a payment with no match returns null rather
            // than throwing.
            var q = from actPayModel in _model.actPay
                    where 
actPayModel.acmNo == acmNo 
&& actPayModel.acmYear == acmYear 
&& actPayModel.acpPayNo == acpPayNo 
&& actPayModel.acpPayYear == acpPayYear 
                    select actPayModel;

            return q.FirstOrDefault();
        }


        #endregion

        #region 新增

        /// <summary>
        /// 將 actPayModel 加入 actPay 集合中。
        /// </summary>
        public virtual void Add(actPay model)
        { 
             _model.actPay.AddObject(model);			
        }
    
        #endregion

        #region 刪除

        /// <summary>
        /// 將actPayModel 從 actPay 集合中移除。
        /// </summary>
        public virtual void Del(actPay model)
        {
            _model.actPay.DeleteObject(model);
        }

        #endregion

        #region SQL

        private string getSQL()
        {
            string strSql = @"";
            return strSql;
        }

        #endregion
    }
}
