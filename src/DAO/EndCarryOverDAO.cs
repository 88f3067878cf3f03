/*
 * Defines a serializable flat view of carry-over records (year, apply and decision numbers, payee,
 * applied and decided amounts, outlay, work unit, plan) and two count helpers. Each helper counts
 * what its matching listing method returns for the same argument, so a caller can get a total
 * alongside the rows.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DBModel;

namespace ShareTable.DAO
{
    [System.ComponentModel.DataObject(true)]
    public partial class EndCarryOverDAO : ShareTable.DAO.BaseDAO
    {
        /// <summary>
        /// One row of carry-over data; the amounts, outlay year and decide date are nullable, so
        /// consumers must handle missing values.
        /// </summary>
        [Serializable]
        public class EndCarryOverView {
            public Int16 tsbYear { get; set; }
            public Int32 tsbApplyNo { get; set; }
            public Int32 tsbApplySeq { get; set; }
            public string tsbApplyWordNum { get; set; }
            public string tsbLastApplyWordNum { get; set; }
            public Int32 tsbDecideNo { get; set; }
            public Int16 tsbDecideSeq { get; set; }
            public string tsbPayeeNo { get; set; }
            public string tsbPayeeName { get; set; }
            public decimal? tsbApyMoney { get; set; }
            public decimal? tsbDecMoney { get; set; }
            public Int16? tsbOutlayYear { get; set; }
            public string tsbOutlayCode { get; set; }
            public string tsbOutlayName { get; set; }
            public string tsbWorkUnitNo { get; set; }
            public string tsbWorkUserNo { get; set; }
            public string tsbWorkUnitName { get; set; }
            public DateTime? tsbDecideDate { get; set; }
            public string tsbPlanCode { get; set; }
            public string tsbPlanName{ get; set; }
            public string tsbTrustSubsidyName { get; set; }
        }

        /// <summary>
        /// Returns how many items get_List yields for the same SearchValue dictionary, so both
        /// calls should get identical search values.
        /// </summary>
        public int get_ListCount(Dictionary<string, string> SearchValue)
        {
            return get_List(SearchValue).Count();
        }

        /// <summary>
        /// Returns how many items get_List2 yields for the given year.
        /// </summary>
        public int get_List2Count(Int16 tsbYear)
        {
            return get_List2(tsbYear).Count();
        }
      
    }

}
