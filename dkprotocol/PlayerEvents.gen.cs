/*
 * Defines the protobuf-net message contracts for player events: achievement rewards, bolstering
 * imps, UI actions, perks, hints, notifications, the conversion offer and the gambling wheel. Each
 * class only holds data and attribute metadata; protobuf-net reads the ProtoMember field numbers
 * and formats to turn instances into protocol-buffer bytes and back. Nested types such as
 * PerksUpdate.PerkUpdate and SpinGamblingWheelResult.GamblingWheelResult are written as embedded
 * messages inside their parents' repeated fields. Every class keeps an extension object, so fields
 * it does not map are held on the instance rather than dropped.
 */
using System;
using System.ComponentModel;
using ProtoBuf;
using System.Collections.Generic;

namespace dkprotocol {

  /// <summary>
  /// The player collected the reward of this achievement.
  /// </summary>
  [ProtoBuf.ProtoContract(Name = @"AchievementRewardClaimed")]
  [global::System.Serializable]
  public class AchievementRewardClaimed : ProtoBuf.IExtensible {
    /// <summary>
    /// Field 1 is marked required, so protobuf-net writes the key on every serialization and
    /// reports an error when reading a message that lacks it.
    /// </summary>
    private string _key;
    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"key", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public string key
    {
      get => _key;
      set => _key = value;
    }

    private global::ProtoBuf.IExtension extensionObject;
    /// <summary>
    /// protobuf-net keeps fields with unknown numbers in this extension object while reading and
    /// writes them back out on serialization. Passing createIfMissing as false lets the caller
    /// check for such data without allocating storage. The same member appears in every class in
    /// these files.
    /// </summary>
    IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing) => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
  }

  /// <summary>
  /// Puts imps on the building at this position to bolster it.
  /// </summary>
  [ProtoBuf.ProtoContract(Name = @"AddBolsteringImp")]
  [global::System.Serializable]
  public class AddBolsteringImp : ProtoBuf.IExtensible {
    /// <summary>
    /// Optional embedded message: while it is null, field 1 is left out of the output, and a
    /// message read without it leaves the property null.
    /// </summary>
    private dkprotocol.Coordinates _building_position = null;
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name = @"building_position", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public dkprotocol.Coordinates building_position
    {
      get => _building_position;
      set => _building_position = value;
    }

    /// <summary>
    /// Required, so a count of 0 is still written. TwosComplement on a uint gives a plain varint,
    /// so counts under 128 take one byte.
    /// </summary>
    private uint _num_imps;
    [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name = @"num_imps", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public uint num_imps
    {
      get => _num_imps;
      set => _num_imps = value;
    }

    private global::ProtoBuf.IExtension extensionObject;
    IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing) => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
  }

  /// <summary>
  /// Takes bolstering imps off the building at this position.
  /// </summary>
  [ProtoBuf.ProtoContract(Name = @"RemoveBolsteringImp")]
  [global::System.Serializable]
  public class RemoveBolsteringImp : ProtoBuf.IExtensible {
    /// <summary>
    /// Field numbers and wire types match AddBolsteringImp exactly, so the bytes of one message
    /// also parse as the other; only the message type tells the two actions apart.
    /// </summary>
    private dkprotocol.Coordinates _building_position = null;
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name = @"building_position", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public dkprotocol.Coordinates building_position
    {
      get => _building_position;
      set => _building_position = value;
    }

    private uint _num_imps;
    [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name = @"num_imps", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public uint num_imps
    {
      get => _num_imps;
      set => _num_imps = value;
    }

    private global::ProtoBuf.IExtension extensionObject;
    IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing) => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
  }

  /// <summary>
  /// Reports a UI action of the player.
  /// </summary>
  [ProtoBuf.ProtoContract(Name = @"ClientEvent")]
  [global::System.Serializable]
  public class ClientEvent : ProtoBuf.IExtensible {
    /// <summary>
    /// Required, and a new instance holds 0, so an event that is never assigned goes out as
    /// VIEW_IMP_MENU rather than as an empty field.
    /// </summary>
    private dkprotocol.ClientEvent.ActionType _action_type;
    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"action_type", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public dkprotocol.ClientEvent.ActionType action_type
    {
      get => _action_type;
      set => _action_type = value;
    }

    private global::ProtoBuf.IExtension extensionObject;
    IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing) => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);

    [ProtoBuf.ProtoContract(Name = @"ActionType")]
    public enum ActionType
    {
      /// <summary>
      /// Enum values travel as varints, so these numbers are part of the wire format; renumbering a
      /// member changes what already-encoded messages mean.
      /// </summary>
      [global::ProtoBuf.ProtoEnum(Name = @"VIEW_IMP_MENU", Value = 0)]
      VIEW_IMP_MENU = 0,
      [global::ProtoBuf.ProtoEnum(Name = @"VIEW_GEM_SHOP_MENU", Value = 1)]
      VIEW_GEM_SHOP_MENU = 1
    }
  }

  /// <summary>
  /// The levels of the player's perks.
  /// </summary>
  [ProtoBuf.ProtoContract(Name = @"PerksUpdate")]
  [global::System.Serializable]
  public class PerksUpdate : ProtoBuf.IExtensible {
    /// <summary>
    /// The list is created once and exposed without a setter; protobuf-net adds each decoded
    /// PerkUpdate to this existing list. No packing is set, so each entry is its own tagged
    /// embedded message, and an empty list writes nothing.
    /// </summary>
    private readonly List<dkprotocol.PerksUpdate.PerkUpdate> _perks = new List<dkprotocol.PerksUpdate.PerkUpdate>();
    [global::ProtoBuf.ProtoMember(1, Name = @"perks", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public List<dkprotocol.PerksUpdate.PerkUpdate> perks => _perks;

    private global::ProtoBuf.IExtension extensionObject;
    IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing) => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);

    [ProtoBuf.ProtoContract(Name = @"PerkUpdate")]
    [global::System.Serializable]
    public class PerkUpdate : ProtoBuf.IExtensible {
      /// <summary>
      /// Signed ints use TwosComplement rather than ZigZag, so a negative id or level is encoded as
      /// a ten-byte varint, while values from 0 to 127 take one byte.
      /// </summary>
      private int _id;
      [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
      public int id
      {
        get => _id;
        set => _id = value;
      }

      private int _level;
      [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name = @"level", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
      public int level
      {
        get => _level;
        set => _level = value;
      }

      private global::ProtoBuf.IExtension extensionObject;
      IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing) => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
  }

  /// <summary>
  /// Ids of hints the player has seen.
  /// </summary>
  [ProtoBuf.ProtoContract(Name = @"ShownHint")]
  [global::System.Serializable]
  public class ShownHint : ProtoBuf.IExtensible {
    /// <summary>
    /// Repeated uint field without packing: each id is written under its own field-1 tag, so three
    /// ids produce three tag-and-value pairs. Duplicates are kept and read back in order.
    /// </summary>
    private readonly List<uint> _hint_id = new List<uint>();
    [global::ProtoBuf.ProtoMember(1, Name = @"hint_id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public List<uint> hint_id => _hint_id;

    private global::ProtoBuf.IExtension extensionObject;
    IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing) => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
  }

  /// <summary>
  /// The player's notifications as JSON.
  /// </summary>
  [ProtoBuf.ProtoContract(Name = @"NotificationMessages")]
  [global::System.Serializable]
  public class NotificationMessages : ProtoBuf.IExtensible {
    /// <summary>
    /// Required field holding raw JSON text; nothing here parses or checks it, so the consumer of
    /// json must handle malformed content.
    /// </summary>
    private string _json;
    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"json", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public string json
    {
      get => _json;
      set => _json = value;
    }

    private global::ProtoBuf.IExtension extensionObject;
    IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing) => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
  }

  /// <summary>
  /// Marks the notifications with these ids as read.
  /// </summary>
  [ProtoBuf.ProtoContract(Name = @"NotificationsRead")]
  [global::System.Serializable]
  public class NotificationsRead : ProtoBuf.IExtensible {
    /// <summary>
    /// Each id is a separate length-delimited entry in field 1; an empty list produces an empty
    /// message.
    /// </summary>
    private readonly List<string> _uuid = new List<string>();
    [global::ProtoBuf.ProtoMember(1, Name = @"uuid", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public List<string> uuid => _uuid;

    private global::ProtoBuf.IExtension extensionObject;
    IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing) => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
  }

  /// <summary>
  /// Tells the client to show the conversion offer for this time window.
  /// </summary>
  [ProtoBuf.ProtoContract(Name = @"ShowSpenderConversionOffer")]
  [global::System.Serializable]
  public class ShowSpenderConversionOffer : ProtoBuf.IExtensible {
    /// <summary>
    /// Both values are required 64-bit varints stored separately; the class computes no end time
    /// and does not check that the duration is positive.
    /// </summary>
    private long _offer_start_time_ms;
    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"offer_start_time_ms", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public long offer_start_time_ms
    {
      get => _offer_start_time_ms;
      set => _offer_start_time_ms = value;
    }

    private long _offer_duration_ms;
    [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name = @"offer_duration_ms", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public long offer_duration_ms
    {
      get => _offer_duration_ms;
      set => _offer_duration_ms = value;
    }

    private global::ProtoBuf.IExtension extensionObject;
    IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing) => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
  }

  /// <summary>
  /// Reports that the conversion offer was shown; the message carries no data of its own.
  /// </summary>
  [ProtoBuf.ProtoContract(Name = @"DisplayedSpenderConversionOffer")]
  [global::System.Serializable]
  public class DisplayedSpenderConversionOffer : ProtoBuf.IExtensible {
    /// <summary>
    /// The nullable backing field tells "never set" apart from false; the public property reports
    /// false in both cases.
    /// </summary>
    private bool? _dummy;
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name = @"dummy", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public bool dummy
    {
      // Assigning either true or false makes the field specified, because any assignment stores a
      // non-null value.
      get => _dummy ?? default(bool);
      set => _dummy = value;
    }
    [Browsable(false)]
    public bool dummySpecified
    {
      get => _dummy != null;
      set
      {
        // The guard acts only when the flag actually changes. Example: with _dummy null, setting
        // dummySpecified to true stores false and marks it specified; setting it to false
        // afterwards sets _dummy back to null; setting true while already specified keeps the
        // stored value.
        if (value == (_dummy == null))
          _dummy = value ? dummy : (bool?)null;
      }
    }
    /// <summary>
    /// protobuf-net consults ShouldSerializedummy before writing field 1, so a new instance
    /// serializes to zero bytes. Resetdummy returns the field to the unset state.
    /// </summary>
    private bool ShouldSerializedummy() { return dummySpecified; }
    private void Resetdummy() { dummySpecified = false; }

    private global::ProtoBuf.IExtension extensionObject;
    IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing) => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
  }

  /// <summary>
  /// Spins the gambling wheel; the message carries no data of its own.
  /// </summary>
  [ProtoBuf.ProtoContract(Name = @"SpinGamblingWheelRequest")]
  [global::System.Serializable]
  public class SpinGamblingWheelRequest : ProtoBuf.IExtensible {
    /// <summary>
    /// The same optional-flag pattern as DisplayedSpenderConversionOffer: unless dummy is assigned
    /// or dummySpecified is set, the request encodes as an empty message.
    /// </summary>
    private bool? _dummy;
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name = @"dummy", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public bool dummy
    {
      get => _dummy ?? default(bool);
      set => _dummy = value;
    }
    [Browsable(false)]
    public bool dummySpecified
    {
      get => _dummy != null;
      set
      {
        if (value == (_dummy == null))
          _dummy = value ? dummy : (bool?)null;
      }
    }
    private bool ShouldSerializedummy() { return dummySpecified; }
    private void Resetdummy() { dummySpecified = false; }

    private global::ProtoBuf.IExtension extensionObject;
    IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing) => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
  }

  /// <summary>
  /// Outcome of each wheel of a spin.
  /// </summary>
  [ProtoBuf.ProtoContract(Name = @"SpinGamblingWheelResult")]
  [global::System.Serializable]
  public class SpinGamblingWheelResult : ProtoBuf.IExtensible {
    /// <summary>
    /// Field number 2 is the only tag this class maps; any data arriving under field 1 or another
    /// number goes to the extension object. Each wheel result is a separate embedded message, and
    /// the list order is the order read from the wire.
    /// </summary>
    private readonly List<dkprotocol.SpinGamblingWheelResult.GamblingWheelResult> _wheel_results = new List<dkprotocol.SpinGamblingWheelResult.GamblingWheelResult>();
    [global::ProtoBuf.ProtoMember(2, Name = @"wheel_results", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public List<dkprotocol.SpinGamblingWheelResult.GamblingWheelResult> wheel_results => _wheel_results;

    private global::ProtoBuf.IExtension extensionObject;
    IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing) => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);

    [ProtoBuf.ProtoContract(Name = @"GamblingWheelResult")]
    [global::System.Serializable]
    public class GamblingWheelResult : ProtoBuf.IExtensible {
      /// <summary>
      /// Both members are required, so each wheel entry always carries its active flag and its
      /// result index, even when they are false and 0.
      /// </summary>
      private bool _wheel_active;
      [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"wheel_active", DataFormat = global::ProtoBuf.DataFormat.Default)]
      public bool wheel_active
      {
        get => _wheel_active;
        set => _wheel_active = value;
      }

      private uint _result_index;
      /// <summary>
      /// result_index is an unsigned varint; the class does not check it against any range.
      /// </summary>
      [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name = @"result_index", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
      public uint result_index
      {
        get => _result_index;
        set => _result_index = value;
      }

      private global::ProtoBuf.IExtension extensionObject;
      IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing) => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
  }

  /// <summary>
  /// The number of spins the player has left.
  /// </summary>
  [ProtoBuf.ProtoContract(Name = @"UpdateGamblingWheelSpins")]
  [global::System.Serializable]
  public class UpdateGamblingWheelSpins : ProtoBuf.IExtensible {
    /// <summary>
    /// Required, so a count of 0 spins is still written explicitly.
    /// </summary>
    private uint _spins;
    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"spins", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public uint spins
    {
      get => _spins;
      set => _spins = value;
    }

    private global::ProtoBuf.IExtension extensionObject;
    IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing) => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
  }

}
