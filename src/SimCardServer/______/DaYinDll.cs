using DyControl;
using System.Drawing.Printing;
using tab;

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
