using System.Collections.Generic;
using System.Linq;
using System.Data.Entity.Core.Objects;
using DBModel;

namespace ShareTable.DAO
{
    /// <summary>
    /// 部會代號
    /// </summary>
    [System.ComponentModel.DataObject(true)]
    public class codDepartNameDAO : BaseDAO
    {

        #region 建構
        /// <summary>
        /// 建構式
        /// </summary>
        public codDepartNameDAO() { }
        /// <summary>
        /// 建構式
        /// </summary>
        /// <param name="baseDao"></param>
        public codDepartNameDAO(BaseDAO baseDao) : base(baseDao) { }
        #endregion

        #region SELECT
        /// <summary>
        /// 取得所有部會代號(過濾已停用的)
        /// </summary>
        /// <returns></returns>
        [System.ComponentModel.DataObjectMethod(System.ComponentModel.DataObjectMethodType.Select)]
        public List<codDepartName> getList()
        {
            // A null dptStopFlag counts as active; only a non-null value other than "0" is
            // filtered out. The list is loaded at once.
            var query = (from d in _model.codDepartName
                         where d.dptStopFlag != null ? d.dptStopFlag == "0" : true
                         select d).ToList();

            return query;
        }

        /// <summary>
        /// 依單位代號取得資訊
        /// </summary>
        /// <param name="dptCode">部會代號</param>
        /// <returns>部會物件</returns>
        public codDepartName getData(string dptCode)
        {
            // Matches the department code exactly; returns null when none exists.
            var query = (from d in _model.codDepartName
                         where d.dptCode == dptCode
                         select d).FirstOrDefault();

            return query;
        }

        /// <summary>
        /// 依單位名稱取得部會代號
        /// </summary>
        /// <param name="dptName"></param>
        /// <returns></returns>
        public string getCode(string dptName)
        {
            // Names are matched exactly and, with no ordering, a duplicate name gives an arbitrary
            // match.
            var query = (from d in _model.codDepartName
                         where d.dptName == dptName
                         select d).FirstOrDefault();

            // When no department has this name, the code is null.
            return query?.dptCode;
        }
        #endregion

        #region INSERT
        /// <summary>
        /// 新增codDepartName
        /// </summary>
        /// <param name="data"></param>
        public void Add(codDepartName data)
        {
            _model.codDepartName.AddObject(data);
        }
        #endregion

        #region DELETE
        /// <summary>
        /// 刪除codDepartName
        /// </summary>
        /// <param name="data"></param>
        public void Del(codDepartName data)
        {
            if (data != null)
                _model.codDepartName.DeleteObject(data);
        }
        #endregion
    }
}
