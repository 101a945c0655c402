/*
 * Reads a stream to its end in 16 KB chunks and returns every byte read; the stream itself is not
 * closed.
 */
using System.IO;

public class Util
{
    public static byte[] ReadStream(Stream _stream)
    {
        byte[] buffer = new byte[16 * 1024];
        using (MemoryStream ms = new MemoryStream())
        {
            int read;
            while ((read = _stream.Read(buffer, 0, buffer.Length)) > 0)
            {
                ms.Write(buffer, 0, read);
            }
            return ms.ToArray();
        }
    }
}
