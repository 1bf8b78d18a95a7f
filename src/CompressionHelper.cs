using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;

namespace PokemonTTRPG_Lib
{
    public static class CompressionHelper
    {
        /// <summary>
        /// Produces Base64 of raw Deflate data with no zlib or gzip header, and Decompress accepts
        /// only that exact form.
        /// </summary>
        public static string Compress(string uncompressedString)
        {
            byte[] compressedBytes;

            using (var uncompressedStream = new MemoryStream(Encoding.UTF8.GetBytes(uncompressedString)))
            {
                using (var compressedStream = new MemoryStream())
                {
                    // setting the leaveOpen parameter to true to ensure that
                    // compressedStream will not be closed when compressorStream is disposed
                    // this allows compressorStream to close and flush its buffers to compressedStream and guarantees that compressedStream.ToArray() can be called afterward
                    // although MSDN documentation states that ToArray() can be called on a closed MemoryStream, I don't want to rely on that very odd behavior should it ever change
                    using (var compressorStream = new DeflateStream(compressedStream, CompressionLevel.Fastest, true))
                    {
                        uncompressedStream.CopyTo(compressorStream);
                    }

                    // call compressedStream.ToArray() after the enclosing DeflateStream has closed and flushed its buffer to compressedStream
                    compressedBytes = compressedStream.ToArray();
                }
            }

            // Base64 lets the binary output be stored as text with File.WriteAllText.
            return Convert.ToBase64String(compressedBytes);
        }

        /// <summary>
        /// Throws FormatException on input that isn't Base64 and InvalidDataException on bad
        /// Deflate data. LoadData relies on catching these.
        /// </summary>
        public static string Decompress(string compressedString)
        {
            byte[] decompressedBytes;

            // Not wrapped in using because disposing the DeflateStream also disposes this stream.
            var compressedStream = new MemoryStream(Convert.FromBase64String(compressedString));

            using (var decompressorStream = new DeflateStream(compressedStream, CompressionMode.Decompress))
            {
                using (var decompressedStream = new MemoryStream())
                {
                    decompressorStream.CopyTo(decompressedStream);

                    decompressedBytes = decompressedStream.ToArray();
                }
            }

            return Encoding.UTF8.GetString(decompressedBytes);
        }
    }
}
