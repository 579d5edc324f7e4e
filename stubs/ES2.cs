// Stand-in for Easy Save 2 (ES2): "file?tag=name" keeps one entry per tag in one JSON file per file
// name under Application.persistentDataPath, so saved values are read back after a restart.
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using UnityEngine;

public static class ES2
{
	static readonly JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true };

	static (string file, string tag) Split(string path)
	{
		string[] parts = path.Split("?tag=");
		return (Path.Combine(Application.persistentDataPath, parts[0]), parts[1]);
	}

	static Dictionary<string, JsonElement> Read(string file) =>
		File.Exists(file) ? JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(File.ReadAllText(file)) : new Dictionary<string, JsonElement>();

	public static bool Exists(string path)
	{
		var (file, tag) = Split(path);
		return Read(file).ContainsKey(tag);
	}

	public static void Save<T>(T value, string path)
	{
		var (file, tag) = Split(path);
		Dictionary<string, JsonElement> entries = Read(file);
		entries[tag] = JsonSerializer.SerializeToElement(value, options);
		Directory.CreateDirectory(Path.GetDirectoryName(file));
		File.WriteAllText(file, JsonSerializer.Serialize(entries));
	}

	public static T Load<T>(string path)
	{
		var (file, tag) = Split(path);
		return Read(file)[tag].Deserialize<T>(options);
	}
}
