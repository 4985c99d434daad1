/*
 * Converts several dkprotocol messages to and from the protobuf wire format using protobuf-net's
 * ProtoWriter and ProtoReader. Each Write method checks that the object's runtime type is exactly
 * the expected type. It then emits known fields in field-number order. Optional fields are written
 * only when their matching Specified flag is set, and always-present scalars are written
 * unconditionally. Each Read method loops over field headers and fills in a message it creates on
 * demand, setting Specified flags for optional fields and keeping unknown fields as extension
 * data. Enum fields are range-checked in both directions, and every Read returns a non-null
 * instance even when the input has no fields.
 */
using System;

sealed public partial class dkserializer : ProtoBuf.Meta.TypeModel {
  /// <summary>
  /// Merges the encoded fields into the given entry or into a new one when it is null. Field 1
  /// accepts enum values 1 to 3 and field 2 accepts 1 to 6. For example, a value of 0 in field 1
  /// goes to ThrowEnumException.
  /// </summary>
  private static dkprotocol.RemoveFromLeaderboardRequest.LeaderboardEntry Read(dkprotocol.RemoveFromLeaderboardRequest.LeaderboardEntry message, ProtoBuf.ProtoReader reader) {
    int field;
    // ReadFieldHeader returns 0 when the current message's data is exhausted, which ends the loop.
    while (((field = reader.ReadFieldHeader()) > 0))
    {
      if ((message == null))
      {
        dkprotocol.RemoveFromLeaderboardRequest.LeaderboardEntry created = new dkprotocol.RemoveFromLeaderboardRequest.LeaderboardEntry();
        // The new object is recorded with the reader before any field is assigned to it.
        ProtoBuf.ProtoReader.NoteObject(created, reader);
        message = created;
      }
      if ((field == 1))
      {
        int value = reader.ReadInt32();
        // The accepted range starts at 1, not 0. A value of 4 or a negative number is rejected.
        if (((value < 1) || (value > 3)))
        {
          reader.ThrowEnumException(typeof(dkprotocol.LeaderboardType), value);
        }
        message.leaderboard_type = ((dkprotocol.LeaderboardType)(value));
      }
      else if ((field == 2))
      {
        int value = reader.ReadInt32();
        if (((value < 1) || (value > 6)))
        {
          reader.ThrowEnumException(typeof(dkprotocol.ScoreType), value);
        }
        message.score_type = ((dkprotocol.ScoreType)(value));
      }
      else if ((field == 3))
      {
        // The id field has no Specified flag, so a missing field 3 leaves whatever id the instance
        // already held.
        message.id = reader.ReadUInt64();
      }
      else if ((field == 4))
      {
        message.bracket_id = reader.ReadUInt32();
        // The flag marks field 4 as received, so a bracket_id of 0 that was actually sent can be
        // told apart from an absent one.
        message.bracket_idSpecified = true;
      }
      else
      {
        // Unrecognised field numbers are stored on the message as extension data instead of being
        // discarded.
        reader.AppendExtensionData(((ProtoBuf.IExtensible)(message)));
      }
    }
    // When the input has no fields, the loop never runs. An empty instance is built here so
    // callers never get null.
    if ((message == null))
    {
      dkprotocol.RemoveFromLeaderboardRequest.LeaderboardEntry empty = new dkprotocol.RemoveFromLeaderboardRequest.LeaderboardEntry();
      ProtoBuf.ProtoReader.NoteObject(empty, reader);
      message = empty;
    }
    return message;
  }
  
  /// <summary>
  /// Always writes success as field 1, even when it is false. The replay bytes are written as field
  /// 2 only when replaySpecified is true and the array is non-null.
  /// </summary>
  private static void Write(dkprotocol.ReplayResponse message, ProtoBuf.ProtoWriter writer) {
    // An exact type match is required. A subclass would have fields this writer does not know
    // about, so it is rejected instead of being written partially.
    if ((message.GetType() != typeof(dkprotocol.ReplayResponse)))
    {
      ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(dkprotocol.ReplayResponse), message.GetType());
    }
    bool success = message.success;
    ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.Variant, writer);
    ProtoBuf.ProtoWriter.WriteBoolean(success, writer);
    // Both conditions must hold. A true flag with a null array writes nothing for field 2.
    if (message.replaySpecified)
    {
      byte[] replay = message.replay;
      if ((replay != null))
      {
        ProtoBuf.ProtoWriter.WriteFieldHeader(2, ProtoBuf.WireType.String, writer);
        ProtoBuf.ProtoWriter.WriteBytes(replay, writer);
      }
    }
    // Extension data gathered by Read goes after the known fields, so unknown fields received
    // earlier are sent back out.
    ProtoBuf.ProtoWriter.AppendExtensionData(((ProtoBuf.IExtensible)(message)), writer);
  }
  
  private static dkprotocol.ReplayResponse Read(dkprotocol.ReplayResponse message, ProtoBuf.ProtoReader reader) {
    int field;
    while (((field = reader.ReadFieldHeader()) > 0))
    {
      if ((message == null))
      {
        dkprotocol.ReplayResponse created = new dkprotocol.ReplayResponse();
        ProtoBuf.ProtoReader.NoteObject(created, reader);
        message = created;
      }
      if ((field == 1))
      {
        message.success = reader.ReadBoolean();
      }
      else if ((field == 2))
      {
        // AppendBytes receives the current array, so a repeated field 2 is combined with the bytes
        // already held. For example, 3 existing bytes plus 2 incoming bytes give 5.
        byte[] replay = ProtoBuf.ProtoReader.AppendBytes(message.replay, reader);
        if ((replay != null))
        {
          message.replay = replay;
        }
        // The flag is set even when no array was produced, marking field 2 as seen.
        message.replaySpecified = true;
      }
      else
      {
        reader.AppendExtensionData(((ProtoBuf.IExtensible)(message)));
      }
    }
    if ((message == null))
    {
      dkprotocol.ReplayResponse empty = new dkprotocol.ReplayResponse();
      ProtoBuf.ProtoReader.NoteObject(empty, reader);
      message = empty;
    }
    return message;
  }
  
  /// <summary>
  /// The PVE type is always written and must lie in 0 to 4. The platform is always written, and the
  /// country code is written whenever it is non-null. The raid name and both booleans depend on
  /// their Specified flags.
  /// </summary>
  private static void Write(dkprotocol.RequestPveMatch message, ProtoBuf.ProtoWriter writer) {
    if ((message.GetType() != typeof(dkprotocol.RequestPveMatch)))
    {
      ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(dkprotocol.RequestPveMatch), message.GetType());
    }
    dkprotocol.PveMatchType pveType = message.pve_type;
    ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.Variant, writer);
    int pveValue = ((int)(pveType));
    // The field header is already written before this check. An out-of-range value such as 5
    // throws after the header has been emitted.
    if (((pveValue >= 0) && (pveValue <= 4)))
    {
      ProtoBuf.ProtoWriter.WriteInt32(pveValue, writer);
    }
    else
    {
      ProtoBuf.ProtoWriter.ThrowEnumException(writer, pveType);
    }
    if (message.raid_nameSpecified)
    {
      string raidName = message.raid_name;
      if ((raidName != null))
      {
        ProtoBuf.ProtoWriter.WriteFieldHeader(2, ProtoBuf.WireType.String, writer);
        ProtoBuf.ProtoWriter.WriteString(raidName, writer);
      }
    }
    uint platform = message.platform;
    ProtoBuf.ProtoWriter.WriteFieldHeader(3, ProtoBuf.WireType.Variant, writer);
    ProtoBuf.ProtoWriter.WriteUInt32(platform, writer);
    // The country code has no Specified flag. Presence is decided only by null, so an empty string
    // is still written.
    string countryCode = message.country_code;
    if ((countryCode != null))
    {
      ProtoBuf.ProtoWriter.WriteFieldHeader(4, ProtoBuf.WireType.String, writer);
      ProtoBuf.ProtoWriter.WriteString(countryCode, writer);
    }
    // When request_resupplySpecified is false the field is omitted, even if request_resupply is
    // true.
    if (message.request_resupplySpecified)
    {
      bool requestResupply = message.request_resupply;
      ProtoBuf.ProtoWriter.WriteFieldHeader(5, ProtoBuf.WireType.Variant, writer);
      ProtoBuf.ProtoWriter.WriteBoolean(requestResupply, writer);
    }
    if (message.purchase_premiumSpecified)
    {
      bool purchasePremium = message.purchase_premium;
      ProtoBuf.ProtoWriter.WriteFieldHeader(6, ProtoBuf.WireType.Variant, writer);
      ProtoBuf.ProtoWriter.WriteBoolean(purchasePremium, writer);
    }
    ProtoBuf.ProtoWriter.AppendExtensionData(((ProtoBuf.IExtensible)(message)), writer);
  }
  
  private static dkprotocol.RequestPveMatch Read(dkprotocol.RequestPveMatch message, ProtoBuf.ProtoReader reader) {
    int field;
    while (((field = reader.ReadFieldHeader()) > 0))
    {
      if ((message == null))
      {
        dkprotocol.RequestPveMatch created = new dkprotocol.RequestPveMatch();
        ProtoBuf.ProtoReader.NoteObject(created, reader);
        message = created;
      }
      if ((field == 1))
      {
        int value = reader.ReadInt32();
        // Same 0 to 4 range as in Write, so any value this type writes can be read back.
        if (((value < 0) || (value > 4)))
        {
          reader.ThrowEnumException(typeof(dkprotocol.PveMatchType), value);
        }
        message.pve_type = ((dkprotocol.PveMatchType)(value));
      }
      else if ((field == 2))
      {
        string raidName = reader.ReadString();
        if ((raidName != null))
        {
          message.raid_name = raidName;
        }
        // The raid name is marked as present even if ReadString produced null, which would leave
        // the previous raid_name in place.
        message.raid_nameSpecified = true;
      }
      else if ((field == 3))
      {
        message.platform = reader.ReadUInt32();
      }
      else if ((field == 4))
      {
        // With no Specified flag, an absent field 4 leaves the existing country_code untouched.
        string countryCode = reader.ReadString();
        if ((countryCode != null))
        {
          message.country_code = countryCode;
        }
      }
      else if ((field == 5))
      {
        message.request_resupply = reader.ReadBoolean();
        message.request_resupplySpecified = true;
      }
      else if ((field == 6))
      {
        message.purchase_premium = reader.ReadBoolean();
        message.purchase_premiumSpecified = true;
      }
      else
      {
        reader.AppendExtensionData(((ProtoBuf.IExtensible)(message)));
      }
    }
    if ((message == null))
    {
      dkprotocol.RequestPveMatch empty = new dkprotocol.RequestPveMatch();
      ProtoBuf.ProtoReader.NoteObject(empty, reader);
      message = empty;
    }
    return message;
  }
  
  /// <summary>
  /// Fields 1, 2, 6 and 9 are always written, including zero or false values. Fields 3, 4, 5, 7 and
  /// 8 are written only when their Specified flag is set, and field 3 also requires a non-null
  /// name.
  /// </summary>
  private static void Write(dkprotocol.RequestPvpMatch message, ProtoBuf.ProtoWriter writer) {
    if ((message.GetType() != typeof(dkprotocol.RequestPvpMatch)))
    {
      ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(dkprotocol.RequestPvpMatch), message.GetType());
    }
    uint evilRating = message.evil_rating;
    ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.Variant, writer);
    ProtoBuf.ProtoWriter.WriteUInt32(evilRating, writer);
    bool raidSelf = message.raid_self;
    ProtoBuf.ProtoWriter.WriteFieldHeader(2, ProtoBuf.WireType.Variant, writer);
    ProtoBuf.ProtoWriter.WriteBoolean(raidSelf, writer);
    if (message.defense_raid_nameSpecified)
    {
      string defenseRaidName = message.defense_raid_name;
      if ((defenseRaidName != null))
      {
        ProtoBuf.ProtoWriter.WriteFieldHeader(3, ProtoBuf.WireType.String, writer);
        ProtoBuf.ProtoWriter.WriteString(defenseRaidName, writer);
      }
    }
    // Without the flag, revenge_id is omitted entirely, even when it is non-zero.
    if (message.revenge_idSpecified)
    {
      ulong revengeId = message.revenge_id;
      ProtoBuf.ProtoWriter.WriteFieldHeader(4, ProtoBuf.WireType.Variant, writer);
      ProtoBuf.ProtoWriter.WriteUInt64(revengeId, writer);
    }
    if (message.is_scheduled_raidSpecified)
    {
      bool isScheduledRaid = message.is_scheduled_raid;
      ProtoBuf.ProtoWriter.WriteFieldHeader(5, ProtoBuf.WireType.Variant, writer);
      ProtoBuf.ProtoWriter.WriteBoolean(isScheduledRaid, writer);
    }
    uint platform = message.platform;
    ProtoBuf.ProtoWriter.WriteFieldHeader(6, ProtoBuf.WireType.Variant, writer);
    ProtoBuf.ProtoWriter.WriteUInt32(platform, writer);
    if (message.request_resupplySpecified)
    {
      bool requestResupply = message.request_resupply;
      ProtoBuf.ProtoWriter.WriteFieldHeader(7, ProtoBuf.WireType.Variant, writer);
      ProtoBuf.ProtoWriter.WriteBoolean(requestResupply, writer);
    }
    if (message.purchase_premiumSpecified)
    {
      bool purchasePremium = message.purchase_premium;
      ProtoBuf.ProtoWriter.WriteFieldHeader(8, ProtoBuf.WireType.Variant, writer);
      ProtoBuf.ProtoWriter.WriteBoolean(purchasePremium, writer);
    }
    // first_raid is written even when false, so the receiver always gets an explicit value for
    // field 9.
    bool firstRaid = message.first_raid;
    ProtoBuf.ProtoWriter.WriteFieldHeader(9, ProtoBuf.WireType.Variant, writer);
    ProtoBuf.ProtoWriter.WriteBoolean(firstRaid, writer);
    ProtoBuf.ProtoWriter.AppendExtensionData(((ProtoBuf.IExtensible)(message)), writer);
  }
  
  /// <summary>
  /// Reads the nine RequestPvpMatch fields, setting the Specified flags only for the optional
  /// fields 3, 4, 5, 7 and 8.
  /// </summary>
  private static dkprotocol.RequestPvpMatch Read(dkprotocol.RequestPvpMatch message, ProtoBuf.ProtoReader reader) {
    int field;
    while (((field = reader.ReadFieldHeader()) > 0))
    {
      if ((message == null))
      {
        dkprotocol.RequestPvpMatch created = new dkprotocol.RequestPvpMatch();
        ProtoBuf.ProtoReader.NoteObject(created, reader);
        message = created;
      }
      if ((field == 1))
      {
        message.evil_rating = reader.ReadUInt32();
      }
      else if ((field == 2))
      {
        message.raid_self = reader.ReadBoolean();
      }
      else if ((field == 3))
      {
        string defenseRaidName = reader.ReadString();
        if ((defenseRaidName != null))
        {
          message.defense_raid_name = defenseRaidName;
        }
        message.defense_raid_nameSpecified = true;
      }
      else if ((field == 4))
      {
        // The revenge id is read as an unsigned 64-bit varint, matching WriteUInt64 in the writer.
        message.revenge_id = reader.ReadUInt64();
        message.revenge_idSpecified = true;
      }
      else if ((field == 5))
      {
        message.is_scheduled_raid = reader.ReadBoolean();
        message.is_scheduled_raidSpecified = true;
      }
      else if ((field == 6))
      {
        message.platform = reader.ReadUInt32();
      }
      else if ((field == 7))
      {
        message.request_resupply = reader.ReadBoolean();
        message.request_resupplySpecified = true;
      }
      else if ((field == 8))
      {
        message.purchase_premium = reader.ReadBoolean();
        message.purchase_premiumSpecified = true;
      }
      else if ((field == 9))
      {
        message.first_raid = reader.ReadBoolean();
      }
      else
      {
        reader.AppendExtensionData(((ProtoBuf.IExtensible)(message)));
      }
    }
    if ((message == null))
    {
      dkprotocol.RequestPvpMatch empty = new dkprotocol.RequestPvpMatch();
      ProtoBuf.ProtoReader.NoteObject(empty, reader);
      message = empty;
    }
    return message;
  }
  
  /// <summary>
  /// Writes the replay name as field 1 when it is non-null. Otherwise only extension data is
  /// written.
  /// </summary>
  private static void Write(dkprotocol.RequestReplay message, ProtoBuf.ProtoWriter writer) {
    if ((message.GetType() != typeof(dkprotocol.RequestReplay)))
    {
      ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(dkprotocol.RequestReplay), message.GetType());
    }
    string replayName = message.replay_name;
    if ((replayName != null))
    {
      ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.String, writer);
      ProtoBuf.ProtoWriter.WriteString(replayName, writer);
    }
    ProtoBuf.ProtoWriter.AppendExtensionData(((ProtoBuf.IExtensible)(message)), writer);
  }
  
  /// <summary>
  /// The replay name has no Specified flag. A missing field 1 keeps the current replay_name.
  /// </summary>
  private static dkprotocol.RequestReplay Read(dkprotocol.RequestReplay message, ProtoBuf.ProtoReader reader) {
    int field;
    while (((field = reader.ReadFieldHeader()) > 0))
    {
      if ((message == null))
      {
        dkprotocol.RequestReplay created = new dkprotocol.RequestReplay();
        ProtoBuf.ProtoReader.NoteObject(created, reader);
        message = created;
      }
      if ((field == 1))
      {
        string replayName = reader.ReadString();
        if ((replayName != null))
        {
          message.replay_name = replayName;
        }
      }
      else
      {
        reader.AppendExtensionData(((ProtoBuf.IExtensible)(message)));
      }
    }
    if ((message == null))
    {
      dkprotocol.RequestReplay empty = new dkprotocol.RequestReplay();
      ProtoBuf.ProtoReader.NoteObject(empty, reader);
      message = empty;
    }
    return message;
  }
  
  /// <summary>
  /// Writes spell_type when non-null and always writes research_time as a signed 64-bit varint. A
  /// negative time is encoded in ten bytes.
  /// </summary>
  private static void Write(dkprotocol.ResearchSpell message, ProtoBuf.ProtoWriter writer) {
    if ((message.GetType() != typeof(dkprotocol.ResearchSpell)))
    {
      ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(dkprotocol.ResearchSpell), message.GetType());
    }
    string spellType = message.spell_type;
    if ((spellType != null))
    {
      ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.String, writer);
      ProtoBuf.ProtoWriter.WriteString(spellType, writer);
    }
    long researchTime = message.research_time;
    ProtoBuf.ProtoWriter.WriteFieldHeader(2, ProtoBuf.WireType.Variant, writer);
    ProtoBuf.ProtoWriter.WriteInt64(researchTime, writer);
    ProtoBuf.ProtoWriter.AppendExtensionData(((ProtoBuf.IExtensible)(message)), writer);
  }
  
  /// <summary>
  /// Fills spell_type and research_time. The two fields may arrive in either order, because each
  /// header is matched on its own.
  /// </summary>
  private static dkprotocol.ResearchSpell Read(dkprotocol.ResearchSpell message, ProtoBuf.ProtoReader reader) {
    int field;
    while (((field = reader.ReadFieldHeader()) > 0))
    {
      if ((message == null))
      {
        dkprotocol.ResearchSpell created = new dkprotocol.ResearchSpell();
        ProtoBuf.ProtoReader.NoteObject(created, reader);
        message = created;
      }
      if ((field == 1))
      {
        string spellType = reader.ReadString();
        if ((spellType != null))
        {
          message.spell_type = spellType;
        }
      }
      else if ((field == 2))
      {
        // Read with ReadInt64 to match WriteInt64, so negative times round-trip.
        message.research_time = reader.ReadInt64();
      }
      else
      {
        reader.AppendExtensionData(((ProtoBuf.IExtensible)(message)));
      }
    }
    if ((message == null))
    {
      dkprotocol.ResearchSpell empty = new dkprotocol.ResearchSpell();
      ProtoBuf.ProtoReader.NoteObject(empty, reader);
      message = empty;
    }
    return message;
  }
  
  /// <summary>
  /// The only known field is the dummy boolean, written only when dummySpecified is set. With the
  /// flag false, the body holds just extension data and may be empty.
  /// </summary>
  private static void Write(dkprotocol.ResetArmyDonationCooldownRequest message, ProtoBuf.ProtoWriter writer) {
    if ((message.GetType() != typeof(dkprotocol.ResetArmyDonationCooldownRequest)))
    {
      ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(dkprotocol.ResetArmyDonationCooldownRequest), message.GetType());
    }
    if (message.dummySpecified)
    {
      bool dummy = message.dummy;
      ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.Variant, writer);
      ProtoBuf.ProtoWriter.WriteBoolean(dummy, writer);
    }
    ProtoBuf.ProtoWriter.AppendExtensionData(((ProtoBuf.IExtensible)(message)), writer);
  }
  
  /// <summary>
  /// An empty input yields a new instance with dummySpecified still false.
  /// </summary>
  private static dkprotocol.ResetArmyDonationCooldownRequest Read(dkprotocol.ResetArmyDonationCooldownRequest message, ProtoBuf.ProtoReader reader) {
    int field;
    while (((field = reader.ReadFieldHeader()) > 0))
    {
      if ((message == null))
      {
        dkprotocol.ResetArmyDonationCooldownRequest created = new dkprotocol.ResetArmyDonationCooldownRequest();
        ProtoBuf.ProtoReader.NoteObject(created, reader);
        message = created;
      }
      if ((field == 1))
      {
        message.dummy = reader.ReadBoolean();
        message.dummySpecified = true;
      }
      else
      {
        reader.AppendExtensionData(((ProtoBuf.IExtensible)(message)));
      }
    }
    if ((message == null))
    {
      dkprotocol.ResetArmyDonationCooldownRequest empty = new dkprotocol.ResetArmyDonationCooldownRequest();
      ProtoBuf.ProtoReader.NoteObject(empty, reader);
      message = empty;
    }
    return message;
  }
  
  /// <summary>
  /// Always writes status as field 1, limited to 0 to 5. A value such as 6 throws after the header
  /// has been written.
  /// </summary>
  private static void Write(dkprotocol.ResetArmyDonationCooldownResponse message, ProtoBuf.ProtoWriter writer) {
    if ((message.GetType() != typeof(dkprotocol.ResetArmyDonationCooldownResponse)))
    {
      ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(dkprotocol.ResetArmyDonationCooldownResponse), message.GetType());
    }
    dkprotocol.ResetArmyDonationCooldownResponse.ResponseStatus status = message.status;
    ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.Variant, writer);
    int statusValue = ((int)(status));
    if (((statusValue >= 0) && (statusValue <= 5)))
    {
      ProtoBuf.ProtoWriter.WriteInt32(statusValue, writer);
    }
    else
    {
      ProtoBuf.ProtoWriter.ThrowEnumException(writer, status);
    }
    ProtoBuf.ProtoWriter.AppendExtensionData(((ProtoBuf.IExtensible)(message)), writer);
  }
  
  /// <summary>
  /// Reads the status field and rejects values outside 0 to 5.
  /// </summary>
  private static dkprotocol.ResetArmyDonationCooldownResponse Read(dkprotocol.ResetArmyDonationCooldownResponse message, ProtoBuf.ProtoReader reader) {
    int field;
    while (((field = reader.ReadFieldHeader()) > 0))
    {
      if ((message == null))
      {
        dkprotocol.ResetArmyDonationCooldownResponse created = new dkprotocol.ResetArmyDonationCooldownResponse();
        ProtoBuf.ProtoReader.NoteObject(created, reader);
        message = created;
      }
      if ((field == 1))
      {
        int value = reader.ReadInt32();
        // This mirrors the writer's range check. A negative number or a value of 6 or more throws
        // instead of being cast to an undefined ResponseStatus.
        if (((value < 0) || (value > 5)))
        {
          reader.ThrowEnumException(typeof(dkprotocol.ResetArmyDonationCooldownResponse.ResponseStatus), value);
        }
        message.status = ((dkprotocol.ResetArmyDonationCooldownResponse.ResponseStatus)(value));
      }
      else
      {
        reader.AppendExtensionData(((ProtoBuf.IExtensible)(message)));
      }
    }
    if ((message == null))
    {
      dkprotocol.ResetArmyDonationCooldownResponse empty = new dkprotocol.ResetArmyDonationCooldownResponse();
      ProtoBuf.ProtoReader.NoteObject(empty, reader);
      message = empty;
    }
    return message;
  }
}
