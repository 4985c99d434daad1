/*
 * Builds localized quest text and a daily time check. Titles and repeatable-quest descriptions
 * come from the Quests string table, the latter optionally pluralized and given a string looked up
 * in another table; the time helpers work on dates converted from unix times.
 */
using System;

public class QuestUtils
{
	public static string GetQuestTitle(QuestData.QuestBase quest)
	{
		// For a quest key "gather" the lookup key is QUEST_GATHER.
		string key = string.Format("QUEST_{0}", quest.key.ToUpper());
		return StringTables.Quests[key];
	}

	public static string GetRepeatableQuestDescription(QuestData.RepeatableQuest quest, uint progress)
	{
		//determine if we should pluralize the key, and note if the key has a table reference
		string table = null;
		bool pluralize = false;
        // Pluralizes only for types in the pluralizable set and only when progress is 2 or more; 0
        // and 1 keep the singular key.
        if(DKConsts.c_PLURALIZABLE_QUESTS.Contains(quest.type) && (progress > 1))
        {
            pluralize = true;
        }

        //remove "QT_" from the front of the key
        string key = quest.type.ToString().Substring(3);
        if(key.Contains("_BY_"))
        {
            //for "_BY_" quests we should have some portion of the string that refers to a string table
            //this hard coded string "_BY_" is the split between the two sections
            //if we were trying to derive a string from elsewhere in the future, we could easily store a more general pattern
            int tableDivider = key.IndexOf("_BY_");

            //the text after trims off the suffix so we get the string table we should be looking in
            string tableText = key.Substring(tableDivider + 4);

            //only apply a table reference if we're able to find the relevant table
            StringTable relevantTable = StringTables.GetTableByName(tableText.ToLower());
            if(relevantTable != null)
            {
                // Tracing X_BY_Y with param1 5: tableText is Y, the table named y is searched for
                // Y_5, and key is cut back to X.
                string referencedKey = string.Format("{0}_{1}", tableText, quest.param1).ToUpper();
                if(pluralize)
                {
                    DkUtil.PluralizeKey(ref referencedKey);
                }
                table = relevantTable[referencedKey];
            }
            
            //the "_BY_{TABLE}" portion of the key is trimmed to get the table independant definition
            key = key.Substring(0, tableDivider);
        }
        else if(pluralize)
        {
            DkUtil.PluralizeKey(ref key);
        }

		//we may have a table reference or not
		return StringTables.Quests[key, DkUtil.FormatAmountText(progress), table];
	}

	public static long NextDailyQuestTime(long fromTime)
	{
		DateTime from_date = DkUtil.UnixTimeToDateTime( fromTime );
		// Midnight at the start of the next day: any time on a day maps to 00:00 of the following
		// day.
		DateTime to_date = from_date.Date.AddDays(1);		
		return DkUtil.DateTimeToUnixTime( to_date );
	}
	
	public static bool CanAbandon(long atTime)
	{
		DateTime nowDateTime = DkUtil.UnixTimeToDateTime( atTime );
		DateTime abandonedDateTime = DkUtil.UnixTimeToDateTime( GameManager.CurrentPlayer.quest_abandoned_timestamp_ms );
		
		// Returns false only when the stored abandon time falls on the same day, month and year as
		// atTime.
		bool same_day   = nowDateTime.Day   == abandonedDateTime.Day;
		bool same_month = nowDateTime.Month == abandonedDateTime.Month;
		bool same_year  = nowDateTime.Year  == abandonedDateTime.Year;
		
		return !(same_day && same_month && same_year);
	}
}
