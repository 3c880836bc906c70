// Stand-in for the Soomla core (namespace Soomla): the entity base of the store's items and the
// key-value storage the store keeps its balances in, here a JSON file of its own under
// Application.persistentDataPath (not PlayerPrefs).
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using UnityEngine;

namespace Soomla
{
	public abstract class SoomlaEntity
	{
		public string ID;

		protected SoomlaEntity(string name, string description, string id)
		{
			ID = id;
		}
	}

	public static class KeyValueStorage
	{
		public const string FileName = "soomla_store.json";

		static string FilePath
		{
			get { return Path.Combine(Application.persistentDataPath, FileName); }
		}

		static Dictionary<string, string> Load()
		{
			string path = FilePath;
			if (!File.Exists(path)) return new Dictionary<string, string>();
			return JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(path))
				?? new Dictionary<string, string>();
		}

		public static string GetValue(string key)
		{
			string value;
			return Load().TryGetValue(key, out value) ? value : null;
		}

		public static void SetValue(string key, string val)
		{
			Dictionary<string, string> values = Load();
			values[key] = val;
			Directory.CreateDirectory(Path.GetDirectoryName(FilePath));
			File.WriteAllText(FilePath, JsonSerializer.Serialize(values));
		}
	}
}
