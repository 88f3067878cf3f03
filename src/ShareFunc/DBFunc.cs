using System;
using System.Configuration;
using System.Data.Common;
using System.Data.SqlClient;
using System.IO;
using System.Linq;
using System.Text;
using System.Web;

namespace ShareFunc
{
    /// <summary>
    /// SQL 紀錄: writes each statement that the DAO classes run, with its parameters, to the file
    /// that the SQLLogFile app setting names (no setting, no log).
    /// </summary>
    public static class DBFunc
    {
        /// <summary>
        /// Log 原生SQL: the parameters as DECLARE/SET lines, then the statement.
        /// </summary>
        public static void WriteSqlLog(string pSql, SqlParameter[] pParameters, string pConnectionString)
        {
            // The SqlParameters in the shape GetSqlParasDeclare reads (Name, ParameterType, Value).
            var xParameters = (pParameters ?? new SqlParameter[0]).Where(x => x != null).Select(x => new
            {
                Name = x.ParameterName.TrimStart('@'),
                ParameterType = x.Value == null ? typeof(object) : x.Value.GetType(),
                Value = x.Value == DBNull.Value ? null : x.Value
            }).ToList();
            WriteLog(GetDatabaseName(pConnectionString), pSql, new { Parameters = xParameters });
        }

        /// <summary>
        /// 資料庫名稱 of a store or Entity Framework connection string, for the log's heading.
        /// </summary>
        private static object GetDatabaseName(string pConnectionString)
        {
            var xBuilder = new DbConnectionStringBuilder { ConnectionString = pConnectionString };
            object xValue;
            if (xBuilder.TryGetValue("provider connection string", out xValue))
            {
                xBuilder.ConnectionString = xValue.ToString();
            }
            return xBuilder.TryGetValue("Initial Catalog", out xValue) || xBuilder.TryGetValue("Data Source", out xValue) ? xValue : "";
        }

        /// <summary>
        /// Log LINQ 查詢: the ObjectQuery's parameters as DECLARE/SET lines, then its SQL.
        /// </summary>
        public static void WriteLinqLog(Type pCaller, string pSql, dynamic pDataModel)
        {
            WriteLog(pCaller.FullName, pSql, pDataModel);
        }

        public static void WriteLinqLog(string pSql, dynamic pDataModel)
        {
            WriteLinqLog(typeof(DBFunc), pSql, pDataModel);
        }

        private static void WriteLog(object pSource, string pSql, dynamic pDataModel)
        {
            WriteFile(string.Format("-- {0} {1}\r\n{2}{3}\r\n\r\n", DateTime.Now.ToString("yyyy/MM/dd HH:mm:ss.fff"), pSource, GetSqlParasDeclare(pDataModel), pSql));
        }

        private static void WriteFile(string pContent)
        {
            #region 紀錄程式執行時間軸
            var LogAryFile = ConfigurationManager.AppSettings["SQLLogFile"];
            var strFilePath = LogAryFile;
            // Under ASP.NET the configured path is resolved relative to the site. Outside a
            // request, the raw setting is used as given. With no setting there is no log.
            if (HttpContext.Current != null && !String.IsNullOrEmpty(LogAryFile))
            {
                strFilePath = HttpContext.Current.Server.MapPath(LogAryFile);
            }


            if (!String.IsNullOrEmpty(strFilePath))
            {
                if (File.Exists(strFilePath))
                {
                    var fi = new FileInfo(strFilePath);
                    // Once the log passes 5,120,000 bytes it is deleted, and the append below
                    // starts a new file.
                    if (fi.Length > 5120000) //5M
                    {
                        fi.Delete();
                    }
                }

                File.AppendAllText(strFilePath, pContent);
            }
            #endregion 紀錄程式執行時間軸
        }

        /// <summary>
        /// 取得DataModel中Parameter宣告語法
        /// </summary>
        /// <param name="xDataModel"></param>
        /// <returns></returns>
        private static string GetSqlParasDeclare(dynamic xDataModel)
        {
            #region DataModel檢查
            if (xDataModel == null)
            {
                throw new ArgumentNullException("xDataModel");
            }
            #endregion

            var sbParas = new StringBuilder();
            // Each parameter adds a DECLARE line and a SET line, in the order of the model's
            // Parameters.
            foreach (var xSqlParameter in xDataModel.Parameters)
            {
                var xName = xSqlParameter.Name;
                var xType = xSqlParameter.ParameterType;
                // Types not matched below are declared as NVARCHAR(1000).
                var xDbType = "NVARCHAR(1000)";
                dynamic xValue = xSqlParameter.Value;

                if (xType == typeof(int?) || xType == typeof(int))
                {
                    if (xValue == null)
                    {
                        xValue = "NULL";
                    }
                    xDbType = "INT";
                }
                else if (xType == typeof(decimal?) || xType == typeof(decimal))
                {
                    if (xValue == null)
                    {
                        xValue = "NULL";
                    }
                    xDbType = "MONEY";
                }
                else if (xType == typeof(DateTime?) || xType == typeof(DateTime))
                {
                    if (xValue == null)
                    {
                        xValue = "NULL";
                    }
                    else
                    {
                        DateTime xTempDate;
                        // If parsing fails, TryParse leaves DateTime.MinValue, and that value is
                        // still written into the script.
                        DateTime.TryParse(xValue.ToString(), out xTempDate);
                        xValue = string.Format("'{0}'", xTempDate.ToString("yyyy/MM/dd HH:mm:ss.fff")); //搶時間的寫法 ^_^
                    }
                    xDbType = "DATETIME";
                }
                else
                {
                    if (xValue == null)
                    {
                        xValue = "NULL";
                    }
                    else
                    {
                        xDbType = "NVARCHAR(1000)";
                        // Single quotes are doubled so the value stays inside one N'' literal.
                        xValue = string.Format("N'{0}'", xValue.ToString().Replace("'", "''")); //搶時間的寫法 ^_^
                    }
                }

                sbParas.AppendLine(string.Format("DECLARE @{0} AS {1}", xName, xDbType));
                sbParas.AppendLine(string.Format("SET @{0} = {1}", xName, xValue));
            }
            return sbParas.ToString();
        }
    }
}
