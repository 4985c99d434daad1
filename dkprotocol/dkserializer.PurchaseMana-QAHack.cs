public sealed partial class @dkserializer : global::ProtoBuf.Meta.TypeModel
{
  private static global::dkprotocol.PurchaseMana Read(global::dkprotocol.PurchaseMana instance, global::ProtoBuf.ProtoReader reader)
  {
    int num;
    while ((num = reader.ReadFieldHeader()) > 0)
    {
      switch (num)
      {
        case 1:
        {
          if (instance == null)
          {
            global::ProtoBuf.ProtoReader.NoteObject(instance = new global::dkprotocol.PurchaseMana(), reader);
          }
          instance.amount = reader.ReadUInt32();
          instance.amountSpecified = true;
          break;
        }
        default:
        {
          if (instance == null)
          {
            global::ProtoBuf.ProtoReader.NoteObject(instance = new global::dkprotocol.PurchaseMana(), reader);
          }
          reader.AppendExtensionData(instance);
          break;
        }
      }
    }
    if (instance == null)
    {
      global::ProtoBuf.ProtoReader.NoteObject(instance = new global::dkprotocol.PurchaseMana(), reader);
    }
    return instance;
  }

  /// <summary>
  /// Writes a PurchaseStone. The exact-type check throws for any subclass, because this writer only
  /// knows the fields declared on PurchaseStone itself and would otherwise drop a subclass's extra
  /// state without notice.
  /// </summary>
  private static void Write(global::dkprotocol.PurchaseStone instance, global::ProtoBuf.ProtoWriter writer)
  {
    if (((object)instance).GetType() != typeof(global::dkprotocol.PurchaseStone)) global::ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(global::dkprotocol.PurchaseStone), ((object)instance).GetType());
    {
      // Field 1 is always written because there is no presence flag, so even an amount of zero
      // goes out as header byte 0x08 followed by 0x00. For example, amount 300 is written as 0x08,
      // then the two varint bytes 0xAC 0x02.
      global::ProtoBuf.ProtoWriter.WriteFieldHeader(1, global::ProtoBuf.WireType.Variant, writer);
      uint value = instance.amount;
      global::ProtoBuf.ProtoWriter.WriteUInt32(value, writer);
    }
    // Unknown fields that Read stored on this instance are written after the known field, so a
    // message passes through this code without losing them.
    global::ProtoBuf.ProtoWriter.AppendExtensionData(instance, writer);
  }

  /// <summary>
  /// Mirrors the PurchaseMana reader but keeps no presence flag, so when field 1 is absent, amount
  /// keeps whatever value the new or merged object already had.
  /// </summary>
  private static global::dkprotocol.PurchaseStone Read(global::dkprotocol.PurchaseStone instance, global::ProtoBuf.ProtoReader reader)
  {
    int num;
    while ((num = reader.ReadFieldHeader()) > 0)
    {
      switch (num)
      {
        case 1:
        {
          if (instance == null)
          {
            global::ProtoBuf.ProtoReader.NoteObject(instance = new global::dkprotocol.PurchaseStone(), reader);
          }
          // A repeated field 1 overwrites the earlier value, so the last occurrence in the input
          // wins.
          instance.amount = reader.ReadUInt32();
          break;
        }
        default:
        {
          if (instance == null)
          {
            global::ProtoBuf.ProtoReader.NoteObject(instance = new global::dkprotocol.PurchaseStone(), reader);
          }
          reader.AppendExtensionData(instance);
          break;
        }
      }
    }
    // Reached only when the message held no fields at all; this keeps the result non-null for
    // empty input.
    if (instance == null)
    {
      global::ProtoBuf.ProtoReader.NoteObject(instance = new global::dkprotocol.PurchaseStone(), reader);
    }
    return instance;
  }

  /// <summary>
  /// Writes each optional field only when it is present, in ascending field order. Strings are
  /// treated as present when they are non-null, and numbers when their Specified flag is set.
  /// </summary>
  private static void Write(global::dkprotocol.PVEAttackRaidSummary instance, global::ProtoBuf.ProtoWriter writer)
  {
    if (((object)instance).GetType() != typeof(global::dkprotocol.PVEAttackRaidSummary)) global::ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(global::dkprotocol.PVEAttackRaidSummary), ((object)instance).GetType());
    // A null name is left out entirely, but an empty string counts as present and is written as
    // header 0x0A with length zero.
    if (instance.dungeon_name != null)
    {
      global::ProtoBuf.ProtoWriter.WriteFieldHeader(1, global::ProtoBuf.WireType.String, writer);
      global::ProtoBuf.ProtoWriter.WriteString(instance.dungeon_name, writer);
    }
    // Setting gold without also setting goldSpecified leaves field 2 out of the output. The
    // receiver then sees the field as absent rather than as zero.
    if (instance.goldSpecified)
    {
      global::ProtoBuf.ProtoWriter.WriteFieldHeader(2, global::ProtoBuf.WireType.Variant, writer);
      uint value = instance.gold;
      global::ProtoBuf.ProtoWriter.WriteUInt32(value, writer);
    }
    if (instance.stoneSpecified)
    {
      global::ProtoBuf.ProtoWriter.WriteFieldHeader(3, global::ProtoBuf.WireType.Variant, writer);
      uint value = instance.stone;
      global::ProtoBuf.ProtoWriter.WriteUInt32(value, writer);
    }
    // Field 4 is written only when the string is non-null and its flag is set. If either condition
    // fails, the field is left out.
    if (instance.immortal_type != null && instance.immortal_typeSpecified)
    {
      global::ProtoBuf.ProtoWriter.WriteFieldHeader(4, global::ProtoBuf.WireType.String, writer);
      global::ProtoBuf.ProtoWriter.WriteString(instance.immortal_type, writer);
    }
    global::ProtoBuf.ProtoWriter.AppendExtensionData(instance, writer);
  }

  /// <summary>
  /// Every case re-checks for a null instance because fields may arrive in any order, and whichever
  /// field comes first must create and register the object.
  /// </summary>
  private static global::dkprotocol.PVEAttackRaidSummary Read(global::dkprotocol.PVEAttackRaidSummary instance, global::ProtoBuf.ProtoReader reader)
  {
    int num;
    while ((num = reader.ReadFieldHeader()) > 0)
    {
      switch (num)
      {
        case 1:
        {
          if (instance == null)
          {
            global::ProtoBuf.ProtoReader.NoteObject(instance = new global::dkprotocol.PVEAttackRaidSummary(), reader);
          }
          string text;
          // The value is assigned only when ReadString yields non-null, so the current name on an
          // object being merged into is otherwise kept.
          if ((text = reader.ReadString()) != null)
          {
            instance.dungeon_name = text;
          }
          break;
        }
        case 2:
        {
          if (instance == null)
          {
            global::ProtoBuf.ProtoReader.NoteObject(instance = new global::dkprotocol.PVEAttackRaidSummary(), reader);
          }
          // The flag is set along with the value so that a later Write sends the field back out,
          // including when the received gold was zero.
          instance.gold = reader.ReadUInt32();
          instance.goldSpecified = true;
          break;
        }
        case 3:
        {
          if (instance == null)
          {
            global::ProtoBuf.ProtoReader.NoteObject(instance = new global::dkprotocol.PVEAttackRaidSummary(), reader);
          }
          instance.stone = reader.ReadUInt32();
          instance.stoneSpecified = true;
          break;
        }
        case 4:
        {
          if (instance == null)
          {
            global::ProtoBuf.ProtoReader.NoteObject(instance = new global::dkprotocol.PVEAttackRaidSummary(), reader);
          }
          // Unlike field 1, this string keeps a presence flag, and the Write side checks that flag
          // together with the null test.
          string text_ = default(string);
          if ((text_ = reader.ReadString()) != null)
          {
            instance.immortal_type = text_;
          }
          instance.immortal_typeSpecified = true;
          break;
        }
        default:
        {
          if (instance == null)
          {
            global::ProtoBuf.ProtoReader.NoteObject(instance = new global::dkprotocol.PVEAttackRaidSummary(), reader);
          }
          // Unrecognised field numbers are kept as raw extension data rather than skipped, so they
          // survive a read followed by a write.
          reader.AppendExtensionData(instance);
          break;
        }
      }
    }
    if (instance == null)
    {
      global::ProtoBuf.ProtoReader.NoteObject(instance = new global::dkprotocol.PVEAttackRaidSummary(), reader);
    }
    return instance;
  }

  /// <summary>
  /// Follows the same presence rules as the attack summary: raid_name is written when it is
  /// non-null, and the four unsigned amounts in fields 2 to 5 are written only when their Specified
  /// flags are set.
  /// </summary>
  private static void Write(global::dkprotocol.PVEDefenseRaidSummary instance, global::ProtoBuf.ProtoWriter writer)
  {
    if (((object)instance).GetType() != typeof(global::dkprotocol.PVEDefenseRaidSummary)) global::ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(global::dkprotocol.PVEDefenseRaidSummary), ((object)instance).GetType());
    if (instance.raid_name != null)
    {
      global::ProtoBuf.ProtoWriter.WriteFieldHeader(1, global::ProtoBuf.WireType.String, writer);
      global::ProtoBuf.ProtoWriter.WriteString(instance.raid_name, writer);
    }
    if (instance.goldSpecified)
    {
      global::ProtoBuf.ProtoWriter.WriteFieldHeader(2, global::ProtoBuf.WireType.Variant, writer);
      uint value = instance.gold;
      global::ProtoBuf.ProtoWriter.WriteUInt32(value, writer);
    }
    if (instance.stoneSpecified)
    {
      global::ProtoBuf.ProtoWriter.WriteFieldHeader(3, global::ProtoBuf.WireType.Variant, writer);
      uint value = instance.stone;
      global::ProtoBuf.ProtoWriter.WriteUInt32(value, writer);
    }
    // Example: gem 5 with gemSpecified set is written as header 0x20, then 0x05. With the flag
    // clear, nothing is written, even when gem is non-zero.
    if (instance.gemSpecified)
    {
      global::ProtoBuf.ProtoWriter.WriteFieldHeader(4, global::ProtoBuf.WireType.Variant, writer);
      uint value = instance.gem;
      global::ProtoBuf.ProtoWriter.WriteUInt32(value, writer);
    }
    if (instance.dreadstoneSpecified)
    {
      global::ProtoBuf.ProtoWriter.WriteFieldHeader(5, global::ProtoBuf.WireType.Variant, writer);
      uint value = instance.dreadstone;
      global::ProtoBuf.ProtoWriter.WriteUInt32(value, writer);
    }
    global::ProtoBuf.ProtoWriter.AppendExtensionData(instance, writer);
  }

  /// <summary>
  /// Each numeric case sets both the value and its flag, so a Write after this Read reproduces
  /// exactly the fields that were received.
  /// </summary>
  private static global::dkprotocol.PVEDefenseRaidSummary Read(global::dkprotocol.PVEDefenseRaidSummary instance, global::ProtoBuf.ProtoReader reader)
  {
    int num;
    while ((num = reader.ReadFieldHeader()) > 0)
    {
      switch (num)
      {
        case 1:
        {
          if (instance == null)
          {
            global::ProtoBuf.ProtoReader.NoteObject(instance = new global::dkprotocol.PVEDefenseRaidSummary(), reader);
          }
          string text;
          if ((text = reader.ReadString()) != null)
          {
            instance.raid_name = text;
          }
          break;
        }
        case 2:
        {
          if (instance == null)
          {
            global::ProtoBuf.ProtoReader.NoteObject(instance = new global::dkprotocol.PVEDefenseRaidSummary(), reader);
          }
          instance.gold = reader.ReadUInt32();
          instance.goldSpecified = true;
          break;
        }
        case 3:
        {
          if (instance == null)
          {
            global::ProtoBuf.ProtoReader.NoteObject(instance = new global::dkprotocol.PVEDefenseRaidSummary(), reader);
          }
          instance.stone = reader.ReadUInt32();
          instance.stoneSpecified = true;
          break;
        }
        case 4:
        {
          if (instance == null)
          {
            global::ProtoBuf.ProtoReader.NoteObject(instance = new global::dkprotocol.PVEDefenseRaidSummary(), reader);
          }
          instance.gem = reader.ReadUInt32();
          instance.gemSpecified = true;
          break;
        }
        case 5:
        {
          if (instance == null)
          {
            global::ProtoBuf.ProtoReader.NoteObject(instance = new global::dkprotocol.PVEDefenseRaidSummary(), reader);
          }
          // Field 5 follows the same value-plus-flag pattern as fields 2 to 4.
          instance.dreadstone = reader.ReadUInt32();
          instance.dreadstoneSpecified = true;
          break;
        }
        default:
        {
          if (instance == null)
          {
            global::ProtoBuf.ProtoReader.NoteObject(instance = new global::dkprotocol.PVEDefenseRaidSummary(), reader);
          }
          // Any field above 5, or any other unknown number, is kept on the instance as extension
          // data.
          reader.AppendExtensionData(instance);
          break;
        }
      }
    }
    if (instance == null)
    {
      global::ProtoBuf.ProtoReader.NoteObject(instance = new global::dkprotocol.PVEDefenseRaidSummary(), reader);
    }
    return instance;
  }

  /// <summary>
  /// Writes the enum as field 1, using an explicit varint number for each named member. Because of
  /// this mapping, the wire numbers stay 0 to 4 no matter what underlying values the enum members
  /// have. For example, PRACTICE_DEFEND is written as header 0x08, then varint 3.
  /// </summary>
  private static void Write(global::dkprotocol.PveMatchType instance, global::ProtoBuf.ProtoWriter writer)
  {
    // The header is written before the switch, so an invalid value fails only after field 1's
    // header has already been emitted.
    global::ProtoBuf.ProtoWriter.WriteFieldHeader(1, global::ProtoBuf.WireType.Variant, writer);
    switch (instance)
    {
      case global::dkprotocol.PveMatchType.PVE_MATCH_NONE:
      {
        global::ProtoBuf.ProtoWriter.WriteInt32(0, writer);
        break;
      }
      case global::dkprotocol.PveMatchType.PVE_MATCH_SELF:
      {
        global::ProtoBuf.ProtoWriter.WriteInt32(1, writer);
        break;
      }
      case global::dkprotocol.PveMatchType.PVE_MATCH_DEFENSE:
      {
        global::ProtoBuf.ProtoWriter.WriteInt32(2, writer);
        break;
      }
      case global::dkprotocol.PveMatchType.PVE_MATCH_ATTACK:
      {
        global::ProtoBuf.ProtoWriter.WriteInt32(3, writer);
        break;
      }
      case global::dkprotocol.PveMatchType.PVE_MATCH_SCHEDULED_RAID:
      {
        global::ProtoBuf.ProtoWriter.WriteInt32(4, writer);
        break;
      }
      default:
      {
        // Any value outside the five named members, such as an arbitrary integer cast to the enum,
        // raises an error rather than being written.
        global::ProtoBuf.ProtoWriter.ThrowEnumException(writer, instance);
        break;
      }
    }
  }

  /// <summary>
  /// Reads a single int32 with no field-header loop, so the caller must already have consumed the
  /// header. The incoming instance value is never read, and the result depends only on the number
  /// on the wire.
  /// </summary>
  private static global::dkprotocol.PveMatchType Read(global::dkprotocol.PveMatchType instance, global::ProtoBuf.ProtoReader reader)
  {
    global::dkprotocol.PveMatchType result = default(global::dkprotocol.PveMatchType);
    // Example: a wire value of 2 maps to DEFAULT_DEFEND, and a value of 1 maps to
    // REPLAY_SOLO_DUNGEON.
    int value = reader.ReadInt32();
    switch (value)
    {
      case 0:
      {
        result = global::dkprotocol.PveMatchType.PVE_MATCH_NONE;
        break;
      }
      case 1:
      {
        result = global::dkprotocol.PveMatchType.PVE_MATCH_SELF;
        break;
      }
      case 2:
      {
        result = global::dkprotocol.PveMatchType.PVE_MATCH_DEFENSE;
        break;
      }
      case 3:
      {
        result = global::dkprotocol.PveMatchType.PVE_MATCH_ATTACK;
        break;
      }
      case 4:
      {
        result = global::dkprotocol.PveMatchType.PVE_MATCH_SCHEDULED_RAID;
        break;
      }
      default:
      {
        // Numbers outside 0 to 4 go to the reader's enum error, so an unknown value does not fall
        // back to the default member.
        reader.ThrowEnumException(typeof(global::dkprotocol.PveMatchType), value);
        break;
      }
    }
    return result;
  }

  /// <summary>
  /// Writes the request's only known field, the raid name, when it is non-null, followed by any
  /// preserved unknown fields.
  /// </summary>
  private static void Write(global::dkprotocol.PVERequestDefenseRaid instance, global::ProtoBuf.ProtoWriter writer)
  {
    if (((object)instance).GetType() != typeof(global::dkprotocol.PVERequestDefenseRaid)) global::ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(global::dkprotocol.PVERequestDefenseRaid), ((object)instance).GetType());
    if (instance.raid_name != null)
    {
      global::ProtoBuf.ProtoWriter.WriteFieldHeader(1, global::ProtoBuf.WireType.String, writer);
      global::ProtoBuf.ProtoWriter.WriteString(instance.raid_name, writer);
    }
    global::ProtoBuf.ProtoWriter.AppendExtensionData(instance, writer);
  }

  /// <summary>
  /// Reads the request and creates the object lazily, like the other readers. An empty message
  /// yields a new object whose raid_name is unset.
  /// </summary>
  private static global::dkprotocol.PVERequestDefenseRaid Read(global::dkprotocol.PVERequestDefenseRaid instance, global::ProtoBuf.ProtoReader reader)
  {
    int num;
    while ((num = reader.ReadFieldHeader()) > 0)
    {
      switch (num)
      {
        case 1:
        {
          if (instance == null)
          {
            global::ProtoBuf.ProtoReader.NoteObject(instance = new global::dkprotocol.PVERequestDefenseRaid(), reader);
          }
          string text;
          if ((text = reader.ReadString()) != null)
          {
            instance.raid_name = text;
          }
          break;
        }
        default:
        {
          if (instance == null)
          {
            global::ProtoBuf.ProtoReader.NoteObject(instance = new global::dkprotocol.PVERequestDefenseRaid(), reader);
          }
          reader.AppendExtensionData(instance);
          break;
        }
      }
    }
    if (instance == null)
    {
      global::ProtoBuf.ProtoReader.NoteObject(instance = new global::dkprotocol.PVERequestDefenseRaid(), reader);
    }
    // The result is never null: it is either the merged instance or an object created for empty
    // input.
    return instance;
  }

  /// <summary>
  /// Each nested command object is written as a length-delimited sub-message using the String wire
  /// type. The four boolean switches are written as varints. Blocks run in field order 1 to 11, so
  /// the output is ascending. Any combination of commands can be present at once, and each one is
  /// skipped when it is null or unflagged.
  /// </summary>
  private static void Write(global::dkprotocol.QAHack instance, global::ProtoBuf.ProtoWriter writer)
  {
    if (((object)instance).GetType() != typeof(global::dkprotocol.QAHack)) global::ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(global::dkprotocol.QAHack), ((object)instance).GetType());
    {
      global::dkprotocol.QAHack.GrantAttackPoints value = instance.grant_attack_points;
      if (value != null)
      {
        global::ProtoBuf.ProtoWriter.WriteFieldHeader(1, global::ProtoBuf.WireType.String, writer);
        // StartSubItem begins the length-prefixed item, and the returned token must be handed back
        // to EndSubItem for this same item. The nested Write must run completely between these two
        // calls, because EndSubItem finalises the length from what was written in between.
        global::ProtoBuf.SubItemToken token = global::ProtoBuf.ProtoWriter.StartSubItem(value, writer);
        // Overload resolution on the nested type's static type selects the matching Write, so this
        // is not a recursive call to the QAHack writer.
        Write(value, writer);
        global::ProtoBuf.ProtoWriter.EndSubItem(token, writer);
      }
    }
    {
      global::dkprotocol.QAHack.GrantDefendPoints value = instance.grant_defend_points;
      if (value != null)
      {
        global::ProtoBuf.ProtoWriter.WriteFieldHeader(2, global::ProtoBuf.WireType.String, writer);
        global::ProtoBuf.SubItemToken token = global::ProtoBuf.ProtoWriter.StartSubItem(value, writer);
        Write(value, writer);
        global::ProtoBuf.ProtoWriter.EndSubItem(token, writer);
      }
    }
    {
      global::dkprotocol.QAHack.GrantGemHack value = instance.grant_gem_hack;
      if (value != null)
      {
        global::ProtoBuf.ProtoWriter.WriteFieldHeader(3, global::ProtoBuf.WireType.String, writer);
        global::ProtoBuf.SubItemToken token = global::ProtoBuf.ProtoWriter.StartSubItem(value, writer);
        Write(value, writer);
        global::ProtoBuf.ProtoWriter.EndSubItem(token, writer);
      }
    }
    {
      global::dkprotocol.QAHack.SetEloRating value = instance.set_elo_rating;
      if (value != null)
      {
        global::ProtoBuf.ProtoWriter.WriteFieldHeader(4, global::ProtoBuf.WireType.String, writer);
        global::ProtoBuf.SubItemToken token = global::ProtoBuf.ProtoWriter.StartSubItem(value, writer);
        Write(value, writer);
        global::ProtoBuf.ProtoWriter.EndSubItem(token, writer);
      }
    }
    {
      global::dkprotocol.QAHack.GrantTournamentPoints value = instance.grant_tournament_points;
      if (value != null)
      {
        global::ProtoBuf.ProtoWriter.WriteFieldHeader(5, global::ProtoBuf.WireType.String, writer);
        global::ProtoBuf.SubItemToken token = global::ProtoBuf.ProtoWriter.StartSubItem(value, writer);
        Write(value, writer);
        global::ProtoBuf.ProtoWriter.EndSubItem(token, writer);
      }
    }
    // A flagged false value is still written, as header 0x30 followed by 0x00. Clearing the flag
    // is the only way to leave field 6 out.
    if (instance.league_promotionSpecified)
    {
      global::ProtoBuf.ProtoWriter.WriteFieldHeader(6, global::ProtoBuf.WireType.Variant, writer);
      bool value = instance.league_promotion;
      global::ProtoBuf.ProtoWriter.WriteBoolean(value, writer);
    }
    if (instance.league_demotionSpecified)
    {
      global::ProtoBuf.ProtoWriter.WriteFieldHeader(7, global::ProtoBuf.WireType.Variant, writer);
      bool value = instance.league_demotion;
      global::ProtoBuf.ProtoWriter.WriteBoolean(value, writer);
    }
    if (instance.clear_shown_hintsSpecified)
    {
      global::ProtoBuf.ProtoWriter.WriteFieldHeader(8, global::ProtoBuf.WireType.Variant, writer);
      bool value = instance.clear_shown_hints;
      global::ProtoBuf.ProtoWriter.WriteBoolean(value, writer);
    }
    if (instance.unlock_challengesSpecified)
    {
      global::ProtoBuf.ProtoWriter.WriteFieldHeader(9, global::ProtoBuf.WireType.Variant, writer);
      bool value = instance.unlock_challenges;
      global::ProtoBuf.ProtoWriter.WriteBoolean(value, writer);
    }
    {
      global::dkprotocol.QAHack.QuestInformation value = instance.quest_information;
      if (value != null)
      {
        // Field 10 sits after the booleans but uses the same sub-message framing as fields 1 to 5.
        global::ProtoBuf.ProtoWriter.WriteFieldHeader(10, global::ProtoBuf.WireType.String, writer);
        global::ProtoBuf.SubItemToken token = global::ProtoBuf.ProtoWriter.StartSubItem(value, writer);
        Write(value, writer);
        global::ProtoBuf.ProtoWriter.EndSubItem(token, writer);
      }
    }
    {
      global::dkprotocol.QAHack.GrantDreadstones value = instance.grant_dreadstones;
      if (value != null)
      {
        global::ProtoBuf.ProtoWriter.WriteFieldHeader(11, global::ProtoBuf.WireType.String, writer);
        global::ProtoBuf.SubItemToken token = global::ProtoBuf.ProtoWriter.StartSubItem(value, writer);
        Write(value, writer);
        global::ProtoBuf.ProtoWriter.EndSubItem(token, writer);
      }
    }
    // Unknown fields are appended last, after field 11.
    global::ProtoBuf.ProtoWriter.AppendExtensionData(instance, writer);
  }

  /// <summary>
  /// Every sub-message field is read inside its own length scope. Boolean fields are read directly,
  /// and unknown numbers are kept as extension data.
  /// </summary>
  private static global::dkprotocol.QAHack Read(global::dkprotocol.QAHack instance, global::ProtoBuf.ProtoReader reader)
  {
    int num;
    while ((num = reader.ReadFieldHeader()) > 0)
    {
      switch (num)
      {
        case 1:
        {
          if (instance == null)
          {
            global::ProtoBuf.ProtoReader.NoteObject(instance = new global::dkprotocol.QAHack(), reader);
          }
          // StartSubItem reads the length prefix and limits the reader to those bytes. This makes
          // the nested Read's header loop return zero exactly at the end of the sub-message, and
          // EndSubItem then returns to the outer message.
          global::ProtoBuf.SubItemToken token = global::ProtoBuf.ProtoReader.StartSubItem(reader);
          // The current field value is passed in, so if field 1 appears twice, the second
          // occurrence is merged into the existing object instead of replacing it.
          global::dkprotocol.QAHack.GrantAttackPoints value_ = Read(instance.grant_attack_points, reader);
          global::ProtoBuf.ProtoReader.EndSubItem(token, reader);
          // The value is assigned only on a non-null result, so an object being merged into is
          // never overwritten with null.
          if (value_ != null)
          {
            instance.grant_attack_points = value_;
          }
          break;
        }
        case 2:
        {
          if (instance == null)
          {
            global::ProtoBuf.ProtoReader.NoteObject(instance = new global::dkprotocol.QAHack(), reader);
          }
          global::ProtoBuf.SubItemToken token = global::ProtoBuf.ProtoReader.StartSubItem(reader);
          global::dkprotocol.QAHack.GrantDefendPoints value_ = Read(instance.grant_defend_points, reader);
          global::ProtoBuf.ProtoReader.EndSubItem(token, reader);
          if (value_ != null)
          {
            instance.grant_defend_points = value_;
          }
          break;
        }
        case 3:
        {
          if (instance == null)
          {
            global::ProtoBuf.ProtoReader.NoteObject(instance = new global::dkprotocol.QAHack(), reader);
          }
          global::ProtoBuf.SubItemToken token = global::ProtoBuf.ProtoReader.StartSubItem(reader);
          global::dkprotocol.QAHack.GrantGemHack value_ = Read(instance.grant_gem_hack, reader);
          global::ProtoBuf.ProtoReader.EndSubItem(token, reader);
          if (value_ != null)
          {
            instance.grant_gem_hack = value_;
          }
          break;
        }
        case 4:
        {
          if (instance == null)
          {
            global::ProtoBuf.ProtoReader.NoteObject(instance = new global::dkprotocol.QAHack(), reader);
          }
          global::ProtoBuf.SubItemToken token = global::ProtoBuf.ProtoReader.StartSubItem(reader);
          // The same framing and merge rules apply to field 4 as to field 1.
          global::dkprotocol.QAHack.SetEloRating value_ = Read(instance.set_elo_rating, reader);
          global::ProtoBuf.ProtoReader.EndSubItem(token, reader);
          if (value_ != null)
          {
            instance.set_elo_rating = value_;
          }
          break;
        }
        case 5:
        {
          if (instance == null)
          {
            global::ProtoBuf.ProtoReader.NoteObject(instance = new global::dkprotocol.QAHack(), reader);
          }
          global::ProtoBuf.SubItemToken token = global::ProtoBuf.ProtoReader.StartSubItem(reader);
          global::dkprotocol.QAHack.GrantTournamentPoints value_ = Read(instance.grant_tournament_points, reader);
          global::ProtoBuf.ProtoReader.EndSubItem(token, reader);
          if (value_ != null)
          {
            instance.grant_tournament_points = value_;
          }
          break;
        }
        case 6:
        {
          if (instance == null)
          {
            global::ProtoBuf.ProtoReader.NoteObject(instance = new global::dkprotocol.QAHack(), reader);
          }
          // Booleans are read as varints and flagged, so a received false is kept as present and
          // is written back out by Write.
          instance.league_promotion = reader.ReadBoolean();
          instance.league_promotionSpecified = true;
          break;
        }
        case 7:
        {
          if (instance == null)
          {
            global::ProtoBuf.ProtoReader.NoteObject(instance = new global::dkprotocol.QAHack(), reader);
          }
          instance.league_demotion = reader.ReadBoolean();
          instance.league_demotionSpecified = true;
          break;
        }
        case 8:
        {
          if (instance == null)
          {
            global::ProtoBuf.ProtoReader.NoteObject(instance = new global::dkprotocol.QAHack(), reader);
          }
          instance.clear_shown_hints = reader.ReadBoolean();
          instance.clear_shown_hintsSpecified = true;
          break;
        }
        case 9:
        {
          if (instance == null)
          {
            global::ProtoBuf.ProtoReader.NoteObject(instance = new global::dkprotocol.QAHack(), reader);
          }
          instance.unlock_challenges = reader.ReadBoolean();
          instance.unlock_challengesSpecified = true;
          break;
        }
        case 10:
        {
          if (instance == null)
          {
            global::ProtoBuf.ProtoReader.NoteObject(instance = new global::dkprotocol.QAHack(), reader);
          }
          global::ProtoBuf.SubItemToken token = global::ProtoBuf.ProtoReader.StartSubItem(reader);
          // Field 10 is decoded with the same sub-item bracketing as fields 1 to 5.
          global::dkprotocol.QAHack.QuestInformation value_ = Read(instance.quest_information, reader);
          global::ProtoBuf.ProtoReader.EndSubItem(token, reader);
          if (value_ != null)
          {
            instance.quest_information = value_;
          }
          break;
        }
        case 11:
        {
          if (instance == null)
          {
            global::ProtoBuf.ProtoReader.NoteObject(instance = new global::dkprotocol.QAHack(), reader);
          }
          global::ProtoBuf.SubItemToken token = global::ProtoBuf.ProtoReader.StartSubItem(reader);
          global::dkprotocol.QAHack.GrantDreadstones value_ = Read(instance.grant_dreadstones, reader);
          global::ProtoBuf.ProtoReader.EndSubItem(token, reader);
          if (value_ != null)
          {
            instance.grant_dreadstones = value_;
          }
          break;
        }
        default:
        {
          if (instance == null)
          {
            global::ProtoBuf.ProtoReader.NoteObject(instance = new global::dkprotocol.QAHack(), reader);
          }
          // Unknown numbers, such as a field 12, are stored as extension data on the QAHack
          // instance.
          reader.AppendExtensionData(instance);
          break;
        }
      }
    }
    if (instance == null)
    {
      global::ProtoBuf.ProtoReader.NoteObject(instance = new global::dkprotocol.QAHack(), reader);
    }
    return instance;
  }

  /// <summary>
  /// Writes the nested amount with no presence flag, so field 1 is always emitted, even when the
  /// amount is zero.
  /// </summary>
  private static void Write(global::dkprotocol.QAHack.GrantAttackPoints instance, global::ProtoBuf.ProtoWriter writer)
  {
    if (((object)instance).GetType() != typeof(global::dkprotocol.QAHack.GrantAttackPoints)) global::ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(global::dkprotocol.QAHack.GrantAttackPoints), ((object)instance).GetType());
    {
      global::ProtoBuf.ProtoWriter.WriteFieldHeader(1, global::ProtoBuf.WireType.Variant, writer);
      uint value = instance.amount;
      global::ProtoBuf.ProtoWriter.WriteUInt32(value, writer);
    }
    global::ProtoBuf.ProtoWriter.AppendExtensionData(instance, writer);
  }

  /// <summary>
  /// Runs inside the parent's sub-item scope, so a field header of zero here marks the end of this
  /// nested message and not the end of the whole input.
  /// </summary>
  private static global::dkprotocol.QAHack.GrantAttackPoints Read(global::dkprotocol.QAHack.GrantAttackPoints instance, global::ProtoBuf.ProtoReader reader)
  {
    int num;
    while ((num = reader.ReadFieldHeader()) > 0)
    {
      switch (num)
      {
        case 1:
        {
          if (instance == null)
          {
            global::ProtoBuf.ProtoReader.NoteObject(instance = new global::dkprotocol.QAHack.GrantAttackPoints(), reader);
          }
          // No presence flag is kept; when the field is missing, amount keeps the value of the
          // object being merged into, or its default on a new object.
          instance.amount = reader.ReadUInt32();
          break;
        }
        default:
        {
          if (instance == null)
          {
            global::ProtoBuf.ProtoReader.NoteObject(instance = new global::dkprotocol.QAHack.GrantAttackPoints(), reader);
          }
          reader.AppendExtensionData(instance);
          break;
        }
      }
    }
    if (instance == null)
    {
      // Empty sub-message input still produces a new object, so the parent's null check after Read
      // always passes for this type.
      global::ProtoBuf.ProtoReader.NoteObject(instance = new global::dkprotocol.QAHack.GrantAttackPoints(), reader);
    }
    return instance;
  }

  /// <summary>
  /// Identical in shape to the GrantAttackPoints writer: field 1 is always written as a varint,
  /// followed by any preserved extension data.
  /// </summary>
  private static void Write(global::dkprotocol.QAHack.GrantDefendPoints instance, global::ProtoBuf.ProtoWriter writer)
  {
    if (((object)instance).GetType() != typeof(global::dkprotocol.QAHack.GrantDefendPoints)) global::ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(global::dkprotocol.QAHack.GrantDefendPoints), ((object)instance).GetType());
    {
      global::ProtoBuf.ProtoWriter.WriteFieldHeader(1, global::ProtoBuf.WireType.Variant, writer);
      uint value = instance.amount;
      global::ProtoBuf.ProtoWriter.WriteUInt32(value, writer);
    }
    global::ProtoBuf.ProtoWriter.AppendExtensionData(instance, writer);
  }

  /// <summary>
  /// Reads amount without a flag and keeps unknown fields. As with the other readers, the result is
  /// non-null even for an empty sub-message.
  /// </summary>
  private static global::dkprotocol.QAHack.GrantDefendPoints Read(global::dkprotocol.QAHack.GrantDefendPoints instance, global::ProtoBuf.ProtoReader reader)
  {
    int num;
    while ((num = reader.ReadFieldHeader()) > 0)
    {
      switch (num)
      {
        case 1:
        {
          if (instance == null)
          {
            global::ProtoBuf.ProtoReader.NoteObject(instance = new global::dkprotocol.QAHack.GrantDefendPoints(), reader);
          }
          // A repeated field 1 within one sub-message overwrites the earlier value.
          instance.amount = reader.ReadUInt32();
          break;
        }
        default:
        {
          if (instance == null)
          {
            global::ProtoBuf.ProtoReader.NoteObject(instance = new global::dkprotocol.QAHack.GrantDefendPoints(), reader);
          }
          reader.AppendExtensionData(instance);
          break;
        }
      }
    }
    if (instance == null)
    {
      global::ProtoBuf.ProtoReader.NoteObject(instance = new global::dkprotocol.QAHack.GrantDefendPoints(), reader);
    }
    return instance;
  }

  /// <summary>
  /// Writes the nested dreadstone grant's amount unconditionally as field 1, then any preserved
  /// unknown fields. This is the same layout as the other single-amount grants.
  /// </summary>
  private static void Write(global::dkprotocol.QAHack.GrantDreadstones instance, global::ProtoBuf.ProtoWriter writer)
  {
    if (((object)instance).GetType() != typeof(global::dkprotocol.QAHack.GrantDreadstones)) global::ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(global::dkprotocol.QAHack.GrantDreadstones), ((object)instance).GetType());
    {
      global::ProtoBuf.ProtoWriter.WriteFieldHeader(1, global::ProtoBuf.WireType.Variant, writer);
      uint value = instance.amount;
      global::ProtoBuf.ProtoWriter.WriteUInt32(value, writer);
    }
    global::ProtoBuf.ProtoWriter.AppendExtensionData(instance, writer);
  }
}
