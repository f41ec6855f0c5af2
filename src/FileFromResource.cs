/*
 * Reads a saved table of JSON lines from a Unity Resources text asset named FileName, but writes
 * it back to SaveLoadManager.prefixDataPath/FileName.txt, outside the asset. The base constructor
 * calls LoadLines virtually, so constructing this class loads the asset at once.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using MiniJSON;


public class FileFromResource : SaveAndLoadFile
{
	public FileFromResource(string fileName, string stringToFillEmptyLines) : base(fileName, stringToFillEmptyLines) {}
	public override void SaveLines(Dictionary<string, object> _dictionary, int lineNumber)
	{
		lines[lineNumber] = Json.Serialize(_dictionary);
		StreamWriter writer = new StreamWriter(SaveLoadManager.prefixDataPath+"/"+FileName+".txt");
		foreach (string line in lines)
		{
			writer.WriteLine(line);
		}
		writer.Close();
	}
	
	
	public override void LoadLines(string stringToFillEmptyLines="{}")
	{
		// No padding here: lines holds exactly the asset's lines, so SaveLines needs a lineNumber
		// below that count.
		lines.Clear();
		string line;
		TextAsset textAsset = (TextAsset)Resources.Load(FileName, typeof(TextAsset));
		Debug.Log("FileName   " + FileName);
		Debug.Log(" textAsset.text.Length   " + textAsset.text.Length);
		StringReader reader = new StringReader(textAsset.text);
		while ((line = reader.ReadLine()) != null)
		{
			lines.Add(line);
		}
		reader.Close();
	}
	
	
	
	public new virtual Dictionary<string, object> GetDictionaryFromLine(int lineNumber)
	{
		dictionary = Json.Deserialize(lines[lineNumber]) as Dictionary<string, object>;
		return dictionary;
	}
	
}
