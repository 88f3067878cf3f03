/*
 * Serves entrust parameter records in three ways: a paged, filtered list of tsbficEntrustParaView
 * rows; a single view row or entity by the five-part apply and decide key; and a count of files
 * under a file key. The list and the view both come from getLinq, while getData reads the
 * tsbficEntrustPara entity itself through the shared _model context. The file count bypasses the
 * context and runs raw SQL through MyLibrary.DataBaseExt over three file tables.
 */
using DBModel;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Web;

namespace ShareTable
{
    namespace DAO
    {
        [DataObject(true)]
        public partial class tsbficEntrustParaDAO : BaseDAO
        {
            /// <summary>
            /// Marked as the select method for ObjectDataSource data binding. The binding passes in
            /// the filter, page index and page size, and reads the total back through the out
            /// parameter.
            /// </summary>
            [DataObjectMethod(DataObjectMethodType.Select)]
            public IEnumerable<tsbficEntrustParaView> get_List(Dictionary<string, string> SearchValue, int pPageIndex, int pPageSize, out int totalCount)
            {
                IEnumerable<tsbficEntrustParaView> ss = getLinq(SearchValue);
                // The total is taken before paging, so the pager sees all matching rows and not
                // just this page.
                totalCount = ss.Count();
                // The page index is zero-based: index 2 with size 10 skips 20 rows and returns
                // rows 21 to 30, or fewer on the last page.
                ss = ss.Skip(pPageIndex * pPageSize).Take(pPageSize);
                return ss;
            }

            public int getFileCount(string fimPK)
            {
                string sql = getSQL();
                // When fimPK is null or empty, @PK is NULL, which matches no file.
                SqlParameter[] parms = new SqlParameter[]{
                    !string.IsNullOrEmpty(fimPK)?new SqlParameter("@PK",fimPK):new SqlParameter("@PK",DBNull.Value)
                };
                // Each row of the union is one file entry, so the row count is the number of files
                // under the key across fileDetailTemp, fileDetailX and fileDetailTrashX.
                var dt = MyLibrary.DataBaseExt.SelectQueryData(sql, parms);
                return dt.Rows.Count;
            }

            public tsbficEntrustParaView getView(short tsbYear, int tsbApplyNo, int tsbApplySeq, int tsbDecideNo, int tsbDecideSeq)
            {
                // getLinq gets a null filter, so only the five key parts below pick the row; the
                // first match or null is returned.
                IEnumerable<tsbficEntrustParaView> ss = getLinq(null);
                ss = ss.Where(x => x.tsbYear == tsbYear && x.tsbApplyNo == tsbApplyNo && x.tsbApplySeq == tsbApplySeq && x.tsbDecideNo == tsbDecideNo && tsbDecideSeq == x.tsbDecideSeq);
                return ss.FirstOrDefault();
            }

            public tsbficEntrustPara getData(short tsbYear, int tsbApplyNo, int tsbApplySeq, int tsbDecideNo, int tsbDecideSeq)
            {
                var ss = _model.tsbficEntrustPara.Where(d => d.tsbYear == tsbYear && d.tsbApplyNo == tsbApplyNo && d.tsbApplySeq == tsbApplySeq && d.tsbDecideNo == tsbDecideNo && tsbDecideSeq == d.tsbDecideSeq).FirstOrDefault();
                return ss;
            }

            private string getSQL()
            {
                // Every branch selects the same columns in the same order, which UNION ALL needs,
                // and tags its rows with a Status of 'T', 'R' or 'trash' by source table. UNION
                // ALL keeps duplicates, so a file present in two tables counts twice. The single
                // @PK parameter serves all three WHERE clauses.
                var str = ""
                + "SELECT \r\n"
                + "'T' AS Status \r\n"
                + ",fimPK \r\n"
                + ",fidDNo \r\n"
                + ",fidName \r\n"
                + ",fidExtension \r\n"
                + ",fidContentType \r\n"
                + ",fidLength \r\n"
                + "FROM fileDetailTemp \r\n"
                + "WHERE fimPK = @PK \r\n"
                + "UNION ALL \r\n"
                + "SELECT \r\n"
                + "'R' AS Status \r\n"
                + ",fimPK \r\n"
                + ",fidDNo \r\n"
                + ",fidName \r\n"
                + ",fidExtension \r\n"
                + ",fidContentType \r\n"
                + ",fidLength \r\n"
                + "FROM fileDetailX \r\n"
                + "WHERE fimPK = @PK \r\n"
                + "UNION ALL \r\n"
                + "SELECT \r\n"
                + "'trash' AS Status \r\n"
                + ",fimPK \r\n"
                + ",fidDNo \r\n"
                + ",fidName \r\n"
                + ",fidExtension \r\n"
                + ",fidContentType \r\n"
                + ",fidLength \r\n"
                + "FROM fileDetailTrashX \r\n"
                + "WHERE fimPK = @PK "
                + "";
                return str;
            }

            public void Add(DBModel.tsbficEntrustPara data)
            {
                _model.tsbficEntrustPara.AddObject(data);
            }

            public void Del(DBModel.tsbficEntrustPara data)
            {
                if (data != null)
                {
                    _model.tsbficEntrustPara.DeleteObject(data);
                }
            }

            /// <summary>
            /// The row shape that getLinq produces for lists and getView. Besides the keys, it
            /// carries the current and last apply word numbers, payee, outlay, work unit, plan and
            /// decide date, plus pass and set flags.
            /// </summary>
            [Serializable]
            public class tsbficEntrustParaView
            {
                public short tsbYear { get; set; }

                public int tsbApplyNo { get; set; }

                public int tsbApplySeq { get; set; }

                public string tsbApplyWordNum { get; set; }

                public string tsbLastApplyWordNum { get; set; }

                public int tsbDecideNo { get; set; }

                public short tsbDecideSeq { get; set; }

                public string tsbPayeeNo { get; set; }

                public string tsbPayeeName { get; set; }

                public decimal? tsbMoney { get; set; }

                public short? tsbOutlayYear { get; set; }

                public string tsbOutlayCode { get; set; }

                public string tsbOutlayName { get; set; }

                public string tsbWorkUnitName { get; set; }

                public string tsbWorkUnitNo { get; set; }

                public string tsbWorkUserNo { get; set; }

                public string tsbPayeeKind { get; set; }

                public DateTime? tsbDecideDate { get; set; }

                public string tsbPlanCode { get; set; }

                public string tsbPlanName { get; set; }

                public string tsbTrustSubsidyName { get; set; }

                public string tsbPassFlag { get; set; }

                public string tsbSetFlag { get; set; }
            }
        }
    }
}
