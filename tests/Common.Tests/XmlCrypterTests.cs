/*
 * Round-trip tests of XmlCrypter: a file saved with a header, root name, key and IV must open with
 * the same values and keep an optional picture in plain elements. It must be refused when its
 * header, gallery type or encrypted text does not match. Each test writes to its own temp file.
 */
using System;
using System.IO;
using System.Text;
using System.Xml;
using Common.Exceptions;
using Common.Utilities;
using Xunit;

namespace Common.Tests
{
    public class XmlCrypterTests
    {
        private const string Header = "Test Gallery File";
        private const string Root = "Gallery";
        /// <summary>
        /// Sixteen characters, giving AesCrypter a 16-byte AES-128 key; the IV is one 16-byte
        /// block.
        /// </summary>
        private const string Key = "0123456789abcdef";
        private static readonly byte[] Iv = Encoding.ASCII.GetBytes("fedcba9876543210");
        /// <summary>
        /// The Cyrillic attribute checks that non-ASCII text survives the UTF-8 encryption round
        /// trip.
        /// </summary>
        private const string Xml = "<Shapes><Shape Name=\"Круг\">M0,0 L1,1</Shape></Shapes>";

        private static string TempFile()
        {
            return Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".xml");
        }

        [Fact]
        public void SavesEncryptedFileWithPictureAndOpensIt()
        {
            string file = TempFile();
            // 3 and "AQID" are the picture size and Base64 text, stored beside the cipher text
            // under Picture.
            XmlCrypter.EncryptXmlStringAndSave(Xml, Header, Root, Key, Iv, file, 3, "AQID");

            XmlDocument saved = new XmlDocument();
            saved.Load(file);
            // The Encrypted element must not show the plain XML.
            Assert.DoesNotContain("Shape", saved[Root]["Encrypted"].InnerText);
            Assert.Equal("3", saved[Root]["Picture"]["PicSize"].InnerText);
            Assert.Equal("AQID", saved[Root]["Picture"]["PicBase64"].InnerText);
            Assert.Equal(Xml, XmlCrypter.GetDecryptedStringFromXml(file, Header, Root, Key, Iv));
        }

        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void OpensGalleryOfItsOwnType(bool isUserGallery)
        {
            string file = TempFile();
            XmlCrypter.EncryptXmlStringAndSave(Xml, Header, Root, Key, Iv, file, isGallery: true, isUserGallery: isUserGallery);

            Assert.Equal(Xml, XmlCrypter.GetDecryptedStringFromXml(file, Header, Root, Key, Iv, true, isUserGallery));
        }

        /// <summary>
        /// Saved as system and opened as user gives User, and the reverse gives System: WrongType
        /// names the type that was asked for.
        /// </summary>
        [Theory]
        [InlineData(false, GalleryTypeWrongType.User)]
        [InlineData(true, GalleryTypeWrongType.System)]
        public void RefusesGalleryOfTheOtherType(bool savedAsUserGallery, GalleryTypeWrongType wrongType)
        {
            string file = TempFile();
            XmlCrypter.EncryptXmlStringAndSave(Xml, Header, Root, Key, Iv, file, isGallery: true, isUserGallery: savedAsUserGallery);

            GalleryTypeWrongException ex = Assert.Throws<GalleryTypeWrongException>(
                () => XmlCrypter.GetDecryptedStringFromXml(file, Header, Root, Key, Iv, true, !savedAsUserGallery));
            Assert.Equal(wrongType, ex.WrongType);
            Assert.Equal(file, ex.GalleryDataFileName);
        }

        [Fact]
        public void RefusesFileWithOtherHeader()
        {
            string file = TempFile();
            XmlCrypter.EncryptXmlStringAndSave(Xml, "Other File", Root, Key, Iv, file);

            Exception ex = Assert.Throws<Exception>(() => XmlCrypter.GetDecryptedStringFromXml(file, Header, Root, Key, Iv));
            // The header mismatch is reported as a plain Exception with this exact message.
            Assert.Equal("Not Authorized Agenda File", ex.Message);
        }

        [Fact]
        public void RefusesFileWhoseEncryptedTextChanged()
        {
            string file = TempFile();
            XmlCrypter.EncryptXmlStringAndSave(Xml, Header, Root, Key, Iv, file);
            XmlDocument doc = new XmlDocument();
            doc.Load(file);
            // Valid cipher text under the same key, so decryption succeeds and only the MD5 check
            // of the content can catch the change.
            doc[Root]["Encrypted"].InnerText = new AesCrypter(Key, Iv).Encrypt("<Shapes />");
            doc.Save(file);

            Assert.Throws<Md5VerifyFailedException>(() => XmlCrypter.GetDecryptedStringFromXml(file, Header, Root, Key, Iv));
        }
    }
}
