/*
 * Builds a small gallery XML from a XamlShape file and an image, saves it through XmlCrypter as an
 * encrypted gallery file, then reads the file back with the same header, root name, key and IV and
 * prints the indented XML and the file's MD5. Main returns 0 on success and 2 on a wrong argument
 * count. It returns 1 when the shape file is not recognised or when any step throws, and a thrown
 * exception is also mailed through Email.
 */
using System;
using System.Text;
using System.Xml;
using Common.Gallery;
using Common.Net;
using Common.Utilities;

namespace Example
{
    /// <summary>
    /// Saves a XamlShape file and an image as an encrypted gallery file, opens it again and prints it.
    /// </summary>
    public class Program
    {
        private const string FileHeader = "Example Gallery File";
        private const string RootElementName = "ExampleGallery";
        /// <summary>
        /// Sixteen characters, so AesCrypter's UTF-8 key is 16 bytes, an AES-128 key; Iv is
        /// likewise 16 bytes, one AES block.
        /// </summary>
        private const string Key = "ExampleGalleryK1";
        private static readonly byte[] Iv = Encoding.ASCII.GetBytes("ExampleGalleryIV");

        public static int Main(string[] args)
        {
            if (args.Length != 3)
            {
                Console.Error.WriteLine("usage: mono Example.exe SHAPE_FILE IMAGE_FILE OUTPUT_FILE");
                return 2;
            }
            try
            {
                string shape = GalleryShapeHelper.GetMetroStudioXamlShapeInfo(args[0]);
                if (shape == null)
                {
                    Console.Error.WriteLine(args[0] + " is not a XamlShape file");
                    return 1;
                }
                string image = GalleryShapeHelper.GetImageShapeInfo(args[1]);

                XmlDocument gallery = new XmlDocument();
                XmlElement root = gallery.CreateElement("Gallery");
                gallery.AppendChild(root);
                root.AppendChild(gallery.CreateElement("Shape")).InnerText = shape;
                root.AppendChild(gallery.CreateElement("Image")).InnerText = image;

                // Neither call passes isUserGallery, so both use its default and the gallery type
                // check on reading matches.
                XmlCrypter.EncryptXmlStringAndSave(gallery.OuterXml, FileHeader, RootElementName, Key, Iv, args[2], isGallery: true);
                XmlDocument opened = new XmlDocument();
                opened.LoadXml(XmlCrypter.GetDecryptedStringFromXml(args[2], FileHeader, RootElementName, Key, Iv, true));
                Console.WriteLine(Utilities.XmlToString(opened));
                Console.WriteLine("MD5 of " + args[2] + ": " + Md5Crypter.MD5OfFile(args[2]));
                return 0;
            }
            catch (Exception ex)
            {
                Console.Error.WriteLine("Error: " + ex.Message);
                Email.SendExceptionMail("example@localhost", ex);
                return 1;
            }
        }
    }
}
