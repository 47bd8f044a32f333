/*
 * Writes and reads an XML envelope around an AES-encrypted string, with an MD5 of the ciphertext
 * for integrity checking. EncryptXmlStringAndSave optionally appends a gallery marker to the
 * plaintext, encrypts it, hashes the ciphertext, and saves a document whose root holds Header,
 * MD5, Encrypted and an optional Picture element. GetDecryptedStringFromXml reverses these steps:
 * it matches the Header text, recomputes the MD5 over the Encrypted text, decrypts, and for
 * gallery files checks and strips the marker. A file round-trips only when both calls use the same
 * root name, header, key, iv and gallery flags.
 */
using System;
using System.Runtime.CompilerServices;
using System.Xml;

using Common.Exceptions;

namespace Common.Utilities
{
    /// <summary>
    /// Utilities to do encrypted agenda file input & output
    /// </summary>
    public class XmlCrypter
    {
        /// <summary>
        /// Encrypt an xml in string format and save it to xml file
        /// </summary>
        /// <param name="xmlString">xml in string format that need to be encrypted</param>
        /// <param name="fileHeaderString">file header string, e.g. JALVALIN Agenda File</param>
        /// <param name="rootElementName">root element name, e.g. Agenda</param>
        /// <param name="saveFilename">filename to be saved</param>
        /// <exception cref="Exception">Function errors</exception>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void EncryptXmlStringAndSave(string xmlString, string fileHeaderString, string rootElementName, string key, byte[] iv, string saveFilename, long picSize = -1, string picBase64 = null, bool isGallery = false, bool isUserGallery = false)
        {
            string encryptedString;
            string md5;
            string text;
            XmlDocument doc;
            XmlElement sizeElement;

            try
            {
                AesCrypter crypter = new AesCrypter(key, iv);

                // This marker must match the one GetDecryptedStringFromXml looks for at the end of
                // the decrypted text, so changing it stops existing gallery files from reading
                // back.
                string file = "<File>";
                if (isUserGallery)
                    file = "<UserFile>";

                string stringToEncrypt;

                if (isGallery)
                {
                    stringToEncrypt = xmlString + file;
                }
                else
                {
                    stringToEncrypt = xmlString;
                }

                // The marker is added before Trim, so only leading whitespace of xmlString is
                // removed when gallery mode is on.
                encryptedString = crypter.Encrypt(stringToEncrypt.Trim());
            }
            catch (Exception)
            {
                throw;
            }
            try
            {
                // The hash covers the ciphertext rather than the plaintext, so the reader can
                // verify the file before decrypting it.
                md5 = Md5Crypter.MD5OfStringUTF8(encryptedString);
            }
            catch (Exception)
            {
                throw;
            }
            try
            {
                // The names and header are concatenated without escaping, so rootElementName must
                // be a valid XML element name and fileHeaderString must not contain markup
                // characters, or LoadXml throws.
                text = "<" + rootElementName + "><Header>" + fileHeaderString + "</Header></" + rootElementName + ">";
            }
            catch (Exception)
            {
                throw;
            }
            try
            {
                doc = new XmlDocument();
                doc.LoadXml(text);
            }
            catch (Exception)
            {
                throw;
            }
            try
            {
                XmlNode parentElement = doc[rootElementName];

                XmlElement md5Element = doc.CreateElement("MD5");
                md5Element.InnerText = md5;
                parentElement.AppendChild(md5Element);

                XmlElement encryptElement = doc.CreateElement("Encrypted");
                encryptElement.InnerText = encryptedString;
                parentElement.AppendChild(encryptElement);

                // Picture data is written only when both conditions hold; the default picSize of
                // -1, or a size of 0, skips it even if picBase64 is supplied.
                if (picSize > 0 && picBase64 != null)
                {
                    XmlElement pictureElement = doc.CreateElement("Picture");

                    sizeElement = doc.CreateElement("PicSize");
                    sizeElement.InnerText = picSize.ToString();
                    pictureElement.AppendChild(sizeElement);

                    XmlElement picBase64Element = doc.CreateElement("PicBase64");
                    picBase64Element.InnerText = picBase64;
                    pictureElement.AppendChild(picBase64Element);

                    parentElement.AppendChild(pictureElement);
                }
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message + "the third stage");
            }
            try
            {
                doc.Save(saveFilename);
            }
            catch(Exception ex)
            {
                throw new Exception(ex.Message + "the fourth stage");

            }
        }

        /// <summary>
        /// Retrieve decrypted string from an xml file
        /// </summary>
        /// <param name="filename">filename of the agenda file</param>
        /// <param name="fileHeaderString">file header string, e.g. JALVALIN Agenda File</param>
        /// <param name="rootElementName">root element name, e.g. Agenda</param>
        /// <returns>decrypted string from original xml file</returns>
        /// <exception cref="Exception">Function errors</exception>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string GetDecryptedStringFromXml(string filename, string fileHeaderString, string rootElementName, string key, byte[] iv, bool isGallery = false, bool isUserGallery = false)
        {
            XmlDocument doc;
            string decrptedString;

            doc = new XmlDocument();
            try
            {
                doc.Load(filename);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message + "It's in the loaded stage...");
            }

            // If the root or any of its Header, MD5 or Encrypted children is missing, the indexer
            // returns null and these lines throw a NullReferenceException instead of the
            // authorization error.
            if (!doc[rootElementName]["Header"].InnerText.Trim().Equals(fileHeaderString))
                throw (new Exception("Not Authorized Agenda File"));

            String md5FromXml = doc[rootElementName]["MD5"].InnerText.Trim();
            String encryptedStringFromXml = doc[rootElementName]["Encrypted"].InnerText.Trim();
            // The hash is recomputed over the trimmed text, which matches the writer's hash as
            // long as the stored ciphertext has no surrounding whitespace of its own.
            string md5Generated = Md5Crypter.MD5OfStringUTF8(encryptedStringFromXml);
            if (!md5FromXml.Equals(md5Generated))
                throw new Md5VerifyFailedException("MD5 verify failed!");
            else
                decrptedString = new AesCrypter(key, iv).Decrypt(encryptedStringFromXml);

            // Non-gallery reads return the plaintext as is, so a file written with isGallery but
            // read without it still ends with its marker.
            if (!isGallery)
                return decrptedString;

            string file = "<File>";
            if (isUserGallery)
                file = "<UserFile>";

            // A flag mismatch fails here: "<UserFile>" does not end with "<File>", so a user
            // gallery file read as a system gallery is rejected.
            if (!decrptedString.EndsWith(file, StringComparison.Ordinal))
            {
                if (isUserGallery)
                    throw new GalleryTypeWrongException(GalleryTypeWrongType.User, filename, "");
                throw new GalleryTypeWrongException(GalleryTypeWrongType.System, filename, "");
            }

            // Strips the marker, e.g. "abc<File>" has length 9, and 9 - 6 leaves "abc".
            return decrptedString.Substring(0, decrptedString.Length - file.Length);
        }

    }
}
