/*
 * Handles a JSON request from a self-service terminal by its "action" field: "CheckIn" uploads one
 * guest check-in record, "CheckOut" uploads one closing record, and "CheckChange" closes the old
 * room, waits ten seconds, then checks the guest into the new room. Each record is a DyMode.Mode
 * filled from the request and from an ID-card JSON string nested inside it, then passed to
 * Managr.add. A single Managr instance serves each call, for both the ethnicity lookup and the
 * uploads. The method returns true once a known action has finished, and false for an unknown
 * action or any exception.
 */
using Dymanagr;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

namespace DaYinDll
{
    public partial class DaYinDll
    {
        /// <summary>
        /// 调用前台APi接口
        /// </summary>
        public bool CheckUse(string json)
        {
            // Created before the try, so every branch shares this instance for its getItem lookup
            // and its add calls.
            Managr agr = new Managr();

            try
            {
                // The result is dynamic, so a missing or misnamed field is only noticed at
                // runtime; bad JSON or such a failure goes to the catch and gives false.
                dynamic data = JsonConvert.DeserializeObject(json);
                // Action names are compared exactly, so a different spelling or case matches no
                // branch and falls through to return false.
                if (data.action == "CheckIn")
                {
                    // IDCardJsonText holds JSON as a string, so it must be deserialized a second
                    // time before its fields can be read.
                    dynamic idcardinfo = JsonConvert.DeserializeObject(data.IDCardJsonText.ToString());
                    string idpic = "";
                    if (idcardinfo.photo.ToString().Contains("base64,"))
                    {
                        // Strips a data-URI prefix, keeping only the base64 payload; for
                        // "data:image/jpeg;base64,ABC", IndexOf returns 16, plus 7 gives 23, and
                        // Remove leaves "ABC".
                        idpic = idcardinfo.photo.ToString().Remove(0, idcardinfo.photo.ToString().IndexOf("base64,") + 7);
                    }
                    else
                    {
                        idpic = idcardinfo.photo.ToString();
                    }

                    #region 入住上传记录
                    DyMode.Mode model = new DyMode.Mode();

                    model.DREAD = "0";
                    model.INAME = idcardinfo.name;
                    // Only the exact value "男" gives "1"; any other gender value, or a missing
                    // one, gives "2".
                    model.ISEX = idcardinfo.gender == "男" ? "1" : "2";
                    model.IBIRTHDAY = idcardinfo.birthday;
                    model.IDTYPE = "11";
                    model.IDCODE = idcardinfo.identification;
                    model.IADDRESS = idcardinfo.address;
                    // Takes the first six characters of the identification number; an ID shorter
                    // than six throws, so the request ends in the catch and returns false.
                    model.IDISTRICTID = idcardinfo.identification.ToString().Substring(0, 6);
                    model.IGUESTTYPE = "100";
                    model.IROOMID = data.roomNumber.ToString();
                    model.ILWAITER = "大堂经理";
                    // Minute-precision local time with no separators, e.g. 2:05 PM on 3 January
                    // 2024 becomes "202401031405".
                    model.ILTIME = DateTime.Now.ToString("yyyyMMddHHmm");
                    model.IPHOTO = idpic;
                    model.IDPHOTO = "/9j/4AAQSkZJRgABAQEAYABgAAD/4QAiRXhpZgAATU0AKgAAAAgAAQESAAMAAAABAAEAAAAAAAD/2wBDAAIBAQIBAQICAgICAgICAwUDAwMDAwYEBAMFBwYHBwcGBwcICQsJCAgKCAcHCg0KCgsMDAwMBwkODw0MDgsMDAz/2wBDAQICAgMDAwYDAwYMCAcIDAwMDAwMDAwMDAwMDAwMDAwMDAwMDAwMDAwMDAwMDAwMDAwMDAwMDAwMDAwMDAwMDAz/wAARCAAyADIDASIAAhEBAxEB/8QAHwAAAQUBAQEBAQEAAAAAAAAAAAECAwQFBgcICQoL/8QAtRAAAgEDAwIEAwUFBAQAAAF9AQIDAAQRBRIhMUEGE1FhByJxFDKBkaEII0KxwRVS0fAkM2JyggkKFhcYGRolJicoKSo0NTY3ODk6Q0RFRkdISUpTVFVWV1hZWmNkZWZnaGlqc3R1dnd4eXqDhIWGh4iJipKTlJWWl5iZmqKjpKWmp6ipqrKztLW2t7i5usLDxMXGx8jJytLT1NXW19jZ2uHi4+Tl5ufo6erx8vP09fb3+Pn6/8QAHwEAAwEBAQEBAQEBAQAAAAAAAAECAwQFBgcICQoL/8QAtREAAgECBAQDBAcFBAQAAQJ3AAECAxEEBSExBhJBUQdhcRMiMoEIFEKRobHBCSMzUvAVYnLRChYkNOEl8RcYGRomJygpKjU2Nzg5OkNERUZHSElKU1RVVldYWVpjZGVmZ2hpanN0dXZ3eHl6goOEhYaHiImKkpOUlZaXmJmaoqOkpaanqKmqsrO0tba3uLm6wsPExcbHyMnK0tPU1dbX2Nna4uPk5ebn6Onq8vP09fb3+Pn6/9oADAMBAAIRAxEAPwD9/KKKKACiiigAooooAKKKKACiiigAooooAKKKKACiiigAooooAKKKKACiiigAooooAKKKKACiiigAooooAKKKKAP/2Q==";
                    model.ICOUNTRY = "CHN";
                    model.INATION = agr.getItem("0201", idcardinfo.folk.ToString());
                    model.ISUMMARY = "终端机自助入住";
                    model.ISTATUS = "2";
                    model.ICOMPANY = "NOT HAS DRIVES";
                    model.IRESULT = "1";
                    model.ITHRESHOLD = "1";
                    model.IDEGREE = "1";
                    // The order key joins room, identification and serial number as plain strings;
                    // room "808", ID "X" and serial "5" give "808X5". Check-out rebuilds the same
                    // key to match this record.
                    model.IORDERNO = data.roomNumber.ToString() + idcardinfo.identification.ToString() + data.serialNumber.ToString();
                    agr.add(model);

                    #endregion

                    return true;
                }
                if (data.action == "CheckOut")
                {
                    // Check-out reads only the name and identification number from the card data.
                    dynamic idcardinfo = JsonConvert.DeserializeObject(data.IDCardJsonText.ToString());

                    #region 退房
                    DyMode.Mode model = new DyMode.Mode();

                    model.DREAD = "0";

                    // Uses the check-in key formula, so it matches the earlier record only if
                    // roomNumber and serialNumber are sent unchanged.
                    model.IORDERNO = data.roomNumber.ToString() + idcardinfo.identification.ToString() + data.serialNumber.ToString();
                    model.INAME = idcardinfo.name;
                    model.ISTATUS = "3";
                    model.IETIME = DateTime.Now.ToString("yyyyMMddHHmm");
                    model.IEWAITER = "大堂经理";
                    agr.add(model);

                    #endregion

                    return true;
                }
                // A room change is recorded as a check-out of roomNumber followed by a fresh
                // check-in to newRoomNumber, both under the same serialNumber.
                if (data.action == "CheckChange")
                {
                    dynamic idcardinfo = JsonConvert.DeserializeObject(data.IDCardJsonText.ToString());

                    #region 退房
                    DyMode.Mode model = new DyMode.Mode();

                    model.DREAD = "0";

                    model.IORDERNO = data.roomNumber.ToString() + idcardinfo.identification.ToString() + data.serialNumber.ToString();
                    model.INAME = idcardinfo.name;
                    model.ISTATUS = "3";
                    model.IETIME = DateTime.Now.ToString("yyyyMMddHHmm");
                    model.IEWAITER = "大堂经理";
                    agr.add(model);

                    #endregion

                    // Blocks the calling thread for ten seconds between the check-out and the new
                    // check-in, so a CheckChange call takes at least that long to return.
                    Thread.Sleep(10000);
                    #region 换房入住上传记录

                    string idpic = "";
                    if (idcardinfo.photo.ToString().Contains("base64,"))
                    {
                        idpic = idcardinfo.photo.ToString().Remove(0, idcardinfo.photo.ToString().IndexOf("base64,") + 7);
                    }
                    else
                    {
                        idpic = idcardinfo.photo.ToString();
                    }

                    #region 入住上传记录
                    DyMode.Mode model2 = new DyMode.Mode();

                    model2.DREAD = "0";
                    model2.INAME = idcardinfo.name;
                    model2.ISEX = idcardinfo.gender == "男" ? "1" : "2";
                    model2.IBIRTHDAY = idcardinfo.birthday;
                    model2.IDTYPE = "11";
                    model2.IDCODE = idcardinfo.identification;
                    model2.IADDRESS = idcardinfo.address;
                    model2.IDISTRICTID = idcardinfo.identification.ToString().Substring(0, 6);
                    model2.IGUESTTYPE = "100";
                    // The new record uses newRoomNumber; roomNumber was already used for the
                    // check-out above.
                    model2.IROOMID = data.newRoomNumber.ToString();
                    model2.ILWAITER = "大堂经理";
                    model2.ILTIME = DateTime.Now.ToString("yyyyMMddHHmm");
                    model2.IPHOTO = idpic;
                    model2.IDPHOTO = "/9j/4AAQSkZJRgABAQEAYABgAAD/4QAiRXhpZgAATU0AKgAAAAgAAQESAAMAAAABAAEAAAAAAAD/2wBDAAIBAQIBAQICAgICAgICAwUDAwMDAwYEBAMFBwYHBwcGBwcICQsJCAgKCAcHCg0KCgsMDAwMBwkODw0MDgsMDAz/2wBDAQICAgMDAwYDAwYMCAcIDAwMDAwMDAwMDAwMDAwMDAwMDAwMDAwMDAwMDAwMDAwMDAwMDAwMDAwMDAwMDAwMDAz/wAARCAAyADIDASIAAhEBAxEB/8QAHwAAAQUBAQEBAQEAAAAAAAAAAAECAwQFBgcICQoL/8QAtRAAAgEDAwIEAwUFBAQAAAF9AQIDAAQRBRIhMUEGE1FhByJxFDKBkaEII0KxwRVS0fAkM2JyggkKFhcYGRolJicoKSo0NTY3ODk6Q0RFRkdISUpTVFVWV1hZWmNkZWZnaGlqc3R1dnd4eXqDhIWGh4iJipKTlJWWl5iZmqKjpKWmp6ipqrKztLW2t7i5usLDxMXGx8jJytLT1NXW19jZ2uHi4+Tl5ufo6erx8vP09fb3+Pn6/8QAHwEAAwEBAQEBAQEBAQAAAAAAAAECAwQFBgcICQoL/8QAtREAAgECBAQDBAcFBAQAAQJ3AAECAxEEBSExBhJBUQdhcRMiMoEIFEKRobHBCSMzUvAVYnLRChYkNOEl8RcYGRomJygpKjU2Nzg5OkNERUZHSElKU1RVVldYWVpjZGVmZ2hpanN0dXZ3eHl6goOEhYaHiImKkpOUlZaXmJmaoqOkpaanqKmqsrO0tba3uLm6wsPExcbHyMnK0tPU1dbX2Nna4uPk5ebn6Onq8vP09fb3+Pn6/9oADAMBAAIRAxEAPwD9/KKKKACiiigAooooAKKKKACiiigAooooAKKKKACiiigAooooAKKKKACiiigAooooAKKKKACiiigAooooAKKKKAP/2Q==";
                    model2.ICOUNTRY = "CHN";
                    model2.INATION = agr.getItem("0201", idcardinfo.folk.ToString());
                    model2.ISUMMARY = "终端机自助入住";
                    model2.ISTATUS = "2";
                    model2.ICOMPANY = "NOT HAS DRIVES";
                    model2.IRESULT = "1";
                    model2.ITHRESHOLD = "1";
                    model2.IDEGREE = "1";
                    // The new key differs from the closed one only in its room part, e.g. "808X5"
                    // becomes "912X5" when moving to room 912.
                    model2.IORDERNO = data.newRoomNumber.ToString() + idcardinfo.identification.ToString() + data.serialNumber.ToString();
                    agr.add(model2);

                    #endregion

                    #endregion

                    return true;
                }
            }
            catch (Exception ex)
            {
                // The exception is written to the console as JSON and not rethrown, so the caller
                // learns of the failure only through the false result.
                Console.WriteLine(JsonConvert.SerializeObject(ex));
            }
            // Reached for unrecognised actions and after any caught exception; a record already
            // added before the failure stays added.
            return false;
        }

    }
}
