/*
 * Compresses text as UTF-8 in one of two ways: as a gzip file on disk, or as an in-memory zip
 * archive returned as bytes.
 */
using Ionic.Zip;
using Ionic.Zlib;
using System.IO;
using System.Text;

public class ZipService : ServiceBase, IZipService
{
    public void CompressStringToFile(string data, string filename, string outFilepath)
    {
        using (FileStream streamToZip = new FileStream(outFilepath, FileMode.Create, FileAccess.ReadWrite, FileShare.ReadWrite))
        {
            using (GZipStream zipStream = new GZipStream(streamToZip, CompressionMode.Compress))
            {
                // Stored in the gzip header as the file name, while outFilepath is where the
                // compressed bytes are written.
                zipStream.FileName = filename;
                // Disposing the writer flushes the text into the gzip stream before the outer
                // streams close.
                using (var sw = new StreamWriter(zipStream, Encoding.UTF8))
                {
                    sw.Write(data);
                }
            }
        }
    }

    public byte[] CompressString(string str)
    {
        using (var zip = new ZipFile(Encoding.UTF8))
        {
            // The archive holds a single entry, Log.txt, containing the whole string.
            zip.AddEntry("Log.txt", str);
            var stream = new MemoryStream();
            zip.Save(stream);
            return stream.ToArray();
        }
    }
}
