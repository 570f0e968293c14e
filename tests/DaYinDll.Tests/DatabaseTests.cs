/*
 * Integration tests that send JSON requests to DaYinDll.CheckUse and then check, through Managr,
 * the guest rows written to the database named by DAYIN_SQL. Each test gets a fresh instance whose
 * serial keeps its order numbers apart from other tests' rows. Rows filters the whole table by an
 * order number built as room, then identification, then serial. Init on the DaYinDll also changes
 * the connection used by a Managr made before it. Because of that, tests that point it at an
 * unreachable server or a one-connection pool must not overlap with other tests.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using Dymanagr;
using DyMode;
using Newtonsoft.Json;
using Xunit;

namespace DaYinDll.Tests
{
    // These reach the database that test.sh starts (the SQL Server stand-in), named by DAYIN_SQL.
    [CollectionDefinition("database", DisableParallelization = true)]
    public class DatabaseCollection { }

    [Collection("database")]
    public class DatabaseTests
    {
        /// <summary>
        /// One small JPEG shared by all tests; the check-in test expects the stored photo to decode
        /// back to this 12 by 8 size.
        /// </summary>
        static readonly string Photo = Jpeg(12, 8);
        static int next;
        readonly Managr agr = new Managr();
        readonly DaYinDll dll = new DaYinDll();
        /// <summary>
        /// Ticks plus a counter that grows with each instance, so two instances made within one
        /// tick still differ; xUnit makes a new instance for every test.
        /// </summary>
        readonly string serial = DateTime.Now.Ticks + "-" + next++;

        public DatabaseTests()
        {
            // Runs before every test, restoring the working database after any test that pointed
            // Init elsewhere.
            dll.Init(Environment.GetEnvironmentVariable("DAYIN_SQL"));
        }

        static string Jpeg(int width, int height)
        {
            using (Bitmap bitmap = new Bitmap(width, height))
            using (MemoryStream stream = new MemoryStream())
            {
                bitmap.Save(stream, ImageFormat.Jpeg);
                return Convert.ToBase64String(stream.ToArray());
            }
        }

        string Json(string action, string room, object card, string newRoom = null)
        {
            // The anonymous property names become the JSON keys; newRoomNumber is serialized as
            // null unless a room change is given.
            return JsonConvert.SerializeObject(new { action, roomNumber = room, newRoomNumber = newRoom, serialNumber = serial, IDCardJsonText = card });
        }

        static object Card(string identification, string gender = "男", string folk = "汉")
        {
            // The photo is sent as a data URI, with its "data:image/jpeg;base64," prefix ahead of
            // the Base64.
            return new { name = "张三", gender, folk, birthday = "19900101", identification, address = "北京市东城区", photo = "data:image/jpeg;base64," + Photo };
        }

        List<Mode> Rows(string orderNo)
        {
            // An empty Mode with -1, 0 fetches every row, so the IORDERNO filter is applied here
            // in memory.
            return agr.find(new Mode(), -1, 0).Where(m => m.IORDERNO == orderNo).ToList();
        }

        [Fact]
        public void CheckIn_RecordsTheGuest()
        {
            Assert.True(dll.CheckUse(Json("CheckIn", "8101", Card("110101199001011234"))));

            // The expected values are the first six digits of the identification as IDISTRICTID, 男
            // as "1", 汉 as "01", and status "2" for a fresh check-in.
            Mode row = Assert.Single(Rows("8101110101199001011234" + serial));
            Assert.Equal("张三", row.INAME);
            Assert.Equal("1", row.ISEX);
            Assert.Equal("110101", row.IDISTRICTID);
            Assert.Equal("8101", row.IROOMID);
            Assert.Equal("01", row.INATION);
            Assert.Equal("2", row.ISTATUS);
            using (Image photo = Image.FromStream(new MemoryStream(Convert.FromBase64String(row.IPHOTO))))
                Assert.Equal(new Size(12, 8), photo.Size);
        }

        [Fact]
        public void CheckInWithCount_TakesTheCardAsJsonString()
        {
            // Here IDCardJsonText is a JSON string rather than a nested object; the int overload
            // answers 1 on success, and 女 is expected as "2" and 回 as "03".
            string card = JsonConvert.SerializeObject(Card("320102198502023456", "女", "回"));
            Assert.Equal(1, dll.CheckUse(Json("CheckIn", "8102", card), 0));

            Mode row = Assert.Single(Rows("8102320102198502023456" + serial));
            Assert.Equal("2", row.ISEX);
            Assert.Equal("03", row.INATION);
        }

        [Fact]
        public void CheckOut_WritesLeavingRowAndGuestLeavesTheRoom()
        {
            // A room named from the serial starts empty, so find(room) sees only this test's
            // guest.
            string room = "R" + serial;
            Assert.True(dll.CheckUse(Json("CheckIn", room, Card("440101199203034567"))));
            Assert.Contains(agr.find(room), m => m.IDCODE == "440101199203034567");

            Assert.True(dll.CheckUse(Json("CheckOut", room, Card("440101199203034567"))));

            // Check-out leaves exactly one status "3" row with a leave time under the same order
            // number, and the room then lists no guest.
            Mode leaving = Assert.Single(Rows(room + "440101199203034567" + serial), m => m.ISTATUS == "3");
            Assert.NotNull(leaving.IETIME);
            Assert.Empty(agr.find(room));
        }

        [Fact]
        public void CheckOutWithCount_WritesLeavingRow()
        {
            string room = "C" + serial;
            Assert.True(dll.CheckUse(Json("CheckIn", room, Card("450101199305056789"))));

            Assert.Equal(1, dll.CheckUse(Json("CheckOut", room, Card("450101199305056789")), 0));

            Assert.Single(Rows(room + "450101199305056789" + serial), m => m.ISTATUS == "3");
            Assert.Empty(agr.find(room));
        }

        [Fact]
        public void RoomGuests_ReleaseTheConnectionWhenARowCannotBeRead()
        {
            string room = "P" + serial;
            // IPHOTO here is three bytes that are not a picture, which the test expects to make
            // reading the room throw.
            agr.add(new Mode { IORDERNO = serial, IROOMID = room, IPHOTO = Convert.ToBase64String(new byte[] { 1, 2, 3 }) });
            try
            {
                // Uses a pool of one connection with a two-second wait. If find kept that
                // connection after throwing, findNum would time out waiting for it instead of
                // counting the row.
                dll.Init(Environment.GetEnvironmentVariable("DAYIN_SQL") + ";Max Pool Size=1;Connect Timeout=2");
                Assert.ThrowsAny<Exception>(() => agr.find(room));
                Assert.Equal(1, agr.findNum(new Mode { IROOMID = room }));
            }
            finally
            {
                // Cleanup uses the plain connection string and runs even when an assertion failed.
                // If left behind, the unreadable row could also break later whole-table finds.
                using (SqlConnection conn = new SqlConnection(Environment.GetEnvironmentVariable("DAYIN_SQL")))
                using (SqlCommand cmd = new SqlCommand("delete T_DYTH_GUEST where IROOMID = @room", conn))
                {
                    cmd.Parameters.AddWithValue("room", room);
                    conn.Open();
                    cmd.ExecuteNonQuery();
                }
            }
        }

        [Fact]
        public void CheckChange_ChecksOutOfOldRoomAndIntoNewRoom()
        {
            string oldRoom = "A" + serial, newRoom = "B" + serial;
            Assert.True(dll.CheckUse(Json("CheckIn", oldRoom, Card("510101198804045678"))));

            Assert.Equal(1, dll.CheckUse(Json("CheckChange", oldRoom, Card("510101198804045678"), newRoom), 0));

            // A change writes a status "3" row beside the status "2" check-in under the old room's
            // order number. It also checks in again under an order number built from the new room.
            Assert.Equal(new[] { "2", "3" }, Rows(oldRoom + "510101198804045678" + serial).Select(m => m.ISTATUS).OrderBy(s => s));
            Assert.Empty(agr.find(oldRoom));
            Mode moved = Assert.Single(agr.find(newRoom));
            Assert.Equal("2", moved.ISTATUS);
            Assert.Equal(newRoom + "510101198804045678" + serial, moved.IORDERNO);
        }

        /// <summary>
        /// The cases are truncated JSON, an action other than the three used above, and a check-in
        /// whose card has a short identification, an empty photo and no birthday or address.
        /// </summary>
        [Theory]
        [InlineData("{\"action\":\"CheckIn\",")]
        [InlineData("{\"action\":\"Reserve\",\"roomNumber\":\"8103\",\"serialNumber\":\"1\",\"IDCardJsonText\":{}}")]
        [InlineData("{\"action\":\"CheckIn\",\"roomNumber\":\"8103\",\"serialNumber\":\"1\",\"IDCardJsonText\":{\"name\":\"李四\",\"gender\":\"男\",\"folk\":\"汉\",\"identification\":\"12345\",\"photo\":\"\"}}")]
        public void BadRequest_IsRefusedAndWritesNothing(string json)
        {
            int before = agr.findNum(new Mode());

            // Each bad request is tried on both overloads: the bool one answers false and the int
            // one -3.
            Assert.False(dll.CheckUse(json));
            Assert.Equal(-3, dll.CheckUse(json, 0));
            Assert.Equal(before, agr.findNum(new Mode()));
        }

        [Fact]
        public void CheckIn_FailsWhenTheDatabaseCannotBeReached()
        {
            // Nothing is expected to answer on port 1 of the loopback address; the two-second
            // timeout keeps the failure quick.
            dll.Init("Data Source=127.0.0.1,1;User ID=sa;Password=stand-in;Connect Timeout=2");

            Assert.False(dll.CheckUse(Json("CheckIn", "8104", Card("110101199001011234"))));
        }

        [Fact]
        public void GetUpdateDeleteAndDeleteByIds_WorkOnWrittenRows()
        {
            foreach (string name in new[] { "甲", "乙", "丙" })
                Assert.Equal(1, agr.add(new Mode { IORDERNO = serial, INAME = name, ISTATUS = "2" }));
            // The checks on 甲 and 乙 below rely on find returning these rows in the order they were
            // added.
            string[] ids = Rows(serial).Select(m => m.ID).ToArray();
            Assert.Equal(3, ids.Length);

            Mode first = agr.get(ids[0]);
            Assert.Equal("甲", first.INAME);
            first.INAME = "丁";
            agr.update(first);
            Assert.Equal("丁", agr.get(ids[0]).INAME);
            Assert.Equal("乙", agr.get(ids[1]).INAME);

            agr.delete(ids[0]);
            // After deletion get still returns a Mode, only with a null ID.
            Assert.Null(agr.get(ids[0]).ID);
            // deleteByIds takes the ids as one comma-separated string.
            agr.deleteByIds(ids[1] + "," + ids[2]);
            Assert.Empty(Rows(serial));
        }

        [Fact]
        public void FindNumAndFind_CountAndPageTheRows()
        {
            agr.add(new Mode { IORDERNO = serial, INAME = "甲" });
            agr.add(new Mode { IORDERNO = serial, INAME = "乙" });
            List<Mode> all = agr.find(new Mode(), -1, 0);

            Assert.Equal(all.Count, agr.findNum(new Mode()));
            // Paging takes a start offset and a count, so 1, 2 should match the second and third
            // rows of the full list.
            Assert.Equal(all.Skip(1).Take(2).Select(m => m.ID), agr.find(new Mode(), 1, 2).Select(m => m.ID));

            Assert.Equal(2, agr.findNum(new Mode { IORDERNO = serial }));
            // Each field set on the Mode narrows the match, while unset fields don't filter.
            Assert.Equal(new[] { "乙" }, agr.find(new Mode { IORDERNO = serial, INAME = "乙" }, -1, 0).Select(m => m.INAME));

            dll.Init("Data Source=127.0.0.1,1;User ID=sa;Password=stand-in;Connect Timeout=2");
            // Unlike CheckUse, which answers false, find lets the SqlException through when the
            // server can't be reached.
            Assert.Throws<SqlException>(() => agr.find(new Mode(), -1, 0));
        }

        [Fact]
        public void Dictionary_GivesCodesAndZeroForUnknownTitle()
        {
            // A title that is not in the list gives "0".
            Assert.Equal("0", agr.getItem("0201", "火星"));
            List<string> codes = agr.getComboxItem("0201").Select(c => c.ToString()).ToList();
            // The list is expected to hold 56 entries, coded "01" to "56" in order.
            Assert.Equal(56, codes.Count);
            Assert.Equal("01", codes[0]);
            Assert.Equal("56", codes[55]);
        }
    }
}
