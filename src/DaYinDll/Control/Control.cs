/*
 * Stores, reads, searches and deletes guest rows in the SQL Server table T_DYTH_GUEST, mapping
 * each row to and from a Mode object, and reads lookup values from COMMONDICT. Every public method
 * takes its own connection from ConnectionManager.getConnection, opens it just before executing,
 * and closes it in a finally block, so calls share no connection or reader state. On writes,
 * string properties go in as NVarChar parameters, with null or empty values sent as DBNull, and
 * the two photo properties go through Managr.ConventBitmap. On reads, the photo bytes go through
 * Managr.ConventBitmap back into those properties. findNum and find build their WHERE clauses
 * through addConditions, which turns each non-empty Mode property into an equality filter.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Reflection;
using System.Text;
using Dymanagr;
using DyMode;

namespace DyControl
{
    /// <summary>
    /// The class has no fields, so an instance carries nothing between calls and the methods can be
    /// called in any order.
    /// </summary>
    public class Control
    {
        #region 增加
        /// <summary>
        /// 增加
        /// </summary>
        /// <param name="entity"></param>
        /// <returns></returns>
        public int add(Mode entity)
        {
            // Each column name and its @ name must stay paired one-for-one. ID is not in the
            // column list, so add writes every column except ID.
            string sql = "INSERT INTO T_DYTH_GUEST (IORDERNO,IGUESTTYPE,INAME,FIRSTNAME,LASTNAME,ISEX,IBIRTHDAY,IDTYPE,IDCODE,IDISTRICTID,IADDRESS,IROOMID,ILTIME,ILWAITER,IETIME,IEWAITER,IPHOTO,ICOUNTRY,INATION,ISUMMARY,ISTATUS,IDPHOTO,ICOMPANY,IRESULT,ITHRESHOLD,IDEGREE,STAYPHONE,VISATYPE,VISACODE,VISADATE,VISAORGAN,INDATE,INPORT,DREAD,DREADTIME,DREADREM)  VALUES(@IORDERNO,@IGUESTTYPE,@INAME,@FIRSTNAME,@LASTNAME,@ISEX,@IBIRTHDAY,@IDTYPE,@IDCODE,@IDISTRICTID,@IADDRESS,@IROOMID,@ILTIME,@ILWAITER,@IETIME,@IEWAITER,@IPHOTO,@ICOUNTRY,@INATION,@ISUMMARY,@ISTATUS,@IDPHOTO,@ICOMPANY,@IRESULT,@ITHRESHOLD,@IDEGREE,@STAYPHONE,@VISATYPE,@VISACODE,@VISADATE,@VISAORGAN,@INDATE,@INPORT,@DREAD,@DREADTIME,@DREADREM)";
            // The connection is only created here. It is opened inside the try below, so the
            // parameter building that follows never holds an open connection.
            SqlConnection conn = ConnectionManager.getConnection();
            SqlCommand cmd = new SqlCommand(sql, conn);
            // Every string property follows this pattern. A null or an empty string both become
            // DBNull, so an empty value is stored as NULL and never as ''. When read back, that
            // column yields whatever MySqlDataReader.GetString returns for NULL.
            if (!string.IsNullOrEmpty(entity.IORDERNO))
                cmd.Parameters.Add("IORDERNO", SqlDbType.NVarChar).Value = entity.IORDERNO;
            else
                cmd.Parameters.Add("IORDERNO", SqlDbType.NVarChar).Value = DBNull.Value;
            if (!string.IsNullOrEmpty(entity.IGUESTTYPE))
                cmd.Parameters.Add("IGUESTTYPE", SqlDbType.NVarChar).Value = entity.IGUESTTYPE;
            else
                cmd.Parameters.Add("IGUESTTYPE", SqlDbType.NVarChar).Value = DBNull.Value;
            if (!string.IsNullOrEmpty(entity.INAME))
                cmd.Parameters.Add("INAME", SqlDbType.NVarChar).Value = entity.INAME;
            else
                cmd.Parameters.Add("INAME", SqlDbType.NVarChar).Value = DBNull.Value;
            if (!string.IsNullOrEmpty(entity.FIRSTNAME))
                cmd.Parameters.Add("FIRSTNAME", SqlDbType.NVarChar).Value = entity.FIRSTNAME;
            else
                cmd.Parameters.Add("FIRSTNAME", SqlDbType.NVarChar).Value = DBNull.Value;
            if (!string.IsNullOrEmpty(entity.LASTNAME))
                cmd.Parameters.Add("LASTNAME", SqlDbType.NVarChar).Value = entity.LASTNAME;
            else
                cmd.Parameters.Add("LASTNAME", SqlDbType.NVarChar).Value = DBNull.Value;
            if (!string.IsNullOrEmpty(entity.ISEX))
                cmd.Parameters.Add("ISEX", SqlDbType.NVarChar).Value = entity.ISEX;
            else
                cmd.Parameters.Add("ISEX", SqlDbType.NVarChar).Value = DBNull.Value;
            if (!string.IsNullOrEmpty(entity.IBIRTHDAY))
                cmd.Parameters.Add("IBIRTHDAY", SqlDbType.NVarChar).Value = entity.IBIRTHDAY;
            else
                cmd.Parameters.Add("IBIRTHDAY", SqlDbType.NVarChar).Value = DBNull.Value;
            if (!string.IsNullOrEmpty(entity.IDTYPE))
                cmd.Parameters.Add("IDTYPE", SqlDbType.NVarChar).Value = entity.IDTYPE;
            else
                cmd.Parameters.Add("IDTYPE", SqlDbType.NVarChar).Value = DBNull.Value;
            if (!string.IsNullOrEmpty(entity.IDCODE))
                cmd.Parameters.Add("IDCODE", SqlDbType.NVarChar).Value = entity.IDCODE;
            else
                cmd.Parameters.Add("IDCODE", SqlDbType.NVarChar).Value = DBNull.Value;
            if (!string.IsNullOrEmpty(entity.IDISTRICTID))
                cmd.Parameters.Add("IDISTRICTID", SqlDbType.NVarChar).Value = entity.IDISTRICTID;
            else
                cmd.Parameters.Add("IDISTRICTID", SqlDbType.NVarChar).Value = DBNull.Value;
            if (!string.IsNullOrEmpty(entity.IADDRESS))
                cmd.Parameters.Add("IADDRESS", SqlDbType.NVarChar).Value = entity.IADDRESS;
            else
                cmd.Parameters.Add("IADDRESS", SqlDbType.NVarChar).Value = DBNull.Value;
            if (!string.IsNullOrEmpty(entity.IROOMID))
                cmd.Parameters.Add("IROOMID", SqlDbType.NVarChar).Value = entity.IROOMID;
            else
                cmd.Parameters.Add("IROOMID", SqlDbType.NVarChar).Value = DBNull.Value;
            if (!string.IsNullOrEmpty(entity.ILTIME))
                cmd.Parameters.Add("ILTIME", SqlDbType.NVarChar).Value = entity.ILTIME;
            else
                cmd.Parameters.Add("ILTIME", SqlDbType.NVarChar).Value = DBNull.Value;
            if (!string.IsNullOrEmpty(entity.ILWAITER))
                cmd.Parameters.Add("ILWAITER", SqlDbType.NVarChar).Value = entity.ILWAITER;
            else
                cmd.Parameters.Add("ILWAITER", SqlDbType.NVarChar).Value = DBNull.Value;
            if (!string.IsNullOrEmpty(entity.IETIME))
                cmd.Parameters.Add("IETIME", SqlDbType.NVarChar).Value = entity.IETIME;
            else
                cmd.Parameters.Add("IETIME", SqlDbType.NVarChar).Value = DBNull.Value;
            if (!string.IsNullOrEmpty(entity.IEWAITER))
                cmd.Parameters.Add("IEWAITER", SqlDbType.NVarChar).Value = entity.IEWAITER;
            else
                cmd.Parameters.Add("IEWAITER", SqlDbType.NVarChar).Value = DBNull.Value;
            // IPHOTO is a string property. Its value goes through Managr.ConventBitmap to become
            // the Image parameter, and get/find apply ConventBitmap to the bytes from GetImage to
            // turn them back. Both directions must stay in step if either changes.
            if (!string.IsNullOrEmpty(entity.IPHOTO))
                cmd.Parameters.Add("IPHOTO", SqlDbType.Image).Value = Managr.ConventBitmap(entity.IPHOTO);
            else
                cmd.Parameters.Add("IPHOTO", SqlDbType.Image).Value = DBNull.Value;
            if (!string.IsNullOrEmpty(entity.ICOUNTRY))
                cmd.Parameters.Add("ICOUNTRY", SqlDbType.NVarChar).Value = entity.ICOUNTRY;
            else
                cmd.Parameters.Add("ICOUNTRY", SqlDbType.NVarChar).Value = DBNull.Value;
            if (!string.IsNullOrEmpty(entity.INATION))
                cmd.Parameters.Add("INATION", SqlDbType.NVarChar).Value = entity.INATION;
            else
                cmd.Parameters.Add("INATION", SqlDbType.NVarChar).Value = DBNull.Value;
            if (!string.IsNullOrEmpty(entity.ISUMMARY))
                cmd.Parameters.Add("ISUMMARY", SqlDbType.NVarChar).Value = entity.ISUMMARY;
            else
                cmd.Parameters.Add("ISUMMARY", SqlDbType.NVarChar).Value = DBNull.Value;
            if (!string.IsNullOrEmpty(entity.ISTATUS))
                cmd.Parameters.Add("ISTATUS", SqlDbType.NVarChar).Value = entity.ISTATUS;
            else
                cmd.Parameters.Add("ISTATUS", SqlDbType.NVarChar).Value = DBNull.Value;
            // IDPHOTO takes the same ConventBitmap route as IPHOTO and is likewise sent as DBNull
            // when empty.
            if (!string.IsNullOrEmpty(entity.IDPHOTO))
                cmd.Parameters.Add("IDPHOTO", SqlDbType.Image).Value = Managr.ConventBitmap(entity.IDPHOTO);
            else
                cmd.Parameters.Add("IDPHOTO", SqlDbType.Image).Value = DBNull.Value;
            if (!string.IsNullOrEmpty(entity.ICOMPANY))
                cmd.Parameters.Add("ICOMPANY", SqlDbType.NVarChar).Value = entity.ICOMPANY;
            else
                cmd.Parameters.Add("ICOMPANY", SqlDbType.NVarChar).Value = DBNull.Value;
            if (!string.IsNullOrEmpty(entity.IRESULT))
                cmd.Parameters.Add("IRESULT", SqlDbType.NVarChar).Value = entity.IRESULT;
            else
                cmd.Parameters.Add("IRESULT", SqlDbType.NVarChar).Value = DBNull.Value;
            if (!string.IsNullOrEmpty(entity.ITHRESHOLD))
                cmd.Parameters.Add("ITHRESHOLD", SqlDbType.NVarChar).Value = entity.ITHRESHOLD;
            else
                cmd.Parameters.Add("ITHRESHOLD", SqlDbType.NVarChar).Value = DBNull.Value;
            if (!string.IsNullOrEmpty(entity.IDEGREE))
                cmd.Parameters.Add("IDEGREE", SqlDbType.NVarChar).Value = entity.IDEGREE;
            else
                cmd.Parameters.Add("IDEGREE", SqlDbType.NVarChar).Value = DBNull.Value;
            if (!string.IsNullOrEmpty(entity.STAYPHONE))
                cmd.Parameters.Add("STAYPHONE", SqlDbType.NVarChar).Value = entity.STAYPHONE;
            else
                cmd.Parameters.Add("STAYPHONE", SqlDbType.NVarChar).Value = DBNull.Value;
            if (!string.IsNullOrEmpty(entity.VISATYPE))
                cmd.Parameters.Add("VISATYPE", SqlDbType.NVarChar).Value = entity.VISATYPE;
            else
                cmd.Parameters.Add("VISATYPE", SqlDbType.NVarChar).Value = DBNull.Value;
            if (!string.IsNullOrEmpty(entity.VISACODE))
                cmd.Parameters.Add("VISACODE", SqlDbType.NVarChar).Value = entity.VISACODE;
            else
                cmd.Parameters.Add("VISACODE", SqlDbType.NVarChar).Value = DBNull.Value;
            if (!string.IsNullOrEmpty(entity.VISADATE))
                cmd.Parameters.Add("VISADATE", SqlDbType.NVarChar).Value = entity.VISADATE;
            else
                cmd.Parameters.Add("VISADATE", SqlDbType.NVarChar).Value = DBNull.Value;
            if (!string.IsNullOrEmpty(entity.VISAORGAN))
                cmd.Parameters.Add("VISAORGAN", SqlDbType.NVarChar).Value = entity.VISAORGAN;
            else
                cmd.Parameters.Add("VISAORGAN", SqlDbType.NVarChar).Value = DBNull.Value;
            if (!string.IsNullOrEmpty(entity.INDATE))
                cmd.Parameters.Add("INDATE", SqlDbType.NVarChar).Value = entity.INDATE;
            else
                cmd.Parameters.Add("INDATE", SqlDbType.NVarChar).Value = DBNull.Value;
            if (!string.IsNullOrEmpty(entity.INPORT))
                cmd.Parameters.Add("INPORT", SqlDbType.NVarChar).Value = entity.INPORT;
            else
                cmd.Parameters.Add("INPORT", SqlDbType.NVarChar).Value = DBNull.Value;
            if (!string.IsNullOrEmpty(entity.DREAD))
                cmd.Parameters.Add("DREAD", SqlDbType.NVarChar).Value = entity.DREAD;
            else
                cmd.Parameters.Add("DREAD", SqlDbType.NVarChar).Value = DBNull.Value;
            if (!string.IsNullOrEmpty(entity.DREADTIME))
                cmd.Parameters.Add("DREADTIME", SqlDbType.NVarChar).Value = entity.DREADTIME;
            else
                cmd.Parameters.Add("DREADTIME", SqlDbType.NVarChar).Value = DBNull.Value;
            if (!string.IsNullOrEmpty(entity.DREADREM))
                cmd.Parameters.Add("DREADREM", SqlDbType.NVarChar).Value = entity.DREADREM;
            else
                cmd.Parameters.Add("DREADREM", SqlDbType.NVarChar).Value = DBNull.Value;
            try
            {
                conn.Open();
                // This returns the affected-row count from ExecuteNonQuery. For this single-row
                // VALUES insert that is normally 1.
                return cmd.ExecuteNonQuery();
            }
            catch (Exception)
            {
                // The bare throw rethrows the original exception with its stack trace intact. The
                // finally block still closes the connection before the exception leaves the
                // method.
                throw;
            }
            finally
            {
                // This runs after both success and failure, so each call releases the connection
                // it obtained.
                conn.Close();
            }
        }
        #endregion
        #region 主键查询
        /// <summary>
        /// 通过(id)查询实体Model
        /// </summary>
        /// <param name="id">对象标识</param>
        /// <returns></returns>
        public Mode get(string id)
        {
            // The entity is created before the query runs. If no row has this id, the method
            // returns this fresh Mode with nothing assigned rather than null, so callers cannot
            // detect a missing id by a null check.
            Mode entity = new Mode();
            // The ordinals used below follow this select list: 0 is ID, 17 is IPHOTO, 22 is
            // IDPHOTO and 36 is DREADREM. Inserting or reordering a column here means renumbering
            // every reader call below.
            string sql = "select ID,IORDERNO,IGUESTTYPE,INAME,FIRSTNAME,LASTNAME,ISEX,IBIRTHDAY,IDTYPE,IDCODE,IDISTRICTID,IADDRESS,IROOMID,ILTIME,ILWAITER,IETIME,IEWAITER,IPHOTO,ICOUNTRY,INATION,ISUMMARY,ISTATUS,IDPHOTO,ICOMPANY,IRESULT,ITHRESHOLD,IDEGREE,STAYPHONE,VISATYPE,VISACODE,VISADATE,VISAORGAN,INDATE,INPORT,DREAD,DREADTIME,DREADREM from T_DYTH_GUEST where id = @id";
            SqlConnection conn = ConnectionManager.getConnection();
            SqlCommand cmd = new SqlCommand(sql, conn);
            // The id is sent as NVarChar text, so the server converts it for comparison with the
            // id column.
            cmd.Parameters.Add("id", SqlDbType.NVarChar).Value = id;
            SqlDataReader reader = null;
            try
            {
                conn.Open();
                // SingleRow tells the provider only one row is expected, so the loop below fills
                // entity from that row.
                reader = cmd.ExecuteReader(CommandBehavior.SingleRow);
                while (reader.Read())
                {
                    // GetString is read through MySqlDataReader at a fixed ordinal, so column
                    // names are never looked up at run time.
                    entity.ID = MySqlDataReader.GetString(reader, 0);
                    entity.IORDERNO = MySqlDataReader.GetString(reader, 1);
                    entity.IGUESTTYPE = MySqlDataReader.GetString(reader, 2);
                    entity.INAME = MySqlDataReader.GetString(reader, 3);
                    entity.FIRSTNAME = MySqlDataReader.GetString(reader, 4);
                    entity.LASTNAME = MySqlDataReader.GetString(reader, 5);
                    entity.ISEX = MySqlDataReader.GetString(reader, 6);
                    entity.IBIRTHDAY = MySqlDataReader.GetString(reader, 7);
                    entity.IDTYPE = MySqlDataReader.GetString(reader, 8);
                    entity.IDCODE = MySqlDataReader.GetString(reader, 9);
                    entity.IDISTRICTID = MySqlDataReader.GetString(reader, 10);
                    entity.IADDRESS = MySqlDataReader.GetString(reader, 11);
                    entity.IROOMID = MySqlDataReader.GetString(reader, 12);
                    entity.ILTIME = MySqlDataReader.GetString(reader, 13);
                    entity.ILWAITER = MySqlDataReader.GetString(reader, 14);
                    entity.IETIME = MySqlDataReader.GetString(reader, 15);
                    entity.IEWAITER = MySqlDataReader.GetString(reader, 16);
                    // The photo column is read as an image with MySqlDataReader.GetImage and
                    // handed to ConventBitmap to produce the string stored on the Mode.
                    entity.IPHOTO = Managr.ConventBitmap(MySqlDataReader.GetImage(reader, 17));
                    entity.ICOUNTRY = MySqlDataReader.GetString(reader, 18);
                    entity.INATION = MySqlDataReader.GetString(reader, 19);
                    entity.ISUMMARY = MySqlDataReader.GetString(reader, 20);
                    entity.ISTATUS = MySqlDataReader.GetString(reader, 21);
                    entity.IDPHOTO = Managr.ConventBitmap(MySqlDataReader.GetImage(reader, 22));
                    entity.ICOMPANY = MySqlDataReader.GetString(reader, 23);
                    entity.IRESULT = MySqlDataReader.GetString(reader, 24);
                    entity.ITHRESHOLD = MySqlDataReader.GetString(reader, 25);
                    entity.IDEGREE = MySqlDataReader.GetString(reader, 26);
                    entity.STAYPHONE = MySqlDataReader.GetString(reader, 27);
                    entity.VISATYPE = MySqlDataReader.GetString(reader, 28);
                    entity.VISACODE = MySqlDataReader.GetString(reader, 29);
                    entity.VISADATE = MySqlDataReader.GetString(reader, 30);
                    entity.VISAORGAN = MySqlDataReader.GetString(reader, 31);
                    entity.INDATE = MySqlDataReader.GetString(reader, 32);
                    entity.INPORT = MySqlDataReader.GetString(reader, 33);
                    entity.DREAD = MySqlDataReader.GetString(reader, 34);
                    entity.DREADTIME = MySqlDataReader.GetString(reader, 35);
                    entity.DREADREM = MySqlDataReader.GetString(reader, 36);
                }
            }
            catch (Exception)
            {
                throw;
            }
            finally
            {
                // The reader is closed before the connection it runs on. The null check covers a
                // failure in Open or ExecuteReader, which leaves reader unassigned.
                if (reader != null) reader.Close();
                conn.Close();
            }
            // The return happens after finally, so the connection is already closed when the
            // caller gets the entity.
            return entity;
        }
        #endregion

        #region 修改
        /// <summary>
        /// 修改
        /// </summary>
        /// <param name="entity"></param>
        public void update(Mode entity)
        {
            // Every column is overwritten, not just the changed ones. A property left empty on
            // entity sets its column to NULL, so to change one field, load the full Mode with get
            // first, edit it, and pass it back.
            string sql = "UPDATE  T_DYTH_GUEST SET IORDERNO =@IORDERNO,IGUESTTYPE =@IGUESTTYPE,INAME =@INAME,FIRSTNAME =@FIRSTNAME,LASTNAME =@LASTNAME,ISEX =@ISEX,IBIRTHDAY =@IBIRTHDAY,IDTYPE =@IDTYPE,IDCODE =@IDCODE,IDISTRICTID =@IDISTRICTID,IADDRESS =@IADDRESS,IROOMID =@IROOMID,ILTIME =@ILTIME,ILWAITER =@ILWAITER,IETIME =@IETIME,IEWAITER =@IEWAITER,IPHOTO =@IPHOTO,ICOUNTRY =@ICOUNTRY,INATION =@INATION,ISUMMARY =@ISUMMARY,ISTATUS =@ISTATUS,IDPHOTO =@IDPHOTO,ICOMPANY =@ICOMPANY,IRESULT =@IRESULT,ITHRESHOLD =@ITHRESHOLD,IDEGREE =@IDEGREE,STAYPHONE =@STAYPHONE,VISATYPE =@VISATYPE,VISACODE =@VISACODE,VISADATE =@VISADATE,VISAORGAN =@VISAORGAN,INDATE =@INDATE,INPORT =@INPORT,DREAD =@DREAD,DREADTIME =@DREADTIME,DREADREM =@DREADREM where id = @id";
            SqlConnection conn = ConnectionManager.getConnection();
            SqlCommand cmd = new SqlCommand(sql, conn);
            // An empty ID becomes DBNull, and "id = NULL" matches no row in SQL. The update then
            // runs without error and changes nothing.
            if (!string.IsNullOrEmpty(entity.ID))
                cmd.Parameters.Add("ID", SqlDbType.NVarChar).Value = entity.ID;
            else
                cmd.Parameters.Add("ID", SqlDbType.NVarChar).Value = DBNull.Value;
            if (!string.IsNullOrEmpty(entity.IORDERNO))
                cmd.Parameters.Add("IORDERNO", SqlDbType.NVarChar).Value = entity.IORDERNO;
            else
                cmd.Parameters.Add("IORDERNO", SqlDbType.NVarChar).Value = DBNull.Value;
            if (!string.IsNullOrEmpty(entity.IGUESTTYPE))
                cmd.Parameters.Add("IGUESTTYPE", SqlDbType.NVarChar).Value = entity.IGUESTTYPE;
            else
                cmd.Parameters.Add("IGUESTTYPE", SqlDbType.NVarChar).Value = DBNull.Value;
            if (!string.IsNullOrEmpty(entity.INAME))
                cmd.Parameters.Add("INAME", SqlDbType.NVarChar).Value = entity.INAME;
            else
                cmd.Parameters.Add("INAME", SqlDbType.NVarChar).Value = DBNull.Value;
            if (!string.IsNullOrEmpty(entity.FIRSTNAME))
                cmd.Parameters.Add("FIRSTNAME", SqlDbType.NVarChar).Value = entity.FIRSTNAME;
            else
                cmd.Parameters.Add("FIRSTNAME", SqlDbType.NVarChar).Value = DBNull.Value;
            if (!string.IsNullOrEmpty(entity.LASTNAME))
                cmd.Parameters.Add("LASTNAME", SqlDbType.NVarChar).Value = entity.LASTNAME;
            else
                cmd.Parameters.Add("LASTNAME", SqlDbType.NVarChar).Value = DBNull.Value;
            if (!string.IsNullOrEmpty(entity.ISEX))
                cmd.Parameters.Add("ISEX", SqlDbType.NVarChar).Value = entity.ISEX;
            else
                cmd.Parameters.Add("ISEX", SqlDbType.NVarChar).Value = DBNull.Value;
            if (!string.IsNullOrEmpty(entity.IBIRTHDAY))
                cmd.Parameters.Add("IBIRTHDAY", SqlDbType.NVarChar).Value = entity.IBIRTHDAY;
            else
                cmd.Parameters.Add("IBIRTHDAY", SqlDbType.NVarChar).Value = DBNull.Value;
            if (!string.IsNullOrEmpty(entity.IDTYPE))
                cmd.Parameters.Add("IDTYPE", SqlDbType.NVarChar).Value = entity.IDTYPE;
            else
                cmd.Parameters.Add("IDTYPE", SqlDbType.NVarChar).Value = DBNull.Value;
            if (!string.IsNullOrEmpty(entity.IDCODE))
                cmd.Parameters.Add("IDCODE", SqlDbType.NVarChar).Value = entity.IDCODE;
            else
                cmd.Parameters.Add("IDCODE", SqlDbType.NVarChar).Value = DBNull.Value;
            if (!string.IsNullOrEmpty(entity.IDISTRICTID))
                cmd.Parameters.Add("IDISTRICTID", SqlDbType.NVarChar).Value = entity.IDISTRICTID;
            else
                cmd.Parameters.Add("IDISTRICTID", SqlDbType.NVarChar).Value = DBNull.Value;
            if (!string.IsNullOrEmpty(entity.IADDRESS))
                cmd.Parameters.Add("IADDRESS", SqlDbType.NVarChar).Value = entity.IADDRESS;
            else
                cmd.Parameters.Add("IADDRESS", SqlDbType.NVarChar).Value = DBNull.Value;
            if (!string.IsNullOrEmpty(entity.IROOMID))
                cmd.Parameters.Add("IROOMID", SqlDbType.NVarChar).Value = entity.IROOMID;
            else
                cmd.Parameters.Add("IROOMID", SqlDbType.NVarChar).Value = DBNull.Value;
            if (!string.IsNullOrEmpty(entity.ILTIME))
                cmd.Parameters.Add("ILTIME", SqlDbType.NVarChar).Value = entity.ILTIME;
            else
                cmd.Parameters.Add("ILTIME", SqlDbType.NVarChar).Value = DBNull.Value;
            if (!string.IsNullOrEmpty(entity.ILWAITER))
                cmd.Parameters.Add("ILWAITER", SqlDbType.NVarChar).Value = entity.ILWAITER;
            else
                cmd.Parameters.Add("ILWAITER", SqlDbType.NVarChar).Value = DBNull.Value;
            if (!string.IsNullOrEmpty(entity.IETIME))
                cmd.Parameters.Add("IETIME", SqlDbType.NVarChar).Value = entity.IETIME;
            else
                cmd.Parameters.Add("IETIME", SqlDbType.NVarChar).Value = DBNull.Value;
            if (!string.IsNullOrEmpty(entity.IEWAITER))
                cmd.Parameters.Add("IEWAITER", SqlDbType.NVarChar).Value = entity.IEWAITER;
            else
                cmd.Parameters.Add("IEWAITER", SqlDbType.NVarChar).Value = DBNull.Value;
            if (!string.IsNullOrEmpty(entity.IPHOTO))
                cmd.Parameters.Add("IPHOTO", SqlDbType.Image).Value = Managr.ConventBitmap(entity.IPHOTO);
            else
                cmd.Parameters.Add("IPHOTO", SqlDbType.Image).Value = DBNull.Value;
            if (!string.IsNullOrEmpty(entity.ICOUNTRY))
                cmd.Parameters.Add("ICOUNTRY", SqlDbType.NVarChar).Value = entity.ICOUNTRY;
            else
                cmd.Parameters.Add("ICOUNTRY", SqlDbType.NVarChar).Value = DBNull.Value;
            if (!string.IsNullOrEmpty(entity.INATION))
                cmd.Parameters.Add("INATION", SqlDbType.NVarChar).Value = entity.INATION;
            else
                cmd.Parameters.Add("INATION", SqlDbType.NVarChar).Value = DBNull.Value;
            if (!string.IsNullOrEmpty(entity.ISUMMARY))
                cmd.Parameters.Add("ISUMMARY", SqlDbType.NVarChar).Value = entity.ISUMMARY;
            else
                cmd.Parameters.Add("ISUMMARY", SqlDbType.NVarChar).Value = DBNull.Value;
            if (!string.IsNullOrEmpty(entity.ISTATUS))
                cmd.Parameters.Add("ISTATUS", SqlDbType.NVarChar).Value = entity.ISTATUS;
            else
                cmd.Parameters.Add("ISTATUS", SqlDbType.NVarChar).Value = DBNull.Value;
            if (!string.IsNullOrEmpty(entity.IDPHOTO))
                cmd.Parameters.Add("IDPHOTO", SqlDbType.Image).Value = Managr.ConventBitmap(entity.IDPHOTO);
            else
                cmd.Parameters.Add("IDPHOTO", SqlDbType.Image).Value = DBNull.Value;
            if (!string.IsNullOrEmpty(entity.ICOMPANY))
                cmd.Parameters.Add("ICOMPANY", SqlDbType.NVarChar).Value = entity.ICOMPANY;
            else
                cmd.Parameters.Add("ICOMPANY", SqlDbType.NVarChar).Value = DBNull.Value;
            if (!string.IsNullOrEmpty(entity.IRESULT))
                cmd.Parameters.Add("IRESULT", SqlDbType.NVarChar).Value = entity.IRESULT;
            else
                cmd.Parameters.Add("IRESULT", SqlDbType.NVarChar).Value = DBNull.Value;
            if (!string.IsNullOrEmpty(entity.ITHRESHOLD))
                cmd.Parameters.Add("ITHRESHOLD", SqlDbType.NVarChar).Value = entity.ITHRESHOLD;
            else
                cmd.Parameters.Add("ITHRESHOLD", SqlDbType.NVarChar).Value = DBNull.Value;
            if (!string.IsNullOrEmpty(entity.IDEGREE))
                cmd.Parameters.Add("IDEGREE", SqlDbType.NVarChar).Value = entity.IDEGREE;
            else
                cmd.Parameters.Add("IDEGREE", SqlDbType.NVarChar).Value = DBNull.Value;
            if (!string.IsNullOrEmpty(entity.STAYPHONE))
                cmd.Parameters.Add("STAYPHONE", SqlDbType.NVarChar).Value = entity.STAYPHONE;
            else
                cmd.Parameters.Add("STAYPHONE", SqlDbType.NVarChar).Value = DBNull.Value;
            if (!string.IsNullOrEmpty(entity.VISATYPE))
                cmd.Parameters.Add("VISATYPE", SqlDbType.NVarChar).Value = entity.VISATYPE;
            else
                cmd.Parameters.Add("VISATYPE", SqlDbType.NVarChar).Value = DBNull.Value;
            if (!string.IsNullOrEmpty(entity.VISACODE))
                cmd.Parameters.Add("VISACODE", SqlDbType.NVarChar).Value = entity.VISACODE;
            else
                cmd.Parameters.Add("VISACODE", SqlDbType.NVarChar).Value = DBNull.Value;
            if (!string.IsNullOrEmpty(entity.VISADATE))
                cmd.Parameters.Add("VISADATE", SqlDbType.NVarChar).Value = entity.VISADATE;
            else
                cmd.Parameters.Add("VISADATE", SqlDbType.NVarChar).Value = DBNull.Value;
            if (!string.IsNullOrEmpty(entity.VISAORGAN))
                cmd.Parameters.Add("VISAORGAN", SqlDbType.NVarChar).Value = entity.VISAORGAN;
            else
                cmd.Parameters.Add("VISAORGAN", SqlDbType.NVarChar).Value = DBNull.Value;
            if (!string.IsNullOrEmpty(entity.INDATE))
                cmd.Parameters.Add("INDATE", SqlDbType.NVarChar).Value = entity.INDATE;
            else
                cmd.Parameters.Add("INDATE", SqlDbType.NVarChar).Value = DBNull.Value;
            if (!string.IsNullOrEmpty(entity.INPORT))
                cmd.Parameters.Add("INPORT", SqlDbType.NVarChar).Value = entity.INPORT;
            else
                cmd.Parameters.Add("INPORT", SqlDbType.NVarChar).Value = DBNull.Value;
            if (!string.IsNullOrEmpty(entity.DREAD))
                cmd.Parameters.Add("DREAD", SqlDbType.NVarChar).Value = entity.DREAD;
            else
                cmd.Parameters.Add("DREAD", SqlDbType.NVarChar).Value = DBNull.Value;
            if (!string.IsNullOrEmpty(entity.DREADTIME))
                cmd.Parameters.Add("DREADTIME", SqlDbType.NVarChar).Value = entity.DREADTIME;
            else
                cmd.Parameters.Add("DREADTIME", SqlDbType.NVarChar).Value = DBNull.Value;
            if (!string.IsNullOrEmpty(entity.DREADREM))
                cmd.Parameters.Add("DREADREM", SqlDbType.NVarChar).Value = entity.DREADREM;
            else
                cmd.Parameters.Add("DREADREM", SqlDbType.NVarChar).Value = DBNull.Value;
            try
            {
                conn.Open();
                // The affected-row count is discarded, so a caller gets no signal when the id
                // matched no row.
                cmd.ExecuteNonQuery();
            }
            catch (Exception)
            {
                throw;
            }
            finally
            {
                conn.Close();
            }
        }
        #endregion

        #region 逻辑查询
        /// <summary>
        /// model总数量(多属性条件逻辑查询)
        /// </summary>
        /// <param name="entity">实体对象</param>
        /// <returns>总数量</returns>
        public int findNum(Mode entity)
        {
            // This stays 0 if the reader returns no row.
            int result = 0;
            // "where 1=1" lets addConditions append every filter as " and X = @X" without
            // special-casing the first one.
            StringBuilder strSql = new StringBuilder("select count(*)  from T_DYTH_GUEST where 1=1 ");
            SqlConnection conn = ConnectionManager.getConnection();
            // This text is provisional: addConditions appends filters to strSql and then
            // overwrites cmd.CommandText with the completed query.
            SqlCommand cmd = new SqlCommand(strSql.ToString(), conn);
            // Example: a Mode with only IROOMID "101" and ISEX "M" set gives "... where 1=1  and
            // ISEX = @ISEX and IROOMID = @IROOMID". The filter order is the order in which
            // reflection returns the properties.
            addConditions(entity, strSql, cmd);
            SqlDataReader reader = null;
            try
            {
                conn.Open();
                reader = cmd.ExecuteReader(CommandBehavior.SingleRow);
                if (reader.Read())
                {
                    // count(*) comes back as a SQL int, so GetInt32 at ordinal 0 reads it
                    // directly.
                    result = (reader.GetInt32(0));
                }
            }
            catch (Exception)
            {
                throw;
            }
            finally
            {
                if (reader != null) reader.Close();
                conn.Close();
            }
            return result;
        }

        /// <summary>
        /// 带分页查询(多属性条件逻辑查询)
        /// </summary>
        /// <param name="entity">实体对象</param>
        /// <returns>List对象</returns>
        public List<Mode> find(Mode entity, int firstResult, int maxResults)
        {
            List<Mode> list = new List<Mode>();
            // The columns and their order match get, so the ordinals used below are the same as in
            // get.
            StringBuilder strSql = new StringBuilder("select ID,IORDERNO,IGUESTTYPE,INAME,FIRSTNAME,LASTNAME,ISEX,IBIRTHDAY,IDTYPE,IDCODE,IDISTRICTID,IADDRESS,IROOMID,ILTIME,ILWAITER,IETIME,IEWAITER,IPHOTO,ICOUNTRY,INATION,ISUMMARY,ISTATUS,IDPHOTO,ICOMPANY,IRESULT,ITHRESHOLD,IDEGREE,STAYPHONE,VISATYPE,VISACODE,VISADATE,VISAORGAN,INDATE,INPORT,DREAD,DREADTIME,DREADREM from T_DYTH_GUEST where 1=1 ");
            SqlConnection conn = ConnectionManager.getConnection();
            SqlCommand cmd = new SqlCommand(strSql.ToString(), conn);
            // Filters are added the same way as in findNum, so a page from find and the total from
            // findNum describe the same set of rows.
            addConditions(entity, strSql, cmd);
            SqlDataReader reader = null;
            try
            {
                conn.Open();
                // Paging happens on the client. counter is the zero-based index of each row read
                // from the unpaged result, including rows that are skipped.
                int counter = 0;
                {
                    reader = cmd.ExecuteReader();
                    while (reader.Read())
                    {
                        // The early exit only applies when firstResult > 0. Example: with
                        // firstResult 10 and maxResults 5, rows 10 to 14 are added and the loop
                        // stops when counter reaches 15. With firstResult 0, the reader keeps
                        // running to the last row even though nothing more is added.
                        if (counter >= firstResult + maxResults && firstResult > 0) break;
                        // A negative firstResult disables paging, and every row is added whatever
                        // maxResults is. Example: with firstResult 0 and maxResults 5, rows 0 to 4
                        // are added and later rows are read and skipped.
                        if ((counter >= firstResult && counter < firstResult + maxResults) || firstResult < 0)
                        {
                            Mode model = new Mode();
                            // Because the query has no ORDER BY, which rows fall into a given page
                            // depends on the order the server returns them in.
                            model.ID = MySqlDataReader.GetString(reader, 0);
                            model.IORDERNO = MySqlDataReader.GetString(reader, 1);
                            model.IGUESTTYPE = MySqlDataReader.GetString(reader, 2);
                            model.INAME = MySqlDataReader.GetString(reader, 3);
                            model.FIRSTNAME = MySqlDataReader.GetString(reader, 4);
                            model.LASTNAME = MySqlDataReader.GetString(reader, 5);
                            model.ISEX = MySqlDataReader.GetString(reader, 6);
                            model.IBIRTHDAY = MySqlDataReader.GetString(reader, 7);
                            model.IDTYPE = MySqlDataReader.GetString(reader, 8);
                            model.IDCODE = MySqlDataReader.GetString(reader, 9);
                            model.IDISTRICTID = MySqlDataReader.GetString(reader, 10);
                            model.IADDRESS = MySqlDataReader.GetString(reader, 11);
                            model.IROOMID = MySqlDataReader.GetString(reader, 12);
                            model.ILTIME = MySqlDataReader.GetString(reader, 13);
                            model.ILWAITER = MySqlDataReader.GetString(reader, 14);
                            model.IETIME = MySqlDataReader.GetString(reader, 15);
                            model.IEWAITER = MySqlDataReader.GetString(reader, 16);
                            // The photos are converted with ConventBitmap for every row kept on
                            // the page. Skipped rows are never mapped.
                            model.IPHOTO = Managr.ConventBitmap(MySqlDataReader.GetImage(reader, 17));
                            model.ICOUNTRY = MySqlDataReader.GetString(reader, 18);
                            model.INATION = MySqlDataReader.GetString(reader, 19);
                            model.ISUMMARY = MySqlDataReader.GetString(reader, 20);
                            model.ISTATUS = MySqlDataReader.GetString(reader, 21);
                            model.IDPHOTO = Managr.ConventBitmap(MySqlDataReader.GetImage(reader, 22));
                            model.ICOMPANY = MySqlDataReader.GetString(reader, 23);
                            model.IRESULT = MySqlDataReader.GetString(reader, 24);
                            model.ITHRESHOLD = MySqlDataReader.GetString(reader, 25);
                            model.IDEGREE = MySqlDataReader.GetString(reader, 26);
                            model.STAYPHONE = MySqlDataReader.GetString(reader, 27);
                            model.VISATYPE = MySqlDataReader.GetString(reader, 28);
                            model.VISACODE = MySqlDataReader.GetString(reader, 29);
                            model.VISADATE = MySqlDataReader.GetString(reader, 30);
                            model.VISAORGAN = MySqlDataReader.GetString(reader, 31);
                            model.INDATE = MySqlDataReader.GetString(reader, 32);
                            model.INPORT = MySqlDataReader.GetString(reader, 33);
                            model.DREAD = MySqlDataReader.GetString(reader, 34);
                            model.DREADTIME = MySqlDataReader.GetString(reader, 35);
                            model.DREADREM = MySqlDataReader.GetString(reader, 36);
                            list.Add(model);
                        }
                        // counter advances for every row read, kept or not, so it always equals
                        // the row's index in the full result.
                        counter++;
                    }
                }
            }
            catch (Exception)
            {
                throw;
            }
            finally
            {
                if (reader != null) reader.Close();
                conn.Close();
            }
            return list;
        }

        /// <summary>
        /// 实体中有值的属性作为查询条件(图片除外)
        /// </summary>
        private static void addConditions(Mode entity, StringBuilder strSql, SqlCommand cmd)
        {
            // Every public property of Mode is visited, including ID. The property name is used
            // directly as the column name, so each property must match a T_DYTH_GUEST column, and
            // the string cast requires every property to be a string.
            foreach (PropertyInfo property in typeof(Mode).GetProperties())
            {
                string value = (string)property.GetValue(entity, null);
                // Null or empty properties are left out of the filter, and so are the two photo
                // properties, whose stored form is not plain text.
                if (string.IsNullOrEmpty(value) || property.Name == "IPHOTO" || property.Name == "IDPHOTO") continue;
                // Only the property name goes into the SQL text. The value travels as a parameter,
                // and every filter is an exact equality match combined with AND.
                strSql.Append(" and " + property.Name + " = @" + property.Name);
                cmd.Parameters.Add(property.Name, SqlDbType.NVarChar).Value = value;
            }
            // CommandText is set only after all conditions have been appended, so the command runs
            // the complete filtered query.
            cmd.CommandText = strSql.ToString();
        }
        #endregion

        #region 自定义查询
        /// <summary>
        /// 离开客人
        /// </summary>
        /// <param name="roomname">房间号</param>
        /// <returns>List对象</returns>
        public List<Mode> selectcheckout(string roomname)
        {
            List<Mode> list = new List<Mode>();
            // The subquery keeps only IORDERNO values that occur in exactly one row of the whole
            // table. Example: if order A has two rows in room 101 and order B has one, only B's
            // row is returned for room 101. Rows with a NULL IORDERNO never match the IN test.
            StringBuilder strSql = new StringBuilder("select ID,IORDERNO,IGUESTTYPE,INAME,FIRSTNAME,LASTNAME,ISEX,IBIRTHDAY,IDTYPE,IDCODE,IDISTRICTID,IADDRESS,IROOMID,ILTIME,ILWAITER,IETIME,IEWAITER,IPHOTO,ICOUNTRY,INATION,ISUMMARY,ISTATUS,IDPHOTO,ICOMPANY,IRESULT,ITHRESHOLD,IDEGREE,STAYPHONE,VISATYPE,VISACODE,VISADATE,VISAORGAN,INDATE,INPORT,DREAD,DREADTIME,DREADREM from T_DYTH_GUEST where IORDERNO in (select IORDERNO from T_DYTH_GUEST group by IORDERNO having count(*)=1) and IROOMID = @roomname");
            SqlConnection conn = ConnectionManager.getConnection();
            SqlCommand cmd = new SqlCommand(strSql.ToString(), conn);
            // A null room name is sent as "", so the query then returns only rows whose IROOMID is
            // the empty string.
            cmd.Parameters.Add("roomname", SqlDbType.NVarChar).Value = roomname ?? "";
            SqlDataReader reader = null;
            // There is no catch block here. Exceptions reach the caller directly, after finally
            // closes the reader and the connection, which has the same effect as the rethrowing
            // catch blocks elsewhere.
            try
            {
                conn.Open();
                reader = cmd.ExecuteReader();
                while (reader.Read())
                {
                    Mode model = new Mode();
                    // Except for ID, the mapping repeats find's ordinals, including ConventBitmap
                    // on columns 17 and 22.
                    model.ID = MySqlDataReader.GetInt(reader, 0);
                    model.IORDERNO = MySqlDataReader.GetString(reader, 1);
                    model.IGUESTTYPE = MySqlDataReader.GetString(reader, 2);
                    model.INAME = MySqlDataReader.GetString(reader, 3);
                    model.FIRSTNAME = MySqlDataReader.GetString(reader, 4);
                    model.LASTNAME = MySqlDataReader.GetString(reader, 5);
                    model.ISEX = MySqlDataReader.GetString(reader, 6);
                    model.IBIRTHDAY = MySqlDataReader.GetString(reader, 7);
                    model.IDTYPE = MySqlDataReader.GetString(reader, 8);
                    model.IDCODE = MySqlDataReader.GetString(reader, 9);
                    model.IDISTRICTID = MySqlDataReader.GetString(reader, 10);
                    model.IADDRESS = MySqlDataReader.GetString(reader, 11);
                    model.IROOMID = MySqlDataReader.GetString(reader, 12);
                    model.ILTIME = MySqlDataReader.GetString(reader, 13);
                    model.ILWAITER = MySqlDataReader.GetString(reader, 14);
                    model.IETIME = MySqlDataReader.GetString(reader, 15);
                    model.IEWAITER = MySqlDataReader.GetString(reader, 16);
                    model.IPHOTO = Managr.ConventBitmap(MySqlDataReader.GetImage(reader, 17));
                    model.ICOUNTRY = MySqlDataReader.GetString(reader, 18);
                    model.INATION = MySqlDataReader.GetString(reader, 19);
                    model.ISUMMARY = MySqlDataReader.GetString(reader, 20);
                    model.ISTATUS = MySqlDataReader.GetString(reader, 21);
                    model.IDPHOTO = Managr.ConventBitmap(MySqlDataReader.GetImage(reader, 22));
                    model.ICOMPANY = MySqlDataReader.GetString(reader, 23);
                    model.IRESULT = MySqlDataReader.GetString(reader, 24);
                    model.ITHRESHOLD = MySqlDataReader.GetString(reader, 25);
                    model.IDEGREE = MySqlDataReader.GetString(reader, 26);
                    model.STAYPHONE = MySqlDataReader.GetString(reader, 27);
                    model.VISATYPE = MySqlDataReader.GetString(reader, 28);
                    model.VISACODE = MySqlDataReader.GetString(reader, 29);
                    model.VISADATE = MySqlDataReader.GetString(reader, 30);
                    model.VISAORGAN = MySqlDataReader.GetString(reader, 31);
                    model.INDATE = MySqlDataReader.GetString(reader, 32);
                    model.INPORT = MySqlDataReader.GetString(reader, 33);
                    model.DREAD = MySqlDataReader.GetString(reader, 34);
                    model.DREADTIME = MySqlDataReader.GetString(reader, 35);
                    model.DREADREM = MySqlDataReader.GetString(reader, 36);
                    list.Add(model);
                }
            }
            finally
            {
                if (reader != null) reader.Close();
                conn.Close();
            }
            return list;
        }
        #endregion
        #region 删除
        /// <summary>
        /// 删除
        /// </summary>
        /// <param name="id"></param>
        public void delete(string id)
        {
            // In T-SQL, "delete T_DYTH_GUEST" with no FROM is accepted. Every row whose id equals
            // the parameter is removed, and an unknown id removes nothing.
            string sql = "delete  T_DYTH_GUEST where id = @id";
            SqlConnection conn = ConnectionManager.getConnection();
            SqlCommand cmd = new SqlCommand(sql, conn);
            cmd.Parameters.Add("id", SqlDbType.NVarChar).Value = id;
            try
            {
                conn.Open();
                cmd.ExecuteNonQuery();
            }
            catch (Exception)
            {
                throw;
            }
            finally
            {
                conn.Close();
            }
        }

        /// <summary>
        /// 批量删除
        /// </summary>
        /// <param name="ids"></param>
        public void deleteByIds(string ids)
        {
            // ids is a comma-separated list, and null is treated as "". Example: "3, '7'" splits
            // to "3" and " '7'", producing parameters @id0 and @id1. An empty or null input still
            // yields one empty element and so one parameter holding "".
            string[] idList = (ids ?? "").Split(',');
            string[] paramNames = new string[idList.Length];
            for (int i = 0; i < idList.Length; i++)
                paramNames[i] = "@id" + i;
            // The SQL text contains only the generated parameter names, never the id values.
            // Example: two ids give "where id in(@id0,@id1)".
            string sql = "delete  T_DYTH_GUEST where id in(" + string.Join(",", paramNames) + ")";
            SqlConnection conn = ConnectionManager.getConnection();
            SqlCommand cmd = new SqlCommand(sql, conn);
            for (int i = 0; i < idList.Length; i++)
                cmd.Parameters.Add("id" + i, SqlDbType.NVarChar).Value = idList[i].Trim().Trim('\'');
            try
            {
                conn.Open();
                cmd.ExecuteNonQuery();
            }
            catch (Exception)
            {
                throw;
            }
            finally
            {
                conn.Close();
            }
        }
        #endregion

        /// <summary>
        /// 查询字典的值（国籍，证件类型）
        /// </summary>
        /// <param name="dictionary">字典类型</param>
        /// <returns></returns>
         public List<object> selecdictory(string dictionary)
        {
            List<object> list = new List<object>();
            // SELECT * plus ordinal 1 means the value returned is whatever COMMONDICT's second
            // column is, so this depends on the table's column order.
            string sql = "SELECT * FROM COMMONDICT WHERE CODETYPE=@CODETYPE";
            SqlConnection conn = ConnectionManager.getConnection();
            SqlCommand cmd = new SqlCommand(sql, conn);
            // A null dictionary type is sent as "", so only rows whose CODETYPE is '' are
            // returned.
            cmd.Parameters.Add("CODETYPE", SqlDbType.NVarChar).Value = dictionary ?? "";
            SqlDataReader reader = null;
            try
            {
                conn.Open();
                reader = cmd.ExecuteReader();
                while (reader.Read())
                {
                    // GetSqlValue returns provider SqlTypes values rather than plain CLR strings,
                    // so callers must convert each item, for example with ToString, to get text.
                    list.Add(reader.GetSqlValue(1));
                }
            }
            finally
            {
                if (reader != null) reader.Close();
                conn.Close();
            }
            return list;
        }

        /// <summary>
        /// This overload narrows the lookup to one Title within a CODETYPE and returns that row's
        /// second column as text instead of a list.
        /// </summary>
        public string selecdictory(string dictionary,string Title)
        {
            List<object> list = new List<object>();
            string sql = "SELECT * FROM COMMONDICT WHERE CODETYPE=@CODETYPE and Title=@Title";
            SqlConnection conn = ConnectionManager.getConnection();
            SqlCommand cmd = new SqlCommand(sql, conn);
            cmd.Parameters.Add("CODETYPE", SqlDbType.NVarChar).Value = dictionary ?? "";
            // A null Title is sent as "", mirroring the handling of the dictionary type.
            cmd.Parameters.Add("Title", SqlDbType.NVarChar).Value = Title ?? "";
            SqlDataReader reader = null;
            try
            {
                conn.Open();
                reader = cmd.ExecuteReader();
                // All matching rows are collected, but only the first is used below. With no ORDER
                // BY, which row counts as first when several match depends on the server.
                while (reader.Read())
                {
                    list.Add(reader.GetSqlValue(1));
                }
            }
            finally
            {
                if (reader != null) reader.Close();
                conn.Close();
            }
            // "0" is returned when nothing matches. A stored value of "0" therefore looks the same
            // to the caller as no match.
            return list.Count>0 ? list[0].ToString() : "0";
        }
    }
}
