/*
 * Writes a string as a single-entry gzip file, storing the given file name in the gzip header.
 */
using System.IO;
using System.Text;
using Ionic;
using Ionic.Crc;
using Ionic.Zip;
using Ionic.Zlib;

public class ZipHelper
{
    public static void CompressStringToFile(string data, string filename, string outFilepath)
    {
        // FileMode.Create overwrites any existing file at outFilepath.
        using (var outFile = new System.IO.FileStream(outFilepath,
                                              System.IO.FileMode.Create,
                                              System.IO.FileAccess.ReadWrite,
                                              System.IO.FileShare.ReadWrite))
        {
            using (GZipStream gzStream = new GZipStream(outFile, Ionic.Zlib.CompressionMode.Compress))
            {
                gzStream.FileName = filename;

                // The nested usings dispose the writer first, then the gzip stream, then the file,
                // so all buffered data is written out before the file closes.
                using (var sw = new System.IO.StreamWriter(gzStream, Encoding.UTF8))
                {
                    sw.Write(data);
                }
            }
        }
    }
}
