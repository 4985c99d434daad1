/*
 * One icon of the post-raid results (and of the resupply window): a spell cast, mana, or, through
 * ScoreboardCreatureListItem, a creature deployed, with its count and tier and the tweens that
 * bring it in and out. Data describes one entry and sorts the most notable first: immortals, the
 * guild banner, minions, spells, mana.
 */
using System;
using UnityEngine;

public class ScoreboardListItem : MonoBehaviour
{
    public class Data : IComparable<Data>
    {
        public uint count;
        public string itemName;
        public MinionType type;
        public bool isCreature;
        public uint guildIcon;

        /// <summary>A creature entry.</summary>
        public Data(uint count, string creature, MinionType type, uint guildIcon = 0)
        {
            this.count = count;
            this.itemName = creature;
            this.type = type;
            this.isCreature = true;
            this.guildIcon = guildIcon;
        }

        /// <summary>A spell or mana entry; the name is the spell's, or the icon's for mana.</summary>
        public Data(uint count, string itemName)
        {
            this.count = count;
            this.itemName = itemName;
            this.type = MinionType.MT_MINION;
            this.isCreature = false;
        }

        private int Rank
        {
            get
            {
                if (!isCreature)
                {
                    return 0;
                }
                switch (type)
                {
                    case MinionType.MT_ACTIVE_IMMORTAL: return 4;
                    case MinionType.MT_CAPTURED_IMMORTAL: return 3;
                    case MinionType.MT_GUILD_BANNER_HOLDER: return 2;
                    default: return 1;
                }
            }
        }

        /// <summary>
        /// Positive when this entry is the more notable one: by kind, then (when asked) by count,
        /// then by name.
        /// </summary>
        public int CompareTo(Data other, bool byCount)
        {
            int result = Rank.CompareTo(other.Rank);
            if (result == 0 && byCount)
            {
                result = count.CompareTo(other.count);
            }
            if (result == 0)
            {
                result = string.Compare(other.itemName, itemName, StringComparison.Ordinal);
            }
            return result;
        }

        /// <summary>
        /// Sorting a list puts the most notable entries first.
        /// </summary>
        public int CompareTo(Data other)
        {
            return -CompareTo(other, false);
        }
    }

    public UISprite Icon;
    public UILabel CountLabel;
    public UILabel TierLabel;
    public GuildIcon BannerIcon;
    public UITweener TweenIn;
    public UITweener TweenOut;
    public UITweenGroup LevelUpTween;

    private Data m_data;
    private int m_tier;

    public Data ItemData
    {
        get { return m_data; }
    }

    /// <summary>
    /// A spell shown by its sprite and the number of casts.
    /// </summary>
    public void SetData(string spriteName, uint times)
    {
        m_data = new Data(times, spriteName);
        SetIcon(spriteName);
        SetCount(times);
    }

    public void SetDataAsSpell(Data data)
    {
        m_data = data;
        SetIcon(DkUtil.GetSpellSpriteName(data.itemName, DkUtil.SpellSpriteType.VictorySmall));
        SetCount(data.count);
        m_tier = GameManager.CurrentPlayer != null ? GameManager.CurrentPlayer.GetSpellTier(data.itemName) : 0;
        SetTierLabel();
    }

    public void SetDataAsMana(Data data)
    {
        m_data = data;
        SetIcon(data.itemName);
        SetCount(data.count);
    }

    public void SetDataAsCreature(Data data)
    {
        m_data = data;
        SetIcon(DkUtil.GetCreatureSpriteName(data.itemName, true));
        SetCount(data.count);
        if (BannerIcon != null)
        {
            BannerIcon.gameObject.SetActive(data.type == MinionType.MT_GUILD_BANNER_HOLDER);
            if (data.type == MinionType.MT_GUILD_BANNER_HOLDER)
            {
                BannerIcon.Set(data.guildIcon);
            }
        }
        m_tier = GameManager.CurrentPlayer != null ? (int)GameManager.CurrentPlayer.GetCreatureTier(data.itemName) : 0;
        SetTierLabel();
    }

    public void PlayTweenIn(float delay = 0.0f)
    {
        PlayTween(TweenIn, delay);
    }

    public void PlayTweenOut()
    {
        PlayTween(TweenOut, 0.0f);
    }

    public void IncreaseItemTier(int tiers)
    {
        m_tier += tiers;
        SetTierLabel();
    }

    public void ShowItemTier()
    {
        if (TierLabel != null)
        {
            TierLabel.gameObject.SetActive(true);
        }
    }

    public void HideItemCount()
    {
        if (CountLabel != null)
        {
            CountLabel.gameObject.SetActive(false);
        }
    }

    private void SetIcon(string spriteName)
    {
        if (Icon != null)
        {
            Icon.spriteName = spriteName;
        }
    }

    private void SetCount(uint count)
    {
        if (CountLabel != null)
        {
            CountLabel.text = string.Format("x{0}", count);
            CountLabel.gameObject.SetActive(true);
        }
    }

    private void SetTierLabel()
    {
        if (TierLabel != null)
        {
            TierLabel.text = (m_tier + 1).ToString();
        }
    }

    private static void PlayTween(UITweener tween, float delay)
    {
        if (tween == null)
        {
            return;
        }
        tween.delay = delay;
        tween.enabled = true;
        tween.Reset();
        tween.Play(true);
    }
}
