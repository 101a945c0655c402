using System;
using System.IO;

public class TextReadWriteEditor
{
	private string relativePath = string.Empty;
	private string file = string.Empty;
	private string fullPath = string.Empty;
	
	public TextReadWriteEditor(string _relativePath, string _file)
	{
		this.relativePath = _relativePath;
		this.file = _file;
        
	}
	
	public string ReadJson()
	{
        // Plain concatenation, so relativePath needs leading and trailing separators: "/Data/" +
        // "a.json" gives <cwd>/Data/a.json.
        fullPath = Directory.GetCurrentDirectory() + this.relativePath + this.file;
		string st = string.Empty;
		try
		{
			// Create an instance of StreamReader to read from a file.
			// The using statement also closes the StreamReader.
			using (StreamReader sr = new StreamReader(fullPath))
			{
				st = sr.ReadToEnd();
			}
		}
		catch (Exception e) 
		{
			// Let the user know what went wrong.
			Console.WriteLine("The file could not be read:");
            Console.WriteLine(e.Message);
		}
		
		// Any failure returns empty, so a missing file looks the same as an empty one.
		return st;
	}
	
	public void WriteJson(string jsonText)
	{
        fullPath = Directory.GetCurrentDirectory() + this.relativePath + this.file;
        try
        {
            // Create an instance of StreamWriter to write to a file.
            // The using statement also closes the StreamWriter.
            using (StreamWriter sr = new StreamWriter(fullPath))
            {
                sr.Write(jsonText);
            }
        }
        catch (Exception e)
        {
            // Let the user know what went wrong.
            Console.WriteLine("The file could not be read:");
            Console.WriteLine(e.Message);
        }
	}
}
