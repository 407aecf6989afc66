// Stand-in for the Parse SDK and its server: rows kept in one JSON file { "Class": { "objectId": { field: value } } }.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Threading.Tasks;

namespace Parse
{
	public static class ParseClient
	{
		public static string rowsFile;
		internal static readonly object gate = new object();
		static JsonObject memory = new JsonObject();

		internal static JsonObject Read()
		{
			if (rowsFile == null) return memory;
			return File.Exists(rowsFile) ? (JsonNode.Parse(File.ReadAllText(rowsFile)) as JsonObject ?? new JsonObject()) : new JsonObject();
		}

		internal static void Write(JsonObject root)
		{
			if (rowsFile == null) memory = root;
			else File.WriteAllText(rowsFile, root.ToJsonString(new JsonSerializerOptions { WriteIndented = true }));
		}
	}

	public class ParseException : Exception
	{
		public ParseException(string message) : base(message) { }
	}

	public class ParseObject
	{
		readonly Dictionary<string, object> data = new Dictionary<string, object>();
		public string ClassName { get; private set; }
		public string ObjectId { get; private set; }

		public ParseObject(string className) { ClassName = className; }

		public object this[string key]
		{
			get { return data[key]; }
			set { data[key] = value; }
		}

		public T Get<T>(string key)
		{
			object v = data[key];
			return v is T t ? t : (T)Convert.ChangeType(v, typeof(T), CultureInfo.InvariantCulture);
		}

		/// <summary>
		/// Saving writes the row at once to the file or to memory and returns a task that is
		/// already complete; unlike the Parse SDK, no server call is made, and a new object's id is
		/// cut from a Guid here rather than given by the server.
		/// </summary>
		public Task SaveAsync()
		{
			lock (ParseClient.gate)
			{
				JsonObject root = ParseClient.Read();
				if (ObjectId == null) ObjectId = Guid.NewGuid().ToString("N").Substring(0, 10);
				JsonObject row = new JsonObject();
				foreach (KeyValuePair<string, object> kv in data) row[kv.Key] = JsonSerializer.SerializeToNode(kv.Value);
				if (!(root[ClassName] is JsonObject table)) root[ClassName] = table = new JsonObject();
				table[ObjectId] = row;
				ParseClient.Write(root);
			}
			return Task.CompletedTask;
		}

		public static ParseQuery<ParseObject> GetQuery(string className) => new ParseQuery<ParseObject>(className);

		internal static ParseObject FromRow(string className, string id, JsonObject row)
		{
			ParseObject o = new ParseObject(className) { ObjectId = id };
			foreach (KeyValuePair<string, JsonNode> f in row) o.data[f.Key] = Plain(f.Value);
			return o;
		}

		static object Plain(JsonNode n)
		{
			if (n == null) return null;
			switch (n.GetValueKind())
			{
				case JsonValueKind.String: return n.GetValue<string>();
				case JsonValueKind.Number: long l; return n.AsValue().TryGetValue(out l) ? l : n.GetValue<double>();
				case JsonValueKind.True: return true;
				case JsonValueKind.False: return false;
				// Nested objects and arrays come back as their JSON text, whereas the Parse SDK
				// gives dictionaries and lists.
				default: return n.ToJsonString();
			}
		}
	}

	public class ParseQuery<T> where T : ParseObject
	{
		readonly string className;

		public ParseQuery(string className) { this.className = className; }

		public Task<T> GetAsync(string objectId)
		{
			lock (ParseClient.gate)
			{
				try
				{
					if (ParseClient.Read()[className]?[objectId] is JsonObject row)
						return Task.FromResult((T)ParseObject.FromRow(className, objectId, row));
					return Task.FromException<T>(new ParseException("Object not found: " + className + "/" + objectId));
				}
				catch (Exception e) { return Task.FromException<T>(e); }
			}
		}
	}
}
