/*
 * Holds quest definitions in three lists by kind, plus m_allQuests, a combined list used only by
 * GetQuest. Reset rebuilds the combined list from the other three, so GetQuest sees only quests
 * that were present at the last Reset; quests added to the typed lists afterward are found only by
 * the typed getters. Every getter uses List.Find, which returns the first match or null when
 * nothing matches. Each quest kind stores its ranks in a list, and GetRank searches that list by
 * rank number.
 */
using System.Collections.Generic;

public class QuestData
{
	public List<NonRepeatableQuest> non_repeatable = new List<NonRepeatableQuest>();
	public List<RepeatableQuest> repeatable = new List<RepeatableQuest>();
	public List<LimitedRepeatableQuest> limited_repeatable = new List<LimitedRepeatableQuest>();
	/// <summary>
	/// Filled only by Reset, in the order non-repeatable, limited repeatable, then repeatable.
	/// </summary>
	public List<QuestBase> m_allQuests = new List<QuestBase>();

	public void Reset()
	{
		// Clearing first means repeated Reset calls do not add each quest twice.
		m_allQuests.Clear();
		non_repeatable.ForEach((NonRepeatableQuest nonRepeatableQuest) => { m_allQuests.Add(nonRepeatableQuest); });
		// Limited quests go in before plain repeatable ones, so for a key shared across lists
		// GetQuest returns the limited one.
		limited_repeatable.ForEach((LimitedRepeatableQuest limitedQuest) => { m_allQuests.Add(limitedQuest); });
		repeatable.ForEach((RepeatableQuest repeatableQuest) => { m_allQuests.Add (repeatableQuest); });
    }

	public QuestBase GetQuest(string key)
	{
		// With duplicate keys the first entry in Reset's order wins, so a non-repeatable quest
		// hides any repeatable quest that has the same key.
		return m_allQuests.Find((QuestBase quest) => quest.key == key);
	}

	public NonRepeatableQuest GetNonRepeatableQuest(string key)
	{
		return non_repeatable.Find((NonRepeatableQuest quest) => quest.key == key);
	}
	public RepeatableQuest GetRepeatableQuest(string key)
	{
		return repeatable.Find((RepeatableQuest quest) => quest.key == key);
	}
	public LimitedRepeatableQuest GetLimitedRepeatableQuest(string key)
	{
		return limited_repeatable.Find((LimitedRepeatableQuest quest) => quest.key == key);
	}

	// Base quest type that all other quests extend from
	public class QuestBase
	{
		public string key;
		public string icon;
	}
	// A quest that can only be completed once, and comes in 
	// a few different ranks
	public class NonRepeatableQuest : QuestBase
	{
		public List<Rank> ranks = new List<Rank>();

		/// <summary>
		/// Returns the first rank whose number equals the argument, or null when no rank in the
		/// list has that number.
		/// </summary>
		public Rank GetRank(uint rank)
		{
			var retRank = ranks.Find((Rank r) => { return r.rank == rank; } ) as Rank;
			if (retRank == null) {
				return null;
			}
			return retRank;
		}

		public class Rank
		{
			public uint rank;
			public string eligibility_key;
			public uint eligibility_rank;
			public string completion_key;
			public uint completion_rank;
			public uint gem_reward;
		}
	}

	// A quest that can be completed repeatedly, comes in several
	// different ranks
	public class RepeatableQuest : QuestBase
	{
		public QuestType type;
		public string param1;
		public List<Rank> ranks = new List<Rank>();

		/// <summary>
		/// Returns the first rank whose number equals the argument, or null when no rank in the
		/// list has that number.
		/// </summary>
		public Rank GetRank(uint rank)
		{
			var retRank = ranks.Find((Rank r) => { return r.rank == rank; } ) as Rank;
			if (retRank == null) {
				return null;
			}
			return retRank;
		}

		public class Rank
		{
			public uint rank;
			public string eligibility_key;
			public uint eligibility_rank;
			public uint total_progress_needed;
			public uint gem_reward;
		}
	}

	// A repeatable quest that can be completed a limited number of times.
	public class LimitedRepeatableQuest : RepeatableQuest
	{
	}
}
