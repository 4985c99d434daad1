/*
 * Abstract base for spell behaviours that also listen to input. Each hook is a virtual no-op or
 * returns a neutral value (false, 0, null, or the per-tap format key), so subclasses override only
 * what they use. Subclasses set m_finished to report Finished. They drive the active spell UI
 * through UpdateUsageText and MarkNothingLeft, both of which do nothing when no ActiveSpellUI
 * instance exists.
 */
using UnityEngine;

public abstract class SpellBehavior : BehaviorBase, IInputListener
{
	/// <summary>
	/// Team a spell acts on; Dragon_Fire keeps only creatures on this team as targets.
	/// </summary>
	public Creature.TeamType TargetTeam
	{
		get;
		set;
	}

	public bool Finished
	{
		get { return m_finished; }
	}

	protected bool m_finished = false;

	public SpellBehavior()
	{
	}
	
	public SpellBehavior(SpellBehavior other) : base(other)
	{
	
	}

	public virtual void SpellStarted(Spell owner) {}

	public virtual void TimeElapsed() {}

	public virtual void AddDungeonObjectToHitList(IDungeonObject dungObj) {}

	public virtual void SpellHitAtTile(IntVector2 pos) {}

	public virtual void ForceEnd() {}

	public virtual void HandleTrapReveal(Building trap) {}

	public virtual uint UIDamageStat()
	{
		return 0;
	}

	public virtual string UIDamageFormat()
	{
		return "SPELLBOOK_PER_TAP_FORMAT";
	}

	public virtual int UIUsesStat()
	{
		return 0;
	}

	public virtual string UIExtraFlavorText(SpellData.FlavorTextUse textUse, string previousTierText)
	{
		return null;
	}

	protected enum UsageTextFormat
	{
		PLAIN,
		PERCENT,
	}

	protected void UpdateUsageText(int val, UsageTextFormat format = UsageTextFormat.PLAIN)
	{
		if (MonoSingleton<ActiveSpellUI>.Instance == null)
		{
			return;
		}

		// PLAIN shows the bare number; PERCENT passes it through the GENERIC_PERCENT_FORMAT string
		// table entry.
		string valString = string.Format("{0}", val);
		if (format == UsageTextFormat.PERCENT)
		{
			valString = StringTables.Ui["GENERIC_PERCENT_FORMAT", valString];
		}
		MonoSingleton<ActiveSpellUI>.Instance.SetSpellCounterValue(valString);
	}

	protected void MarkNothingLeft()
	{
		if (MonoSingleton<ActiveSpellUI>.Instance == null)
		{
			return;
		}

		MonoSingleton<ActiveSpellUI>.Instance.StartCancelTween();
	}

	/// <summary>
	/// Input handlers return false unless a subclass overrides them; Dragon_Fire and Disable_Trap
	/// return true when they act on a touch.
	/// </summary>
	public virtual bool OnTouchBegan(int touchId, Vector2 screenPos)
	{
		return false;
	}
	
	public virtual bool OnTouchContinued(int touchId, Vector2 screenPos, Vector2 delta, bool firstMove)
	{
		return false;
	}
	
	public virtual bool OnTouchMoved(int touchId, Vector2 screenPos, Vector2 delta, bool firstMove)
	{
		return false;
	}
	
	public virtual void OnTouchEnded(int touchId)
	{
	}
	
	public virtual bool OnTap(int touchId, Vector2 screenPos)
	{
		return false;
	}
	
	public virtual bool OnHold(int touchId, Vector2 screenPos)
	{
		return false;
	}
	
	public virtual void OnUIClick()
	{
	}

}//class SpellBehavior
