/*
 * Reads, stages and deletes tsbRptInputDataM rows keyed by tsbYear, tsbApplyNo, tsbApplySeq,
 * tsbDecideNo and tsbDecideSeq through the inherited _model context. getData finds a row by its
 * full key, and Update uses it to load the tracked row it changes. Add, Del and Update only stage
 * changes that are written when the context is saved. DelAll sends a DELETE straight to the
 * tsbRptInputData table.
 */
namespace ShareTable.DAO
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Linq;
    using DBModel;
    using System.Data.Common;

    [DataObject(true)]
    public class tsbRptInputDataDAO : BaseDAO
    {
        public tsbRptInputDataDAO()
            : base()
        {
        }
        
        public tsbRptInputDataDAO(BaseDAO baseDao)
            : base(baseDao)
        {
        }
        
        /// <summary>
        /// Loads every row with no filter.
        /// </summary>
        public virtual List<tsbRptInputDataM> getList()
        {
           var dataModel = from tsbRptInputDataModel in _model.tsbRptInputDataM
                           select tsbRptInputDataModel;
            return dataModel.ToList();  // 轉成 List 傳回
        }

        /// <summary>
        /// All five key parts must match. Returns null when no row does.
        /// </summary>
        public virtual tsbRptInputDataM getData(Int16 tsbYear, Int32 tsbApplyNo, Int32 tsbApplySeq, Int32 tsbDecideNo, Int16 tsbDecideSeq)
        {
            var dataModel = from tsbRptInputDataModel in _model.tsbRptInputDataM
                            where
                               tsbRptInputDataModel.tsbYear == tsbYear &&
tsbRptInputDataModel.tsbApplyNo == tsbApplyNo &&
tsbRptInputDataModel.tsbApplySeq == tsbApplySeq &&
tsbRptInputDataModel.tsbDecideNo == tsbDecideNo &&
tsbRptInputDataModel.tsbDecideSeq == tsbDecideSeq

                            select tsbRptInputDataModel;

            return dataModel.FirstOrDefault();  // 傳回第一筆
        }	


        public virtual void Add(tsbRptInputDataM model)
        {
            _model.tsbRptInputDataM.AddObject(model);
        }

        public virtual void Update(tsbRptInputDataM newModel)
        {
            // Each value that newModel sets (not zero or empty) and that differs is copied onto the
            // tracked row, which the next Save writes; a null oldModel throws.
            tsbRptInputDataM oldModel = getData(newModel.tsbYear, newModel.tsbApplyNo, newModel.tsbApplySeq, newModel.tsbDecideNo, newModel.tsbDecideSeq);

            //不能修改主key,避免有的欄位為null時,被塞到預設值
if (newModel.tsbOtherNumTot != decimal.Zero && newModel.tsbOtherNumTot != oldModel.tsbOtherNumTot) oldModel.tsbOtherNumTot = newModel.tsbOtherNumTot;
// The same rule holds for each field below. A zero or default(DateTime) in newModel leaves the
// stored value unchanged, so Update cannot set a field back to zero or to DateTime.MinValue.
if (newModel.tsbSelfNum != decimal.Zero && newModel.tsbSelfNum != oldModel.tsbSelfNum) oldModel.tsbSelfNum = newModel.tsbSelfNum;
if (newModel.tsbPeriodStart != default(DateTime) && newModel.tsbPeriodStart != oldModel.tsbPeriodStart) oldModel.tsbPeriodStart = newModel.tsbPeriodStart;
if (newModel.tsbPeriodEnd != default(DateTime) && newModel.tsbPeriodEnd != oldModel.tsbPeriodEnd) oldModel.tsbPeriodEnd = newModel.tsbPeriodEnd;
if (newModel.tsbExpFinishDate != default(DateTime) && newModel.tsbExpFinishDate != oldModel.tsbExpFinishDate) oldModel.tsbExpFinishDate = newModel.tsbExpFinishDate;
if (newModel.tsbRealFinishDate != default(DateTime) && newModel.tsbRealFinishDate != oldModel.tsbRealFinishDate) oldModel.tsbRealFinishDate = newModel.tsbRealFinishDate;
if (newModel.tsbStartDate != default(DateTime) && newModel.tsbStartDate != oldModel.tsbStartDate) oldModel.tsbStartDate = newModel.tsbStartDate;
if (newModel.tsbEndDate != default(DateTime) && newModel.tsbEndDate != oldModel.tsbEndDate) oldModel.tsbEndDate = newModel.tsbEndDate;

        }
        
        /// <summary>
        /// Marks the row for deletion on the next save. Unlike actPayeeDtlDAO.Del, it has no null
        /// check.
        /// </summary>
        public virtual void Del(tsbRptInputDataM model)
        {
           _model.tsbRptInputDataM.DeleteObject(model);
        }

        public virtual void DelAll(Int16 tsbYear, Int32? tsbApplyNo = null, Int32? tsbApplySeq = null, Int32? tsbDecideNo = null, Int16? tsbDecideSeq = null)
        {
                string strSql = @"
DELETE FROM tsbRptInputData
WHERE  1 = 1 
       AND (@tsbYear IS NULL OR tsbYear = @tsbYear)
       AND (@tsbApplyNo IS NULL OR tsbApplyNo = @tsbApplyNo)
       AND (@tsbApplySeq IS NULL OR tsbApplySeq = @tsbApplySeq)
       AND (@tsbDecideNo IS NULL OR tsbDecideNo = @tsbDecideNo)
       AND (@tsbDecideSeq IS NULL OR tsbDecideSeq = @tsbDecideSeq)
";
                DbParameter[] parms = 
                {
                    new System.Data.SqlClient.SqlParameter() {ParameterName = "tsbYear", Value=tsbYear},
					new System.Data.SqlClient.SqlParameter() {ParameterName = "tsbApplyNo", Value=(object)tsbApplyNo ?? DBNull.Value},
					new System.Data.SqlClient.SqlParameter() {ParameterName = "tsbApplySeq", Value=(object)tsbApplySeq ?? DBNull.Value},
					new System.Data.SqlClient.SqlParameter() {ParameterName = "tsbDecideNo", Value=(object)tsbDecideNo ?? DBNull.Value},
					new System.Data.SqlClient.SqlParameter() {ParameterName = "tsbDecideSeq", Value=(object)tsbDecideSeq ?? DBNull.Value},
				};
                // ExecuteStoreCommand runs the statement at once, outside the context's pending
                // changes. Objects already loaded for the deleted rows therefore stay in the
                // context.
                _model.ExecuteStoreCommand(strSql, parms);
        }

        private String getSQL()
        {
            String strSql = "";
            return strSql;
        }
    }
}
