/*
 * Gives reads and pending writes for the actPay1 rows of the _model context inherited from
 * BaseDAO. getList loads every row, getData finds one row by its five key values, and Add and Del
 * only mark an entity for insert or delete on that context. The change reaches the database only
 * when that shared context is later saved.
 */
using System.Collections.Generic;
using System.Linq;
using DBModel;
using System.ComponentModel;
using System.Data.SqlClient;

namespace ShareTable.DAO
{
    [DataObject(true)]
    public class actPay1DAO : BaseDAO
    {
        #region 查詢

        /// <summary>
        /// 查詢actPay1全部資料
        /// </summary>
        public virtual List<actPay1> getList()
        {
            var q = from actPay1Model in _model.actPay1
                    select actPay1Model;

            return q.ToList();
        }

        /// <summary>
        /// 查詢特定actPay1資料
        /// </summary>
        public virtual actPay1 getData(
int acmNo, 
short acmYear, 
short acpPayNo, 
short acpPayNo1, 
short acpPayYear)
        {
            // All five key parts must match, and if none do, FirstOrDefault gives null, so callers
            // must check the result before using it.
            var q = from actPay1Model in _model.actPay1
                    where 
actPay1Model.acmNo == acmNo 
&& actPay1Model.acmYear == acmYear 
&& actPay1Model.acpPayNo == acpPayNo 
&& actPay1Model.acpPayNo1 == acpPayNo1 
&& actPay1Model.acpPayYear == acpPayYear 
                    select actPay1Model;

            return q.FirstOrDefault();
        }


        #endregion

        #region 新增

        /// <summary>
        /// 將 actPay1Model 加入 actPay1 集合中。
        /// </summary>
        public virtual void Add(actPay1 model)
        { 
             _model.actPay1.AddObject(model);			
        }
    
        #endregion

        #region 刪除

        /// <summary>
        /// 將actPay1Model 從 actPay1 集合中移除。
        /// </summary>
        public virtual void Del(actPay1 model)
        {
            _model.actPay1.DeleteObject(model);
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
