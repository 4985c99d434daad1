public sealed partial class dkserializer : ProtoBuf.Meta.TypeModel
{

	/// <summary>
	/// Builds or fills a GrantDreadstones by consuming field headers until ReadFieldHeader returns
	/// zero, which marks the end of the current message or sub-item. The instance is created only
	/// when the first field arrives, or at the end if none arrived, so a zero-length body still
	/// yields an object with amount left at its default. When the caller passes an existing
	/// instance, fields are assigned onto it and that same object is returned.
	/// </summary>
	private static dkprotocol.QAHack.GrantDreadstones Read(dkprotocol.QAHack.GrantDreadstones instance, ProtoBuf.ProtoReader source)
	{
		int num;
		while ((num = source.ReadFieldHeader()) > 0)
			switch (num)
			{
				case 1:
					if (instance == null)
					{
						dkprotocol.QAHack.GrantDreadstones created = new dkprotocol.QAHack.GrantDreadstones();
						// NoteObject registers the new object with the reader before any field is
						// assigned to it; every creation path in these readers repeats this
						// pairing of construction and registration.
						ProtoBuf.ProtoReader.NoteObject(created, source);
						instance = created;
					}
					// A repeated field 1 simply overwrites, so the last amount on the wire wins.
					instance.amount = source.ReadUInt32();
					break;
				default:
					if (instance == null)
					{
					dkprotocol.QAHack.GrantDreadstones created = new dkprotocol.QAHack.GrantDreadstones();
						ProtoBuf.ProtoReader.NoteObject(created, source);
						instance = created;
					}

					// Unknown field numbers are not dropped: their raw bytes are kept as the
					// instance's extension data, and AppendExtensionData in the matching Write
					// emits them again, so fields this code has no case for survive a
					// read-then-write round trip.
					source.AppendExtensionData(instance);
					break;
			}
		// Reached only when the body held no fields at all, for example an empty sub-item; without
		// it the method would return null for a valid empty message.
		if (instance == null)
		{
			dkprotocol.QAHack.GrantDreadstones created = new dkprotocol.QAHack.GrantDreadstones();
			ProtoBuf.ProtoReader.NoteObject(created, source);
			instance = created;
		}

		return instance;
	}
	/// <summary>
	/// Serializes a GrantGemHack as field 1 followed by any extension data kept from an earlier
	/// read.
	/// </summary>
	private static void Write(dkprotocol.QAHack.GrantGemHack instance, ProtoBuf.ProtoWriter dest)
	{
		// Only the exact type is accepted; a subclass could carry state that these field-by-field
		// writes never see, so it is rejected instead of being written partially.
		if (instance.GetType() != typeof(dkprotocol.QAHack.GrantGemHack))
			ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(dkprotocol.QAHack.GrantGemHack), instance.GetType());
		uint amount = instance.amount;

		// amount is written unconditionally, even when it is 0. Field 1 with wire type Variant
		// gives the tag byte 0x08, so an amount of 300 goes out as 0x08 0xAC 0x02.
		ProtoBuf.ProtoWriter.WriteFieldHeader((int)1, ProtoBuf.WireType.Variant, dest);
		ProtoBuf.ProtoWriter.WriteUInt32(amount, dest);

		// Extension data is appended after the known fields, replaying unknown fields captured by
		// Read.
		ProtoBuf.ProtoWriter.AppendExtensionData(instance, dest);
	}

	/// <summary>
	/// Same loop as the other single-field readers: field 1 sets amount, any other field number
	/// goes to extension data, and an empty body still produces a new GrantGemHack.
	/// </summary>
	private static dkprotocol.QAHack.GrantGemHack Read(dkprotocol.QAHack.GrantGemHack instance, ProtoBuf.ProtoReader source)
	{
		int num;
		while ((num = source.ReadFieldHeader()) > 0)
			switch (num)
			{
				case 1:
					if (instance == null)
					{
						dkprotocol.QAHack.GrantGemHack created = new dkprotocol.QAHack.GrantGemHack();
						ProtoBuf.ProtoReader.NoteObject(created, source);
						instance = created;
					}
					instance.amount = source.ReadUInt32();
					break;
				default:
					if (instance == null)
					{
					dkprotocol.QAHack.GrantGemHack created = new dkprotocol.QAHack.GrantGemHack();
						ProtoBuf.ProtoReader.NoteObject(created, source);
						instance = created;
					}

					source.AppendExtensionData(instance);
					break;
			}
		if (instance == null)
		{
			dkprotocol.QAHack.GrantGemHack created = new dkprotocol.QAHack.GrantGemHack();
			ProtoBuf.ProtoReader.NoteObject(created, source);
			instance = created;
		}

		return instance;
	}
	/// <summary>
	/// Writes GrantTournamentPoints with the same layout as GrantGemHack: a mandatory unsigned
	/// varint amount in field 1, then extension data.
	/// </summary>
	private static void Write(dkprotocol.QAHack.GrantTournamentPoints instance, ProtoBuf.ProtoWriter dest)
	{
		if (instance.GetType() != typeof(dkprotocol.QAHack.GrantTournamentPoints))
			ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(dkprotocol.QAHack.GrantTournamentPoints), instance.GetType());
		uint amount = instance.amount;

		ProtoBuf.ProtoWriter.WriteFieldHeader((int)1, ProtoBuf.WireType.Variant, dest);
		ProtoBuf.ProtoWriter.WriteUInt32(amount, dest);

		ProtoBuf.ProtoWriter.AppendExtensionData(instance, dest);
	}

	/// <summary>
	/// Reads a GrantTournamentPoints; an instance passed in is updated in place and returned,
	/// otherwise one is created lazily as in the other readers.
	/// </summary>
	private static dkprotocol.QAHack.GrantTournamentPoints Read(dkprotocol.QAHack.GrantTournamentPoints instance, ProtoBuf.ProtoReader source)
	{
		int num;
		while ((num = source.ReadFieldHeader()) > 0)
			switch (num)
			{
				case 1:
					if (instance == null)
					{
						dkprotocol.QAHack.GrantTournamentPoints created = new dkprotocol.QAHack.GrantTournamentPoints();
						ProtoBuf.ProtoReader.NoteObject(created, source);
						instance = created;
					}
					instance.amount = source.ReadUInt32();
					break;
				default:
					if (instance == null)
					{
					dkprotocol.QAHack.GrantTournamentPoints created = new dkprotocol.QAHack.GrantTournamentPoints();
						ProtoBuf.ProtoReader.NoteObject(created, source);
						instance = created;
					}

					source.AppendExtensionData(instance);
					break;
			}
		if (instance == null)
		{
			dkprotocol.QAHack.GrantTournamentPoints created = new dkprotocol.QAHack.GrantTournamentPoints();
			ProtoBuf.ProtoReader.NoteObject(created, source);
			instance = created;
		}

		return instance;
	}
	/// <summary>
	/// Writes a QuestInformation: option in field 1 always, quest_key in field 2 and quest_rank in
	/// field 3 only when their Specified flags are set, then extension data.
	/// </summary>
	private static void Write(dkprotocol.QAHack.QuestInformation instance, ProtoBuf.ProtoWriter dest)
	{
		if (instance.GetType() != typeof(dkprotocol.QAHack.QuestInformation))
			ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(dkprotocol.QAHack.QuestInformation), instance.GetType());
		dkprotocol.QAHack.QuestInformation.QuestOption option = instance.option;

		// The tag is emitted first, then the switch maps each option to a fixed wire number,
		// StartQuest 0 through MarkCompleted 3, so the bytes written follow this table rather than
		// the C# enum's own numeric values.
		ProtoBuf.ProtoWriter.WriteFieldHeader((int)1, ProtoBuf.WireType.Variant, dest);
		switch (option)
		{
			case dkprotocol.QAHack.QuestInformation.QuestOption.ABANDON_QUEST:
				ProtoBuf.ProtoWriter.WriteInt32((int)0, dest);
				break;
			case dkprotocol.QAHack.QuestInformation.QuestOption.RETRIEVE_RANDOM_QUEST:
				ProtoBuf.ProtoWriter.WriteInt32((int)1, dest);
				break;
			case dkprotocol.QAHack.QuestInformation.QuestOption.RETRIEVE_SPECIFIC_QUEST:
				ProtoBuf.ProtoWriter.WriteInt32((int)2, dest);
				break;
			case dkprotocol.QAHack.QuestInformation.QuestOption.COMPLETE_QUEST:
				ProtoBuf.ProtoWriter.WriteInt32((int)3, dest);
				break;
			default:
				// Any option outside the four listed members is rejected through the library's
				// enum exception instead of being written as a raw number.
				ProtoBuf.ProtoWriter.ThrowEnumException(dest, option);
				break;
		}

		// quest_key needs both the Specified flag and a non-null string; with the flag set but the
		// string null, nothing is written for field 2.
		if (instance.quest_keySpecified)
		{
			string questKey = instance.quest_key;
			if (questKey != null)
			{
				// Wire type String is protobuf's length-delimited type: tag byte 0x12, then the
				// UTF-8 byte length as a varint, then the bytes; "abc" becomes 0x12 0x03 followed
				// by three bytes.
				ProtoBuf.ProtoWriter.WriteFieldHeader((int)2, ProtoBuf.WireType.String, dest);
				ProtoBuf.ProtoWriter.WriteString(questKey, dest);
			}
		}

		// When quest_rankSpecified is false the field is omitted entirely; a reader then never
		// reaches its case 3, so its own flag is not set from this message.
		if (instance.quest_rankSpecified)
		{
			uint questRank = instance.quest_rank;

			// Field 3 as a varint gives tag byte 0x18; a rank of 5 is written as 0x18 0x05.
			ProtoBuf.ProtoWriter.WriteFieldHeader((int)3, ProtoBuf.WireType.Variant, dest);
			ProtoBuf.ProtoWriter.WriteUInt32(questRank, dest);
		}

		ProtoBuf.ProtoWriter.AppendExtensionData(instance, dest);
	}

	/// <summary>
	/// Reads a QuestInformation, mirroring the writer above: the option number is translated back
	/// through the same 0-to-3 table, and each optional field that appears sets its Specified flag
	/// so a later Write emits it again.
	/// </summary>
	private static dkprotocol.QAHack.QuestInformation Read(dkprotocol.QAHack.QuestInformation instance, ProtoBuf.ProtoReader source)
	{
		int num;

		while ((num = source.ReadFieldHeader()) > 0)
			switch (num)
			{
				case 1:
					if (instance == null)
					{
						dkprotocol.QAHack.QuestInformation created = new dkprotocol.QAHack.QuestInformation();
						ProtoBuf.ProtoReader.NoteObject(created, source);
						instance = created;
					}
					// Example: a body of 0x08 0x02 gives optionValue 2, which becomes MarkFailed;
					// a value such as 7 matches no case and is rejected through the reader's enum
					// exception.
					int optionValue = source.ReadInt32();
					switch (optionValue)
					{
						case 0:
							instance.option = dkprotocol.QAHack.QuestInformation.QuestOption.ABANDON_QUEST;
							break;
						case 1:
							instance.option = dkprotocol.QAHack.QuestInformation.QuestOption.RETRIEVE_RANDOM_QUEST;
							break;
						case 2:
							instance.option = dkprotocol.QAHack.QuestInformation.QuestOption.RETRIEVE_SPECIFIC_QUEST;
							break;
						case 3:
							instance.option = dkprotocol.QAHack.QuestInformation.QuestOption.COMPLETE_QUEST;
							break;
						default:
							source.ThrowEnumException(typeof(dkprotocol.QAHack.QuestInformation.QuestOption), optionValue);
							break;
					}
					break;
				case 2:
					if (instance == null)
					{
					dkprotocol.QAHack.QuestInformation created = new dkprotocol.QAHack.QuestInformation();
						ProtoBuf.ProtoReader.NoteObject(created, source);
						instance = created;
					}
					string questKey = source.ReadString();
					// The null check keeps any earlier quest_key when the reader yields no string,
					// while the Specified flag is set regardless once field 2 has appeared.
					if (questKey != null)
						instance.quest_key = questKey;
					instance.quest_keySpecified = true;
					break;
				case 3:
					if (instance == null)
					{
					dkprotocol.QAHack.QuestInformation created = new dkprotocol.QAHack.QuestInformation();
						ProtoBuf.ProtoReader.NoteObject(created, source);
						instance = created;
					}
					instance.quest_rank = source.ReadUInt32();
					// Setting the flag here is what lets a round trip preserve the difference
					// between a rank of 0 that was sent and a rank that was absent.
					instance.quest_rankSpecified = true;
					break;
				default:
					if (instance == null)
					{
					dkprotocol.QAHack.QuestInformation created = new dkprotocol.QAHack.QuestInformation();
						ProtoBuf.ProtoReader.NoteObject(created, source);
						instance = created;
					}

					source.AppendExtensionData(instance);
					break;
			}
		if (instance == null)
		{
			dkprotocol.QAHack.QuestInformation created = new dkprotocol.QAHack.QuestInformation();
			ProtoBuf.ProtoReader.NoteObject(created, source);
			instance = created;
		}

		return instance;
	}
	/// <summary>
	/// Writes a bare QuestOption as field 1 using the same table as the QuestInformation writer,
	/// for cases where the enum value itself is serialized rather than a message holding it.
	/// </summary>
	private static void Write(dkprotocol.QAHack.QuestInformation.QuestOption value, ProtoBuf.ProtoWriter dest)
	{
		ProtoBuf.ProtoWriter.WriteFieldHeader((int)1, ProtoBuf.WireType.Variant, dest);
		switch (value)
		{
			case dkprotocol.QAHack.QuestInformation.QuestOption.ABANDON_QUEST:
				ProtoBuf.ProtoWriter.WriteInt32((int)0, dest);
				break;
			case dkprotocol.QAHack.QuestInformation.QuestOption.RETRIEVE_RANDOM_QUEST:
				ProtoBuf.ProtoWriter.WriteInt32((int)1, dest);
				break;
			case dkprotocol.QAHack.QuestInformation.QuestOption.RETRIEVE_SPECIFIC_QUEST:
				ProtoBuf.ProtoWriter.WriteInt32((int)2, dest);
				break;
			case dkprotocol.QAHack.QuestInformation.QuestOption.COMPLETE_QUEST:
				ProtoBuf.ProtoWriter.WriteInt32((int)3, dest);
				break;
			default:
				ProtoBuf.ProtoWriter.ThrowEnumException(dest, value);
				break;
		}
	}

	/// <summary>
	/// Reads the wire number directly with ReadInt32 without consuming a field header, so the
	/// caller must already have read the header; the value argument is not consulted and the result
	/// starts at the enum's default.
	/// </summary>
	private static dkprotocol.QAHack.QuestInformation.QuestOption Read(dkprotocol.QAHack.QuestInformation.QuestOption value, ProtoBuf.ProtoReader source)
	{
		dkprotocol.QAHack.QuestInformation.QuestOption result = default(dkprotocol.QAHack.QuestInformation.QuestOption);
		int num = source.ReadInt32();
		switch (num)
		{
			case 0:
				result = dkprotocol.QAHack.QuestInformation.QuestOption.ABANDON_QUEST;
				break;
			case 1:
				result = dkprotocol.QAHack.QuestInformation.QuestOption.RETRIEVE_RANDOM_QUEST;
				break;
			case 2:
				result = dkprotocol.QAHack.QuestInformation.QuestOption.RETRIEVE_SPECIFIC_QUEST;
				break;
			case 3:
				result = dkprotocol.QAHack.QuestInformation.QuestOption.COMPLETE_QUEST;
				break;
			default:
				// For a number outside 0 to 3 the result stays at its default, and the reader's
				// enum exception is raised instead of returning it.
				source.ThrowEnumException(typeof(dkprotocol.QAHack.QuestInformation.QuestOption), num);
				break;
		}

		return result;
	}
	/// <summary>
	/// SetEloRating uses the same single-field layout; amount is an unsigned 32-bit varint, so it
	/// covers 0 to 4294967295 and is always written.
	/// </summary>
	private static void Write(dkprotocol.QAHack.SetEloRating instance, ProtoBuf.ProtoWriter dest)
	{
		if (instance.GetType() != typeof(dkprotocol.QAHack.SetEloRating))
			ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(dkprotocol.QAHack.SetEloRating), instance.GetType());
		uint amount = instance.amount;

		ProtoBuf.ProtoWriter.WriteFieldHeader((int)1, ProtoBuf.WireType.Variant, dest);
		ProtoBuf.ProtoWriter.WriteUInt32(amount, dest);

		ProtoBuf.ProtoWriter.AppendExtensionData(instance, dest);
	}

	/// <summary>
	/// Reads a SetEloRating through the standard lazy-create loop; an absent field 1 leaves amount
	/// at whatever the instance already held.
	/// </summary>
	private static dkprotocol.QAHack.SetEloRating Read(dkprotocol.QAHack.SetEloRating instance, ProtoBuf.ProtoReader source)
	{
		int num;
		while ((num = source.ReadFieldHeader()) > 0)
			switch (num)
			{
				case 1:
					if (instance == null)
					{
						dkprotocol.QAHack.SetEloRating created = new dkprotocol.QAHack.SetEloRating();
						ProtoBuf.ProtoReader.NoteObject(created, source);
						instance = created;
					}
					instance.amount = source.ReadUInt32();
					break;
				default:
					if (instance == null)
					{
					dkprotocol.QAHack.SetEloRating created = new dkprotocol.QAHack.SetEloRating();
						ProtoBuf.ProtoReader.NoteObject(created, source);
						instance = created;
					}

					source.AppendExtensionData(instance);
					break;
			}
		if (instance == null)
		{
			dkprotocol.QAHack.SetEloRating created = new dkprotocol.QAHack.SetEloRating();
			ProtoBuf.ProtoReader.NoteObject(created, source);
			instance = created;
		}

		return instance;
	}
	/// <summary>
	/// Writes RearmAllTraps; its only field, dummy, is emitted only when dummySpecified is set, so
	/// an instance without the flag serializes to nothing beyond any extension data.
	/// </summary>
	private static void Write(dkprotocol.RearmAllTraps instance, ProtoBuf.ProtoWriter dest)
	{
		if (instance.GetType() != typeof(dkprotocol.RearmAllTraps))
			ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(dkprotocol.RearmAllTraps), instance.GetType());
		if (instance.dummySpecified)
		{
			bool dummy = instance.dummy;

			ProtoBuf.ProtoWriter.WriteFieldHeader((int)1, ProtoBuf.WireType.Variant, dest);
			// A boolean is a one-byte varint, so with tag 0x08 the field is 0x08 0x01 for true and
			// 0x08 0x00 for false.
			ProtoBuf.ProtoWriter.WriteBoolean(dummy, dest);
		}

		ProtoBuf.ProtoWriter.AppendExtensionData(instance, dest);
	}

	/// <summary>
	/// Reading an empty body returns a fresh RearmAllTraps with dummySpecified never set by this
	/// method; a field 1 sets both dummy and its flag.
	/// </summary>
	private static dkprotocol.RearmAllTraps Read(dkprotocol.RearmAllTraps instance, ProtoBuf.ProtoReader source)
	{
		int num;
		while ((num = source.ReadFieldHeader()) > 0)
			switch (num)
			{
				case 1:
					if (instance == null)
					{
						dkprotocol.RearmAllTraps created = new dkprotocol.RearmAllTraps();
						ProtoBuf.ProtoReader.NoteObject(created, source);
						instance = created;
					}
					instance.dummy = source.ReadBoolean();
					instance.dummySpecified = true;
					break;
				default:
					if (instance == null)
					{
					dkprotocol.RearmAllTraps created = new dkprotocol.RearmAllTraps();
						ProtoBuf.ProtoReader.NoteObject(created, source);
						instance = created;
					}

					source.AppendExtensionData(instance);
					break;
			}
		if (instance == null)
		{
			dkprotocol.RearmAllTraps created = new dkprotocol.RearmAllTraps();
			ProtoBuf.ProtoReader.NoteObject(created, source);
			instance = created;
		}

		return instance;
	}
	/// <summary>
	/// Writes RearmTrap with its position as a nested Coordinates message in field 1; a null
	/// position leaves field 1 out.
	/// </summary>
	private static void Write(dkprotocol.RearmTrap instance, ProtoBuf.ProtoWriter dest)
	{
		if (instance.GetType() != typeof(dkprotocol.RearmTrap))
			ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(dkprotocol.RearmTrap), instance.GetType());
		dkprotocol.Coordinates position = instance.position;
		if (position != null)
		{
			ProtoBuf.ProtoWriter.WriteFieldHeader((int)1, ProtoBuf.WireType.String, dest);
			// StartSubItem and EndSubItem must be paired around exactly the nested write: the
			// token ties them together so the length prefix written for field 1 covers only the
			// Coordinates bytes.
			ProtoBuf.SubItemToken token = ProtoBuf.ProtoWriter.StartSubItem(position, dest);
			Write(position, dest);
			ProtoBuf.ProtoWriter.EndSubItem(token, dest);
		}

		ProtoBuf.ProtoWriter.AppendExtensionData(instance, dest);
	}

	/// <summary>
	/// Reads a RearmTrap; field 1 holds a length-delimited Coordinates that is decoded inside its
	/// own sub-item.
	/// </summary>
	private static dkprotocol.RearmTrap Read(dkprotocol.RearmTrap instance, ProtoBuf.ProtoReader source)
	{
		int num;
		while ((num = source.ReadFieldHeader()) > 0)
			switch (num)
			{
				case 1:
					if (instance == null)
					{
						dkprotocol.RearmTrap created = new dkprotocol.RearmTrap();
						ProtoBuf.ProtoReader.NoteObject(created, source);
						instance = created;
					}
					// The sub-item token limits the reader to the nested message's length, so the
					// nested field loop ends at the end of the position rather than running on
					// into the rest of the RearmTrap.
					ProtoBuf.SubItemToken token = ProtoBuf.ProtoReader.StartSubItem(source);
					dkprotocol.Coordinates position = Read(instance.position, source);
					ProtoBuf.ProtoReader.EndSubItem(token, source);
					// The result is stored only when non-null, so a null from the nested read
					// never clears a position the instance already had.
					if (position != null)
						instance.position = position;
					break;
				default:
					if (instance == null)
					{
					dkprotocol.RearmTrap created = new dkprotocol.RearmTrap();
						ProtoBuf.ProtoReader.NoteObject(created, source);
						instance = created;
					}

					source.AppendExtensionData(instance);
					break;
			}
		if (instance == null)
		{
			dkprotocol.RearmTrap created = new dkprotocol.RearmTrap();
			ProtoBuf.ProtoReader.NoteObject(created, source);
			instance = created;
		}

		return instance;
	}
	/// <summary>
	/// Writes RefundCreatureFromPortal: portal_index is always written as a field 1 varint, so
	/// index 0 still produces the two bytes 0x08 0x00.
	/// </summary>
	private static void Write(dkprotocol.RefundCreatureFromPortal instance, ProtoBuf.ProtoWriter dest)
	{
		if (instance.GetType() != typeof(dkprotocol.RefundCreatureFromPortal))
			ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(dkprotocol.RefundCreatureFromPortal), instance.GetType());
		uint portalIndex = instance.portal_index;

		ProtoBuf.ProtoWriter.WriteFieldHeader((int)1, ProtoBuf.WireType.Variant, dest);
		ProtoBuf.ProtoWriter.WriteUInt32(portalIndex, dest);

		ProtoBuf.ProtoWriter.AppendExtensionData(instance, dest);
	}

	/// <summary>
	/// Reads a RefundCreatureFromPortal; a repeated field 1 overwrites portal_index, so the last
	/// value wins.
	/// </summary>
	private static dkprotocol.RefundCreatureFromPortal Read(dkprotocol.RefundCreatureFromPortal instance, ProtoBuf.ProtoReader source)
	{
		int num;
		while ((num = source.ReadFieldHeader()) > 0)
			switch (num)
			{
				case 1:
					if (instance == null)
					{
						dkprotocol.RefundCreatureFromPortal created = new dkprotocol.RefundCreatureFromPortal();
						ProtoBuf.ProtoReader.NoteObject(created, source);
						instance = created;
					}
					instance.portal_index = source.ReadUInt32();
					break;
				default:
					if (instance == null)
					{
					dkprotocol.RefundCreatureFromPortal created = new dkprotocol.RefundCreatureFromPortal();
						ProtoBuf.ProtoReader.NoteObject(created, source);
						instance = created;
					}

					source.AppendExtensionData(instance);
					break;
			}
		if (instance == null)
		{
			dkprotocol.RefundCreatureFromPortal created = new dkprotocol.RefundCreatureFromPortal();
			ProtoBuf.ProtoReader.NoteObject(created, source);
			instance = created;
		}

		return instance;
	}
	/// <summary>
	/// unit_name is written only when non-null; an empty string is still written, as tag 0x0A
	/// followed by a length of 0.
	/// </summary>
	private static void Write(dkprotocol.RefundCreatureFromQueue instance, ProtoBuf.ProtoWriter dest)
	{
		if (instance.GetType() != typeof(dkprotocol.RefundCreatureFromQueue))
			ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(dkprotocol.RefundCreatureFromQueue), instance.GetType());
		string unitName = instance.unit_name;
		if (unitName != null)
		{
			ProtoBuf.ProtoWriter.WriteFieldHeader((int)1, ProtoBuf.WireType.String, dest);
			ProtoBuf.ProtoWriter.WriteString(unitName, dest);
		}

		ProtoBuf.ProtoWriter.AppendExtensionData(instance, dest);
	}

	/// <summary>
	/// Reads a RefundCreatureFromQueue using the standard lazy-create loop with unit_name as its
	/// only known field.
	/// </summary>
	private static dkprotocol.RefundCreatureFromQueue Read(dkprotocol.RefundCreatureFromQueue instance, ProtoBuf.ProtoReader source)
	{
		int num;
		while ((num = source.ReadFieldHeader()) > 0)
			switch (num)
			{
				case 1:
					if (instance == null)
					{
						dkprotocol.RefundCreatureFromQueue created = new dkprotocol.RefundCreatureFromQueue();
						ProtoBuf.ProtoReader.NoteObject(created, source);
						instance = created;
					}
					string unitName = source.ReadString();
					// The null guard keeps any unit_name the instance already held when the reader
					// returns no string.
					if (unitName != null)
						instance.unit_name = unitName;
					break;
				default:
					if (instance == null)
					{
					dkprotocol.RefundCreatureFromQueue created = new dkprotocol.RefundCreatureFromQueue();
						ProtoBuf.ProtoReader.NoteObject(created, source);
						instance = created;
					}

					source.AppendExtensionData(instance);
					break;
			}
		if (instance == null)
		{
			dkprotocol.RefundCreatureFromQueue created = new dkprotocol.RefundCreatureFromQueue();
			ProtoBuf.ProtoReader.NoteObject(created, source);
			instance = created;
		}

		return instance;
	}
	/// <summary>
	/// Writes RemoveBolsteringImp: building_position as a nested sub-item in field 1 when non-null,
	/// then num_imps in field 2 unconditionally, so the fields appear in ascending number order.
	/// </summary>
	private static void Write(dkprotocol.RemoveBolsteringImp instance, ProtoBuf.ProtoWriter dest)
	{
		if (instance.GetType() != typeof(dkprotocol.RemoveBolsteringImp))
			ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(dkprotocol.RemoveBolsteringImp), instance.GetType());
		dkprotocol.Coordinates buildingPosition = instance.building_position;
		if (buildingPosition != null)
		{
			ProtoBuf.ProtoWriter.WriteFieldHeader((int)1, ProtoBuf.WireType.String, dest);
			ProtoBuf.SubItemToken token = ProtoBuf.ProtoWriter.StartSubItem(buildingPosition, dest);
			Write(buildingPosition, dest);
			ProtoBuf.ProtoWriter.EndSubItem(token, dest);
		}
		uint numImps = instance.num_imps;

		// Field 2 as a varint gives tag byte 0x10; three imps are written as 0x10 0x03.
		ProtoBuf.ProtoWriter.WriteFieldHeader((int)2, ProtoBuf.WireType.Variant, dest);
		ProtoBuf.ProtoWriter.WriteUInt32(numImps, dest);

		ProtoBuf.ProtoWriter.AppendExtensionData(instance, dest);
	}

	/// <summary>
	/// Reads a RemoveBolsteringImp; fields may arrive in any order, since each case handles its
	/// field independently of the others.
	/// </summary>
	private static dkprotocol.RemoveBolsteringImp Read(dkprotocol.RemoveBolsteringImp instance, ProtoBuf.ProtoReader source)
	{
		int num;
		while ((num = source.ReadFieldHeader()) > 0)
			switch (num)
			{
				case 1:
					if (instance == null)
					{
						dkprotocol.RemoveBolsteringImp created = new dkprotocol.RemoveBolsteringImp();
						ProtoBuf.ProtoReader.NoteObject(created, source);
						instance = created;
					}
					// As in RearmTrap, the nested Coordinates read is confined to its sub-item,
					// and a null result leaves any existing building_position in place.
					ProtoBuf.SubItemToken token = ProtoBuf.ProtoReader.StartSubItem(source);
					dkprotocol.Coordinates buildingPosition = Read(instance.building_position, source);
					ProtoBuf.ProtoReader.EndSubItem(token, source);
					if (buildingPosition != null)
						instance.building_position = buildingPosition;
					break;
				case 2:
					if (instance == null)
					{
					dkprotocol.RemoveBolsteringImp created = new dkprotocol.RemoveBolsteringImp();
						ProtoBuf.ProtoReader.NoteObject(created, source);
						instance = created;
					}
					instance.num_imps = source.ReadUInt32();
					break;
				default:
					if (instance == null)
					{
					dkprotocol.RemoveBolsteringImp created = new dkprotocol.RemoveBolsteringImp();
						ProtoBuf.ProtoReader.NoteObject(created, source);
						instance = created;
					}

					source.AppendExtensionData(instance);
					break;
			}
		if (instance == null)
		{
			dkprotocol.RemoveBolsteringImp created = new dkprotocol.RemoveBolsteringImp();
			ProtoBuf.ProtoReader.NoteObject(created, source);
			instance = created;
		}

		return instance;
	}
	/// <summary>
	/// Each list element is written as its own field-1 sub-item rather than one packed block; a
	/// null or empty list writes no field 1 at all. Two entries give tag 0x0A, a length, the first
	/// entry's bytes, then tag 0x0A, a length, the second entry's bytes.
	/// </summary>
	private static void Write(dkprotocol.RemoveFromLeaderboardRequest instance, ProtoBuf.ProtoWriter dest)
	{
		if (instance.GetType() != typeof(dkprotocol.RemoveFromLeaderboardRequest))
			ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(dkprotocol.RemoveFromLeaderboardRequest), instance.GetType());
		System.Collections.Generic.List<dkprotocol.RemoveFromLeaderboardRequest.LeaderboardEntry> entries = instance.entry_list;
		if (entries != null)
			foreach (dkprotocol.RemoveFromLeaderboardRequest.LeaderboardEntry entry in entries)
			{
				ProtoBuf.ProtoWriter.WriteFieldHeader((int)1, ProtoBuf.WireType.String, dest);
				ProtoBuf.SubItemToken token = ProtoBuf.ProtoWriter.StartSubItem(entry, dest);
				Write(entry, dest);
				ProtoBuf.ProtoWriter.EndSubItem(token, dest);
			}

		ProtoBuf.ProtoWriter.AppendExtensionData(instance, dest);
	}

	/// <summary>
	/// Reads a RemoveFromLeaderboardRequest; field 1 may occur many times, once per leaderboard
	/// entry.
	/// </summary>
	private static dkprotocol.RemoveFromLeaderboardRequest Read(dkprotocol.RemoveFromLeaderboardRequest instance, ProtoBuf.ProtoReader source)
	{
		int num;
		while ((num = source.ReadFieldHeader()) > 0)
			switch (num)
			{
				case 1:
					if (instance == null)
					{
						dkprotocol.RemoveFromLeaderboardRequest created = new dkprotocol.RemoveFromLeaderboardRequest();
						ProtoBuf.ProtoReader.NoteObject(created, source);
						instance = created;
					}
					// An existing entry_list is reused, so entries read here are appended after
					// whatever it already held.
					System.Collections.Generic.List<dkprotocol.RemoveFromLeaderboardRequest.LeaderboardEntry> entries = instance.entry_list ?? new System.Collections.Generic.List<dkprotocol.RemoveFromLeaderboardRequest.LeaderboardEntry>();
					// FieldNumber is the number the outer loop just read, 1 here. The do-while
					// then consumes back-to-back entries itself: with three consecutive entries,
					// the outer header starts entry one, TryReadFieldHeader(1) matches twice more
					// for entries two and three, and then fails on the next header, which the
					// outer loop reads as usual.
					int fieldNumber = source.FieldNumber;
					do
					{
						ProtoBuf.SubItemToken token = ProtoBuf.ProtoReader.StartSubItem(source);
						// Each entry is read from null, so every element is a new LeaderboardEntry
						// and never merged into a previous one.
						dkprotocol.RemoveFromLeaderboardRequest.LeaderboardEntry entry = Read((dkprotocol.RemoveFromLeaderboardRequest.LeaderboardEntry)null, source);
						ProtoBuf.ProtoReader.EndSubItem(token, source);
						entries.Add(entry);
					} while (source.TryReadFieldHeader(fieldNumber));
					break;
				default:
					if (instance == null)
					{
					dkprotocol.RemoveFromLeaderboardRequest created = new dkprotocol.RemoveFromLeaderboardRequest();
						ProtoBuf.ProtoReader.NoteObject(created, source);
						instance = created;
					}

					source.AppendExtensionData(instance);
					break;
			}
		if (instance == null)
		{
			dkprotocol.RemoveFromLeaderboardRequest created = new dkprotocol.RemoveFromLeaderboardRequest();
			ProtoBuf.ProtoReader.NoteObject(created, source);
			instance = created;
		}

		return instance;
	}
	/// <summary>
	/// Writes one leaderboard entry: leaderboard_type in field 1, score_type in field 2 and id in
	/// field 3 are always written, bracket_id in field 4 only when flagged, then extension data.
	/// </summary>
	private static void Write(dkprotocol.RemoveFromLeaderboardRequest.LeaderboardEntry instance, ProtoBuf.ProtoWriter dest)
	{
		if (instance.GetType() != typeof(dkprotocol.RemoveFromLeaderboardRequest.LeaderboardEntry))
			ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(dkprotocol.RemoveFromLeaderboardRequest.LeaderboardEntry), instance.GetType());
		dkprotocol.LeaderboardType leaderboardType = instance.leaderboard_type;

		ProtoBuf.ProtoWriter.WriteFieldHeader((int)1, ProtoBuf.WireType.Variant, dest);
		// This table starts at 1, not 0: HighestScore 1, PercentRank 2, RankedElo 3; any other
		// value is rejected through the enum exception.
		switch (leaderboardType)
		{
			case dkprotocol.LeaderboardType.TOP_PLAYERS:
				ProtoBuf.ProtoWriter.WriteInt32((int)1, dest);
				break;
			case dkprotocol.LeaderboardType.TOP_GUILDS:
				ProtoBuf.ProtoWriter.WriteInt32((int)2, dest);
				break;
			case dkprotocol.LeaderboardType.TOURNAMENT_GUILD:
				ProtoBuf.ProtoWriter.WriteInt32((int)3, dest);
				break;
			default:
				ProtoBuf.ProtoWriter.ThrowEnumException(dest, leaderboardType);
				break;
		}

		dkprotocol.ScoreType scoreType = instance.score_type;

		ProtoBuf.ProtoWriter.WriteFieldHeader((int)2, ProtoBuf.WireType.Variant, dest);
		// Score types map to 1 through 6 in the order listed, CashEarned 1 to RankedKizorsWin 6,
		// with anything else rejected the same way.
		switch (scoreType)
		{
			case dkprotocol.ScoreType.PLAYER_EVIL:
				ProtoBuf.ProtoWriter.WriteInt32((int)1, dest);
				break;
			case dkprotocol.ScoreType.PLAYER_COMBAT_POINTS:
				ProtoBuf.ProtoWriter.WriteInt32((int)2, dest);
				break;
			case dkprotocol.ScoreType.PLAYER_DUNGEON_HEARTS_DESTROYED:
				ProtoBuf.ProtoWriter.WriteInt32((int)3, dest);
				break;
			case dkprotocol.ScoreType.PLAYER_RESOURCES_PLUNDERED:
				ProtoBuf.ProtoWriter.WriteInt32((int)4, dest);
				break;
			case dkprotocol.ScoreType.GUILD_EVIL:
				ProtoBuf.ProtoWriter.WriteInt32((int)5, dest);
				break;
			case dkprotocol.ScoreType.TOURNAMENT_POINTS:
				ProtoBuf.ProtoWriter.WriteInt32((int)6, dest);
				break;
			default:
				ProtoBuf.ProtoWriter.ThrowEnumException(dest, scoreType);
				break;
		}

		ulong id = instance.id;

		// Fixed64 writes id as exactly 8 little-endian bytes after the tag byte 0x19, whatever its
		// size; unlike a varint, an id of 5 still costs 9 bytes in total.
		ProtoBuf.ProtoWriter.WriteFieldHeader((int)3, ProtoBuf.WireType.Fixed64, dest);
		ProtoBuf.ProtoWriter.WriteUInt64(id, dest);

		// bracket_id is emitted as field 4, tag byte 0x20, only when bracket_idSpecified is set;
		// otherwise the entry ends after the id.
		if (instance.bracket_idSpecified)
		{
			uint bracketId = instance.bracket_id;

			ProtoBuf.ProtoWriter.WriteFieldHeader((int)4, ProtoBuf.WireType.Variant, dest);
			ProtoBuf.ProtoWriter.WriteUInt32(bracketId, dest);
		}

		// Extension data goes last so unknown fields kept from a read are replayed after the known
		// ones.
		ProtoBuf.ProtoWriter.AppendExtensionData(instance, dest);
	}

}
