// Custom dkprotocol serializers

public sealed partial class dkserializer : ProtoBuf.Meta.TypeModel
{
	private static void Write(global::dkprotocol.ServerStatus value, global::ProtoBuf.ProtoWriter writer)
	{
		// Derived types are rejected because this method writes only the fields declared on
		// ServerStatus itself; a subclass's extra members would otherwise be dropped without
		// notice.
		if (value.GetType() != typeof(global::dkprotocol.ServerStatus)) ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(global::dkprotocol.ServerStatus), value.GetType());
		global::dkprotocol.ServerStatus.ServerProcessType processType = (global::dkprotocol.ServerStatus.ServerProcessType)value.process_type;
		// The field header goes out before the enum is checked, so an out-of-range process_type
		// leaves a dangling field-1 tag in the writer when ThrowEnumException fires. Callers
		// should treat the output as unusable after that exception.
		global::ProtoBuf.ProtoWriter.WriteFieldHeader(1, global::ProtoBuf.WireType.Variant, writer);
		// Each enum member maps to a fixed wire number rather than to its underlying value. For
		// example, PROCESS_TYPE_GUILD_SERVER is emitted as header byte 0x08 (field 1, varint)
		// followed by 0x03, and Read maps 3 back to the same member.
		switch (processType)
		{
		case global::dkprotocol.ServerStatus.ServerProcessType.PROCESS_TYPE_LEADERBOARD:
			global::ProtoBuf.ProtoWriter.WriteInt32(1, writer);
			break;
		case global::dkprotocol.ServerStatus.ServerProcessType.PROCESS_TYPE_COMBATSIM:
			global::ProtoBuf.ProtoWriter.WriteInt32(2, writer);
			break;
		case global::dkprotocol.ServerStatus.ServerProcessType.PROCESS_TYPE_GUILD_SERVER:
			global::ProtoBuf.ProtoWriter.WriteInt32(3, writer);
			break;
		case global::dkprotocol.ServerStatus.ServerProcessType.PROCESS_TYPE_TOURNAMENT_SYSTEM:
			global::ProtoBuf.ProtoWriter.WriteInt32(4, writer);
			break;
		default:
			global::ProtoBuf.ProtoWriter.ThrowEnumException(writer, processType);
			break;
		}
		// process_status is written unconditionally as field 2 with the same fail-on-unknown
		// switch. A message with MAINTENANCE adds the bytes 0x10 0x03 after the process-type
		// bytes.
		global::dkprotocol.ServerStatus.ServerProcessStatus processStatus = (global::dkprotocol.ServerStatus.ServerProcessStatus)value.process_status;
		global::ProtoBuf.ProtoWriter.WriteFieldHeader(2, global::ProtoBuf.WireType.Variant, writer);
		switch (processStatus)
		{
		case global::dkprotocol.ServerStatus.ServerProcessStatus.PROCESS_STATUS_AVAILABLE:
			global::ProtoBuf.ProtoWriter.WriteInt32(1, writer);
			break;
		case global::dkprotocol.ServerStatus.ServerProcessStatus.PROCESS_STATUS_UNAVAILABLE:
			global::ProtoBuf.ProtoWriter.WriteInt32(2, writer);
			break;
		case global::dkprotocol.ServerStatus.ServerProcessStatus.PROCESS_STATUS_MAINTENANCE:
			global::ProtoBuf.ProtoWriter.WriteInt32(3, writer);
			break;
		case global::dkprotocol.ServerStatus.ServerProcessStatus.PROCESS_STATUS_APP_RESTART_REQUIRED:
			global::ProtoBuf.ProtoWriter.WriteInt32(4, writer);
			break;
		case global::dkprotocol.ServerStatus.ServerProcessStatus.PROCESS_STATUS_APP_UPDATE_REQUIRED:
			global::ProtoBuf.ProtoWriter.WriteInt32(5, writer);
			break;
		default:
			global::ProtoBuf.ProtoWriter.ThrowEnumException(writer, processStatus);
			break;
		}
		// Replays any unrecognized fields captured by Read's default branch. A message decoded and
		// re-encoded here therefore keeps fields this serializer does not know.
		global::ProtoBuf.ProtoWriter.AppendExtensionData(value, writer);
	}
	/// <summary>
	/// Fills the passed instance, or a fresh one when value is null, by looping over field headers
	/// until the reader reports the end of the current message. A ServerStatus is therefore never
	/// returned as null, even for an empty payload.
	/// </summary>
	private static global::dkprotocol.ServerStatus Read(global::dkprotocol.ServerStatus value, global::ProtoBuf.ProtoReader reader)
	{
		int num;
		// These locals are only written to the target inside their matching case. If a payload
		// lacks field 1 or field 2, that property keeps whatever the instance already held.
		global::dkprotocol.ServerStatus.ServerProcessType processType = default(global::dkprotocol.ServerStatus.ServerProcessType);
		global::dkprotocol.ServerStatus.ServerProcessStatus processStatus = default(global::dkprotocol.ServerStatus.ServerProcessStatus);
		// ReadFieldHeader returns 0 at the end of the message or the enclosing sub-item, which
		// ends the loop. The same code works for a top-level message and for an element of
		// ServerStatusResponse.
		while ((num = reader.ReadFieldHeader()) > 0)
		{
			switch (num)
			{
			case 1:
			{
				// The object is created lazily on the first field so a caller-supplied instance is
				// merged into rather than replaced. NoteObject registers the new instance with the
				// reader before any field is stored in it.
				if (value == null)
				{
					global::dkprotocol.ServerStatus serverStatus = new global::dkprotocol.ServerStatus();
					global::ProtoBuf.ProtoReader.NoteObject(serverStatus, reader);
					value = serverStatus;
				}
				global::dkprotocol.ServerStatus target = value;
				int enumValue = reader.ReadInt32();
				// The wire numbers 1 to 4 are the inverse of the Write switch. Any other number,
				// including 0 or a value added by a newer peer, throws instead of being kept as
				// extension data.
				switch (enumValue)
				{
				case 1:
					processType = global::dkprotocol.ServerStatus.ServerProcessType.PROCESS_TYPE_LEADERBOARD;
					break;
				case 2:
					processType = global::dkprotocol.ServerStatus.ServerProcessType.PROCESS_TYPE_COMBATSIM;
					break;
				case 3:
					processType = global::dkprotocol.ServerStatus.ServerProcessType.PROCESS_TYPE_GUILD_SERVER;
					break;
				case 4:
					processType = global::dkprotocol.ServerStatus.ServerProcessType.PROCESS_TYPE_TOURNAMENT_SYSTEM;
					break;
				default:
					reader.ThrowEnumException(typeof(global::dkprotocol.ServerStatus.ServerProcessType), enumValue);
					break;
				}
				// If field 1 appears more than once, each occurrence overwrites the last, so the
				// final value on the wire wins.
				target.process_type = processType;
				break;
			}
			case 2:
			{
				if (value == null)
				{
					global::dkprotocol.ServerStatus serverStatus = new global::dkprotocol.ServerStatus();
					global::ProtoBuf.ProtoReader.NoteObject(serverStatus, reader);
					value = serverStatus;
				}
				global::dkprotocol.ServerStatus target = value;
				int enumValue = reader.ReadInt32();
				// The wire numbers 1 to 5 mirror the status switch in Write. Unknown numbers
				// throw, just as they do for the process type.
				switch (enumValue)
				{
				case 1:
					processStatus = global::dkprotocol.ServerStatus.ServerProcessStatus.PROCESS_STATUS_AVAILABLE;
					break;
				case 2:
					processStatus = global::dkprotocol.ServerStatus.ServerProcessStatus.PROCESS_STATUS_UNAVAILABLE;
					break;
				case 3:
					processStatus = global::dkprotocol.ServerStatus.ServerProcessStatus.PROCESS_STATUS_MAINTENANCE;
					break;
				case 4:
					processStatus = global::dkprotocol.ServerStatus.ServerProcessStatus.PROCESS_STATUS_APP_RESTART_REQUIRED;
					break;
				case 5:
					processStatus = global::dkprotocol.ServerStatus.ServerProcessStatus.PROCESS_STATUS_APP_UPDATE_REQUIRED;
					break;
				default:
					reader.ThrowEnumException(typeof(global::dkprotocol.ServerStatus.ServerProcessStatus), enumValue);
					break;
				}
				target.process_status = processStatus;
				break;
			}
			// Unrecognized field numbers are stored on the instance rather than skipped. This is
			// what lets Write's AppendExtensionData reproduce them later.
			default:
				if (value == null)
				{
					global::dkprotocol.ServerStatus serverStatus = new global::dkprotocol.ServerStatus();
					global::ProtoBuf.ProtoReader.NoteObject(serverStatus, reader);
					value = serverStatus;
				}
				reader.AppendExtensionData(value);
				break;
			}
		}
		// Covers a zero-length payload, where the loop body never ran. The caller gets a
		// registered empty instance rather than null.
		if (value == null)
		{
			global::dkprotocol.ServerStatus serverStatus = new global::dkprotocol.ServerStatus();
			global::ProtoBuf.ProtoReader.NoteObject(serverStatus, reader);
			value = serverStatus;
		}
		return value;
	}
	/// <summary>
	/// Encodes a bare ServerProcessStatus as a one-field wrapper message under field 1. It uses the
	/// same 1 to 5 numbering as the process_status field of ServerStatus.
	/// </summary>
	private static void Write(global::dkprotocol.ServerStatus.ServerProcessStatus value, global::ProtoBuf.ProtoWriter writer)
	{
		global::ProtoBuf.ProtoWriter.WriteFieldHeader(1, global::ProtoBuf.WireType.Variant, writer);
		switch (value)
		{
		case global::dkprotocol.ServerStatus.ServerProcessStatus.PROCESS_STATUS_AVAILABLE:
			global::ProtoBuf.ProtoWriter.WriteInt32(1, writer);
			break;
		case global::dkprotocol.ServerStatus.ServerProcessStatus.PROCESS_STATUS_UNAVAILABLE:
			global::ProtoBuf.ProtoWriter.WriteInt32(2, writer);
			break;
		case global::dkprotocol.ServerStatus.ServerProcessStatus.PROCESS_STATUS_MAINTENANCE:
			global::ProtoBuf.ProtoWriter.WriteInt32(3, writer);
			break;
		case global::dkprotocol.ServerStatus.ServerProcessStatus.PROCESS_STATUS_APP_RESTART_REQUIRED:
			global::ProtoBuf.ProtoWriter.WriteInt32(4, writer);
			break;
		case global::dkprotocol.ServerStatus.ServerProcessStatus.PROCESS_STATUS_APP_UPDATE_REQUIRED:
			global::ProtoBuf.ProtoWriter.WriteInt32(5, writer);
			break;
		default:
			global::ProtoBuf.ProtoWriter.ThrowEnumException(writer, value);
			break;
		}
	}
	/// <summary>
	/// The incoming value parameter is ignored, and result starts at the enum's default. The method
	/// returns a member only when the wire number is 1 to 5; any other number reaches
	/// ThrowEnumException.
	/// </summary>
	private static global::dkprotocol.ServerStatus.ServerProcessStatus Read(global::dkprotocol.ServerStatus.ServerProcessStatus value, global::ProtoBuf.ProtoReader reader)
	{
		global::dkprotocol.ServerStatus.ServerProcessStatus result = default(global::dkprotocol.ServerStatus.ServerProcessStatus);
		int enumValue = reader.ReadInt32();
		switch (enumValue)
		{
		case 1:
			result = global::dkprotocol.ServerStatus.ServerProcessStatus.PROCESS_STATUS_AVAILABLE;
			break;
		case 2:
			result = global::dkprotocol.ServerStatus.ServerProcessStatus.PROCESS_STATUS_UNAVAILABLE;
			break;
		case 3:
			result = global::dkprotocol.ServerStatus.ServerProcessStatus.PROCESS_STATUS_MAINTENANCE;
			break;
		case 4:
			result = global::dkprotocol.ServerStatus.ServerProcessStatus.PROCESS_STATUS_APP_RESTART_REQUIRED;
			break;
		case 5:
			result = global::dkprotocol.ServerStatus.ServerProcessStatus.PROCESS_STATUS_APP_UPDATE_REQUIRED;
			break;
		default:
			reader.ThrowEnumException(typeof(global::dkprotocol.ServerStatus.ServerProcessStatus), enumValue);
			break;
		}
		return result;
	}
	/// <summary>
	/// Encodes a bare ServerProcessType as a wrapper message with field 1, numbered 1 to 4 exactly
	/// as inside ServerStatus.
	/// </summary>
	private static void Write(global::dkprotocol.ServerStatus.ServerProcessType value, global::ProtoBuf.ProtoWriter writer)
	{
		global::ProtoBuf.ProtoWriter.WriteFieldHeader(1, global::ProtoBuf.WireType.Variant, writer);
		switch (value)
		{
		case global::dkprotocol.ServerStatus.ServerProcessType.PROCESS_TYPE_LEADERBOARD:
			global::ProtoBuf.ProtoWriter.WriteInt32(1, writer);
			break;
		case global::dkprotocol.ServerStatus.ServerProcessType.PROCESS_TYPE_COMBATSIM:
			global::ProtoBuf.ProtoWriter.WriteInt32(2, writer);
			break;
		case global::dkprotocol.ServerStatus.ServerProcessType.PROCESS_TYPE_GUILD_SERVER:
			global::ProtoBuf.ProtoWriter.WriteInt32(3, writer);
			break;
		case global::dkprotocol.ServerStatus.ServerProcessType.PROCESS_TYPE_TOURNAMENT_SYSTEM:
			global::ProtoBuf.ProtoWriter.WriteInt32(4, writer);
			break;
		default:
			global::ProtoBuf.ProtoWriter.ThrowEnumException(writer, value);
			break;
		}
	}
	/// <summary>
	/// Reads one int32 and maps 1 to 4 back to enum members; the value argument plays no part. For
	/// example, wire value 2 yields PROCESS_TYPE_COMBATSIM, and any number outside 1 to 4 reaches
	/// ThrowEnumException.
	/// </summary>
	private static global::dkprotocol.ServerStatus.ServerProcessType Read(global::dkprotocol.ServerStatus.ServerProcessType value, global::ProtoBuf.ProtoReader reader)
	{
		global::dkprotocol.ServerStatus.ServerProcessType result = default(global::dkprotocol.ServerStatus.ServerProcessType);
		int enumValue = reader.ReadInt32();
		switch (enumValue)
		{
		case 1:
			result = global::dkprotocol.ServerStatus.ServerProcessType.PROCESS_TYPE_LEADERBOARD;
			break;
		case 2:
			result = global::dkprotocol.ServerStatus.ServerProcessType.PROCESS_TYPE_COMBATSIM;
			break;
		case 3:
			result = global::dkprotocol.ServerStatus.ServerProcessType.PROCESS_TYPE_GUILD_SERVER;
			break;
		case 4:
			result = global::dkprotocol.ServerStatus.ServerProcessType.PROCESS_TYPE_TOURNAMENT_SYSTEM;
			break;
		default:
			reader.ThrowEnumException(typeof(global::dkprotocol.ServerStatus.ServerProcessType), enumValue);
			break;
		}
		return result;
	}
	/// <summary>
	/// The request carries a single optional boolean. When dummySpecified is false, only extension
	/// data is written, so the message can be zero bytes long.
	/// </summary>
	private static void Write(global::dkprotocol.ServerStatusRequest value, global::ProtoBuf.ProtoWriter writer)
	{
		if (value.GetType() != typeof(global::dkprotocol.ServerStatusRequest)) ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(global::dkprotocol.ServerStatusRequest), value.GetType());
		// Presence is tracked separately from the value. A dummy of false with dummySpecified set
		// to true is still emitted, as 0x08 0x00.
		if (value.dummySpecified)
		{
			bool dummy = (bool)value.dummy;
			global::ProtoBuf.ProtoWriter.WriteFieldHeader(1, global::ProtoBuf.WireType.Variant, writer);
			global::ProtoBuf.ProtoWriter.WriteBoolean(dummy, writer);
		}
		global::ProtoBuf.ProtoWriter.AppendExtensionData(value, writer);
	}
	private static global::dkprotocol.ServerStatusRequest Read(global::dkprotocol.ServerStatusRequest value, global::ProtoBuf.ProtoReader reader)
	{
		int num;
		while ((num = reader.ReadFieldHeader()) > 0)
		{
			switch (num)
			{
			case 1:
				if (value == null)
				{
					global::dkprotocol.ServerStatusRequest serverStatusRequest1 = new global::dkprotocol.ServerStatusRequest();
					global::ProtoBuf.ProtoReader.NoteObject(serverStatusRequest1, reader);
					value = serverStatusRequest1;
				}
				// Setting dummySpecified alongside the value keeps presence through a round trip.
				// A received false will be written back out rather than dropped.
				value.dummy = reader.ReadBoolean();
				value.dummySpecified = true;
				break;
			default:
				if (value == null)
				{
					global::dkprotocol.ServerStatusRequest serverStatusRequest1 = new global::dkprotocol.ServerStatusRequest();
					global::ProtoBuf.ProtoReader.NoteObject(serverStatusRequest1, reader);
					value = serverStatusRequest1;
				}
				reader.AppendExtensionData(value);
				break;
			}
		}
		if (value == null)
		{
			global::dkprotocol.ServerStatusRequest serverStatusRequest1 = new global::dkprotocol.ServerStatusRequest();
			global::ProtoBuf.ProtoReader.NoteObject(serverStatusRequest1, reader);
			value = serverStatusRequest1;
		}
		return value;
	}
	/// <summary>
	/// The response holds a list of nested ServerStatus messages. A null list and an empty list
	/// both produce no field-1 entries.
	/// </summary>
	private static void Write(global::dkprotocol.ServerStatusResponse value, global::ProtoBuf.ProtoWriter writer)
	{
		if (value.GetType() != typeof(global::dkprotocol.ServerStatusResponse)) ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(global::dkprotocol.ServerStatusResponse), value.GetType());
		if (value.downed_process_list != null)
		{
			foreach (global::dkprotocol.ServerStatus item in value.downed_process_list)
			{
				// Each element gets its own field-1 tag with the length-delimited wire type, so
				// the list is encoded as repeated embedded messages rather than as one block.
				global::ProtoBuf.ProtoWriter.WriteFieldHeader(1, global::ProtoBuf.WireType.String, writer);
				// StartSubItem and EndSubItem bracket the nested Write so the writer can emit the
				// element's length prefix. They must stay paired around exactly one element.
				global::ProtoBuf.SubItemToken val = global::ProtoBuf.ProtoWriter.StartSubItem(item, writer);
				// This calls the ServerStatus overload above, so each element must be exactly
				// ServerStatus; otherwise that method's subtype check throws.
				global::dkserializer.Write(item, writer);
				global::ProtoBuf.ProtoWriter.EndSubItem(val, writer);
			}
		}
		global::ProtoBuf.ProtoWriter.AppendExtensionData(value, writer);
	}
	/// <summary>
	/// Decodes field 1 as a run of embedded ServerStatus messages. Any other field is kept as
	/// extension data on the response.
	/// </summary>
	private static global::dkprotocol.ServerStatusResponse Read(global::dkprotocol.ServerStatusResponse value, global::ProtoBuf.ProtoReader reader)
	{
		int num;
		while ((num = reader.ReadFieldHeader()) > 0)
		{
			switch (num)
			{
			case 1:
			{
				if (value == null)
				{
					global::dkprotocol.ServerStatusResponse serverStatusResponse1 = new global::dkprotocol.ServerStatusResponse();
					global::ProtoBuf.ProtoReader.NoteObject(serverStatusResponse1, reader);
					value = serverStatusResponse1;
				}
				global::System.Collections.Generic.List<global::dkprotocol.ServerStatus> val = value.downed_process_list;
				if (val == null) val = new global::System.Collections.Generic.List<global::dkprotocol.ServerStatus>();
				// The field number is saved so the loop below can keep consuming elements only
				// while the next header repeats that same number.
				int fieldno = reader.FieldNumber;
				// Consecutive field-1 entries are drained in one pass. TryReadFieldHeader consumes
				// the next header only when it matches fieldno, so a different field is left for
				// the outer loop.
				do
				{
					// StartSubItem limits the reader to this element's length prefix. That is why
					// the nested Read loop stops at the element boundary instead of running into
					// the next entry.
					global::ProtoBuf.SubItemToken token = global::ProtoBuf.ProtoReader.StartSubItem(reader);
					// Passing null makes the nested Read build a new ServerStatus for every
					// element. An element with zero bytes still yields an empty instance, not
					// null.
					global::dkprotocol.ServerStatus item = global::dkserializer.Read((global::dkprotocol.ServerStatus)null, reader);
					global::ProtoBuf.ProtoReader.EndSubItem(token, reader);
					val.Add(item);
				}
				while (reader.TryReadFieldHeader(fieldno));
				break;
			}
			default:
				if (value == null)
				{
					global::dkprotocol.ServerStatusResponse serverStatusResponse1 = new global::dkprotocol.ServerStatusResponse();
					global::ProtoBuf.ProtoReader.NoteObject(serverStatusResponse1, reader);
					value = serverStatusResponse1;
				}
				reader.AppendExtensionData(value);
				break;
			}
		}
		if (value == null)
		{
			global::dkprotocol.ServerStatusResponse serverStatusResponse1 = new global::dkprotocol.ServerStatusResponse();
			global::ProtoBuf.ProtoReader.NoteObject(serverStatusResponse1, reader);
			value = serverStatusResponse1;
		}
		return value;
	}
	/// <summary>
	/// Carries one optional string, creature_type. Presence is expressed by null rather than by a
	/// Specified flag.
	/// </summary>
	private static void Write(global::dkprotocol.SetActiveImmortal value, global::ProtoBuf.ProtoWriter writer)
	{
		if (value.GetType() != typeof(global::dkprotocol.SetActiveImmortal)) ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(global::dkprotocol.SetActiveImmortal), value.GetType());
		// A null creature_type is omitted entirely. An empty string is still written, as tag 0x0A
		// with length 0.
		if (value.creature_type != null)
		{
			global::ProtoBuf.ProtoWriter.WriteFieldHeader(1, global::ProtoBuf.WireType.String, writer);
			global::ProtoBuf.ProtoWriter.WriteString(value.creature_type, writer);
		}
		global::ProtoBuf.ProtoWriter.AppendExtensionData(value, writer);
	}
	private static global::dkprotocol.SetActiveImmortal Read(global::dkprotocol.SetActiveImmortal value, global::ProtoBuf.ProtoReader reader)
	{
		int num;
		while ((num = reader.ReadFieldHeader()) > 0)
		{
			switch (num)
			{
			case 1:
			{
				if (value == null)
				{
					global::dkprotocol.SetActiveImmortal setActiveImmortal1 = new global::dkprotocol.SetActiveImmortal();
					global::ProtoBuf.ProtoReader.NoteObject(setActiveImmortal1, reader);
					value = setActiveImmortal1;
				}
				global::dkprotocol.SetActiveImmortal target = value;
				// The null check below guards the assignment, so a decoded null can never replace
				// a value the target already holds.
				string creatureType = reader.ReadString();
				if (creatureType != null)
					target.creature_type = creatureType;
				break;
			}
			default:
				if (value == null)
				{
					global::dkprotocol.SetActiveImmortal setActiveImmortal1 = new global::dkprotocol.SetActiveImmortal();
					global::ProtoBuf.ProtoReader.NoteObject(setActiveImmortal1, reader);
					value = setActiveImmortal1;
				}
				reader.AppendExtensionData(value);
				break;
			}
		}
		if (value == null)
		{
			global::dkprotocol.SetActiveImmortal setActiveImmortal1 = new global::dkprotocol.SetActiveImmortal();
			global::ProtoBuf.ProtoReader.NoteObject(setActiveImmortal1, reader);
			value = setActiveImmortal1;
		}
		return value;
	}
	/// <summary>
	/// Serializes a list of uint hint ids under field 1.
	/// </summary>
	private static void Write(global::dkprotocol.ShownHint value, global::ProtoBuf.ProtoWriter writer)
	{
		if (value.GetType() != typeof(global::dkprotocol.ShownHint)) ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(global::dkprotocol.ShownHint), value.GetType());
		if (value.hint_id != null)
		{
			// The unpacked form is used: each id gets its own varint header. For example, ids [5,
			// 300] become 0x08 0x05 0x08 0xAC 0x02.
			foreach (uint hintId in value.hint_id)
			{
				global::ProtoBuf.ProtoWriter.WriteFieldHeader(1, global::ProtoBuf.WireType.Variant, writer);
				global::ProtoBuf.ProtoWriter.WriteUInt32(hintId, writer);
			}
		}
		global::ProtoBuf.ProtoWriter.AppendExtensionData(value, writer);
	}
	/// <summary>
	/// Decodes field 1 in either repeated-varint or packed form. Unknown fields are captured as
	/// extension data.
	/// </summary>
	private static global::dkprotocol.ShownHint Read(global::dkprotocol.ShownHint value, global::ProtoBuf.ProtoReader reader)
	{
		int num;
		while ((num = reader.ReadFieldHeader()) > 0)
		{
			switch (num)
			{
			case 1:
			{
				if (value == null)
				{
					global::dkprotocol.ShownHint shownHint = new global::dkprotocol.ShownHint();
					global::ProtoBuf.ProtoReader.NoteObject(shownHint, reader);
					value = shownHint;
				}
				global::System.Collections.Generic.List<uint> val = value.hint_id;
				if (val == null) val = new global::System.Collections.Generic.List<uint>();
				// The wire type tells which encoding the sender used. A varint type means one id
				// per header, while the length-delimited type means one header wrapping a run of
				// packed varints. Accepting both lets this read packed senders even though Write
				// never packs.
				if (reader.WireType != global::ProtoBuf.WireType.String)
				{
					int fieldno;
					fieldno = reader.FieldNumber;
					// Consecutive unpacked field-1 entries are drained in one pass, stopping when
					// the next header has a different field number.
					do
						val.Add(reader.ReadUInt32());
					while (reader.TryReadFieldHeader(fieldno));
				}
				else
				{
					// The packed form is one length-delimited block. HasSubValue returns true
					// until that block's declared length is used up, so ids are read until the
					// block ends.
					global::ProtoBuf.SubItemToken val2 = global::ProtoBuf.ProtoReader.StartSubItem(reader);
					while (global::ProtoBuf.ProtoReader.HasSubValue(global::ProtoBuf.WireType.Variant, reader))
						val.Add(reader.ReadUInt32());
					global::ProtoBuf.ProtoReader.EndSubItem(val2, reader);
				}
				break;
			}
			default:
				if (value == null)
				{
					global::dkprotocol.ShownHint shownHint = new global::dkprotocol.ShownHint();
					global::ProtoBuf.ProtoReader.NoteObject(shownHint, reader);
					value = shownHint;
				}
				reader.AppendExtensionData(value);
				break;
			}
		}
		if (value == null)
		{
			global::dkprotocol.ShownHint shownHint = new global::dkprotocol.ShownHint();
			global::ProtoBuf.ProtoReader.NoteObject(shownHint, reader);
			value = shownHint;
		}
		return value;
	}
	/// <summary>
	/// Both int64 fields are written on every call, with no presence flag. A zero start time or
	/// duration still costs a header plus one byte.
	/// </summary>
	private static void Write(global::dkprotocol.ShowSpenderConversionOffer value, global::ProtoBuf.ProtoWriter writer)
	{
		if (value.GetType() != typeof(global::dkprotocol.ShowSpenderConversionOffer)) ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(global::dkprotocol.ShowSpenderConversionOffer), value.GetType());
		// Values go out as plain int64 varints, not zigzag. For example, a duration of 300000 ms
		// takes three bytes (0xE0 0xA7 0x12), while any negative value takes ten bytes.
		long offerStartTime = (long)value.offer_start_time_ms;
		global::ProtoBuf.ProtoWriter.WriteFieldHeader(1, global::ProtoBuf.WireType.Variant, writer);
		global::ProtoBuf.ProtoWriter.WriteInt64(offerStartTime, writer);
		long offerDuration = (long)value.offer_duration_ms;
		global::ProtoBuf.ProtoWriter.WriteFieldHeader(2, global::ProtoBuf.WireType.Variant, writer);
		global::ProtoBuf.ProtoWriter.WriteInt64(offerDuration, writer);
		global::ProtoBuf.ProtoWriter.AppendExtensionData(value, writer);
	}
	/// <summary>
	/// Each of the two fields overwrites the matching property directly. A field missing from the
	/// payload leaves that property as it was on the instance.
	/// </summary>
	private static global::dkprotocol.ShowSpenderConversionOffer Read(global::dkprotocol.ShowSpenderConversionOffer value, global::ProtoBuf.ProtoReader reader)
	{
		int num;
		while ((num = reader.ReadFieldHeader()) > 0)
		{
			switch (num)
			{
			case 1:
				if (value == null)
				{
					global::dkprotocol.ShowSpenderConversionOffer showSpenderConversionOffer1 = new global::dkprotocol.ShowSpenderConversionOffer();
					global::ProtoBuf.ProtoReader.NoteObject(showSpenderConversionOffer1, reader);
					value = showSpenderConversionOffer1;
				}
				value.offer_start_time_ms = reader.ReadInt64();
				break;
			case 2:
				if (value == null)
				{
					global::dkprotocol.ShowSpenderConversionOffer showSpenderConversionOffer1 = new global::dkprotocol.ShowSpenderConversionOffer();
					global::ProtoBuf.ProtoReader.NoteObject(showSpenderConversionOffer1, reader);
					value = showSpenderConversionOffer1;
				}
				value.offer_duration_ms = reader.ReadInt64();
				break;
			default:
				if (value == null)
				{
					global::dkprotocol.ShowSpenderConversionOffer showSpenderConversionOffer1 = new global::dkprotocol.ShowSpenderConversionOffer();
					global::ProtoBuf.ProtoReader.NoteObject(showSpenderConversionOffer1, reader);
					value = showSpenderConversionOffer1;
				}
				reader.AppendExtensionData(value);
				break;
			}
		}
		if (value == null)
		{
			global::dkprotocol.ShowSpenderConversionOffer showSpenderConversionOffer1 = new global::dkprotocol.ShowSpenderConversionOffer();
			global::ProtoBuf.ProtoReader.NoteObject(showSpenderConversionOffer1, reader);
			value = showSpenderConversionOffer1;
		}
		return value;
	}
	/// <summary>
	/// Writes name as a string field when it is non-null. The two uint fields are written only when
	/// their Specified flags are set, so unset numbers do not appear on the wire.
	/// </summary>
	private static void Write(global::dkprotocol.SpawnMinion value, global::ProtoBuf.ProtoWriter writer)
	{
		if (value.GetType() != typeof(global::dkprotocol.SpawnMinion)) ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(global::dkprotocol.SpawnMinion), value.GetType());
		if (value.name != null)
		{
			global::ProtoBuf.ProtoWriter.WriteFieldHeader(1, global::ProtoBuf.WireType.String, writer);
			global::ProtoBuf.ProtoWriter.WriteString(value.name, writer);
		}
		// Presence of minion_type comes from minion_typeSpecified, not from the value. A
		// minion_type of 0 is written when the flag is set, and a non-zero value is skipped when
		// it is not.
		if (value.minion_typeSpecified)
		{
			uint minionType = (uint)value.minion_type;
			global::ProtoBuf.ProtoWriter.WriteFieldHeader(2, global::ProtoBuf.WireType.Variant, writer);
			global::ProtoBuf.ProtoWriter.WriteUInt32(minionType, writer);
		}
		if (value.spawn_typeSpecified)
		{
			uint spawnType = (uint)value.spawn_type;
			global::ProtoBuf.ProtoWriter.WriteFieldHeader(3, global::ProtoBuf.WireType.Variant, writer);
			global::ProtoBuf.ProtoWriter.WriteUInt32(spawnType, writer);
		}
		global::ProtoBuf.ProtoWriter.AppendExtensionData(value, writer);
	}
	/// <summary>
	/// Mirrors Write: name is assigned only when non-null, and each uint field sets its Specified
	/// flag so the same fields are emitted again on re-serialization.
	/// </summary>
	private static global::dkprotocol.SpawnMinion Read(global::dkprotocol.SpawnMinion value, global::ProtoBuf.ProtoReader reader)
	{
		int num;
		while ((num = reader.ReadFieldHeader()) > 0)
		{
			switch (num)
			{
			case 1:
			{
				if (value == null)
				{
					global::dkprotocol.SpawnMinion spawnMinion1 = new global::dkprotocol.SpawnMinion();
					global::ProtoBuf.ProtoReader.NoteObject(spawnMinion1, reader);
					value = spawnMinion1;
				}
				global::dkprotocol.SpawnMinion target = value;
				string name = reader.ReadString();
				if (name != null)
					target.name = name;
				break;
			}
			case 2:
				if (value == null)
				{
					global::dkprotocol.SpawnMinion spawnMinion1 = new global::dkprotocol.SpawnMinion();
					global::ProtoBuf.ProtoReader.NoteObject(spawnMinion1, reader);
					value = spawnMinion1;
				}
				value.minion_type = reader.ReadUInt32();
				// Without this flag, a received minion_type would be read but left out of the next
				// Write.
				value.minion_typeSpecified = true;
				break;
			case 3:
				if (value == null)
				{
					global::dkprotocol.SpawnMinion spawnMinion1 = new global::dkprotocol.SpawnMinion();
					global::ProtoBuf.ProtoReader.NoteObject(spawnMinion1, reader);
					value = spawnMinion1;
				}
				value.spawn_type = reader.ReadUInt32();
				value.spawn_typeSpecified = true;
				break;
			default:
				if (value == null)
				{
					global::dkprotocol.SpawnMinion spawnMinion1 = new global::dkprotocol.SpawnMinion();
					global::ProtoBuf.ProtoReader.NoteObject(spawnMinion1, reader);
					value = spawnMinion1;
				}
				reader.AppendExtensionData(value);
				break;
			}
		}
		if (value == null)
		{
			global::dkprotocol.SpawnMinion spawnMinion1 = new global::dkprotocol.SpawnMinion();
			global::ProtoBuf.ProtoReader.NoteObject(spawnMinion1, reader);
			value = spawnMinion1;
		}
		return value;
	}
	/// <summary>
	/// Both fields are always written: portal_index as a uint32 varint under field 1 and spawn_time
	/// as an int64 varint under field 2.
	/// </summary>
	private static void Write(global::dkprotocol.SpawnPortal value, global::ProtoBuf.ProtoWriter writer)
	{
		if (value.GetType() != typeof(global::dkprotocol.SpawnPortal)) ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(global::dkprotocol.SpawnPortal), value.GetType());
		uint portalIndex = (uint)value.portal_index;
		global::ProtoBuf.ProtoWriter.WriteFieldHeader(1, global::ProtoBuf.WireType.Variant, writer);
		global::ProtoBuf.ProtoWriter.WriteUInt32(portalIndex, writer);
		long spawnTime = (long)value.spawn_time;
		global::ProtoBuf.ProtoWriter.WriteFieldHeader(2, global::ProtoBuf.WireType.Variant, writer);
		global::ProtoBuf.ProtoWriter.WriteInt64(spawnTime, writer);
		global::ProtoBuf.ProtoWriter.AppendExtensionData(value, writer);
	}
	/// <summary>
	/// Each field overwrites its property directly. If the same field number repeats, the last
	/// occurrence wins.
	/// </summary>
	private static global::dkprotocol.SpawnPortal Read(global::dkprotocol.SpawnPortal value, global::ProtoBuf.ProtoReader reader)
	{
		int num;
		while ((num = reader.ReadFieldHeader()) > 0)
		{
			switch (num)
			{
			case 1:
				if (value == null)
				{
					global::dkprotocol.SpawnPortal spawnPortal1 = new global::dkprotocol.SpawnPortal();
					global::ProtoBuf.ProtoReader.NoteObject(spawnPortal1, reader);
					value = spawnPortal1;
				}
				value.portal_index = reader.ReadUInt32();
				break;
			case 2:
				if (value == null)
				{
					global::dkprotocol.SpawnPortal spawnPortal1 = new global::dkprotocol.SpawnPortal();
					global::ProtoBuf.ProtoReader.NoteObject(spawnPortal1, reader);
					value = spawnPortal1;
				}
				value.spawn_time = reader.ReadInt64();
				break;
			default:
				if (value == null)
				{
					global::dkprotocol.SpawnPortal spawnPortal1 = new global::dkprotocol.SpawnPortal();
					global::ProtoBuf.ProtoReader.NoteObject(spawnPortal1, reader);
					value = spawnPortal1;
				}
				reader.AppendExtensionData(value);
				break;
			}
		}
		if (value == null)
		{
			global::dkprotocol.SpawnPortal spawnPortal1 = new global::dkprotocol.SpawnPortal();
			global::ProtoBuf.ProtoReader.NoteObject(spawnPortal1, reader);
			value = spawnPortal1;
		}
		return value;
	}
	/// <summary>
	/// name is optional by null, while tier is always written. A tier of 0 still produces the bytes
	/// 0x10 0x00.
	/// </summary>
	private static void Write(global::dkprotocol.SpellCast value, global::ProtoBuf.ProtoWriter writer)
	{
		if (value.GetType() != typeof(global::dkprotocol.SpellCast)) ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(global::dkprotocol.SpellCast), value.GetType());
		if (value.name != null)
		{
			global::ProtoBuf.ProtoWriter.WriteFieldHeader(1, global::ProtoBuf.WireType.String, writer);
			global::ProtoBuf.ProtoWriter.WriteString(value.name, writer);
		}
		uint tier = (uint)value.tier;
		global::ProtoBuf.ProtoWriter.WriteFieldHeader(2, global::ProtoBuf.WireType.Variant, writer);
		global::ProtoBuf.ProtoWriter.WriteUInt32(tier, writer);
		global::ProtoBuf.ProtoWriter.AppendExtensionData(value, writer);
	}
	/// <summary>
	/// A null string from the reader never overwrites an existing name. tier takes whatever uint32
	/// arrives under field 2.
	/// </summary>
	private static global::dkprotocol.SpellCast Read(global::dkprotocol.SpellCast value, global::ProtoBuf.ProtoReader reader)
	{
		int num;
		while ((num = reader.ReadFieldHeader()) > 0)
		{
			switch (num)
			{
			case 1:
			{
				if (value == null)
				{
					global::dkprotocol.SpellCast spellCast1 = new global::dkprotocol.SpellCast();
					global::ProtoBuf.ProtoReader.NoteObject(spellCast1, reader);
					value = spellCast1;
				}
				global::dkprotocol.SpellCast target = value;
				string name = reader.ReadString();
				if (name != null)
					target.name = name;
				break;
			}
			case 2:
				if (value == null)
				{
					global::dkprotocol.SpellCast spellCast1 = new global::dkprotocol.SpellCast();
					global::ProtoBuf.ProtoReader.NoteObject(spellCast1, reader);
					value = spellCast1;
				}
				value.tier = reader.ReadUInt32();
				break;
			default:
				if (value == null)
				{
					global::dkprotocol.SpellCast spellCast1 = new global::dkprotocol.SpellCast();
					global::ProtoBuf.ProtoReader.NoteObject(spellCast1, reader);
					value = spellCast1;
				}
				reader.AppendExtensionData(value);
				break;
			}
		}
		if (value == null)
		{
			global::dkprotocol.SpellCast spellCast1 = new global::dkprotocol.SpellCast();
			global::ProtoBuf.ProtoReader.NoteObject(spellCast1, reader);
			value = spellCast1;
		}
		return value;
	}
	/// <summary>
	/// Uses the same single optional boolean layout as ServerStatusRequest, gated on
	/// dummySpecified. An unset flag yields a message made only of extension data.
	/// </summary>
	private static void Write(global::dkprotocol.SpinGamblingWheelRequest value, global::ProtoBuf.ProtoWriter writer)
	{
		if (value.GetType() != typeof(global::dkprotocol.SpinGamblingWheelRequest)) ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(global::dkprotocol.SpinGamblingWheelRequest), value.GetType());
		if (value.dummySpecified)
		{
			bool dummy = (bool)value.dummy;
			global::ProtoBuf.ProtoWriter.WriteFieldHeader(1, global::ProtoBuf.WireType.Variant, writer);
			global::ProtoBuf.ProtoWriter.WriteBoolean(dummy, writer);
		}
		global::ProtoBuf.ProtoWriter.AppendExtensionData(value, writer);
	}
	/// <summary>
	/// Setting dummySpecified on read keeps the field present when the request is written again. An
	/// empty payload returns a new registered instance.
	/// </summary>
	private static global::dkprotocol.SpinGamblingWheelRequest Read(global::dkprotocol.SpinGamblingWheelRequest value, global::ProtoBuf.ProtoReader reader)
	{
		int num;
		while ((num = reader.ReadFieldHeader()) > 0)
		{
			switch (num)
			{
			case 1:
				if (value == null)
				{
					global::dkprotocol.SpinGamblingWheelRequest spinGamblingWheelRequest1 = new global::dkprotocol.SpinGamblingWheelRequest();
					global::ProtoBuf.ProtoReader.NoteObject(spinGamblingWheelRequest1, reader);
					value = spinGamblingWheelRequest1;
				}
				value.dummy = reader.ReadBoolean();
				value.dummySpecified = true;
				break;
			default:
				if (value == null)
				{
					global::dkprotocol.SpinGamblingWheelRequest spinGamblingWheelRequest1 = new global::dkprotocol.SpinGamblingWheelRequest();
					global::ProtoBuf.ProtoReader.NoteObject(spinGamblingWheelRequest1, reader);
					value = spinGamblingWheelRequest1;
				}
				reader.AppendExtensionData(value);
				break;
			}
		}
		if (value == null)
		{
			global::dkprotocol.SpinGamblingWheelRequest spinGamblingWheelRequest1 = new global::dkprotocol.SpinGamblingWheelRequest();
			global::ProtoBuf.ProtoReader.NoteObject(spinGamblingWheelRequest1, reader);
			value = spinGamblingWheelRequest1;
		}
		return value;
	}
}
