
/// <summary>
/// Compresses a string into bytes, or into a named file at an output path.
/// </summary>
internal interface IZipService : IServiceBase
{
    void CompressStringToFile(string data, string filename, string outFilepath);
    byte[] CompressString(string str);
}
