/*
 * Turns text into a compact transport form: the UTF-8 bytes of the string are gzipped into a
 * memory stream, and the result is returned as Base64.
 */
using System;
using System.IO;
using System.IO.Compression;
using System.Text;

namespace VMSManagedDevices.Serialization
{
    public static class Helpers
    {
        /// <summary>GZip of the UTF-8 text, as Base64.</summary>
        public static string Compress(string text)
        {
            var output = new MemoryStream();
            // The gzip stream has to be disposed before ToArray, because disposing it writes the
            // last compressed block and the footer; ToArray still works on the closed memory
            // stream.
            using (var gzip = new GZipStream(output, CompressionMode.Compress))
            {
                var bytes = Encoding.UTF8.GetBytes(text ?? "");
                gzip.Write(bytes, 0, bytes.Length);
            }

            return Convert.ToBase64String(output.ToArray());
        }
    }
}
