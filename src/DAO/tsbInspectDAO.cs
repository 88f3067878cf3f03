/*
 * Gives access to inspection records keyed by year, apply number, apply sequence, decide number
 * and decide sequence. get_Data reads the vw_InspectData view and getData reads the tsbInspect
 * table with the same five-part key. Only getData returns the entity type that Add and Del accept.
 * get_ListCount counts the rows of the list query, and tsbInspectView is the row shape of that
 * list.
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
        public partial class tsbInspectDAO : BaseDAO
        {
            public int get_ListCount(Dictionary<string, string> SearchValue)
            {
                // The cast lets Count run over everything get_List returns for the same filter, so
                // the figure covers every matching row.
                return ((IEnumerable<tsbInspectView>)get_List(SearchValue)).Count();
            }

            public vw_InspectData get_Data(int tsbYear, int tsbApplyNo, int tsbApplySeq, int tsbDecideNo, int tsbDecideSeq)
            {
                // If any of the five key parts does not match, the result is null.
                var mData = _model.vw_InspectData.Where(d => d.tsbYear == tsbYear && d.tsbApplyNo == tsbApplyNo && d.tsbApplySeq == tsbApplySeq && d.tsbDecideNo == tsbDecideNo && d.tsbDecideSeq == tsbDecideSeq).FirstOrDefault();
                return mData;
            }

            public tsbInspect getData(int tsbYear, int tsbApplyNo, int tsbApplySeq, int tsbDecideNo, int tsbDecideSeq)
            {
                var mData = _model.tsbInspect.Where(d => d.tsbYear == tsbYear && d.tsbApplyNo == tsbApplyNo && d.tsbApplySeq == tsbApplySeq && d.tsbDecideNo == tsbDecideNo && d.tsbDecideSeq == tsbDecideSeq).FirstOrDefault();
                return mData;
            }

            public void Add(DBModel.tsbInspect data)
            {
                _model.tsbInspect.AddObject(data);
            }

            public void Del(DBModel.tsbInspect data)
            {
                if (data != null)
                {
                    _model.tsbInspect.DeleteObject(data);
                }
            }

            /// <summary>
            /// A flat row for inspection lists that mixes apply, decide, payee, outlay, work unit
            /// and plan fields. It is marked Serializable so serializers that require the attribute
            /// can store instances.
            /// </summary>
            [Serializable]
            public class tsbInspectView
            {
                public short tsbYear { get; set; }

                public string tsbApplyWordNum { get; set; }

                public int tsbApplyNo { get; set; }

                public int tsbApplySeq { get; set; }

                public int tsbDecideNo { get; set; }

                public short tsbDecideSeq { get; set; }

                public string tsbPayeeName { get; set; }

                /// <summary>
                /// Nullable, like tsbOutlayYear, so a row may carry no amount.
                /// </summary>
                public decimal? tsbMoney { get; set; }

                public short? tsbOutlayYear { get; set; }

                public string tsbOutlayCode { get; set; }

                public string tsbOutlayName { get; set; }

                public string tsbWorkUnitName { get; set; }

                public string tsbWorkUnitNo { get; set; }

                public string tsbWorkUserName { get; set; }

                public string tsbPlanCode { get; set; }

                public string tsbPlanName { get; set; }

                public string tsbTrustSubsidyName { get; set; }

            }
        }
    }
}
