/*
 * The public Encrypt and Decrypt wrap private word-array routines of the same names. Text goes
 * through ToUInt32Array, the in-place cipher and ToByteArray before Base64, and decryption runs
 * the same helpers in reverse. The length word that ToUInt32Array appends on encryption is what
 * ToByteArray checks and strips on decryption, so a wrong key or foreign data gives null whenever
 * the decrypted length word falls out of range.
 */
using System;
using System.Text;

namespace GameLib
{
    /// <summary>
    /// XXTEA 加解密：明文按 UTF-8 取字节，末尾附带明文长度，按 32 位小端字加密，结果为 Base64；
    /// 密钥取 UTF-8 字节，不足 16 字节补 0，超出截断
    /// </summary>
    public static class XXTEA
    {
        private const uint Delta = 0x9E3779B9;

        /// <summary>
        /// 加密文本，返回 Base64 字符串
        /// </summary>
        public static string Encrypt(string text, string key)
        {
            // Null or empty text is returned unchanged rather than encrypted, and Decrypt does the
            // same, so an empty string round-trips.
            if (string.IsNullOrEmpty(text))
            {
                return text;
            }
            // Example: "abc" is 3 bytes, giving one data word plus the length word 3, so the
            // cipher sees 2 words and the Base64 output encodes 8 bytes.
            uint[] data = ToUInt32Array(Encoding.UTF8.GetBytes(text), true);
            Encrypt(data, KeyToUInt32Array(key));
            // includeLength is false here, so every word, the length word included, is written
            // out, giving a multiple of 4 bytes, which Decrypt checks.
            return Convert.ToBase64String(ToByteArray(data, false));
        }

        /// <summary>
        /// 解密 Base64 字符串，返回明文；不是本算法的密文时返回 null
        /// </summary>
        public static string Decrypt(string base64, string key)
        {
            if (string.IsNullOrEmpty(base64))
            {
                return base64;
            }
            byte[] bytes;
            try
            {
                bytes = Convert.FromBase64String(base64);
            }
            catch (FormatException)
            {
                return null;
            }
            // Fewer than 8 bytes can't hold a data word plus the length word, and a length not
            // divisible by 4 can't come from whole words.
            if (bytes.Length < 8 || bytes.Length % 4 != 0)
            {
                return null;
            }
            uint[] data = ToUInt32Array(bytes, false);
            Decrypt(data, KeyToUInt32Array(key));
            byte[] plain = ToByteArray(data, true);
            // plain is null when the length word fails ToByteArray's range check. Bytes that
            // aren't valid UTF-8 are not rejected; they decode with replacement characters.
            return plain == null ? null : Encoding.UTF8.GetString(plain);
        }

        /// <summary>
        /// (p &amp; 3) ^ e picks one of the four key words, which is why the key is always expanded
        /// to exactly four words.
        /// </summary>
        private static uint MX(uint sum, uint y, uint z, int p, uint e, uint[] k)
        {
            return (((z >> 5) ^ (y << 2)) + ((y >> 3) ^ (z << 4))) ^ ((sum ^ y) + (k[(p & 3) ^ e] ^ z));
        }

        private static void Encrypt(uint[] v, uint[] k)
        {
            int n = v.Length;
            // Fewer words get more rounds: 2 words give 6 + 26 = 32 rounds, 13 words give 10, and
            // 53 or more get the minimum of 6.
            int rounds = 6 + 52 / n;
            uint sum = 0;
            // Each word is mixed with both neighbours, and the first word's left neighbour is the
            // last word, so z starts there.
            uint z = v[n - 1];
            uint y;
            while (rounds-- > 0)
            {
                // sum grows by Delta each round and wraps silently in the default unchecked
                // context. e selects this round's key-word rotation.
                sum += Delta;
                uint e = (sum >> 2) & 3;
                int p;
                for (p = 0; p < n - 1; p++)
                {
                    y = v[p + 1];
                    z = v[p] += MX(sum, y, z, p, e, k);
                }
                // The last word wraps around: its right neighbour is the freshly updated v[0], and
                // p equals n - 1 after the loop.
                y = v[0];
                z = v[n - 1] += MX(sum, y, z, p, e, k);
            }
        }

        private static void Decrypt(uint[] v, uint[] k)
        {
            int n = v.Length;
            int rounds = 6 + 52 / n;
            // Decryption starts from the sum encryption ended with, rounds × Delta modulo 2^32. It
            // walks rounds and words backwards, so each addition is undone by a subtraction in
            // reverse order.
            uint sum = unchecked((uint)rounds * Delta);
            uint y = v[0];
            uint z;
            while (rounds-- > 0)
            {
                uint e = (sum >> 2) & 3;
                int p;
                for (p = n - 1; p > 0; p--)
                {
                    z = v[p - 1];
                    y = v[p] -= MX(sum, y, z, p, e, k);
                }
                z = v[n - 1];
                // p is 0 here, and v[0]'s left neighbour is the last word, mirroring the wrap step
                // of encryption.
                y = v[0] -= MX(sum, y, z, p, e, k);
                sum -= Delta;
            }
        }

        private static uint[] KeyToUInt32Array(string key)
        {
            byte[] fixedKey = new byte[16];
            if (!string.IsNullOrEmpty(key))
            {
                byte[] bytes = Encoding.UTF8.GetBytes(key);
                // Example: the key "abc" fills bytes 0 to 2 and leaves the other 13 bytes zero,
                // while a key of 20 UTF-8 bytes keeps only its first 16.
                Array.Copy(bytes, fixedKey, Math.Min(bytes.Length, 16));
            }
            return ToUInt32Array(fixedKey, false);
        }

        private static uint[] ToUInt32Array(byte[] data, bool includeLength)
        {
            // The byte count is rounded up to whole words: 5 bytes take 2 words, the second padded
            // with zeros.
            int n = (data.Length + 3) / 4;
            uint[] result = new uint[includeLength ? n + 1 : n];
            if (includeLength)
            {
                // The true byte length goes into the extra final word so decryption can drop the
                // padding.
                result[n] = (uint)data.Length;
            }
            for (int i = 0; i < data.Length; i++)
            {
                // Byte i lands in word i / 4 at bit offset 8 × (i % 4), least significant first:
                // bytes 01 02 03 04 make 0x04030201.
                result[i >> 2] |= (uint)data[i] << ((i & 3) << 3);
            }
            return result;
        }

        private static byte[] ToByteArray(uint[] data, bool includeLength)
        {
            int n = data.Length << 2;
            if (includeLength)
            {
                // m is the stored length and n - 4 is the byte capacity of the data words; a valid
                // length is at most 3 bytes short of that capacity. Example: with 3 data words (12
                // bytes), m must be 9 to 12.
                int m = (int)data[data.Length - 1];
                n -= 4;
                if (m < n - 3 || m > n)
                {
                    return null;
                }
                n = m;
            }
            byte[] result = new byte[n];
            for (int i = 0; i < n; i++)
            {
                // Reverses the packing: shifting right by 8 × (i % 4) and casting to byte takes
                // the matching 8 bits.
                result[i] = (byte)(data[i >> 2] >> ((i & 3) << 3));
            }
            return result;
        }
    }
}
