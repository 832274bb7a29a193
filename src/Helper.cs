/*
 * Hashes a file's contents with MD5 and returns the digest as 32 lowercase hex characters; any
 * failure, such as a missing file, is rethrown as a plain Exception whose message carries the
 * cause.
 */
using System.IO;
using System.Security.Cryptography;
using System;
using System.Text;

public class Helper
{
    public static string md5file(string file)
    {
        try
        {
            FileStream fs = new FileStream(file, FileMode.Open);
            MD5 md5 = new MD5CryptoServiceProvider();
            byte[] retVal = md5.ComputeHash(fs);
            fs.Close();

            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < retVal.Length; i++)
            {
                sb.Append(retVal[i].ToString("x2"));
            }
            return sb.ToString();
        }
        catch (Exception ex)
        {
            throw new Exception("md5file() fail, error:" + ex.Message);
        }
    }
}
