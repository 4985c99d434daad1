/*
 * Holds the cost and contents of refilling an army: gem price and discount, mana, the active and
 * captured immortal, and creature counts for both the army and the guild. CreateFromJSON fills one
 * from a JSON string with SimpleJson and hands only the captured immortal to Json.NET. ToString
 * flattens the whole thing into one line for logging.
 */
using SimpleJson;
using System;
using System.Collections.Generic;
using System.Text;
using Newtonsoft.Json;

public class ResupplyData
{
    public uint gem_cost;
    public uint gem_discount;
    public uint mana;
    public string active_immortal;
    public Dictionary<string, uint> army_creatures = new Dictionary<string, uint>();
    public Dictionary<string, uint> guild_creatures = new Dictionary<string, uint>();
    public ArmyData.CapturedImmortal captured_immortal;

    public override string ToString()
    {
        var sb = new StringBuilder();
        sb.AppendFormat("gem_cost: [{0}], ", gem_cost);
        sb.AppendFormat("gem_discount: [{0}], ", gem_discount);
        sb.AppendFormat("mana: [{0}], ", mana);
        sb.AppendFormat("active_immortal: [{0}], ", active_immortal);
        // A missing captured immortal prints as NULL instead of throwing.
        sb.AppendFormat("captured_immortal: [{0}], ", (captured_immortal != null ? captured_immortal.immortal_type : "NULL"));
        // Army entries and then guild entries are printed back to back as [type:count] pairs with
        // no label telling them apart.
        foreach (var kvp in army_creatures)
            sb.AppendFormat("[{0}:{1}], ", kvp.Key, kvp.Value);

        foreach (var kvp in guild_creatures)
            sb.AppendFormat("[{0}:{1}], ", kvp.Key, kvp.Value);
        
        return sb.ToString();
    }

    public static ResupplyData CreateFromJSON(string json)
    {
        ResupplyData data = new ResupplyData();

        //Convert to Json Object
        var jsonObject = SimpleJson.SimpleJson.DeserializeObject<JsonObject>(json);

        //Get values
        foreach (KeyValuePair<string, object> kvp in jsonObject)
		{
			// Keys match regardless of case and unknown keys are skipped; numbers go through
			// Convert.ToUInt32, so a negative or too-large value throws OverflowException.
			if (kvp.Key.Equals("gem_cost", StringComparison.OrdinalIgnoreCase))
				data.gem_cost = Convert.ToUInt32(kvp.Value);
			else if (kvp.Key.Equals("gem_discount", StringComparison.OrdinalIgnoreCase))
				data.gem_discount = Convert.ToUInt32(kvp.Value);
			else if (kvp.Key.Equals("mana", StringComparison.OrdinalIgnoreCase))
				data.mana = Convert.ToUInt32(kvp.Value);
			else if (kvp.Key.Equals("active_immortal", StringComparison.OrdinalIgnoreCase))
				data.active_immortal = kvp.Value.ToString();
            else if (kvp.Key.Equals("captured_immortal", StringComparison.OrdinalIgnoreCase))
            {
                // A null captured immortal leaves the field null.
                if (kvp.Value != null)
                    data.captured_immortal = JsonConvert.DeserializeObject<ArmyData.CapturedImmortal>(kvp.Value.ToString());
            }
            else if (kvp.Key.Equals("army_creatures", StringComparison.OrdinalIgnoreCase))
			{
				// The nested object is parsed again from its string form, and each creature name
				// is added with its count.
				var armySubJson = SimpleJson.SimpleJson.DeserializeObject<JsonObject>(kvp.Value.ToString());
				foreach (KeyValuePair<string, object> armyKvp in armySubJson)
				{
					data.army_creatures.Add(armyKvp.Key, Convert.ToUInt32(armyKvp.Value));
				}
			}
			else if (kvp.Key.Equals("guild_creatures", StringComparison.OrdinalIgnoreCase))
			{
				var guildSubJson = SimpleJson.SimpleJson.DeserializeObject<JsonObject>(kvp.Value.ToString());
				foreach (KeyValuePair<string, object> guildKvp in guildSubJson)
				{
					data.guild_creatures.Add(guildKvp.Key, Convert.ToUInt32(guildKvp.Value));
				}
			}
		}

        return data;
    }
}
