using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace shareFunction01
{
    public static class DataToEntity
    {
        /// <summary>
        /// LINQ 查詢結果轉 DataTable: one column per public property of T (nullable types as their
        /// underlying type), one row per item; the query runs here.
        /// </summary>
        public static DataTable LinqQueryToDataTable<T>(this IEnumerable<T> query)
        {
            var dt = new DataTable(typeof(T).Name);
            var props = typeof(T).GetProperties();
            foreach (var prop in props)
            {
                dt.Columns.Add(prop.Name, Nullable.GetUnderlyingType(prop.PropertyType) ?? prop.PropertyType);
            }
            foreach (var item in query)
            {
                dt.Rows.Add(props.Select(prop => prop.GetValue(item, null) ?? DBNull.Value).ToArray());
            }
            return dt;
        }
    }
}
