/*
 * Holds one guild's row in a tournament bracket: identity and display fields, score and win
 * counts, final standing, two payout amounts and a boolean award flag. All ten fields are
 * required, so each is written on every serialization even when it is zero or false, and each
 * numeric field is a varint. TournamentResults and TournamentStatusResponse use this class as the
 * element type of their bracket and last_season_winners lists.
 */
namespace dkprotocol {
  using global::System;
  using global::System.Collections.Generic;
  using global::ProtoBuf;

  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"TournamentEntry")]
  public class TournamentEntry : global::ProtoBuf.IExtensible {
    public TournamentEntry() {}

    private ulong _guild_id;
    /// <summary>
    /// A ulong varint carries 7 value bits per byte, so ids of 2^63 or more take ten bytes.
    /// LeaderboardRequest.id, by contrast, is fixed at eight.
    /// </summary>
    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"guild_id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public ulong guild_id {
      get { return _guild_id; }
      set { _guild_id = value; }
    }

    private string _guild_name;
    /// <summary>
    /// Required string, written as length-prefixed UTF-8.
    /// </summary>
    [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name=@"guild_name", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public string guild_name {
      get { return _guild_name; }
      set { _guild_name = value; }
    }

    private uint _guild_icon;
    [global::ProtoBuf.ProtoMember(3, IsRequired = true, Name=@"guild_icon", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public uint guild_icon {
      get { return _guild_icon; }
      set { _guild_icon = value; }
    }

    private uint _guild_member_count;
    [global::ProtoBuf.ProtoMember(4, IsRequired = true, Name=@"guild_member_count", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public uint guild_member_count {
      get { return _guild_member_count; }
      set { _guild_member_count = value; }
    }

    private uint _tournament_score;
    [global::ProtoBuf.ProtoMember(5, IsRequired = true, Name=@"tournament_score", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public uint tournament_score {
      get { return _tournament_score; }
      set { _tournament_score = value; }
    }

    private uint _tournament_wins;
    [global::ProtoBuf.ProtoMember(6, IsRequired = true, Name=@"tournament_wins", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public uint tournament_wins {
      get { return _tournament_wins; }
      set { _tournament_wins = value; }
    }

    /// <summary>
    /// Stored and sent as given; nothing in this class checks it against tournament_score or
    /// against the entry's position in a list.
    /// </summary>
    private uint _final_standing;
    [global::ProtoBuf.ProtoMember(7, IsRequired = true, Name=@"final_standing", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public uint final_standing {
      get { return _final_standing; }
      set { _final_standing = value; }
    }

    private uint _gem_payout_amount;
    [global::ProtoBuf.ProtoMember(8, IsRequired = true, Name=@"gem_payout_amount", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public uint gem_payout_amount {
      get { return _gem_payout_amount; }
      set { _gem_payout_amount = value; }
    }

    private uint _dreadstone_payout_amount;
    [global::ProtoBuf.ProtoMember(9, IsRequired = true, Name=@"dreadstone_payout_amount", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public uint dreadstone_payout_amount {
      get { return _dreadstone_payout_amount; }
      set { _dreadstone_payout_amount = value; }
    }

    private bool _lucky_break_reward_winner;
    /// <summary>
    /// A bool with DataFormat.Default goes out as a varint 0 or 1. Because the field is required,
    /// false is still written.
    /// </summary>
    [global::ProtoBuf.ProtoMember(10, IsRequired = true, Name=@"lucky_break_reward_winner", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public bool lucky_break_reward_winner {
      get { return _lucky_break_reward_winner; }
      set { _lucky_break_reward_winner = value; }
    }
    /// <summary>
    /// Keeps tags this class does not declare, so re-serializing the entry writes them back out.
    /// </summary>
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }

}
