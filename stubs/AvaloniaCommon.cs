//======================================================================================
//
// STAND-IN for the maker's shared library (namespace Avalonia.Common), which is not served.
// S3Utils: caller's file and line. Encryptor / CRijndael: real, deterministic AES.
// Licensor: the licence server client. The server can't be had here, so it always refuses.
//
//======================================================================================
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Net.NetworkInformation;
using System.Runtime.CompilerServices;
using System.Security.Cryptography;
using System.Text;
using System.Threading.Tasks;

namespace Avalonia.Common;

public static class S3Utils
{
    public static string __FILE__([CallerFilePath] string strFile = "") => strFile;

    public static int __LINE__([CallerLineNumber] int iLine = 0) => iLine;
}

/// <summary>
/// Pass phrase and salt of the product whose code is set before each use.
/// </summary>
public static class Encryptor
{
    public static string ProductCode = "";

    public static string PassPhrase => ProductCode + ".PassPhrase";

    public static string SaltValue => ProductCode + ".SaltValue";
}

/// <summary>
/// AES with key and IV derived from the pass phrase and salt; cipher text in base64.
/// </summary>
public class CRijndael
{
    private readonly byte[] m_Key;
    private readonly byte[] m_IV;

    public CRijndael(string strPassPhrase, string strSaltValue)
    {
        byte[] keyAndIV = Rfc2898DeriveBytes.Pbkdf2(strPassPhrase, Encoding.UTF8.GetBytes(strSaltValue), 10000, HashAlgorithmName.SHA256, 48);
        m_Key = keyAndIV[..32];
        m_IV = keyAndIV[32..];
    }

    public string EncryptString(string strPlain)
    {
        using Aes aes = Aes.Create();
        aes.Key = m_Key;
        return Convert.ToBase64String(aes.EncryptCbc(Encoding.UTF8.GetBytes(strPlain), m_IV));
    }

    public string DecryptString(string strCipher)
    {
        using Aes aes = Aes.Create();
        aes.Key = m_Key;
        return Encoding.UTF8.GetString(aes.DecryptCbc(Convert.FromBase64String(strCipher), m_IV));
    }

    public string RemoveExtraneousCharacters(string strSerial) => new(strSerial.Where(char.IsLetterOrDigit).ToArray());
}

/// <summary>
/// Client of the licence server. The stand-in refuses every request and sends nothing.
/// </summary>
public static class Licensor
{
    public enum WhichAWSAccount { Account102 }

    public class BucketList
    {
        public List<string> contents = new();
    }

    public static string AssociatedSerialNumber = "";

    public static string AssociatedLicenseKey = "";

    public static bool CanConnectToInternet() => NetworkInterface.GetIsNetworkAvailable();

    public static Task<bool> CanAccessAmazonS3(WhichAWSAccount eAccount) => Task.FromResult(false);

    public static Task<bool> GetObject(WhichAWSAccount eAccount, string strFolder, string strKey) => Task.FromResult(false);

    public static Task<bool> IsDeactivated(WhichAWSAccount eAccount, string strKey) => Task.FromResult(true);

    public static Task<bool> CreateObject(WhichAWSAccount eAccount, string strFolder, string strKey) => Task.FromResult(false);

    public static Task<BucketList> ListBucketContentsAsync(WhichAWSAccount eAccount, string strFolder, string strPrefix)
    {
        return Task.FromException<BucketList>(new HttpRequestException("The licence server refused the request."));
    }
}
