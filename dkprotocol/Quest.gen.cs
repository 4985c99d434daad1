/*
 * Defines the protobuf-net message contracts for quests. FinishQuestRequest carries a quest key,
 * rank, progress and a success or failure reason; NewQuestInformation carries the next quest key
 * with an optional rank; NotifyQuestComplete names a quest and rank. All fields except new_rank
 * are required, so they are written even when they hold defaults, and each class keeps unknown
 * fields in its extension object.
 */
using System;
using System.ComponentModel;
using ProtoBuf;
using System.Collections.Generic;

namespace dkprotocol {

  /// <summary>
  /// Claims a finished quest or abandons one.
  /// </summary>
  [ProtoBuf.ProtoContract(Name = @"FinishQuestRequest")]
  [global::System.Serializable]
  public class FinishQuestRequest : ProtoBuf.IExtensible {
    /// <summary>
    /// Required string in field 1; rank and progress below are required unsigned varints, so 0 is
    /// written rather than omitted.
    /// </summary>
    private string _quest_key;
    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"quest_key", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public string quest_key
    {
      get => _quest_key;
      set => _quest_key = value;
    }

    private uint _rank;
    [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name = @"rank", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public uint rank
    {
      get => _rank;
      set => _rank = value;
    }

    private uint _progress;
    [global::ProtoBuf.ProtoMember(3, IsRequired = true, Name = @"progress", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public uint progress
    {
      get => _progress;
      set => _progress = value;
    }

    private dkprotocol.FinishQuestRequest.FinishReason _reason;
    /// <summary>
    /// A new request holds 0 here, which is SUCCESS, so the reason must be set to FAILURE
    /// explicitly to abandon a quest.
    /// </summary>
    [global::ProtoBuf.ProtoMember(4, IsRequired = true, Name = @"reason", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public dkprotocol.FinishQuestRequest.FinishReason reason
    {
      get => _reason;
      set => _reason = value;
    }

    private global::ProtoBuf.IExtension extensionObject;
    IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing) => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);

    [ProtoBuf.ProtoContract(Name = @"FinishReason")]
    public enum FinishReason
    {
      /// <summary>
      /// The numeric values 0 and 1 are what goes on the wire.
      /// </summary>
      [global::ProtoBuf.ProtoEnum(Name = @"SUCCESS", Value = 0)]
      SUCCESS = 0,
      [global::ProtoBuf.ProtoEnum(Name = @"FAILURE", Value = 1)]
      FAILURE = 1
    }
  }

  /// <summary>
  /// The quest the player gets next.
  /// </summary>
  [ProtoBuf.ProtoContract(Name = @"NewQuestInformation")]
  [global::System.Serializable]
  public class NewQuestInformation : ProtoBuf.IExtensible {
    private string _new_quest_key;
    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"new_quest_key", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public string new_quest_key
    {
      get => _new_quest_key;
      set => _new_quest_key = value;
    }

    /// <summary>
    /// Optional rank: reading new_rank when the field is absent returns 0, so new_rankSpecified is
    /// the only way to tell a missing rank from a rank of 0.
    /// </summary>
    private uint? _new_rank;
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name = @"new_rank", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public uint new_rank
    {
      get => _new_rank ?? default(uint);
      set => _new_rank = value;
    }
    [Browsable(false)]
    public bool new_rankSpecified
    {
      get => _new_rank != null;
      set
      {
        // Changes happen only when the flag flips: setting true while unset stores 0 and marks it
        // present; setting false while present clears it to null.
        if (value == (_new_rank == null))
          _new_rank = value ? new_rank : (uint?)null;
      }
    }
    /// <summary>
    /// protobuf-net checks this before writing field 2, so an unset rank is left out of the output.
    /// </summary>
    private bool ShouldSerializenew_rank() { return new_rankSpecified; }
    private void Resetnew_rank() { new_rankSpecified = false; }

    private global::ProtoBuf.IExtension extensionObject;
    IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing) => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
  }

  /// <summary>
  /// Tells the client a quest rank is complete.
  /// </summary>
  [ProtoBuf.ProtoContract(Name = @"NotifyQuestComplete")]
  [global::System.Serializable]
  public class NotifyQuestComplete : ProtoBuf.IExtensible {
    /// <summary>
    /// Required string in field 1 and a required rank in field 2; both are written on every
    /// serialization.
    /// </summary>
    private string _quest_id;
    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"quest_id", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public string quest_id
    {
      get => _quest_id;
      set => _quest_id = value;
    }

    private uint _rank;
    [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name = @"rank", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public uint rank
    {
      get => _rank;
      set => _rank = value;
    }

    private global::ProtoBuf.IExtension extensionObject;
    IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing) => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
  }

}
