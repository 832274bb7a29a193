/*
 * Converts Lua source to Base64-encoded AES text and back. CrypyLua walks every .lua file under
 * StreamingAssets/lua, including subfolders, and rewrites each in place with its encrypted text.
 * LuaDecrypt reverses one such string. Both use the same key string, ECB mode and PKCS7 padding,
 * so any change must be made to both methods. Running CrypyLua twice encrypts the already
 * encrypted text again.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Text;
using System;
using System.IO;
using System.Security.Cryptography;

public class LuaCrypt : MonoBehaviour 
{
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    public static void CrypyLua()
    {
        string streamingFilePath = Application.dataPath + "/StreamingAssets/lua/";
        string[] files = Directory.GetFiles(streamingFilePath, "*.lua", SearchOption.AllDirectories);

        for (int i = 0; i < files.Length; ++i)
        {
            string path = files[i].Substring(files[i].IndexOf("Assets"));

            string txt = File.ReadAllText(files[i]);
            txt = LuaEncrypt(txt);

            // FileMode.Open writes from the start without truncating. The Base64 ciphertext is
            // always longer than the original file content, so no old bytes remain.
            FileStream fs = new FileStream(files[i], FileMode.Open);
            byte[] buffer = new UTF8Encoding().GetBytes(txt);
            fs.Write(buffer, 0, buffer.Length);
            fs.Close();
        }
    }

    // AES 加密
    private static string LuaEncrypt(string data)
	{
		byte[] reslut;

        byte[] dataBuffer = System.Text.Encoding.UTF8.GetBytes(data);

        RijndaelManaged rd = new RijndaelManaged();
        // The key is the UTF-8 bytes of this string, so its byte length must be a valid AES key
        // size of 16, 24 or 32.
        rd.Key = System.Text.Encoding.UTF8.GetBytes("REPLACE_WITH_32_CHAR_LUA_AES_KEY");
        // ECB takes no IV, so the key alone is enough to decrypt.
        rd.Mode = CipherMode.ECB;
        rd.Padding = PaddingMode.PKCS7;

        ICryptoTransform cryptoTransform = rd.CreateEncryptor();
        reslut = cryptoTransform.TransformFinalBlock(dataBuffer, 0, dataBuffer.Length);

		return Convert.ToBase64String(reslut);
	}


    // AES解密
    public static string LuaDecrypt(string data)
    {
        string result = "";
        // Input that is not valid Base64 throws FormatException here.
        byte[] dataBuffer = Convert.FromBase64String(data);

        RijndaelManaged rd = new RijndaelManaged();
        rd.Key = System.Text.Encoding.UTF8.GetBytes("REPLACE_WITH_32_CHAR_LUA_AES_KEY");
        rd.Mode = CipherMode.ECB;
        rd.Padding = PaddingMode.PKCS7;

        ICryptoTransform cryptoTransform = rd.CreateDecryptor();
        result = System.Text.Encoding.UTF8.GetString(cryptoTransform.TransformFinalBlock(dataBuffer, 0, dataBuffer.Length));

        return result;
    }
}
