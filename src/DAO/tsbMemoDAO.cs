/*
 * Reads and numbers memo rows kept per year and type, and stages their inserts and deletes on the
 * entity context. A row is found either by its numeric memo number within a year or by its text
 * alias within a year and type. getNewAliasNo produces the next alias text for a new row.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using DBModel;
using System.ComponentModel;

namespace ShareTable.DAO
{
    [DataObject(true)]
    public class tsbMemoDAO : BaseDAO
    {
        [DataObjectMethod(DataObjectMethodType.Select, false)]
        public List<tsbMemo> getList(Int16 tsbYear, String tsbType)
        {
            // No ordering is applied, so rows come back in whatever order the database returns.
            var q = _model.tsbMemo.Where(d => d.tsbYear == tsbYear && d.tsbType==tsbType).ToList();
            return q;
        }

        public int getListCount(Int16 tsbYear, String tsbType)
        {
            return getList(tsbYear, tsbType).Count();
        }

        public tsbMemo getData(Int16 tsbYear, Int32 tsbMemoNo)
        {
            // Matches on year and memo number only, ignoring type; null when absent.
            var q = _model.tsbMemo.Where(d => d.tsbYear == tsbYear && d.tsbMemoNo==tsbMemoNo).FirstOrDefault();
            return q;
        }

        /// <summary>
        /// Matches on year, alias number and type.
        /// </summary>
        public tsbMemo getData(Int16 tsbYear, String tsbAliasNo,String tsbType)
        {
            var q = _model.tsbMemo.Where(d => d.tsbYear == tsbYear && d.tsbAliasNo == tsbAliasNo && d.tsbType == tsbType).FirstOrDefault();
            return q;
        }

        public string getNewAliasNo(Int32 tsbYear,String tsbType)
        {
            // Takes the greatest existing alias in text order, strips the 註 marker, converts the
            // rest, adds one and formats to three digits. If the stripped text converts to 7, the
            // result is "008", without the marker.
            String s=_model.tsbMemo.Where(d=>d.tsbYear==tsbYear&&d.tsbType==tsbType).OrderByDescending(d=>d.tsbAliasNo).Select(d=>d.tsbAliasNo).FirstOrDefault();
            // With no memo yet for that year and type, numbering starts at "001".
            if (s == null)
                return (1).ToString("000");
            return (DBConver.ToInt(s.Replace("註", ""))+1).ToString("000");
        }

        public void Add(tsbMemo data)
        {
            _model.tsbMemo.AddObject(data);
        }

        public void Del(tsbMemo data)
        {
            if (data != null) _model.tsbMemo.DeleteObject(data);
        }
    }
}
