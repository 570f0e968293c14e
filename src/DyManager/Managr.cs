/*
 * Wraps a Control for callers. Each instance method creates a new Control and passes its arguments
 * and result through unchanged, so no state or connection is kept between calls. Static helpers
 * build a Mode from a row array by fixed column position, convert Base64 strings to byte arrays
 * and Images to Base64 JPEG text, and make an order string from the clock.
 */
using System;
using System.Collections.Generic;
using System.Text;
using DyMode;
using DyControl;
using System.Data;
using Newtonsoft.Json;
using System.Drawing;
using System.IO;

namespace Dymanagr
{
    public class Managr
    {

        /// <summary>
        /// A new Control is built for every call here and below, so calls in a row share nothing
        /// through this class.
        /// </summary>
        public int add(Mode entity)
        {
            return new Control().add(entity);
        }

        public Mode get(String id)
        {
            return new Control().get(id);
        }

        public void update(Mode entity)
        {
            new Control().update(entity);
        }

        public int findNum(Mode entity)
        {
            return new Control().findNum(entity);
        }

        public List<Mode> find(Mode entity, int firstResult, int maxResults)
        {
            return new Control().find(entity, firstResult, maxResults);
        }

        /// <summary>
        /// Despite sharing the name find, this overload forwards a room name to selectcheckout
        /// rather than to Control.find.
        /// </summary>
        public List<Mode> find(string roomName)
        {
            return new Control().selectcheckout(roomName);
        }

        public void delete(String id)
        {
            new Control().delete(id);
        }

        public void deleteByIds(String ids)
        {
            new Control().deleteByIds(ids);
        }

        public List<Object> getComboxItem(String dictionary)
        {
            return new Control().selecdictory(dictionary);
        }

        /// <summary>
        /// Uses the two-argument selecdictory overload, which gives one string for a title instead
        /// of the list of items that getComboxItem returns.
        /// </summary>
        public String getItem(String dictionary, String title)
        {
            return new Control().selecdictory(dictionary, title);
        }

        /// <summary>
        /// Every column is read by fixed position 0 through 36, so rd must hold its values in
        /// exactly this order. Positions 17 and 22 go through GetImageBase64 and the others through
        /// GetString.
        /// </summary>
        public  static Mode ConventMode(object[] rd)
        {
            Mode model = new Mode();
             model.ID = MySqlDataReader.GetString(rd, 0);
            model.IORDERNO = MySqlDataReader.GetString(rd, 1);
            model.IGUESTTYPE = MySqlDataReader.GetString(rd, 2);
            model.INAME = MySqlDataReader.GetString(rd, 3);
                model.FIRSTNAME =MySqlDataReader.GetString(rd, 4);
                model.LASTNAME = MySqlDataReader.GetString(rd, 5);
                model.ISEX =   MySqlDataReader.GetString(rd, 6);
                model.IBIRTHDAY = MySqlDataReader.GetString(rd, 7);
                model.IDTYPE = MySqlDataReader.GetString(rd, 8);
                model.IDCODE = MySqlDataReader.GetString(rd, 9);
                model.IDISTRICTID = MySqlDataReader.GetString(rd, 10);
                model.IADDRESS = MySqlDataReader.GetString(rd, 11);
                model.IROOMID = MySqlDataReader.GetString(rd, 12);
                model.ILTIME = MySqlDataReader.GetString(rd, 13);
                model.ILWAITER =   MySqlDataReader.GetString(rd, 14);
                model.IETIME = MySqlDataReader.GetString(rd, 15);
                model.IEWAITER = MySqlDataReader.GetString(rd, 16);
                model.IPHOTO =  MySqlDataReader.GetImageBase64(rd, 17);
                model.ICOUNTRY = MySqlDataReader.GetString(rd, 18);
                model.INATION =  MySqlDataReader.GetString(rd, 19);
                model.ISUMMARY = MySqlDataReader.GetString(rd, 20);
                model.ISTATUS = MySqlDataReader.GetString(rd, 21);
                model.IDPHOTO = MySqlDataReader.GetImageBase64(rd, 22);
                model.ICOMPANY = MySqlDataReader.GetString(rd, 23);
                model.IRESULT =  MySqlDataReader.GetString(rd, 24);
                model.ITHRESHOLD = MySqlDataReader.GetString(rd, 25);
                model.IDEGREE = MySqlDataReader.GetString(rd, 26);
                model.STAYPHONE =  MySqlDataReader.GetString(rd, 27);
                model.VISATYPE =  MySqlDataReader.GetString(rd, 28);
                model.VISACODE = MySqlDataReader.GetString(rd, 29);
                model.VISADATE = MySqlDataReader.GetString(rd, 30);
                model.VISAORGAN = MySqlDataReader.GetString(rd, 31);
                model.INDATE = MySqlDataReader.GetString(rd, 32);
                model.INPORT = MySqlDataReader.GetString(rd, 33);
                model.DREAD = MySqlDataReader.GetString(rd, 34);
                model.DREADTIME = MySqlDataReader.GetString(rd, 35);
                model.DREADREM = MySqlDataReader.GetString(rd, 36);
            return model;
        }

        public static byte[] ConventBitmap(string map)
        {
            // Null and empty input both give a zero-length array. Any other text that is not valid
            // Base64 makes FromBase64String throw a FormatException.
            if (map == "" || map == null)
            {
                return new byte[0];
            }
            return Convert.FromBase64String(map);
        }

        public static string ConventBitmap(Image map)
        {
            // A null image gives null here, whereas the string overload turns null into an empty
            // array.
            if (map == null) return null;

            using (MemoryStream stream = new MemoryStream())
            {
                // The image is always re-encoded as JPEG, whatever format it came from.
                map.Save(stream, System.Drawing.Imaging.ImageFormat.Jpeg);
                byte[] arrs = new byte[stream.Length];
                // Save leaves the stream positioned at its end, so without this rewind Read would
                // start there and return no bytes.
                stream.Position = 0;
                stream.Read(arrs, 0, (int)stream.Length);
                stream.Close();
                return Convert.ToBase64String(arrs);
            }
        }

        public static string getOrder()
        {
            // Ticks counts 100-nanosecond steps of the local clock, so two calls within the same
            // tick return the same string.
            return DateTime.Now.Ticks.ToString();
        }
    }
}
