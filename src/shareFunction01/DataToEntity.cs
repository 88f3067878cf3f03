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

        /// <summary>
        /// DataTable 轉物件清單: one T per row, each public property of T that has a column of the
        /// same name set from it (converted to the property's type; DBNull leaves the default).
        /// </summary>
        public static List<T> ToList<T>(DataTable dt) where T : new()
        {
            var list = new List<T>();
            var props = typeof(T).GetProperties().Where(prop => dt.Columns.Contains(prop.Name)).ToList();
            foreach (DataRow row in dt.Rows)
            {
                var item = new T();
                foreach (var prop in props)
                {
                    if (row[prop.Name] != DBNull.Value)
                    {
                        prop.SetValue(item, Convert.ChangeType(row[prop.Name], Nullable.GetUnderlyingType(prop.PropertyType) ?? prop.PropertyType), null);
                    }
                }
                list.Add(item);
            }
            return list;
        }
    }
}
