/*
 * Builds and maintains the spell button bar. Awake puts a fresh Spellbook on GameManager and,
 * outside PvP replays, listens for finished spells. Start creates one button per spell the player
 * may use, refreshes the buttons and listens for mana changes. Every refresh marks the active
 * spell and enables only castable or active spells. During the main tutorial the bar holds at most
 * one tutorial spell, chosen by scouting or defense.
 */
using System.Collections.Generic;
using UnityEngine;

public class SpellbookController : MonoBehaviour
{
   private const string c_TUTORIAL_RAID_SPELL_NAME = "ftue_cluck_off";
   private const string c_TUTORIAL_DEFENSE_SPELL_NAME = "ftue_dragon_fire";
   public  SpellbookButton SpellButtonPrefab;
   public  UIGrid          SpellButtonContainer;
   public  float           ButtonSpacing;
   public  int             MininumSlotsToDisplay;
   private System.Action  m_onSpellFinished;
    private List<SpellbookButton> m_buttons = new List<SpellbookButton>();
    void Awake()
   {
      // Created in Awake, so it exists before any Start, this one's included, reads
      // GameManager.Spellbook.
      GameManager.Spellbook = new Spellbook();

      if( DkUtil.IsCurrentGameState<PvpReplayState>() )
      {
         // A deactivated object does not run Start, so in a replay no buttons are built.
         this.gameObject.SetActive(false);
      }
      else
      {
         GameManager.Spellbook.SpellFinished += m_spellFinished;
      }
   }

   void Start()
   {
      CreateSpellbookButtons();
      RefreshSpellbookButtons();

      if (GameManager.CurrentPlayer != null)
      {
         GameManager.CurrentPlayer.ManaChanged += m_playerManaChanged;
      }
   }

   void OnDestroy()
   {
      GameManager.Spellbook.SpellFinished -= m_spellFinished;

      if (GameManager.CurrentPlayer != null)
      {
         GameManager.CurrentPlayer.ManaChanged -= m_playerManaChanged;
      }
   }

   private void m_spellFinished(Spell spell)
   {
      RefreshSpellbookButtons();

      // Runs the pending callback once and clears it, so it fires only for the first spell that
      // finishes after it was set.
      if (m_onSpellFinished != null)
      {
         m_onSpellFinished();
         m_onSpellFinished = null;
      }
   }

   private void m_playerManaChanged(uint mana)
   {
      RefreshSpellbookButtons();
   }

   private void CreateSpellbookButtons()
   {
      // Old buttons are destroyed first, so a rebuild does not duplicate them.
      foreach( var item in m_buttons )
      {
         Destroy(item.gameObject);
      }

      m_buttons.Clear();

      if( GameManager.CoreData == null )
      {
         return;
      }

      List<string> display_slots = new List<string>();

      if( DkUtil.InMainTutorial)
      {
        // The tutorial shows one spell: the raid spell while scouting, the defense spell during a
        // defense raid, and none otherwise.
        if ( MonoSingleton<TutorialController>.Instance.ScoutingTutorialDungeon )
        {
          display_slots.Add(c_TUTORIAL_RAID_SPELL_NAME);
        }
        else if(GameManager.DefenseRaid != null )
        {
          display_slots.Add(c_TUTORIAL_DEFENSE_SPELL_NAME);
        }
      } 
      else
      {   
         foreach( string spell_name in GameManager.CoreData.spells )
         {
            //don't display unknown spells
            if( GameManager.CurrentPlayer != null && 
               !GameManager.CurrentPlayer.SpellKnown( spell_name ) )
            {
               continue;
            }

            if( GameManager.DefenseRaid != null && (spell_name == "disable_trap" || spell_name == "chain_lightning") )  //disable traps on defense
            {
               continue;
            }

            SpellData sd = GameManager.CoreData.GetSpellData( spell_name );

            // Outside the scouting tutorial and defense raids, spells whose effective mana cost is
            // zero are left off the bar.
            if( sd.EffectiveManaCost == 0 && !MonoSingleton<TutorialController>.Instance.ScoutingTutorialDungeon && GameManager.DefenseRaid == null )
            {
               continue;
            }

            display_slots.Add(spell_name);
         } 
      }

      foreach( string spell_name in display_slots )
      {
         CreateSpellbookButton( spell_name );
      }

      RepositionButtons();
   }

   private void CreateSpellbookButton(string spellName)
   {
      SpellbookButton button = (SpellbookButton)Instantiate(SpellButtonPrefab);
      
      // A null or empty name becomes a named placeholder button flagged Empty.
      if (string.IsNullOrEmpty(spellName))
      {
        spellName         = "Empty Spell Slot";
        button.Empty = true;
      }

      button.gameObject.SetActive(true);

      //setup initial attributes
      button.transform.parent     = SpellButtonContainer.transform;
      button.name                 = spellName;
      button.transform.localScale = Vector3.one;
      button.transform.localPosition = Vector3.zero;

      button.SpellType = spellName;

      m_buttons.Add(button);
   }

   private void RefreshSpellbookButton(SpellbookButton button)
   {
      // The active spell stays enabled even when CanCastSpell is false.
      button.SpellSelected = GameManager.Spellbook.IsActiveSpell(button.SpellType);

      button.ButtonEnabled = button.SpellSelected || GameManager.Spellbook.CanCastSpell(button.SpellType);
   }

   private void RefreshSpellbookButtons()
   {
      foreach (SpellbookButton button in m_buttons)
      {
         RefreshSpellbookButton(button);
      }
   }

   private void RepositionButtons()
   {
      // Positions every child of the container in index order, not only the entries in m_buttons.
      int numChildren = SpellButtonContainer.transform.childCount;
      float width = SpellButtonPrefab.Height; //cube, width and height same so whatever
      float halfWidth = width*0.5f;
      
      for(int i = 0; i < numChildren; ++i)
      {
         // Buttons sit one width plus ButtonSpacing apart, starting half a width in. With Height
         // 80 and spacing 10, x is 40, 130, 220.
         float newX = halfWidth + i * (width + ButtonSpacing);
         
         Transform t = SpellButtonContainer.transform.GetChild(i);
         Vector3 newLocalPos = t.localPosition;
         newLocalPos.x = newX;
         
         t.localPosition = newLocalPos;
      }
   }
}
