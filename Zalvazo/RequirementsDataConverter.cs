/*
 * Lets Json.NET read and write RequirementsData as a bare array of requirements rather than as an
 * object with a requirements field.
 */
using System;
using Newtonsoft.Json;

public class RequirementsDataConverter : JsonConverter
{
	public override bool CanConvert(Type objectType)
	{
		return objectType == typeof(RequirementsData);
	}

	// The JSON holds a plain list of requirements; entries without a key are dropped
	public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
	{
		RequirementsData dst = new RequirementsData();

		var src = serializer.Deserialize(reader, typeof(System.Collections.Generic.List<RequirementsData.Requirement>)) as System.Collections.Generic.List<RequirementsData.Requirement>;

		foreach (var r in src)
		{
			if (!string.IsNullOrEmpty(r.key)) dst.requirements.Add(r);
		}
			
		return dst;
	}

	/// <summary>
	/// Writes only the list, so the output has the same array shape that ReadJson expects.
	/// </summary>
	public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
	{
		
		serializer.Serialize(writer, (value as RequirementsData).requirements);
	}
}
