/*
 * Hashes text with SHA1 or MD5 over its UTF-8 bytes and reports UTF-8 byte lengths. Both hashes
 * share toHex for the lowercase hex form.
 */
using System.Security.Cryptography;
using System.Text;

/// <summary>
/// 字符串摘要与长度
/// </summary>
public static class StringConvert
{
    /// <summary>
    /// UTF-8 字节的 SHA1，小写十六进制
    /// </summary>
    public static string SHA1(string text)
    {
        using (var sha1 = System.Security.Cryptography.SHA1.Create())
        {
            // Null text hashes the same as the empty string.
            return toHex(sha1.ComputeHash(Encoding.UTF8.GetBytes(text ?? string.Empty)));
        }
    }

    /// <summary>
    /// UTF-8 字节的 MD5，小写十六进制
    /// </summary>
    public static string MD5(string text)
    {
        using (var md5 = System.Security.Cryptography.MD5.Create())
        {
            return toHex(md5.ComputeHash(Encoding.UTF8.GetBytes(text ?? string.Empty)));
        }
    }

    /// <summary>
    /// UTF-8 字节数
    /// </summary>
    public static int GetUTF8Length(string text)
    {
        // Counts bytes, not characters: "abc" gives 3, and a single CJK character such as 中 also
        // gives 3.
        return text == null ? 0 : Encoding.UTF8.GetByteCount(text);
    }

    private static string toHex(byte[] bytes)
    {
        StringBuilder builder = new StringBuilder(bytes.Length * 2);
        foreach (byte b in bytes)
        {
            // "x2" pads each byte to two lowercase digits, so 10 becomes "0a" and the result is
            // twice as many characters as bytes.
            builder.Append(b.ToString("x2"));
        }
        return builder.ToString();
    }
}
