/*
 * Reveals the result icons for a single-player battle: a challenge reward when challenge data
 * exists, otherwise the trophy change. While the player's guild has an active tournament, it also
 * builds a star total one bonus at a time. SetContent stores the combat summary and calls
 * InitData, which sets the m_isChallenge and m_showBonusStars flags. RevealWidget, SkipReveal and
 * ShowFinalContent all branch on those flags, so InitData must run first. RevealWidget runs the
 * timed coroutines, SkipReveal snaps every tween to its last frame and writes the final star
 * total, and ShowFinalContent activates the end-state objects directly. A league promotion or
 * demotion adds a rank icon, and then the icons are repositioned.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class VictoryDefeatIcons : VictoryDefeatWidget
{
    // Animations and gameobjects
    public UITweenGroup TrophyReveal = null;
    public UITweenGroup StarReveal = null;
    public UITweenGroup MiniStarReveal = null;
    public UITweenGroup RankReveal = null;
    public UITweenGroup RewardReveal = null;
    public UITweenGroup RepositionIcons = null;

    public GameObject TrophyObject = null;
    public GameObject StarObject = null;
    public GameObject MiniStarObject = null;
    public GameObject RankObject = null;
    public GameObject RewardObject = null;
    public List<GameObject> Icons = new List<GameObject>();
    public LeagueOfEvilIcon LeagueIcon = null;
    public UISprite TrophyIcon = null;
    public UILabel TrophyLabel = null;
    public UISprite StarIcon = null;
    public UILabel StarLabel = null;
    public UILabel BonusStarsDetailLabel = null;
    public UISprite MiniStarIcon = null;
    public UILabel MiniStarLabel = null;
    public UILabel RankLabel = null;
    public UILabel RankDetailsLabel = null;
    public UIImage RewardIcon = null;
    public UILabel RewardDetailsLabel = null;
    /// <summary>
    /// Delays in seconds that the reveal coroutines wait before each step; RevealTrophyDelay also
    /// delays the challenge reward in RevealRewards.
    /// </summary>
    public float RevealTrophyDelay = 0.3f;
    public float RevealStarDelay = 0.3f;
    public float IconRepositionDelay = 0.8f;
    public float RevealRankDelay = 0.6f;
    /// <summary>
    /// Pause after each of the five bonus-star steps in RevealStar, so with the defaults the star
    /// sequence takes 0.3 + 5 × 3 = 15.3 seconds before it reports completion.
    /// </summary>
    public float RevealBonusStarDelay = 3f;

    public static System.Action BonusStarDisplayCompleted = null;

    /// <summary>
    /// Flags set by InitData: one chooses between the reward and trophy paths, the other decides
    /// whether the star sequence runs.
    /// </summary>
    bool m_isChallenge = false;
    bool m_showBonusStars = false;

    public void Start()
    {
      HideIcons();
    }

    /// <summary>
    /// Clears all icons first. Only for a non-null summary does it register for events and compute
    /// the display data, so a null summary leaves every icon hidden.
    /// </summary>
    public override void SetContent(CombatSummary summary)
    {
      m_combatSummary = summary;
      HideIcons();

      if (m_combatSummary != null)
      {
        RegisterForEvents(true);
        InitData();
        ShowWidget();
      }
    }

    public override void ShowFinalContent(CombatSummary summary)
    {
      m_combatSummary = summary;

      if (m_combatSummary != null)
      {
        InitData();        
        ShowWidget();

        // Jumps the reposition tween straight to its end layout, since no rank reveal sequence
        // runs on this path.
        if (HasLeagueRankChanged())
        {
          RankObject.SetActive(true);
          RepositionIcons.Reset();
          RepositionIcons.LastFrame();
        }
        
        if (m_isChallenge == true)
        {
          RewardObject.SetActive(true);
        }
        else
        {
          TrophyObject.SetActive(true);
          if (m_showBonusStars == true)
          {
            StarObject.SetActive(true);
          }
          else
          {
            StarObject.SetActive(false);
          }
        }
      }
    }

    public override void HideWidget()
    {
      TrophyObject.SetActive(false);
      StarObject.SetActive(false);
      RankObject.SetActive(false);
      MiniStarObject.SetActive(false);
    }

    public override void ShowWidget()
    {
    }

    public override void RevealWidget()
    {
      if (GameManager.CombatType != dkprotocol.CombatType.PVE_ATTACK &&
          GameManager.CombatType != dkprotocol.CombatType.PVE_DEFENSE)
      {
        // Only show icons animation in single player. Silent finish here.
        this.OnFinished();
        return ;
      }

      if (m_isChallenge == true)
      {
        StartCoroutine(RevealRewards());
      }
      else
      {
        // The trophy and star coroutines run side by side. With bonus stars, completion is
        // reported at the end of RevealStar; without them, OnFinished is called at once while the
        // trophy coroutine is still waiting to play.
        StartCoroutine(RevealTrophy());
        if (m_showBonusStars == true)
        {
          StartCoroutine(RevealStar());
        }
        else
        {
          this.OnFinished();
        }
      }
    }

    public override void SkipReveal()
    {
      // Stopping the coroutines first keeps a pending step from replaying an animation after it
      // has been snapped to its end.
      StopAllCoroutines();

      // Reset followed by LastFrame puts each tween at its final state without playing it through.
      TrophyReveal.Reset();
      TrophyReveal.LastFrame();
      StarReveal.Reset();
      StarReveal.LastFrame();
      MiniStarReveal.Reset();
      MiniStarReveal.LastFrame();
      RankReveal.Reset();
      RankReveal.LastFrame();

      if (m_isChallenge == true)
      {
        RewardObject.SetActive(true);
        RewardReveal.Reset();
        RewardReveal.LastFrame();
      }

      // The rank-details label is hidden here because IconResposition would have hidden it before
      // repositioning.
      if (HasLeagueRankChanged())
      {
        RankDetailsLabel.gameObject.SetActive(false);
        RepositionIcons.Reset();
        RepositionIcons.LastFrame();
      }

      if (m_showBonusStars == true)
      { 
        // Same sum that RevealStar reaches step by step: base stars from damage and heart
        // destruction plus the five bonus categories, e.g. 2 + 1 + 0 + 1 + 2 + 0 = 6.
        uint totalStars = (uint) DkUtil.CalculateStars(m_combatSummary.damage_percent, m_combatSummary.destroyed_heart)
          + m_combatSummary.heart_bonus_stars
          + m_combatSummary.heart_target_bonus_stars
          + m_combatSummary.league_bonus_stars
          + m_combatSummary.league_target_bonus_stars
          + m_combatSummary.modifier_bonus_stars;
        StarLabel.text = totalStars.ToString();
        MiniStarObject.SetActive(false);
        BonusStarsDetailLabel.text = string.Empty;
      }
    }

    private void InitData()
    {
      // Any challenge data marks this battle as a challenge, and the reward detail text starts
      // empty.
      m_isChallenge = false;
      if (GameManager.ChallengeData != null)
      {
        m_isChallenge = true;
        RewardIcon.ImageName = GameManager.ChallengeData.reward_icon_name;
        RewardDetailsLabel.text = string.Empty;
      }

      if ( m_isChallenge == false )
      {
        // Positive changes use the plus format, so 12 is shown in the localized "+12" form. Zero
        // or negative values print as they are, so -8 shows its own minus sign.
        if (m_combatSummary.elo_delta > 0)
        {
          TrophyLabel.text = StringTables.Ui["GENERIC_PLUS_FORMAT", m_combatSummary.elo_delta];
        }
        else
        {
          TrophyLabel.text = m_combatSummary.elo_delta.ToString();
        }
      }

      m_showBonusStars = false;
      // All four conditions must hold. Each null check short-circuits before its member call, so a
      // missing guild or schedule simply turns the star sequence off.
      if (GameManager.GuildData != null &&
          GameManager.GuildData.IsInGuild() == true &&
          GameManager.CoreData.ScheduledTournaments != null &&
          GameManager.CoreData.ScheduledTournaments.IsTournamentActive() == true )
      {
        m_showBonusStars = true;
      }
    }

    /// <summary>
    /// Chains the rank reveal only when the battle promoted or demoted the player; otherwise
    /// nothing follows the trophy here.
    /// </summary>
    private void OnTrophyRevealed()
    {
      if (HasLeagueRankChanged())
      {
        StartCoroutine(RevealRank());
      }
    }

    private IEnumerator RevealTrophy()
    {
      yield return new WaitForSeconds(RevealTrophyDelay);

      TrophyObject.SetActive(true);
      TrophyReveal.Play();
      
      AudioController.PostEvent(AudioController.Ui.TrophyIcon);
    }

    /// <summary>
    /// Shows one bonus step: the category text from the string table, the running total before the
    /// bonus, and a "+N" mini label. It returns the new total, so currentStars 3 with bonusStars 2
    /// shows 3 and +2 and returns 5. Only the first step passes true to replay the main star tween.
    /// </summary>
    private uint RevealBonusStar(string stringTableEntry, uint currentStars, uint bonusStars, bool shouldPlayStarReveal)
    {
      BonusStarsDetailLabel.text = StringTables.Ui[stringTableEntry];
      StarLabel.text = currentStars.ToString();
      MiniStarLabel.text = "+" + bonusStars.ToString();

      if (shouldPlayStarReveal)
      {
        StarReveal.Play();
      }
      MiniStarReveal.Reset();
      MiniStarReveal.LastFrame();

      MiniStarReveal.Play();
      AudioController.PostEvent(AudioController.Ui.EarnStar);

      return currentStars + bonusStars;
    }

    private IEnumerator RevealStar()
    {
      yield return new WaitForSeconds(RevealStarDelay);

      // Base stars come from the damage percent and whether the heart was destroyed; each bonus
      // step below adds one summary field to this running total.
      uint numStars = (uint)DkUtil.CalculateStars(m_combatSummary.damage_percent,
                                                    m_combatSummary.destroyed_heart);
      if (numStars >= 0)
      {
        uint totalStars = 0;

        StarObject.SetActive(true);
        MiniStarObject.SetActive(true);

        // Heart Bonus
        totalStars = RevealBonusStar("SCOREBOARD_STAR_BONUS_DUNGEON_HEART", numStars,
          m_combatSummary.heart_bonus_stars, true);
        
        yield return new WaitForSeconds(RevealBonusStarDelay);        

        // League Bonus
        totalStars = RevealBonusStar("SCOREBOARD_STAR_BONUS_LEAGUE_OF_EVIL", totalStars,
          m_combatSummary.league_bonus_stars, false);                 

        yield return new WaitForSeconds(RevealBonusStarDelay);        
        
        // Opponent Heart Bonus
        totalStars = RevealBonusStar("SCOREBOARD_STAR_BONUS_OPPONENT_DUNGEON_HEART", totalStars,
          m_combatSummary.heart_target_bonus_stars, false);            
        
        yield return new WaitForSeconds(RevealBonusStarDelay);        

        // Opponent League Bonus
        totalStars = RevealBonusStar("SCOREBOARD_STAR_BONUS_OPPONENT_LEAGUE_OF_EVIL", totalStars,
          m_combatSummary.league_target_bonus_stars, false);                

        yield return new WaitForSeconds(RevealBonusStarDelay);       

        // Combo Multiplier
        totalStars = RevealBonusStar("SCOREBOARD_STAR_BONUS_MULTIPLIER", totalStars,
          m_combatSummary.modifier_bonus_stars, false);                  

        yield return new WaitForSeconds(RevealBonusStarDelay);

        // Total Star Count
        BonusStarsDetailLabel.text = string.Empty;
        StarLabel.text = totalStars.ToString();
      }

      MiniStarObject.SetActive(false);

      // Completion is reported here only after every bonus step has been shown.
      this.OnFinished();
    }

    private IEnumerator RevealRank()
    {
      yield return new WaitForSeconds(RevealRankDelay);
      
      RankObject.SetActive(true);
      // The league icon shows the attacker's league and rank taken from the summary.
      LeagueIcon.PopulateWithLeagueData(GameManager.CoreData.League, m_combatSummary.attacker_league_id, m_combatSummary.attacker_rank_id);
      RankReveal.Play();

      if (m_combatSummary.was_promoted)
      {
        AudioController.PostEvent(AudioController.Ui.LeaguePromote, RevealRankDelay);
      }
      else if (m_combatSummary.was_demoted)
      {
        AudioController.PostEvent(AudioController.Ui.LeagueDemote, RevealRankDelay);
      }
    }

    /// <summary>
    /// Moves on to showing the rank details text and then the icon reposition.
    /// </summary>
    private void OnRankRevealed()
    {
      StartCoroutine(IconResposition());
    }

    private IEnumerator RevealRewards()
    {
      yield return new WaitForSeconds(RevealTrophyDelay);

      RewardObject.SetActive(true);
      RewardReveal.Play();

      AudioController.PostEvent(AudioController.Ui.TrophyIcon);
    }

    /// <summary>
    /// The challenge path ends once the reward has been revealed.
    /// </summary>
    private void OnRewardRevealed()
    {
      this.OnFinished();
    }

    /// <summary>
    /// Shows the promotion or demotion text for IconRepositionDelay seconds (0.8 by default), then
    /// hides it and plays the reposition tween.
    /// </summary>
    private IEnumerator IconResposition()
    {
      SetRankDetailsLabel();
      RankDetailsLabel.gameObject.SetActive(true);
      yield return new WaitForSeconds(IconRepositionDelay);

      RankDetailsLabel.gameObject.SetActive(false);
      RepositionIcons.Play();
    }

    /// <summary>
    /// End of the trophy path when the league rank changed.
    /// </summary>
    private void OnIconsPositioned()
    {
      this.OnFinished();
    }

    /// <summary>
    /// True for either a promotion or a demotion. It gates the rank reveal, the reposition in skip
    /// and final content, and the details text.
    /// </summary>
    private bool HasLeagueRankChanged()
    {
      return m_combatSummary.was_demoted || m_combatSummary.was_promoted;
    }

    /// <summary>
    /// Promotion is checked first, so the rank-up text wins if both flags are set; with neither
    /// flag the text is cleared.
    /// </summary>
    private void SetRankDetailsLabel()
    {
      if (m_combatSummary.was_promoted)
      {
        RankDetailsLabel.text = StringTables.Ui["SCOREBOARD_LEAGUE_RANK_UP"];
      }
      else if (m_combatSummary.was_demoted)
      {
        RankDetailsLabel.text = StringTables.Ui["SCOREBOARD_LEAGUE_RANK_DOWN"];
      }
      else
      {
        RankDetailsLabel.text = string.Empty;
      }
    }

    /// <summary>
    /// Deactivates every object in Icons. It is called from Start and at the start of SetContent,
    /// so each battle's reveal begins from a hidden state.
    /// </summary>
    private void HideIcons()
    {
      foreach (var icon in Icons)
      {
        icon.SetActive(false);
      }
    }
}
