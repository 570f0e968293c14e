/*
 * Init forwards the caller's SQL connection string unchanged to ConnectionManager.InitSqlConnStr.
 */
using DyControl;
using System.Drawing.Printing;

namespace DaYinDll
{
    public partial class DaYinDll
    {
        public void Init(string SqlConnectionStr)
        {
            ConnectionManager.InitSqlConnStr(SqlConnectionStr);
        }
    }
}
