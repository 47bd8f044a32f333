/*
 * Unit tests of the library helpers: MD5 digests, reading Metro Studio XamlShape files and images
 * from disk, index sorting, string shortening, XML printing and binary serialisation of
 * ClipboardItem. File-based tests write throwaway files under the temp folder and pass their paths
 * in.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using System.Text;
using System.Xml;
using Common.Clipboard;
using Common.Gallery;
using Common.Utilities;
using Xunit;

namespace Common.Tests
{
    public class HelperTests
    {
        private static string TempFile(string content)
        {
            // A GUID name keeps tests from sharing a file; the files are not deleted afterwards.
            string file = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".tmp");
            File.WriteAllText(file, content);
            return file;
        }

        [Fact]
        public void Md5OfTextAndFile()
        {
            // RFC 1321 test vector; its second byte 0x01 needs the leading zero.
            const string abc = "900150983cd24fb0d6963f7d28e17f72";
            Assert.Equal(abc, Md5Crypter.MD5OfStringUTF8("abc"));
            // "abc" is plain ASCII, so UTF-8, us-ascii, code page 65001 and the file all hash the
            // same three bytes.
            Assert.Equal(abc, Md5Crypter.MD5OfString("abc", "us-ascii"));
            Assert.Equal(abc, Md5Crypter.MD5OfString("abc", 65001));
            Assert.Equal(abc, Md5Crypter.MD5OfFile(TempFile("abc")));
        }

        [Fact]
        public void ReadsXamlShapeOfMetroStudioFile()
        {
            string file = TempFile("<Root><Group><Canvas XamlShape=\"  M0,0 L10,10 Z \" /></Group></Root>");

            // The spaces around the attribute value are expected to be trimmed.
            Assert.Equal("M0,0 L10,10 Z", GalleryShapeHelper.GetMetroStudioXamlShapeInfo(file));
        }

        [Theory]
        [InlineData("<Root><Group><Path Data=\"M0,0\" /></Group></Root>")]
        [InlineData("not xml")]
        public void OtherFileIsNotXamlShape(string content)
        {
            // A file without the Canvas element and a file that is not XML both give null, not an
            // exception.
            Assert.Null(GalleryShapeHelper.GetMetroStudioXamlShapeInfo(TempFile(content)));
        }

        [Fact]
        public void ReadsImageAsBase64()
        {
            string file = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".png");
            File.WriteAllBytes(file, new byte[] { 0x89, 0x50, 0x4E, 0x47, 0x00, 0xFF });

            // Six bytes make exactly eight Base64 characters with no padding, since six divides by
            // three.
            Assert.Equal("iVBORwD/", GalleryShapeHelper.GetImageShapeInfo(file));
        }

        [Fact]
        public void MissingImageErrorNamesFile()
        {
            string file = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".png");

            // Assert.Throws matches the exact type, so the helper must throw Exception itself, not
            // a subclass.
            Exception ex = Assert.Throws<Exception>(() => GalleryShapeHelper.GetImageShapeInfo(file));
            Assert.Contains(file, ex.Message);
        }

        [Fact]
        public void SortsFilesAndShapesByIndex()
        {
            List<FileIndexInfo> files = new List<FileIndexInfo>
            {
                new FileIndexInfo(3, "c"), new FileIndexInfo(1, "a"), new FileIndexInfo(2, "b")
            };
            List<ShapeIndexInfo> shapes = new List<ShapeIndexInfo>
            {
                new ShapeIndexInfo(2, "乙", "b", "M1,1"), new ShapeIndexInfo(1, "甲", "a", "M0,0")
            };
            files.Sort();
            shapes.Sort();

            // Sort relies on the index comparison: input order is 3,1,2 and 2,1, and the names
            // play no part.
            Assert.Equal(new[] { "a", "b", "c" }, files.ConvertAll(f => f.Filename));
            Assert.Equal(new[] { "a", "b" }, shapes.ConvertAll(s => s.NameEn));
        }

        [Theory]
        [InlineData("A long gallery name", 10, "A long ...")]
        [InlineData("Short", 10, "Short")]
        [InlineData("Name", 2, "Name")]
        [InlineData(null, 10, null)]
        public void SimplifiesString(string text, int maxLen, string expected)
        {
            // Worked case: "A long gallery name" with 10 becomes its first 7 characters plus
            // "...", 10 in all; text within the limit, a limit of 2 and null come back unchanged.
            Assert.Equal(expected, Utilities.Utilities.GetSimplifiedString(text, maxLen));
        }

        [Fact]
        public void XmlToStringIndents()
        {
            XmlDocument doc = new XmlDocument();
            doc.LoadXml("<Gallery><Shape>Круг</Shape></Gallery>");

            // Replace turns the platform newline into CRLF so the expected text holds on any OS;
            // two-space indentation and the Cyrillic text are expected as is.
            Assert.Equal("<?xml version=\"1.0\"?>\r\n<Gallery>\r\n  <Shape>Круг</Shape>\r\n</Gallery>", Utilities.Utilities.XmlToString(doc).Replace(Environment.NewLine, "\r\n"));
        }

        [Fact]
        public void ClipboardItemSerializes()
        {
            MemoryStream stream = new MemoryStream();
            new BinaryFormatter().Serialize(stream, new ClipboardItem("Star", "M0,0 L5,5"));
            stream.Position = 0;
            ClipboardItem copy = (ClipboardItem)new BinaryFormatter().Deserialize(stream);

            Assert.Equal("Star", copy.Name);
            Assert.Equal("M0,0 L5,5", copy.DiagramString);
        }
    }
}
