/*
 * Keeps one process-wide connection string and builds new, unopened SqlConnections from it, so
 * InitSqlConnStr must run before getConnection, and a later call affects only connections made
 * afterwards.
 */
using System.Data.SqlClient;

namespace DyControl
{
    public class ConnectionManager
    {
        private static string sqlConnStr;

        /// <summary>
        /// 保存数据库连接字符串
        /// </summary>
        /// <param name="connStr">连接字符串</param>
        public static void InitSqlConnStr(string connStr)
        {
            sqlConnStr = connStr;
        }

        /// <summary>
        /// 新建连接(未打开,由调用者打开和关闭)
        /// </summary>
        /// <returns></returns>
        public static SqlConnection getConnection()
        {
            return new SqlConnection(sqlConnStr);
        }
    }
}
