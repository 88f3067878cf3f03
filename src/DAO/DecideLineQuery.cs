using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using DBModel;

namespace ShareTable.DAO
{
    /// <summary>
    /// 核定明細: one decided line (tsbDecideDtl) with what its list views show from tsbDecide,
    /// tsbApply, tsbPayee, codOutlayCode, codPlanCode and codDepartName. Shared by the list halves
    /// of the partial DAO classes, which join their own table to it.
    /// </summary>
    internal class DecideLineView
    {
        public short tsbYear { get; set; }
        public int tsbApplyNo { get; set; }
        public int tsbApplySeq { get; set; }
        public int tsbDecideNo { get; set; }
        public short tsbDecideSeq { get; set; }
        public string tsbApplyWordNum { get; set; }
        public string tsbLastApplyWordNum { get; set; }
        public string tsbTrustSubsidyName { get; set; }
        public string tsbPlanCode { get; set; }
        public string tsbPlanName { get; set; }
        public string tsbPayeeNo { get; set; }
        public string tsbPayeeName { get; set; }
        public string tsbPayeeKind { get; set; }
        public decimal? tsbMoney { get; set; }
        public short? tsbOutlayYear { get; set; }
        public string tsbOutlayCode { get; set; }
        public string tsbOutlayName { get; set; }
        public string tsbWorkUnitNo { get; set; }
        public string tsbWorkUnitName { get; set; }
        public string tsbWorkUserNo { get; set; }
        public DateTime? tsbDecideDate { get; set; }
    }

    internal static class DecideLineQuery
    {
        /// <summary>
        /// Every decided line; the payee, outlay, plan and work unit are left joins, so a line
        /// without them is still listed. The plan is the application's, in its budget year.
        /// </summary>
        public static IQueryable<DecideLineView> Lines(NORVIREXEntities model)
        {
            return from dd in model.tsbDecideDtl
                   join d in model.tsbDecide on new { dd.tsbYear, dd.tsbApplyNo, dd.tsbDecideNo } equals new { d.tsbYear, d.tsbApplyNo, d.tsbDecideNo }
                   join a in model.tsbApply on new { dd.tsbYear, dd.tsbApplyNo } equals new { a.tsbYear, a.tsbApplyNo }
                   join p in model.tsbPayee on dd.tsbPayeeNo equals p.tsbPayeeNo into ps
                   from p in ps.DefaultIfEmpty()
                   join o in model.codOutlayCode on new { y = dd.tsbOutlayYear, c = dd.tsbOutlayCode } equals new { y = (short?)o.codCodeVer, c = o.oulOutlayCode } into os
                   from o in os.DefaultIfEmpty()
                   join pl in model.codPlanCode on new { y = a.tsbBgtYear, c = a.tsbPlanCode } equals new { y = pl.codCodeVer, c = pl.plnPlanCode } into pls
                   from pl in pls.DefaultIfEmpty()
                   join u in model.codDepartName on d.tsbWorkUnitNo equals u.dptCode into us
                   from u in us.DefaultIfEmpty()
                   select new DecideLineView
                   {
                       tsbYear = dd.tsbYear,
                       tsbApplyNo = dd.tsbApplyNo,
                       tsbApplySeq = dd.tsbApplySeq,
                       tsbDecideNo = dd.tsbDecideNo,
                       tsbDecideSeq = dd.tsbDecideSeq,
                       tsbApplyWordNum = a.tsbApplyWordNum,
                       tsbLastApplyWordNum = a.tsbLastApplyWordNum,
                       tsbTrustSubsidyName = a.tsbTrustSubsidyName,
                       tsbPlanCode = a.tsbPlanCode,
                       tsbPlanName = pl.plnPlanName,
                       tsbPayeeNo = dd.tsbPayeeNo,
                       tsbPayeeName = p.tsbPayeeName,
                       tsbPayeeKind = p.tsbPayeeKind,
                       tsbMoney = dd.tsbMoney,
                       tsbOutlayYear = dd.tsbOutlayYear,
                       tsbOutlayCode = dd.tsbOutlayCode,
                       tsbOutlayName = o.oulOutlayName,
                       tsbWorkUnitNo = d.tsbWorkUnitNo,
                       tsbWorkUnitName = u.dptName,
                       tsbWorkUserNo = d.tsbWorkUserNo,
                       tsbDecideDate = d.tsbDecideDate
                   };
        }

        /// <summary>
        /// 搜尋條件: each SearchValue key names a property of the view; text properties match
        /// when they contain the value, others when they equal it. A null SearchValue, an empty
        /// value or a key that is no property sets no filter. Rows come sorted by the case key.
        /// </summary>
        public static IQueryable<T> Search<T>(this IQueryable<T> query, Dictionary<string, string> SearchValue)
        {
            foreach (var item in SearchValue ?? new Dictionary<string, string>())
            {
                var prop = typeof(T).GetProperty(item.Key);
                if (prop == null || string.IsNullOrEmpty(item.Value)) continue;
                var x = Expression.Parameter(typeof(T), "x");
                var member = Expression.Property(x, prop);
                Expression test = prop.PropertyType == typeof(string)
                    ? (Expression)Expression.Call(member, typeof(string).GetMethod("Contains", new[] { typeof(string) }), Expression.Constant(item.Value))
                    : Expression.Equal(member, Expression.Convert(Expression.Constant(Convert.ChangeType(item.Value, Nullable.GetUnderlyingType(prop.PropertyType) ?? prop.PropertyType)), prop.PropertyType));
                query = query.Where(Expression.Lambda<Func<T, bool>>(test, x));
            }
            return query.OrderBy(Key<T, short>("tsbYear")).ThenBy(Key<T, int>("tsbApplyNo")).ThenBy(Key<T, int>("tsbApplySeq"))
                .ThenBy(Key<T, int>("tsbDecideNo")).ThenBy(Key<T, short>("tsbDecideSeq"));
        }

        private static Expression<Func<T, TKey>> Key<T, TKey>(string name)
        {
            var x = Expression.Parameter(typeof(T), "x");
            return Expression.Lambda<Func<T, TKey>>(Expression.Property(x, name), x);
        }
    }
}
