/*
 * Turns a JSON request into one or two Mode records and passes each to Dymanagr.Managr.add,
 * returning that call's result. The request's action field picks the path. CheckIn builds a full
 * record with ISTATUS 2. CheckOut builds a short record with ISTATUS 3. CheckChange writes a
 * status-3 record for roomNumber, waits ten seconds, then writes a status-2 record for
 * newRoomNumber. Personal data comes from a second JSON document held as text in IDCardJsonText.
 */
using System;
using System.Collections.Generic;


using System.Threading;
using DyMode;
using Newtonsoft.Json;

namespace DaYinDll
{
    public partial class DaYinDll
    {
        /// <summary>
        /// Newtonsoft's dynamic deserialization resolves every field access at run time, so a
        /// missing field or wrong type throws inside the try. The IsSurcess argument is not read.
        /// </summary>
        public int CheckUse(string json, int IsSurcess) {
            // One manager instance serves every add and getItem call made for this request.
            Dymanagr.Managr dyManager = new Dymanagr.Managr();
            try {
                dynamic obj = JsonConvert.DeserializeObject(json);
				if (obj.action == "CheckIn") {
					// IDCardJsonText is itself JSON text, so it is parsed a second time to reach
					// name, gender, birthday, identification, address, photo and folk.
					dynamic idcardinfo = JsonConvert.DeserializeObject(obj.IDCardJsonText.ToString());
                    Mode mode = new Mode();
                    mode.DREAD = "0";
                    string photo = "";
                    // A data-URI prefix is cut off so only the encoded image remains. For example,
                    // 'data:image/jpeg;base64,ABC' has the marker at index 16, so Remove(0, 23)
                    // leaves 'ABC'. A photo without the marker is kept as given.
                    if (idcardinfo.photo.ToString().Contains("base64,"))
                    {
                        photo = idcardinfo.photo.ToString().Remove(0, idcardinfo.photo.ToString().IndexOf("base64,") + 7);
                    }
                    else
                    {
                        photo = idcardinfo.photo.ToString();
                    }
                    mode.IGUESTTYPE = "100";
                    mode.INAME = idcardinfo.name;
                    // ISEX is 1 only when gender equals the fixed string exactly; any other value,
                    // including an empty one, becomes 2.
                    mode.ISEX = idcardinfo.gender == "男" ? "1" : "2";
                    mode.IBIRTHDAY = idcardinfo.birthday;
                    mode.IDTYPE = "11";
                    mode.IDCODE = idcardinfo.identification;
                    mode.IADDRESS = idcardinfo.address;
                    // Takes the first six characters of identification; an identification shorter
                    // than six throws, and the catch turns that into -3.
                    mode.IDISTRICTID = idcardinfo.identification.ToString().Substring(0, 6);
                    mode.IROOMID = obj.roomNumber.ToString();
                    mode.ILWAITER = "大堂经理";
                    // Minute precision with no separators, so a time of 14:05 makes the string end
                    // in 1405.
                    mode.ILTIME = DateTime.Now.ToString("yyyyMMddHHmm");
                    mode.IPHOTO = photo;
                    // IDPHOTO is the same fixed encoded string for every record, whatever the
                    // request holds.
                    mode.IDPHOTO = "/9j/4AAQSkZJRgABAQEAYABgAAD/4QAiRXhpZgAATU0AKgAAAAgAAQESAAMAAAABAAEAAAAAAAD/2wBDAAIBAQIBAQICAgICAgICAwUDAwMDAwYEBAMFBwYHBwcGBwcICQsJCAgKCAcHCg0KCgsMDAwMBwkODw0MDgsMDAz/2wBDAQICAgMDAwYDAwYMCAcIDAwMDAwMDAwMDAwMDAwMDAwMDAwMDAwMDAwMDAwMDAwMDAwMDAwMDAwMDAwMDAwMDAz/wAARCAAyADIDASIAAhEBAxEB/8QAHwAAAQUBAQEBAQEAAAAAAAAAAAECAwQFBgcICQoL/8QAtRAAAgEDAwIEAwUFBAQAAAF9AQIDAAQRBRIhMUEGE1FhByJxFDKBkaEII0KxwRVS0fAkM2JyggkKFhcYGRolJicoKSo0NTY3ODk6Q0RFRkdISUpTVFVWV1hZWmNkZWZnaGlqc3R1dnd4eXqDhIWGh4iJipKTlJWWl5iZmqKjpKWmp6ipqrKztLW2t7i5usLDxMXGx8jJytLT1NXW19jZ2uHi4+Tl5ufo6erx8vP09fb3+Pn6/8QAHwEAAwEBAQEBAQEBAQAAAAAAAAECAwQFBgcICQoL/8QAtREAAgECBAQDBAcFBAQAAQJ3AAECAxEEBSExBhJBUQdhcRMiMoEIFEKRobHBCSMzUvAVYnLRChYkNOEl8RcYGRomJygpKjU2Nzg5OkNERUZHSElKU1RVVldYWVpjZGVmZ2hpanN0dXZ3eHl6goOEhYaHiImKkpOUlZaXmJmaoqOkpaanqKmqsrO0tba3uLm6wsPExcbHyMnK0tPU1dbX2Nna4uPk5ebn6Onq8vP09fb3+Pn6/9oADAMBAAIRAxEAPwD9/KKKKACiiigAooooAKKKKACiiigAooooAKKKKACiiigAooooAKKKKACiiigAooooAKKKKACiiigAooooAKKKKAP/2Q==";
                    mode.ICOUNTRY = "CHN";
                    // INATION is whatever getItem returns for 0201 and the folk text.
                    mode.INATION = dyManager.getItem("0201", idcardinfo.folk.ToString());
                    mode.ISUMMARY = "终端机自助入住";
                    mode.ISTATUS = "2";
                    mode.ICOMPANY = "NOT HAS DRIVES";
                    mode.IRESULT = "1";
                    mode.ITHRESHOLD = "1";
                    mode.IDEGREE = "1";
                    // Joins room number, identification and serialNumber with no separators, e.g.
                    // 801 + identification + 5. The CheckOut and CheckChange paths build it from
                    // the same three fields, so their status-3 records carry the same value.
                    mode.IORDERNO = obj.roomNumber.ToString()+idcardinfo.identification.ToString()+obj.serialNumber.ToString();
                    return dyManager.add(mode);
				} else if (obj.action == "CheckOut") {
					dynamic idcardinfo = JsonConvert.DeserializeObject(obj.IDCardJsonText.ToString());
                    // Only the fields for a status-3 record are set; IETIME and IEWAITER are used
                    // instead of ILTIME and ILWAITER.
                    Mode mode = new Mode();
                    mode.DREAD= "0";
                    mode.IORDERNO= obj.roomNumber+idcardinfo.identification+obj.serialNumber;
                    mode.INAME= idcardinfo.name;
                    mode.ISTATUS= "3";
                    mode.IETIME= DateTime.Now.ToString("yyyyMMddHHmm");
                    mode.IEWAITER= "大堂经理";
                    return dyManager.add(mode);
                } else if (obj.action == "CheckChange") {
					dynamic idcardinfo = JsonConvert.DeserializeObject(obj.IDCardJsonText.ToString());
                    Mode mode2 = new Mode();
                    mode2.DREAD = "0";
                    mode2.IORDERNO = obj.roomNumber.ToString()+idcardinfo.identification.ToString()+obj.serialNumber.ToString();
                    mode2.INAME = idcardinfo.name;
                    mode2.ISTATUS = "3";
                    mode2.IETIME = DateTime.Now.ToString("yyyyMMddHHmm");
                    mode2.IEWAITER = "大堂经理";
                    // The return value of this first add is discarded; only the second add's
                    // result reaches the caller.
                    dyManager.add(mode2);
                    // Blocks the calling thread for ten seconds before the new-room record is
                    // built, so ILTIME below is at least ten seconds later than IETIME above.
                    System.Threading.Thread.Sleep(10000);
                    string photo2 = "";
                    if (idcardinfo.photo.ToString().Contains("base64,"))
                    {
                        photo2 = idcardinfo.photo.ToString().Remove(0, idcardinfo.photo.ToString().IndexOf("base64,") + 7);
                    }
                    else
                    {
                        photo2 = idcardinfo.photo.ToString();
                    }
                    Mode mode3 = new Mode();
                    mode3.DREAD = "0";
                    mode3.IGUESTTYPE = "100";
                    mode3.INAME = idcardinfo.name;
                    mode3.ISEX = idcardinfo.gender == "男" ? "1" : "2";
                    mode3.IBIRTHDAY = idcardinfo.birthday;
                    mode3.IDTYPE = "11";
                    mode3.IDCODE = idcardinfo.identification;
                    mode3.IADDRESS = idcardinfo.address;
                    mode3.IDISTRICTID = idcardinfo.identification.ToString().Substring(0, 6);
                    // The fields match CheckIn except that the room comes from newRoomNumber,
                    // which also begins IORDERNO below.
                    mode3.IROOMID = obj.newRoomNumber.ToString();
                    mode3.ILWAITER = "大堂经理";
                    mode3.ILTIME = DateTime.Now.ToString("yyyyMMddHHmm");
                    mode3.IPHOTO = photo2;
                    mode3.IDPHOTO = "/9j/4AAQSkZJRgABAQEAYABgAAD/4QAiRXhpZgAATU0AKgAAAAgAAQESAAMAAAABAAEAAAAAAAD/2wBDAAIBAQIBAQICAgICAgICAwUDAwMDAwYEBAMFBwYHBwcGBwcICQsJCAgKCAcHCg0KCgsMDAwMBwkODw0MDgsMDAz/2wBDAQICAgMDAwYDAwYMCAcIDAwMDAwMDAwMDAwMDAwMDAwMDAwMDAwMDAwMDAwMDAwMDAwMDAwMDAwMDAwMDAwMDAz/wAARCAAyADIDASIAAhEBAxEB/8QAHwAAAQUBAQEBAQEAAAAAAAAAAAECAwQFBgcICQoL/8QAtRAAAgEDAwIEAwUFBAQAAAF9AQIDAAQRBRIhMUEGE1FhByJxFDKBkaEII0KxwRVS0fAkM2JyggkKFhcYGRolJicoKSo0NTY3ODk6Q0RFRkdISUpTVFVWV1hZWmNkZWZnaGlqc3R1dnd4eXqDhIWGh4iJipKTlJWWl5iZmqKjpKWmp6ipqrKztLW2t7i5usLDxMXGx8jJytLT1NXW19jZ2uHi4+Tl5ufo6erx8vP09fb3+Pn6/8QAHwEAAwEBAQEBAQEBAQAAAAAAAAECAwQFBgcICQoL/8QAtREAAgECBAQDBAcFBAQAAQJ3AAECAxEEBSExBhJBUQdhcRMiMoEIFEKRobHBCSMzUvAVYnLRChYkNOEl8RcYGRomJygpKjU2Nzg5OkNERUZHSElKU1RVVldYWVpjZGVmZ2hpanN0dXZ3eHl6goOEhYaHiImKkpOUlZaXmJmaoqOkpaanqKmqsrO0tba3uLm6wsPExcbHyMnK0tPU1dbX2Nna4uPk5ebn6Onq8vP09fb3+Pn6/9oADAMBAAIRAxEAPwD9/KKKKACiiigAooooAKKKKACiiigAooooAKKKKACiiigAooooAKKKKACiiigAooooAKKKKACiiigAooooAKKKKAP/2Q==";
                    mode3.ICOUNTRY = "CHN";
                    mode3.INATION = dyManager.getItem("0201", idcardinfo.folk.ToString());
                    mode3.ISUMMARY = "终端机自助入住";
                    mode3.ISTATUS = "2";
                    mode3.ICOMPANY = "NOT HAS DRIVES";
                    mode3.IRESULT = "1";
                    mode3.ITHRESHOLD = "1";
                    mode3.IDEGREE = "1";
                    mode3.IORDERNO = obj.newRoomNumber.ToString()+idcardinfo.identification.ToString()+obj.serialNumber.ToString();
                    return dyManager.add(mode3);
                }
            }
            catch (Exception ex) {
                // The exception is serialized to JSON and written to the console; it is not
                // rethrown.
                Console.WriteLine(JsonConvert.SerializeObject(ex));
            }
            // Reached both after any exception and when action matches none of the three values.
            return -3;
        }
    }
}
