namespace Autodesk.Factory.DataManagement
{
   using System;
   using System.IO;
   using System.IO.Compression;
   using System.Text;

   /// <summary>
   /// Provides helper methods for string compression
   /// </summary>
   public static class StringCompression
   {
      /// <summary>
      /// Compresses a string into a different string representing binary data
      /// </summary>
      /// <param name="uncompressedString">The string to compress</param>
      /// <returns>A base64 string representing the compressed data</returns>
      public static string Compress(string uncompressedString)
      {
         byte[] compressedBytes;

         // UTF-8 encoding. A null input throws ArgumentNullException from GetBytes.
         using (var uncompressedStream = new MemoryStream(Encoding.UTF8.GetBytes(uncompressedString)))
         {
            var compressedStream = new MemoryStream();

            // setting the leaveOpen parameter to true to ensure that compressedStream will not be closed when compressorStream is disposed
            // this allows compressorStream to close and flush its buffers to compressedStream and guarantees that compressedStream.ToArray() can be called afterward
            // although MSDN documentation states that ToArray() can be called on a closed MemoryStream, I don't want to rely on that very odd behavior should it ever change
            using (var compressorStream = new DeflateStream(compressedStream, CompressionLevel.Fastest, true))
            {
               // Raw deflate with no zlib or gzip header, so only a DeflateStream can read it
               // back, as Decompress does.
               uncompressedStream.CopyTo(compressorStream);
            }

            // call compressedStream.ToArray() after the enclosing DeflateStream has closed and flushed its buffer to compressedStream
            compressedBytes = compressedStream.ToArray();
         }

         // Base64 keeps the result storable as text at about 4/3 the byte size. Example: 3
         // compressed bytes become 4 characters.
         return Convert.ToBase64String(compressedBytes);
      }

      /// <summary>
      /// Decompresses a string into a different string representing binary data
      /// </summary>
      /// <param name="compressedString">The string to decompress</param>
      /// <returns>A UTF-8 decoded string representing the decompressed data</returns>
      public static string Decompress(string compressedString)
      {
         byte[] decompressedBytes;

         // Input must be Base64 of raw deflate data. Invalid Base64 throws FormatException. The
         // DeflateStream owns this stream and disposes it.
         var compressedStream = new MemoryStream(Convert.FromBase64String(compressedString));

         using (var decompressorStream = new DeflateStream(compressedStream, CompressionMode.Decompress))
         {
            using (var decompressedStream = new MemoryStream())
            {
               decompressorStream.CopyTo(decompressedStream);

               decompressedBytes = decompressedStream.ToArray();
            }
         }

         // For the output of Compress, this returns the original string.
         return Encoding.UTF8.GetString(decompressedBytes);
      }
   }
}
