/*
 * Gives reads and pending writes for actPayVisa rows through the _model context from BaseDAO.
 * getList returns all rows, and getData returns one row matched on ten key values. Add and Del
 * only stage an insert or delete on the shared context, which must be saved elsewhere for them to
 * take effect.
 */
using System.Collections.Generic;
using System.Linq;
using DBModel;
using System.ComponentModel;
using System.Data.SqlClient;

namespace ShareTable.DAO
{
    [DataObject(true)]
    public class actPayVisaDAO : BaseDAO
    {
        #region 查詢

        /// <summary>
        /// 查詢actPayVisa全部資料
        /// </summary>
        public virtual List<actPayVisa> getList()
        {
            var q = from actPayVisaModel in _model.actPayVisa
                    select actPayVisaModel;

            return q.ToList();
        }

        /// <summary>
        /// 查詢特定actPayVisa資料
        /// </summary>
        public virtual actPayVisa getData(
int acmNo, 
short acmNo1, 
short acmNo2, 
short acmYear, 
short acpPayNo, 
short acpPayYear, 
short acvNo, 
short acvNo1, 
short acvNo2, 
short acvSubNo)
        {
            // Every one of the ten values must match its column, so a caller missing any part,
            // such as acvSubNo, cannot find the row, and FirstOrDefault then yields null.
            var q = from actPayVisaModel in _model.actPayVisa
                    where 
actPayVisaModel.acmNo == acmNo 
&& actPayVisaModel.acmNo1 == acmNo1 
&& actPayVisaModel.acmNo2 == acmNo2 
&& actPayVisaModel.acmYear == acmYear 
&& actPayVisaModel.acpPayNo == acpPayNo 
&& actPayVisaModel.acpPayYear == acpPayYear 
&& actPayVisaModel.acvNo == acvNo 
&& actPayVisaModel.acvNo1 == acvNo1 
&& actPayVisaModel.acvNo2 == acvNo2 
&& actPayVisaModel.acvSubNo == acvSubNo 
                    select actPayVisaModel;

            return q.FirstOrDefault();
        }


        #endregion

        #region 新增

        /// <summary>
        /// 將 actPayVisaModel 加入 actPayVisa 集合中。
        /// </summary>
        public virtual void Add(actPayVisa model)
        { 
             _model.actPayVisa.AddObject(model);			
        }
    
        #endregion

        #region 刪除

        /// <summary>
        /// 將actPayVisaModel 從 actPayVisa 集合中移除。
        /// </summary>
        public virtual void Del(actPayVisa model)
        {
            // DeleteObject expects an entity attached to this context, such as one returned by
            // getList or getData.
            _model.actPayVisa.DeleteObject(model);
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
