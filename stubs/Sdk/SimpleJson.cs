// Stand-in for the small JSON helper SimpleJson (SimpleJson.SimpleJson.DeserializeObject and
// JsonObject) that ResupplyData uses; it hands the work to Newtonsoft.Json. Nested objects come
// back as JSON objects whose ToString() is their JSON text; numbers as long or double.
using System.Collections.Generic;
using Newtonsoft.Json;

namespace SimpleJson
{
	public class JsonObject : Dictionary<string, object>
	{
	}

	public static class SimpleJson
	{
		public static T DeserializeObject<T>(string json)
		{
			return JsonConvert.DeserializeObject<T>(json);
		}
	}
}
