/*
 * Decodes Base64 text to bytes; Convert.FromBase64String throws FormatException on malformed
 * input.
 */
using System;

namespace SyncComicGlass.Util
{
    public class Base64Util
    {

        public static byte[] getBytes(string base64)
        {
            return Convert.FromBase64String(base64);
            
        }
    }
}
