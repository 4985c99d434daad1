/*
 * Loads ambient color sets once from the "ambient_colors" PVE data asset into a static cache and
 * serves them by PVE name and dungeon index, along with one shared transition duration. Both
 * public getters trigger the load on first use, so no setup call is needed. Parsing goes through a
 * hand-written converter that reads a "duration_s" number and a "color_sets" object whose entries
 * are arrays of integer-encoded colors.
 */
using UnityEngine;
using System.Collections.Generic;
using Newtonsoft.Json;
using System;

public class PVEAmbientColorManager
{
	[JsonConverter(typeof(PVEPlayerAmbientColorDataConverter))]
	private class PVEPlayerAmbientColorData
	{
		/// <summary>
		/// Keyed by PVE name; each list position is a dungeon index holding that dungeon's colors.
		/// </summary>
		public Dictionary<string, List<PVEDungeonAmbientColorSet>> m_pveDungeonColorSets = new Dictionary<string, List<PVEDungeonAmbientColorSet>>();
		/// <summary>
		/// Seconds; stays 1 when the JSON omits or rejects "duration_s".
		/// </summary>
		public float m_colorDurationS = 1f;
	}

	private class PVEDungeonAmbientColorSet
	{
		public List<Color> m_colors = new List<Color>();
	}

	/// <summary>
	/// Null until a getter first loads it.
	/// </summary>
	private static PVEPlayerAmbientColorData colorData = null;
	private static void LoadColorData()
	{
		TextAsset jsonFile = BundleManager.LoadPVEData("ambient_colors");
		colorData = JsonConvert.DeserializeObject<PVEPlayerAmbientColorData>(jsonFile.text);
	}

	public static Color[] GetDungeonColorSet(string pveName, int dungeon)
	{
		if(colorData == null)
			LoadColorData();

		// Both the name and the index must exist, e.g. a name with three sets answers dungeons 0
		// to 2, and dungeon 3 falls through to the empty array.
		if( colorData.m_pveDungeonColorSets.ContainsKey(pveName) &&
			colorData.m_pveDungeonColorSets[pveName].Count > dungeon)
		{
			// ToArray returns a copy, so callers cannot change the cached colors.
			return colorData.m_pveDungeonColorSets[pveName][dungeon].m_colors.ToArray();
		}

		return new Color[0];
	}

	public static float GetDungeonColorDuration()
	{
		if (colorData == null)
			LoadColorData();
		return colorData.m_colorDurationS;
	}

	private class PVEPlayerAmbientColorDataConverter : JsonConverter
	{
		public override bool CanConvert(Type objectType)
		{
			return objectType == typeof(PVEPlayerAmbientColorData);
		}

		public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
		{
			serializer.ObjectCreationHandling = ObjectCreationHandling.Replace;
			PVEPlayerAmbientColorData playerData = new PVEPlayerAmbientColorData();

			while (reader.Read ()) 
			{
				if (reader.TokenType == JsonToken.EndObject) 
					break;
				if (reader.TokenType == JsonToken.PropertyName) 
				{
					if ((string)reader.Value == "duration_s") 
					{
						reader.Read();
						// Only a Float token is read, so an integer literal such as 2 leaves the
						// default in place, as does any negative or infinite value.
						if(reader.TokenType == JsonToken.Float)
						{
							float dur = (float)((double)reader.Value);
							if(dur >= 0 && !float.IsInfinity(dur))
								playerData.m_colorDurationS = dur;
						}
					}
					else if ((string)reader.Value == "color_sets") 
					{
						while (reader.Read ()) 
						{
							if (reader.TokenType == JsonToken.EndObject) 
								break;
							if (reader.TokenType == JsonToken.PropertyName) 
							{
								var name = (string)reader.Value;
								playerData.m_pveDungeonColorSets[name] = new List<PVEDungeonAmbientColorSet>();

								int ctr = 0;
								while (reader.Read ()) 
								{
									if (reader.TokenType == JsonToken.EndArray) 
										break;

									playerData.m_pveDungeonColorSets[name].Add(new PVEDungeonAmbientColorSet());

									if (reader.TokenType != JsonToken.StartArray) 
										continue;
									
									while(reader.TokenType != JsonToken.EndArray)
									{
										reader.Read();
										// Tokens whose Value is null, such as array start and end
										// markers, add no color.
										long? colorInt = (long?)reader.Value;
										if(colorInt.HasValue)
										{
											playerData.m_pveDungeonColorSets[name][ctr].m_colors.Add(NGUIMath.IntToColor((int)colorInt.Value));
										}
									}

									ctr++;
								}
							}
						}
					}
				}
			}

			return playerData;
		}

		public override void WriteJson (JsonWriter writer, object value, JsonSerializer serializer) {}
	}

}
