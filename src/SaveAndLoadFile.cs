/*
 * Holds a file as a list of text lines, each a JSON object, loaded on construction by the virtual
 * LoadLines. SaveLines serializes one dictionary into a given line and rewrites the whole file;
 * GetDictionaryFromLine parses one line and also keeps the result in dictionary, replacing the
 * previous one.
 */
using System.Collections.Generic;
using System.IO;
using MiniJSON;

public class SaveAndLoadFile
{
	
	public string FileName;
	public List<string> lines = new List<string>();
	public Dictionary<string, object> dictionary = new Dictionary<string, object>();

	public SaveAndLoadFile(string fileName, string stringToFillEmptyLines)
	{
		FileName = fileName;
		LoadLines(stringToFillEmptyLines);
	}
	
	public virtual void SaveLines(Dictionary<string, object> _dictionary, int lineNumber)
	{
		lines[lineNumber] = Json.Serialize(_dictionary);
		StreamWriter writer = new StreamWriter(FileName);
		foreach (string line in lines)
		{
			writer.WriteLine(line);
		}
		writer.Close();
	}
	

	public virtual void LoadLines(string stringToFillEmptyLines="{}")
	{
		lines.Clear();
		if (File.Exists(FileName))
		{
			string line;
			StreamReader reader = new StreamReader(FileName);
			while ((line = reader.ReadLine()) != null)
			{
				lines.Add(line);
			}
			reader.Close();
		}
		else
		{
			// A missing file yields 200 filler lines, "{}" by default, so indexes 0 to 199 can be
			// read and saved before the file exists.
			for (int i=0; i<200; i++) lines.Add(stringToFillEmptyLines);
		}
	}
	
	
	
	public Dictionary<string, object> GetDictionaryFromLine(int lineNumber)
	{
		dictionary = Json.Deserialize(lines[lineNumber]) as Dictionary<string, object>;
		return dictionary;
	}
	
}
