/*
 * Unit tests for the Managr conversion helpers, run without a database. They cover both
 * ConventBitmap overloads, which turn Base64 text into bytes and an image into Base64 JPEG. They
 * also cover how ConventMode maps a raw 37-cell row onto a Mode by column position, and check that
 * getOrder gives digit-only order numbers.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using Dymanagr;
using Xunit;

namespace DaYinDll.Tests
{
    public class ConversionTests
    {
        [Fact]
        public void ConventBitmapString_EmptyGivesNoBytes_Base64GivesItsBytes()
        {
            Assert.Empty(Managr.ConventBitmap(""));
            Assert.Empty(Managr.ConventBitmap((string)null));
            Assert.Equal(new byte[] { 1, 2, 250 }, Managr.ConventBitmap(Convert.ToBase64String(new byte[] { 1, 2, 250 })));
        }

        [Fact]
        public void ConventBitmapImage_NullGivesNull_ImageGivesJpegOfSameSize()
        {
            Assert.Null(Managr.ConventBitmap((Image)null));
            using (Bitmap bitmap = new Bitmap(24, 16))
            {
                string base64 = Managr.ConventBitmap(bitmap);
                using (Image decoded = Image.FromStream(new MemoryStream(Convert.FromBase64String(base64))))
                {
                    Assert.Equal(ImageFormat.Jpeg, decoded.RawFormat);
                    Assert.Equal(bitmap.Size, decoded.Size);
                }
            }
        }

        [Fact]
        public void ConventMode_ReadsCellsInSelectOrder()
        {
            // Each cell starts as "v" plus its index, so a field's expected value names the cell
            // it was read from; IROOMID reads cell 12, hence "v12".
            object[] row = Enumerable.Range(0, 37).Select(i => (object)("v" + i)).ToArray();
            row[0] = 7;
            // Byte arrays in cells 17 and 22 come back as Base64: { 1, 2, 3 } gives "AQID" and {
            // 4, 5 } gives "BAU=".
            row[17] = new byte[] { 1, 2, 3 };
            row[22] = new byte[] { 4, 5 };
            // DBNull in cell 5 and null in cell 36 are both expected to give a null field, not an
            // empty string.
            row[5] = DBNull.Value;
            row[36] = null;

            DyMode.Mode mode = Managr.ConventMode(row);

            Assert.Equal("7", mode.ID);
            Assert.Equal("v1", mode.IORDERNO);
            Assert.Equal("v3", mode.INAME);
            Assert.Null(mode.LASTNAME);
            Assert.Equal("v12", mode.IROOMID);
            Assert.Equal("AQID", mode.IPHOTO);
            Assert.Equal("v21", mode.ISTATUS);
            Assert.Equal("BAU=", mode.IDPHOTO);
            Assert.Equal("v35", mode.DREADTIME);
            Assert.Null(mode.DREADREM);
        }

        [Fact]
        public void GetOrder_IsDigitsAndDoesNotGoBack()
        {
            string first = Managr.getOrder();
            string second = Managr.getOrder();
            Assert.True(first.All(char.IsDigit));
            // Two quick calls may return the same value, so the test asks only that the order
            // never goes back.
            Assert.True(long.Parse(second) >= long.Parse(first));
        }
    }
}
