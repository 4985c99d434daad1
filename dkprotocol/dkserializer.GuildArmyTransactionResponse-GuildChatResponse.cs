/*
 * Encodes and decodes the wire form of a guild army transaction response and of the guild chat
 * messages (add request, chat event, query, response) through hand-written Write/Read overloads on
 * a protobuf-net TypeModel. Each writer emits fields in ascending field-number order. It skips
 * optional fields whose Specified flag is false and reference fields that are null, then appends
 * stored extension data. Each reader loops over field headers until the reader reports zero,
 * creates the target object on the first field if none was passed in, sets values together with
 * their Specified flags, and keeps unrecognised fields as extension data. Enums are translated to
 * and from fixed wire integers by explicit switches that throw on any other value. Nested chat
 * events are written and read as length-delimited sub-items through the GuildChatEvent overloads.
 */
using System;
using ProtoBuf.Meta;

public sealed partial class dkserializer : TypeModel
{
	/// <summary>
	/// Writes the status as field 1 on every call, then fields 2 to 7 only where their Specified
	/// flag is set, then any extension data held on the object.
	/// </summary>
	private static void Write(global::dkprotocol.GuildArmyTransactionResponse obj, ProtoBuf.ProtoWriter writer)
	{
		// Only the exact type is accepted; for any subclass, ThrowUnexpectedSubtype is called,
		// because this writer knows only the fields declared on this type and would silently drop
		// a subclass's extra state.
		if (obj.GetType() != typeof(global::dkprotocol.GuildArmyTransactionResponse))
		{
			TypeModel.ThrowUnexpectedSubtype(typeof(global::dkprotocol.GuildArmyTransactionResponse), obj.GetType());
		}
		// Status has no Specified flag, so it is written even when it holds SUCCESS, which puts a
		// 0 on the wire.
		global::dkprotocol.GuildArmyTransactionResponse.ResponseStatus val = obj.status;
		ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.Variant, writer);
		// Each member is mapped to its wire number by name rather than by casting, so the wire
		// values stay fixed even if the C# enum's underlying numbers differ; for example,
		// COOLDOWN_IN_EFFECT is written as 1 and NO_RANK_TO_MODIFY_CREATURES as 8.
		switch (val)
		{
		case global::dkprotocol.GuildArmyTransactionResponse.ResponseStatus.SUCCESS:
			ProtoBuf.ProtoWriter.WriteInt32(0, writer);
			break;
		case global::dkprotocol.GuildArmyTransactionResponse.ResponseStatus.COOLDOWN_IN_EFFECT:
			ProtoBuf.ProtoWriter.WriteInt32(1, writer);
			break;
		case global::dkprotocol.GuildArmyTransactionResponse.ResponseStatus.MAX_POPULATION_REACHED:
			ProtoBuf.ProtoWriter.WriteInt32(2, writer);
			break;
		case global::dkprotocol.GuildArmyTransactionResponse.ResponseStatus.NO_CREATURES_AVAILABLE:
			ProtoBuf.ProtoWriter.WriteInt32(3, writer);
			break;
		case global::dkprotocol.GuildArmyTransactionResponse.ResponseStatus.TEMPORARILY_UNAVAILABLE:
			ProtoBuf.ProtoWriter.WriteInt32(4, writer);
			break;
		case global::dkprotocol.GuildArmyTransactionResponse.ResponseStatus.PLAYER_NOT_FOUND:
			ProtoBuf.ProtoWriter.WriteInt32(5, writer);
			break;
		case global::dkprotocol.GuildArmyTransactionResponse.ResponseStatus.GUILD_NOT_FOUND:
			ProtoBuf.ProtoWriter.WriteInt32(6, writer);
			break;
		case global::dkprotocol.GuildArmyTransactionResponse.ResponseStatus.GENERAL_ERROR:
			ProtoBuf.ProtoWriter.WriteInt32(7, writer);
			break;
		case global::dkprotocol.GuildArmyTransactionResponse.ResponseStatus.NO_RANK_TO_MODIFY_CREATURES:
			ProtoBuf.ProtoWriter.WriteInt32(8, writer);
			break;
		// A value outside the nine listed members, such as an arbitrary integer cast to the enum,
		// raises an enum exception instead of writing an unknown number; the field-1 header has
		// already been written at that point.
		default:
			ProtoBuf.ProtoWriter.ThrowEnumException(writer, (object)val);
			break;
		}
		// The Specified flag, not the value, decides presence: a start time of 0 with the flag set
		// is still written, and a non-zero value with the flag clear is left out.
		if (obj.cooldown_start_time_msSpecified)
		{
			long num = obj.cooldown_start_time_ms;
			ProtoBuf.ProtoWriter.WriteFieldHeader(2, ProtoBuf.WireType.Variant, writer);
			ProtoBuf.ProtoWriter.WriteInt64(num, writer);
		}
		if (obj.cooldown_duration_msSpecified)
		{
			// The duration is unsigned and goes out through WriteUInt64, while the start time,
			// acceleration and speed-change timestamp are signed and use WriteInt64; the matching
			// Read branches must use the same signedness.
			ulong num = obj.cooldown_duration_ms;
			ProtoBuf.ProtoWriter.WriteFieldHeader(3, ProtoBuf.WireType.Variant, writer);
			ProtoBuf.ProtoWriter.WriteUInt64(num, writer);
		}
		if (obj.cooldown_acceleration_msSpecified)
		{
			long num = obj.cooldown_acceleration_ms;
			ProtoBuf.ProtoWriter.WriteFieldHeader(4, ProtoBuf.WireType.Variant, writer);
			ProtoBuf.ProtoWriter.WriteInt64(num, writer);
		}
		if (obj.cooldown_speed_percentSpecified)
		{
			uint num = obj.cooldown_speed_percent;
			ProtoBuf.ProtoWriter.WriteFieldHeader(5, ProtoBuf.WireType.Variant, writer);
			ProtoBuf.ProtoWriter.WriteUInt32(num, writer);
		}
		if (obj.cooldown_speed_change_timestamp_msSpecified)
		{
			long num = obj.cooldown_speed_change_timestamp_ms;
			ProtoBuf.ProtoWriter.WriteFieldHeader(6, ProtoBuf.WireType.Variant, writer);
			ProtoBuf.ProtoWriter.WriteInt64(num, writer);
		}
		if (obj.total_minions_donatedSpecified)
		{
			uint num = obj.total_minions_donated;
			ProtoBuf.ProtoWriter.WriteFieldHeader(7, ProtoBuf.WireType.Variant, writer);
			ProtoBuf.ProtoWriter.WriteUInt32(num, writer);
		}
		// Re-emits the raw fields that Read stored because it did not recognise them, so a decode
		// followed by an encode keeps fields this model has no property for.
		ProtoBuf.ProtoWriter.AppendExtensionData(obj, writer);
	}

	/// <summary>
	/// Merges into obj when one is passed; otherwise it builds a new instance. Fields may arrive in
	/// any order, and a repeated scalar field overwrites the earlier value, so the last occurrence
	/// wins.
	/// </summary>
	private static global::dkprotocol.GuildArmyTransactionResponse Read(global::dkprotocol.GuildArmyTransactionResponse obj, ProtoBuf.ProtoReader reader)
	{
		// Holds the decoded status until it is stored; it starts at the enum's default and is only
		// copied to the object inside the field-1 branch.
		global::dkprotocol.GuildArmyTransactionResponse.ResponseStatus status = default(global::dkprotocol.GuildArmyTransactionResponse.ResponseStatus);
		int num;
		// ReadFieldHeader returns zero at the end of the message or the current sub-item, which
		// ends the loop; the number it returns selects the branch.
		while ((num = reader.ReadFieldHeader()) > 0)
		{
			if (num == 1)
			{
				// The object is created only when a field is actually seen. A caller-supplied
				// instance is therefore updated in place, and NoteObject registers a new one with
				// the reader before any field is stored on it.
				if ((object)obj == null)
				{
					global::dkprotocol.GuildArmyTransactionResponse guildArmyTransactionResponse = new global::dkprotocol.GuildArmyTransactionResponse();
					ProtoBuf.ProtoReader.NoteObject((object)guildArmyTransactionResponse, reader);
					obj = guildArmyTransactionResponse;
				}
				global::dkprotocol.GuildArmyTransactionResponse guildArmyTransactionResponse2 = obj;
				// Decodes the wire integer back to a member, for example 4 to
				// TEMPORARILY_UNAVAILABLE; any number from 9 upward or any negative number reaches
				// the default branch and throws.
				int num2 = reader.ReadInt32();
				switch (num2)
				{
				case 0:
					status = global::dkprotocol.GuildArmyTransactionResponse.ResponseStatus.SUCCESS;
					break;
				case 1:
					status = global::dkprotocol.GuildArmyTransactionResponse.ResponseStatus.COOLDOWN_IN_EFFECT;
					break;
				case 2:
					status = global::dkprotocol.GuildArmyTransactionResponse.ResponseStatus.MAX_POPULATION_REACHED;
					break;
				case 3:
					status = global::dkprotocol.GuildArmyTransactionResponse.ResponseStatus.NO_CREATURES_AVAILABLE;
					break;
				case 4:
					status = global::dkprotocol.GuildArmyTransactionResponse.ResponseStatus.TEMPORARILY_UNAVAILABLE;
					break;
				case 5:
					status = global::dkprotocol.GuildArmyTransactionResponse.ResponseStatus.PLAYER_NOT_FOUND;
					break;
				case 6:
					status = global::dkprotocol.GuildArmyTransactionResponse.ResponseStatus.GUILD_NOT_FOUND;
					break;
				case 7:
					status = global::dkprotocol.GuildArmyTransactionResponse.ResponseStatus.GENERAL_ERROR;
					break;
				case 8:
					status = global::dkprotocol.GuildArmyTransactionResponse.ResponseStatus.NO_RANK_TO_MODIFY_CREATURES;
					break;
				default:
					reader.ThrowEnumException(typeof(global::dkprotocol.GuildArmyTransactionResponse.ResponseStatus), num2);
					break;
				}
				// Status is assigned only when field 1 is present; if the message lacks it, the
				// object keeps whatever status it already had.
				guildArmyTransactionResponse2.status = status;
				continue;
			}
			if (num == 2)
			{
				if ((object)obj == null)
				{
					global::dkprotocol.GuildArmyTransactionResponse guildArmyTransactionResponse3 = new global::dkprotocol.GuildArmyTransactionResponse();
					ProtoBuf.ProtoReader.NoteObject((object)guildArmyTransactionResponse3, reader);
					obj = guildArmyTransactionResponse3;
				}
				// The value and its Specified flag are set together so that a later Write emits
				// the field again, even when the decoded value is zero.
				obj.cooldown_start_time_ms = reader.ReadInt64();
				obj.cooldown_start_time_msSpecified = true;
				continue;
			}
			if (num == 3)
			{
				if ((object)obj == null)
				{
					global::dkprotocol.GuildArmyTransactionResponse guildArmyTransactionResponse4 = new global::dkprotocol.GuildArmyTransactionResponse();
					ProtoBuf.ProtoReader.NoteObject((object)guildArmyTransactionResponse4, reader);
					obj = guildArmyTransactionResponse4;
				}
				obj.cooldown_duration_ms = reader.ReadUInt64();
				obj.cooldown_duration_msSpecified = true;
				continue;
			}
			if (num == 4)
			{
				if ((object)obj == null)
				{
					global::dkprotocol.GuildArmyTransactionResponse guildArmyTransactionResponse5 = new global::dkprotocol.GuildArmyTransactionResponse();
					ProtoBuf.ProtoReader.NoteObject((object)guildArmyTransactionResponse5, reader);
					obj = guildArmyTransactionResponse5;
				}
				obj.cooldown_acceleration_ms = reader.ReadInt64();
				obj.cooldown_acceleration_msSpecified = true;
				continue;
			}
			if (num == 5)
			{
				if ((object)obj == null)
				{
					global::dkprotocol.GuildArmyTransactionResponse guildArmyTransactionResponse6 = new global::dkprotocol.GuildArmyTransactionResponse();
					ProtoBuf.ProtoReader.NoteObject((object)guildArmyTransactionResponse6, reader);
					obj = guildArmyTransactionResponse6;
				}
				obj.cooldown_speed_percent = reader.ReadUInt32();
				obj.cooldown_speed_percentSpecified = true;
				continue;
			}
			if (num == 6)
			{
				if ((object)obj == null)
				{
					global::dkprotocol.GuildArmyTransactionResponse guildArmyTransactionResponse7 = new global::dkprotocol.GuildArmyTransactionResponse();
					ProtoBuf.ProtoReader.NoteObject((object)guildArmyTransactionResponse7, reader);
					obj = guildArmyTransactionResponse7;
				}
				obj.cooldown_speed_change_timestamp_ms = reader.ReadInt64();
				obj.cooldown_speed_change_timestamp_msSpecified = true;
				continue;
			}
			if (num == 7)
			{
				if ((object)obj == null)
				{
					global::dkprotocol.GuildArmyTransactionResponse guildArmyTransactionResponse8 = new global::dkprotocol.GuildArmyTransactionResponse();
					ProtoBuf.ProtoReader.NoteObject((object)guildArmyTransactionResponse8, reader);
					obj = guildArmyTransactionResponse8;
				}
				obj.total_minions_donated = reader.ReadUInt32();
				obj.total_minions_donatedSpecified = true;
				continue;
			}
			// Field numbers other than 1 to 7 are not an error: the raw field is copied into the
			// object's extension data, which Write appends again at the end.
			if ((object)obj == null)
			{
				global::dkprotocol.GuildArmyTransactionResponse guildArmyTransactionResponse9 = new global::dkprotocol.GuildArmyTransactionResponse();
				ProtoBuf.ProtoReader.NoteObject((object)guildArmyTransactionResponse9, reader);
				obj = guildArmyTransactionResponse9;
			}
			reader.AppendExtensionData(obj);
		}
		// A message with no fields at all still yields a fresh, registered instance, so callers
		// never receive null from this method.
		if ((object)obj == null)
		{
			global::dkprotocol.GuildArmyTransactionResponse guildArmyTransactionResponse10 = new global::dkprotocol.GuildArmyTransactionResponse();
			ProtoBuf.ProtoReader.NoteObject((object)guildArmyTransactionResponse10, reader);
			obj = guildArmyTransactionResponse10;
		}
		return obj;
	}

	/// <summary>
	/// Writes a bare status as field 1 using the same member-to-number table as the message writer;
	/// the two tables must be kept identical, or values written one way would decode differently
	/// the other way.
	/// </summary>
	private static void Write(global::dkprotocol.GuildArmyTransactionResponse.ResponseStatus obj, ProtoBuf.ProtoWriter writer)
	{
		ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.Variant, writer);
		switch (obj)
		{
		case global::dkprotocol.GuildArmyTransactionResponse.ResponseStatus.SUCCESS:
			ProtoBuf.ProtoWriter.WriteInt32(0, writer);
			break;
		case global::dkprotocol.GuildArmyTransactionResponse.ResponseStatus.COOLDOWN_IN_EFFECT:
			ProtoBuf.ProtoWriter.WriteInt32(1, writer);
			break;
		case global::dkprotocol.GuildArmyTransactionResponse.ResponseStatus.MAX_POPULATION_REACHED:
			ProtoBuf.ProtoWriter.WriteInt32(2, writer);
			break;
		case global::dkprotocol.GuildArmyTransactionResponse.ResponseStatus.NO_CREATURES_AVAILABLE:
			ProtoBuf.ProtoWriter.WriteInt32(3, writer);
			break;
		case global::dkprotocol.GuildArmyTransactionResponse.ResponseStatus.TEMPORARILY_UNAVAILABLE:
			ProtoBuf.ProtoWriter.WriteInt32(4, writer);
			break;
		case global::dkprotocol.GuildArmyTransactionResponse.ResponseStatus.PLAYER_NOT_FOUND:
			ProtoBuf.ProtoWriter.WriteInt32(5, writer);
			break;
		case global::dkprotocol.GuildArmyTransactionResponse.ResponseStatus.GUILD_NOT_FOUND:
			ProtoBuf.ProtoWriter.WriteInt32(6, writer);
			break;
		case global::dkprotocol.GuildArmyTransactionResponse.ResponseStatus.GENERAL_ERROR:
			ProtoBuf.ProtoWriter.WriteInt32(7, writer);
			break;
		case global::dkprotocol.GuildArmyTransactionResponse.ResponseStatus.NO_RANK_TO_MODIFY_CREATURES:
			ProtoBuf.ProtoWriter.WriteInt32(8, writer);
			break;
		default:
			ProtoBuf.ProtoWriter.ThrowEnumException(writer, (object)obj);
			break;
		}
	}

	/// <summary>
	/// Reads a status value directly from the current position without consuming a field header, so
	/// the caller must already have read the field-1 header.
	/// </summary>
	private static global::dkprotocol.GuildArmyTransactionResponse.ResponseStatus Read(global::dkprotocol.GuildArmyTransactionResponse.ResponseStatus obj, ProtoBuf.ProtoReader reader)
	{
		global::dkprotocol.GuildArmyTransactionResponse.ResponseStatus result = default(global::dkprotocol.GuildArmyTransactionResponse.ResponseStatus);
		int num = reader.ReadInt32();
		switch (num)
		{
		case 0:
			result = global::dkprotocol.GuildArmyTransactionResponse.ResponseStatus.SUCCESS;
			break;
		case 1:
			result = global::dkprotocol.GuildArmyTransactionResponse.ResponseStatus.COOLDOWN_IN_EFFECT;
			break;
		case 2:
			result = global::dkprotocol.GuildArmyTransactionResponse.ResponseStatus.MAX_POPULATION_REACHED;
			break;
		case 3:
			result = global::dkprotocol.GuildArmyTransactionResponse.ResponseStatus.NO_CREATURES_AVAILABLE;
			break;
		case 4:
			result = global::dkprotocol.GuildArmyTransactionResponse.ResponseStatus.TEMPORARILY_UNAVAILABLE;
			break;
		case 5:
			result = global::dkprotocol.GuildArmyTransactionResponse.ResponseStatus.PLAYER_NOT_FOUND;
			break;
		case 6:
			result = global::dkprotocol.GuildArmyTransactionResponse.ResponseStatus.GUILD_NOT_FOUND;
			break;
		case 7:
			result = global::dkprotocol.GuildArmyTransactionResponse.ResponseStatus.GENERAL_ERROR;
			break;
		case 8:
			result = global::dkprotocol.GuildArmyTransactionResponse.ResponseStatus.NO_RANK_TO_MODIFY_CREATURES;
			break;
		default:
			reader.ThrowEnumException(typeof(global::dkprotocol.GuildArmyTransactionResponse.ResponseStatus), num);
			break;
		}
		return result;
	}

	/// <summary>
	/// Writes the single nested chat event as field 1 when it is present, followed by the request's
	/// extension data.
	/// </summary>
	private static void Write(global::dkprotocol.GuildChatAddRequest obj, ProtoBuf.ProtoWriter writer)
	{
		if (obj.GetType() != typeof(global::dkprotocol.GuildChatAddRequest))
		{
			TypeModel.ThrowUnexpectedSubtype(typeof(global::dkprotocol.GuildChatAddRequest), obj.GetType());
		}
		global::dkprotocol.GuildChatEvent guild_chat_event = obj.@event;
		// A null event omits field 1 entirely, so the request encodes to extension data only, or
		// to nothing.
		if (guild_chat_event != null)
		{
			// A nested message travels as a length-delimited field. StartSubItem opens the nested
			// region and EndSubItem closes it with the matching token, so the two calls must stay
			// paired around the nested Write.
			ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.String, writer);
			ProtoBuf.SubItemToken token = ProtoBuf.ProtoWriter.StartSubItem((object)guild_chat_event, writer);
			// Overload resolution sends this call to the GuildChatEvent writer below.
			Write(guild_chat_event, writer);
			ProtoBuf.ProtoWriter.EndSubItem(token, writer);
		}
		ProtoBuf.ProtoWriter.AppendExtensionData(obj, writer);
	}

	private static global::dkprotocol.GuildChatAddRequest Read(global::dkprotocol.GuildChatAddRequest obj, ProtoBuf.ProtoReader reader)
	{
		int num;
		while ((num = reader.ReadFieldHeader()) > 0)
		{
			if (num == 1)
			{
				if ((object)obj == null)
				{
					global::dkprotocol.GuildChatAddRequest guildChatAddRequest = new global::dkprotocol.GuildChatAddRequest();
					ProtoBuf.ProtoReader.NoteObject((object)guildChatAddRequest, reader);
					obj = guildChatAddRequest;
				}
				global::dkprotocol.GuildChatAddRequest guildChatAddRequest2 = obj;
				// The existing event is passed as the merge target, so a second field-1 occurrence
				// updates the same event instead of replacing it.
				global::dkprotocol.GuildChatEvent target = obj.@event;
				// The sub-item limits the reader to the nested message's length, so the event
				// reader's own field loop stops at the end of the event and not at the end of the
				// request.
				ProtoBuf.SubItemToken token = ProtoBuf.ProtoReader.StartSubItem(reader);
				global::dkprotocol.GuildChatEvent guildChatEvent = Read(target, reader);
				ProtoBuf.ProtoReader.EndSubItem(token, reader);
				// The nested Read always returns an instance, so in practice the event is always
				// set here; when a target existed, this is the same object.
				if (guildChatEvent != null)
				{
					guildChatAddRequest2.@event = guildChatEvent;
				}
			}
			else
			{
				if ((object)obj == null)
				{
					global::dkprotocol.GuildChatAddRequest guildChatAddRequest3 = new global::dkprotocol.GuildChatAddRequest();
					ProtoBuf.ProtoReader.NoteObject((object)guildChatAddRequest3, reader);
					obj = guildChatAddRequest3;
				}
				reader.AppendExtensionData(obj);
			}
		}
		if ((object)obj == null)
		{
			global::dkprotocol.GuildChatAddRequest guildChatAddRequest4 = new global::dkprotocol.GuildChatAddRequest();
			ProtoBuf.ProtoReader.NoteObject((object)guildChatAddRequest4, reader);
			obj = guildChatAddRequest4;
		}
		return obj;
	}

	/// <summary>
	/// Writes up to seven chat-event fields, each guarded by a Specified flag, a null check, or the
	/// contents of a list, and then the extension data.
	/// </summary>
	private static void Write(global::dkprotocol.GuildChatEvent obj, ProtoBuf.ProtoWriter writer)
	{
		if (obj.GetType() != typeof(global::dkprotocol.GuildChatEvent))
		{
			TypeModel.ThrowUnexpectedSubtype(typeof(global::dkprotocol.GuildChatEvent), obj.GetType());
		}
		if (obj.guild_chat_typeSpecified)
		{
			global::dkprotocol.GuildChatType val = obj.guild_chat_type;
			ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.Variant, writer);
			// CHAT_TYPE_MEMBER_CHAT maps to 0 and CHAT_TYPE_NOTIFICATION to 1; the default branch
			// tests for NOTIFICATION itself and throws for every other value.
			switch (val)
			{
			case global::dkprotocol.GuildChatType.CHAT_TYPE_MEMBER_CHAT:
				ProtoBuf.ProtoWriter.WriteInt32(0, writer);
				break;
			default:
				if (val != global::dkprotocol.GuildChatType.CHAT_TYPE_NOTIFICATION)
				{
					ProtoBuf.ProtoWriter.ThrowEnumException(writer, (object)val);
					break;
				}
				ProtoBuf.ProtoWriter.WriteInt32(1, writer);
				break;
			}
		}
		if (obj.notification_typeSpecified)
		{
			global::dkprotocol.ChatNotificationType val2 = obj.notification_type;
			ProtoBuf.ProtoWriter.WriteFieldHeader(2, ProtoBuf.WireType.Variant, writer);
			// The ten notification kinds map to the wire values 0 to 9 in the listed order, for
			// example NOTIFICATION_TYPE_MEMBER_KICK to 3 and NOTIFICATION_TYPE_LEADER_IDLE_REPLACE
			// to 9.
			switch (val2)
			{
			case global::dkprotocol.ChatNotificationType.NOTIFICATION_TYPE_MEMBER_NONE:
				ProtoBuf.ProtoWriter.WriteInt32(0, writer);
				break;
			case global::dkprotocol.ChatNotificationType.NOTIFICATION_TYPE_MEMBER_JOIN_ACCEPTED:
				ProtoBuf.ProtoWriter.WriteInt32(1, writer);
				break;
			case global::dkprotocol.ChatNotificationType.NOTIFICATION_TYPE_MEMBER_PROMOTION:
				ProtoBuf.ProtoWriter.WriteInt32(2, writer);
				break;
			case global::dkprotocol.ChatNotificationType.NOTIFICATION_TYPE_MEMBER_KICK:
				ProtoBuf.ProtoWriter.WriteInt32(3, writer);
				break;
			case global::dkprotocol.ChatNotificationType.NOTIFICATION_TYPE_MEMBER_LEAVE:
				ProtoBuf.ProtoWriter.WriteInt32(4, writer);
				break;
			case global::dkprotocol.ChatNotificationType.NOTIFICATION_TYPE_MEMBER_DEMOTION:
				ProtoBuf.ProtoWriter.WriteInt32(5, writer);
				break;
			case global::dkprotocol.ChatNotificationType.NOTIFICATION_TYPE_GUILD_LEVEL_UP:
				ProtoBuf.ProtoWriter.WriteInt32(6, writer);
				break;
			case global::dkprotocol.ChatNotificationType.NOTIFICATION_TYPE_NEW_PERK:
				ProtoBuf.ProtoWriter.WriteInt32(7, writer);
				break;
			case global::dkprotocol.ChatNotificationType.NOTIFICATION_TYPE_MEMBER_JOINED:
				ProtoBuf.ProtoWriter.WriteInt32(8, writer);
				break;
			case global::dkprotocol.ChatNotificationType.NOTIFICATION_TYPE_LEADER_IDLE_REPLACE:
				ProtoBuf.ProtoWriter.WriteInt32(9, writer);
				break;
			default:
				ProtoBuf.ProtoWriter.ThrowEnumException(writer, (object)val2);
				break;
			}
		}
		if (obj.player_account_idSpecified)
		{
			ulong num = obj.player_account_id;
			ProtoBuf.ProtoWriter.WriteFieldHeader(3, ProtoBuf.WireType.Variant, writer);
			ProtoBuf.ProtoWriter.WriteUInt64(num, writer);
		}
		// Strings have no Specified flag; null means absent, while an empty string is still
		// written as field 4 with zero length.
		string title = obj.title;
		if (title != null)
		{
			ProtoBuf.ProtoWriter.WriteFieldHeader(4, ProtoBuf.WireType.String, writer);
			ProtoBuf.ProtoWriter.WriteString(title, writer);
		}
		string text = obj.text;
		if (text != null)
		{
			ProtoBuf.ProtoWriter.WriteFieldHeader(5, ProtoBuf.WireType.String, writer);
			ProtoBuf.ProtoWriter.WriteString(text, writer);
		}
		// The params list is written unpacked, with one field-6 header per element: a list of two
		// strings produces two separate field-6 entries. A null list and an empty list both
		// produce none.
		System.Collections.Generic.List<string> @params = obj.@params;
		if (@params != null)
		{
			System.Collections.Generic.List<string> list = @params;
			foreach (string item in list)
			{
				ProtoBuf.ProtoWriter.WriteFieldHeader(6, ProtoBuf.WireType.String, writer);
				ProtoBuf.ProtoWriter.WriteString(item, writer);
			}
		}
		// The creation time is a signed 64-bit value, written only when its Specified flag is set.
		if (obj.creation_time_msSpecified)
		{
			long num = obj.creation_time_ms;
			ProtoBuf.ProtoWriter.WriteFieldHeader(7, ProtoBuf.WireType.Variant, writer);
			ProtoBuf.ProtoWriter.WriteInt64(num, writer);
		}
		ProtoBuf.ProtoWriter.AppendExtensionData(obj, writer);
	}

	private static global::dkprotocol.GuildChatEvent Read(global::dkprotocol.GuildChatEvent obj, ProtoBuf.ProtoReader reader)
	{
		// The decoded enum values are kept in locals and copied to the object inside their
		// branches.
		global::dkprotocol.GuildChatType guild_chat_type = default(global::dkprotocol.GuildChatType);
		global::dkprotocol.ChatNotificationType notification_type = default(global::dkprotocol.ChatNotificationType);
		int num;
		while ((num = reader.ReadFieldHeader()) > 0)
		{
			if (num == 1)
			{
				if ((object)obj == null)
				{
					global::dkprotocol.GuildChatEvent guildChatEvent = new global::dkprotocol.GuildChatEvent();
					ProtoBuf.ProtoReader.NoteObject((object)guildChatEvent, reader);
					obj = guildChatEvent;
				}
				global::dkprotocol.GuildChatEvent guildChatEvent2 = obj;
				// Decodes the chat type: 0 becomes CHAT_TYPE_MEMBER_CHAT, 1 becomes
				// CHAT_TYPE_NOTIFICATION, and any other number throws before the Specified flag is
				// set.
				int num2 = reader.ReadInt32();
				switch (num2)
				{
				case 0:
					guild_chat_type = global::dkprotocol.GuildChatType.CHAT_TYPE_MEMBER_CHAT;
					break;
				case 1:
					guild_chat_type = global::dkprotocol.GuildChatType.CHAT_TYPE_NOTIFICATION;
					break;
				default:
					reader.ThrowEnumException(typeof(global::dkprotocol.GuildChatType), num2);
					break;
				}
				guildChatEvent2.guild_chat_type = guild_chat_type;
				obj.guild_chat_typeSpecified = true;
			}
			else if (num == 2)
			{
				if ((object)obj == null)
				{
					global::dkprotocol.GuildChatEvent guildChatEvent3 = new global::dkprotocol.GuildChatEvent();
					ProtoBuf.ProtoReader.NoteObject((object)guildChatEvent3, reader);
					obj = guildChatEvent3;
				}
				global::dkprotocol.GuildChatEvent guildChatEvent4 = obj;
				// Decodes the notification kind with the inverse of the writer's table, for
				// example 6 to NOTIFICATION_TYPE_GUILD_LEVEL_UP; an unmapped number throws.
				int num2 = reader.ReadInt32();
				switch (num2)
				{
				case 0:
					notification_type = global::dkprotocol.ChatNotificationType.NOTIFICATION_TYPE_MEMBER_NONE;
					break;
				case 1:
					notification_type = global::dkprotocol.ChatNotificationType.NOTIFICATION_TYPE_MEMBER_JOIN_ACCEPTED;
					break;
				case 2:
					notification_type = global::dkprotocol.ChatNotificationType.NOTIFICATION_TYPE_MEMBER_PROMOTION;
					break;
				case 3:
					notification_type = global::dkprotocol.ChatNotificationType.NOTIFICATION_TYPE_MEMBER_KICK;
					break;
				case 4:
					notification_type = global::dkprotocol.ChatNotificationType.NOTIFICATION_TYPE_MEMBER_LEAVE;
					break;
				case 5:
					notification_type = global::dkprotocol.ChatNotificationType.NOTIFICATION_TYPE_MEMBER_DEMOTION;
					break;
				case 6:
					notification_type = global::dkprotocol.ChatNotificationType.NOTIFICATION_TYPE_GUILD_LEVEL_UP;
					break;
				case 7:
					notification_type = global::dkprotocol.ChatNotificationType.NOTIFICATION_TYPE_NEW_PERK;
					break;
				case 8:
					notification_type = global::dkprotocol.ChatNotificationType.NOTIFICATION_TYPE_MEMBER_JOINED;
					break;
				case 9:
					notification_type = global::dkprotocol.ChatNotificationType.NOTIFICATION_TYPE_LEADER_IDLE_REPLACE;
					break;
				default:
					reader.ThrowEnumException(typeof(global::dkprotocol.ChatNotificationType), num2);
					break;
				}
				guildChatEvent4.notification_type = notification_type;
				obj.notification_typeSpecified = true;
			}
			else if (num == 3)
			{
				if ((object)obj == null)
				{
					global::dkprotocol.GuildChatEvent guildChatEvent5 = new global::dkprotocol.GuildChatEvent();
					ProtoBuf.ProtoReader.NoteObject((object)guildChatEvent5, reader);
					obj = guildChatEvent5;
				}
				obj.player_account_id = reader.ReadUInt64();
				obj.player_account_idSpecified = true;
			}
			else if (num == 4)
			{
				if ((object)obj == null)
				{
					global::dkprotocol.GuildChatEvent guildChatEvent6 = new global::dkprotocol.GuildChatEvent();
					ProtoBuf.ProtoReader.NoteObject((object)guildChatEvent6, reader);
					obj = guildChatEvent6;
				}
				global::dkprotocol.GuildChatEvent guildChatEvent7 = obj;
				string text = reader.ReadString();
				// The title is replaced only when the reader returns a string; a repeated field 4
				// leaves the last value.
				if (text != null)
				{
					guildChatEvent7.title = text;
				}
			}
			else if (num == 5)
			{
				if ((object)obj == null)
				{
					global::dkprotocol.GuildChatEvent guildChatEvent8 = new global::dkprotocol.GuildChatEvent();
					ProtoBuf.ProtoReader.NoteObject((object)guildChatEvent8, reader);
					obj = guildChatEvent8;
				}
				global::dkprotocol.GuildChatEvent guildChatEvent9 = obj;
				string text2 = reader.ReadString();
				if (text2 != null)
				{
					guildChatEvent9.text = text2;
				}
			}
			else if (num == 6)
			{
				if ((object)obj == null)
				{
					global::dkprotocol.GuildChatEvent guildChatEvent10 = new global::dkprotocol.GuildChatEvent();
					ProtoBuf.ProtoReader.NoteObject((object)guildChatEvent10, reader);
					obj = guildChatEvent10;
				}
				System.Collections.Generic.List<string> @params = obj.@params;
				if (@params == null)
				{
					@params = new System.Collections.Generic.List<string>();
				}
				// FieldNumber is the number of the header just read, which is 6 here. The loop
				// keeps reading strings while the next header has that same number.
				int num3 = reader.FieldNumber;
				// The do-while takes a run of adjacent field-6 entries in one pass.
				// TryReadFieldHeader consumes the next header only when it matches; with fields 6,
				// 6, 7 it adds two strings and leaves field 7 for the outer loop. Field-6 entries
				// that are not adjacent come back into this branch separately.
				do
				{
					@params.Add(reader.ReadString());
				}
				while (reader.TryReadFieldHeader(num3));
			}
			else if (num == 7)
			{
				if ((object)obj == null)
				{
					global::dkprotocol.GuildChatEvent guildChatEvent11 = new global::dkprotocol.GuildChatEvent();
					ProtoBuf.ProtoReader.NoteObject((object)guildChatEvent11, reader);
					obj = guildChatEvent11;
				}
				// The creation time is stored with its Specified flag so that Write sends it
				// again.
				obj.creation_time_ms = reader.ReadInt64();
				obj.creation_time_msSpecified = true;
			}
			else
			{
				// Unrecognised field numbers are kept as extension data, just as in the other
				// readers.
				if ((object)obj == null)
				{
					global::dkprotocol.GuildChatEvent guildChatEvent12 = new global::dkprotocol.GuildChatEvent();
					ProtoBuf.ProtoReader.NoteObject((object)guildChatEvent12, reader);
					obj = guildChatEvent12;
				}
				reader.AppendExtensionData(obj);
			}
		}
		// An event with no fields still decodes to a registered empty instance, which is why the
		// caller in the add-request reader always receives a value.
		if ((object)obj == null)
		{
			global::dkprotocol.GuildChatEvent guildChatEvent13 = new global::dkprotocol.GuildChatEvent();
			ProtoBuf.ProtoReader.NoteObject((object)guildChatEvent13, reader);
			obj = guildChatEvent13;
		}
		return obj;
	}

	/// <summary>
	/// The query carries one optional boolean as field 1, then any extension data.
	/// </summary>
	private static void Write(global::dkprotocol.GuildChatQuery obj, ProtoBuf.ProtoWriter writer)
	{
		if (obj.GetType() != typeof(global::dkprotocol.GuildChatQuery))
		{
			TypeModel.ThrowUnexpectedSubtype(typeof(global::dkprotocol.GuildChatQuery), obj.GetType());
		}
		if (obj.dummySpecified)
		{
			// The boolean is written as a varint, and the field is present only when
			// dummySpecified is set, even if the value is false.
			bool num = obj.dummy;
			ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.Variant, writer);
			ProtoBuf.ProtoWriter.WriteBoolean(num, writer);
		}
		ProtoBuf.ProtoWriter.AppendExtensionData(obj, writer);
	}

	private static global::dkprotocol.GuildChatQuery Read(global::dkprotocol.GuildChatQuery obj, ProtoBuf.ProtoReader reader)
	{
		int num;
		while ((num = reader.ReadFieldHeader()) > 0)
		{
			if (num == 1)
			{
				if ((object)obj == null)
				{
					global::dkprotocol.GuildChatQuery guildChatQuery = new global::dkprotocol.GuildChatQuery();
					ProtoBuf.ProtoReader.NoteObject((object)guildChatQuery, reader);
					obj = guildChatQuery;
				}
				// The boolean is stored together with its Specified flag, so a false value read
				// from the wire is written out again.
				obj.dummy = reader.ReadBoolean();
				obj.dummySpecified = true;
				continue;
			}
			// Any other field number goes to extension data on a lazily created query.
			if ((object)obj == null)
			{
				global::dkprotocol.GuildChatQuery guildChatQuery2 = new global::dkprotocol.GuildChatQuery();
				ProtoBuf.ProtoReader.NoteObject((object)guildChatQuery2, reader);
				obj = guildChatQuery2;
			}
			reader.AppendExtensionData(obj);
		}
		if ((object)obj == null)
		{
			global::dkprotocol.GuildChatQuery guildChatQuery3 = new global::dkprotocol.GuildChatQuery();
			ProtoBuf.ProtoReader.NoteObject((object)guildChatQuery3, reader);
			obj = guildChatQuery3;
		}
		return obj;
	}

	/// <summary>
	/// Writes the status on every call, the chat version when flagged, one sub-item per chat event,
	/// and then extension data.
	/// </summary>
	private static void Write(global::dkprotocol.GuildChatResponse obj, ProtoBuf.ProtoWriter writer)
	{
		if (obj.GetType() != typeof(global::dkprotocol.GuildChatResponse))
		{
			TypeModel.ThrowUnexpectedSubtype(typeof(global::dkprotocol.GuildChatResponse), obj.GetType());
		}
		// This status enum has its own table, separate from the army response's:
		// TEMPORARILY_UNAVAILABLE is 9 here but 4 there, and PLAYER_NOT_FOUND is 3 here but 5
		// there, so the two must not be mixed.
		global::dkprotocol.GuildChatResponse.ResponseStatus val = obj.status;
		ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.Variant, writer);
		switch (val)
		{
		case global::dkprotocol.GuildChatResponse.ResponseStatus.SUCCESS:
			ProtoBuf.ProtoWriter.WriteInt32(0, writer);
			break;
		case global::dkprotocol.GuildChatResponse.ResponseStatus.CHAT_ADD_BEFORE_QUERY:
			ProtoBuf.ProtoWriter.WriteInt32(1, writer);
			break;
		case global::dkprotocol.GuildChatResponse.ResponseStatus.DB_ADD_REQUEST_FAILED:
			ProtoBuf.ProtoWriter.WriteInt32(2, writer);
			break;
		case global::dkprotocol.GuildChatResponse.ResponseStatus.PLAYER_NOT_FOUND:
			ProtoBuf.ProtoWriter.WriteInt32(3, writer);
			break;
		case global::dkprotocol.GuildChatResponse.ResponseStatus.PLAYER_RANK_INSUFFICIENT:
			ProtoBuf.ProtoWriter.WriteInt32(4, writer);
			break;
		case global::dkprotocol.GuildChatResponse.ResponseStatus.GUILD_NOT_FOUND:
			ProtoBuf.ProtoWriter.WriteInt32(5, writer);
			break;
		case global::dkprotocol.GuildChatResponse.ResponseStatus.DB_GUILD_UPDATE_FAILED:
			ProtoBuf.ProtoWriter.WriteInt32(6, writer);
			break;
		case global::dkprotocol.GuildChatResponse.ResponseStatus.CHAT_TEXT_INVALID:
			ProtoBuf.ProtoWriter.WriteInt32(7, writer);
			break;
		case global::dkprotocol.GuildChatResponse.ResponseStatus.PARSE_FAILURE:
			ProtoBuf.ProtoWriter.WriteInt32(8, writer);
			break;
		case global::dkprotocol.GuildChatResponse.ResponseStatus.TEMPORARILY_UNAVAILABLE:
			ProtoBuf.ProtoWriter.WriteInt32(9, writer);
			break;
		default:
			ProtoBuf.ProtoWriter.ThrowEnumException(writer, (object)val);
			break;
		}
		// The chat version is an unsigned 32-bit varint, written only when chatVersionSpecified is
		// set.
		if (obj.chatVersionSpecified)
		{
			uint num = obj.chatVersion;
			ProtoBuf.ProtoWriter.WriteFieldHeader(2, ProtoBuf.WireType.Variant, writer);
			ProtoBuf.ProtoWriter.WriteUInt32(num, writer);
		}
		// Each event is written as its own length-delimited field-3 sub-item through the
		// GuildChatEvent writer. A list of three events produces three field-3 entries, each with
		// its own length, and a null or empty list produces none.
		System.Collections.Generic.List<global::dkprotocol.GuildChatEvent> eventList = obj.eventList;
		if (eventList != null)
		{
			System.Collections.Generic.List<global::dkprotocol.GuildChatEvent> list = eventList;
			foreach (global::dkprotocol.GuildChatEvent item in list)
			{
				ProtoBuf.ProtoWriter.WriteFieldHeader(3, ProtoBuf.WireType.String, writer);
				ProtoBuf.SubItemToken token = ProtoBuf.ProtoWriter.StartSubItem((object)item, writer);
				Write(item, writer);
				ProtoBuf.ProtoWriter.EndSubItem(token, writer);
			}
		}
		// Extension data always comes after the known fields, after the last event sub-item.
		ProtoBuf.ProtoWriter.AppendExtensionData(obj, writer);
	}
}
