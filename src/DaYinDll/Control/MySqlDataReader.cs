/*
 * Turns single column values into strings, images or Base64 text, taken either from a live
 * SqlDataReader or from a row already copied into an object array, with database NULL giving null.
 */
using System;
using System.Data.SqlClient;
using System.Drawing;
using System.IO;

namespace DyControl
{
    /// <summary>
    /// 读取查询结果的列值
    /// </summary>
    public static class MySqlDataReader
    {
        public static string GetString(SqlDataReader reader, int i)
        {
            return reader.IsDBNull(i) ? null : reader.GetValue(i).ToString();
        }

        public static string GetInt(SqlDataReader reader, int i)
        {
            // GetInt32 needs an int column, and the number comes back as text, so 42 gives "42".
            return reader.IsDBNull(i) ? null : reader.GetInt32(i).ToString();
        }

        public static Image GetImage(SqlDataReader reader, int i)
        {
            if (reader.IsDBNull(i)) return null;
            return Image.FromStream(new MemoryStream((byte[])reader.GetValue(i)));
        }

        public static string GetString(object[] rd, int i)
        {
            // A copied row may hold either null or DBNull.Value for a missing value, and both give
            // null.
            return rd[i] == null || rd[i] == DBNull.Value ? null : rd[i].ToString();
        }

        public static string GetImageBase64(object[] rd, int i)
        {
            return rd[i] == null || rd[i] == DBNull.Value ? null : Convert.ToBase64String((byte[])rd[i]);
        }
    }
}
