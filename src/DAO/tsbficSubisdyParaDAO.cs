/*
 * Serves subsidy parameter records in the same shape as the entrust ones. The paged, filtered list
 * and single view rows come from getLinq. The tsbficSubisdyPara entity is read by year, apply
 * number, apply sequence, decide number and decide sequence through the shared _model context. Add
 * and Del only queue changes on that context.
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
        public partial class tsbficSubisdyParaDAO : BaseDAO
        {
            /// <summary>
            /// Marked as the data-binding select method: the caller's page index and size come in,
            /// and the unpaged total goes out.
            /// </summary>
            [DataObjectMethod(DataObjectMethodType.Select)]
            public IEnumerable<tsbficSubisdyParaView> get_List(Dictionary<string, string> SearchValue, int pPageIndex, int pPageSize, out int totalCount)
            {
                IEnumerable<tsbficSubisdyParaView> ss = getLinq(SearchValue);
                totalCount = ss.Count();
                // Count runs before Skip and Take, so totalCount covers all filtered rows. Pages
                // start at index 0, so index 1 with size 25 returns rows 26 to 50.
                ss = ss.Skip(pPageIndex * pPageSize).Take(pPageSize);
                return ss;
            }

            public tsbficSubisdyParaView getView(short tsbYear, int tsbApplyNo, int tsbApplySeq, int tsbDecideNo, int tsbDecideSeq)
            {
                IEnumerable<tsbficSubisdyParaView> ss = getLinq(null);
                // With a null filter to getLinq, only these key parts select the row. The int
                // tsbDecideSeq argument is compared with the short property after widening.
                ss = ss.Where(x => x.tsbYear == tsbYear && x.tsbApplyNo == tsbApplyNo && x.tsbApplySeq == tsbApplySeq && x.tsbDecideNo == tsbDecideNo && tsbDecideSeq == x.tsbDecideSeq);
                return ss.FirstOrDefault();
            }

            public tsbficSubisdyPara getData(short tsbYear, int tsbApplyNo, int tsbApplySeq, int tsbDecideNo, int tsbDecideSeq)
            {
                var ss = _model.tsbficSubisdyPara.Where(d => d.tsbYear == tsbYear && d.tsbApplyNo == tsbApplyNo && d.tsbApplySeq == tsbApplySeq && d.tsbDecideNo == tsbDecideNo && tsbDecideSeq == d.tsbDecideSeq).FirstOrDefault();
                return ss;
            }

            public void Add(DBModel.tsbficSubisdyPara data)
            {
                _model.tsbficSubisdyPara.AddObject(data);
            }

            public void Del(DBModel.tsbficSubisdyPara data)
            {
                if (data != null)
                {
                    _model.tsbficSubisdyPara.DeleteObject(data);
                }
            }

            /// <summary>
            /// The row shape that getLinq yields, field for field the same as the entrust view,
            /// with nullable money, outlay year and decide date.
            /// </summary>
            [Serializable]
            public class tsbficSubisdyParaView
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
