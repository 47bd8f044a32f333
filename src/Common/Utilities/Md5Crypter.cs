using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace Common.Utilities
{
  /// <summary>
  /// Summary description for Md5Crypter.
  /// </summary>
  public class Md5Crypter
	{
    /// <summary>
    /// Hashes the UTF-8 bytes, so the same text gives a different digest under other encodings.
    /// </summary>
    public static string MD5OfStringUTF8(string str)
    {
      return Md5Crypter.MD5OfString(str, "utf-8");
    }
    
    /// <summary>
    /// Output is always 32 lowercase hex characters, two per byte of the 16-byte MD5 digest.
    /// </summary>
    public static string MD5OfString(string str, string encodingName)
    {
      string retHash,tmpHash;
      int i;
      try
      {
        //convert the string to a byte array and pass that off to the hash function
        byte[] byteHash = Md5Crypter.HashBytes(Encoding.GetEncoding(encodingName).GetBytes(str));
        retHash = "";

        // ToString("x") drops leading zeros, so a byte of 10 gives "a" and is padded to "0a" to
        // keep each byte two characters wide.
        for (i=0;i<byteHash.Length;i++)
        {
          //convert each byte into a string
          tmpHash = byteHash[i].ToString("x");

          //if the string lenght is only 1, then insert a 0 at the beginning
          if (tmpHash.Length < 2)
              tmpHash = "0" + tmpHash;
        
          //add it to the previously computed hash value
          retHash = retHash + tmpHash;
        }     
        return retHash;
      }
      catch(Exception ex)
      {
        // Rethrowing this way resets the exception's stack trace to this method.
        throw ex;
      }
    }
          

    /// <summary>
    /// Hashes the raw file bytes with no encoding step, so any file type works.
    /// </summary>
    public static string MD5OfFile(string filename)
    {
      byte[] inBuffer;
      //open the file, and create a binary reader; the stream is closed whether reading succeeds or fails
      using (FileStream fs = new FileStream(filename, FileMode.Open, FileAccess.Read))
      {
        //read in the contents of the file into a byte array
        inBuffer = new byte[(int)fs.Length];
        // A single Read call may return fewer bytes than asked for; any unread tail of the buffer
        // stays zero and is hashed as such.
        new BinaryReader(fs).Read(inBuffer, 0, (int)fs.Length);
      }

        string retHash, tmpHash;
        int i;
        byte[] byteHash = Md5Crypter.HashBytes(inBuffer);
        retHash = "";

        for (i = 0; i < byteHash.Length; i++)
        {
            //convert each byte into a string
            tmpHash = byteHash[i].ToString("x");

            //if the string lenght is only 1, then insert a 0 at the beginning
            if (tmpHash.Length < 2)
                tmpHash = "0" + tmpHash;

            //add it to the previously computed hash value
            retHash = retHash + tmpHash;
        }
        return retHash;
    }
    /// <summary>
    /// Same as the name overload, but picks the encoding by code page number.
    /// </summary>
    public static string MD5OfString(string str, int encodingCodepage)
    {
      string retHash,tmpHash;
      int i;
      try
      {
        //convert the string to a byte array and pass that off to the hash function
        byte[] byteHash = Md5Crypter.HashBytes(Encoding.GetEncoding(encodingCodepage).GetBytes(str));
        retHash = "";

        for (i=0;i<byteHash.Length;i++)
        {
          //convert each byte into a string
          tmpHash = byteHash[i].ToString("x");

          //if the string lenght is only 1, then insert a 0 at the beginning
          if (tmpHash.Length < 2)
              tmpHash = "0" + tmpHash;
        
          //add it to the previously computed hash value
          retHash = retHash + tmpHash;
        }     
        return retHash;
      }
      catch(Exception ex)
      {
        throw ex;
      }
    }
    
    private static byte[] HashBytes(byte[] data)
    {
        return new MD5CryptoServiceProvider().ComputeHash(data);
    }
	}
}
