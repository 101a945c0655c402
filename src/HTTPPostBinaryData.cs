/// <summary>
/// A file sent with a request as a multipart part: field name, content, file name and MIME type.
/// </summary>
public class HTTPPostBinaryData
{
	public HTTPPostBinaryData(string name, byte[] data, string fileName, string mimeType)
	{
		Name = name;
		Data = data;
		FileName = fileName;
		MimeType = mimeType;
	}

	public string Name { get; private set; }
	public byte[] Data { get; private set; }
	public string FileName { get; private set; }
	public string MimeType { get; private set; }
}
