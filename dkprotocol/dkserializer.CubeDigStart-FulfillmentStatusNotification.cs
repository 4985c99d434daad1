/*
 * Converts a set of protocol messages to and from the protobuf wire format by hand, as part of a
 * TypeModel subclass. Each message type gets a static Write that emits its fields in field-number
 * order, and a static Read that loops over field headers until the reader reports none left.
 * Nested Coordinates values are framed with paired StartSubItem/EndSubItem calls and handed to the
 * Coordinates Read/Write overloads, so a length prefix bounds each nested message. Unrecognized
 * fields are kept as extension data on the object and written back after the known fields, so
 * messages can round-trip through this model. Enums are mapped to fixed wire integers by explicit
 * branches, and an unlisted value raises an enum exception.
 */
using System;
using ProtoBuf;
using ProtoBuf.Meta;
using System.Runtime.CompilerServices;

public sealed partial class dkserializer : TypeModel
{
	
	/// <summary>
	/// Reads a CubeDigStart, merging into a if one is given or creating one lazily on the first
	/// field. Field 1 is the nested cube_position and field 2 is the start_time varint. Any other
	/// field number is stored as extension data. The loop ends when ReadFieldHeader returns 0 at
	/// the end of the message or sub-item, so fields may arrive in any order, and a repeated scalar
	/// field simply overwrites the earlier value.
	/// </summary>
	private static dkprotocol.CubeDigStart Read(dkprotocol.CubeDigStart a, ProtoReader b)
	{
		try
		{
			int num;
			while ((num = b.ReadFieldHeader()) > 0)
			{
				int num2 = num;
				if (num2 != 1)
				{
					if (num2 != 2)
					{
						// Unknown field: the object must exist before AppendExtensionData can
						// attach the raw field to it, so that Write can emit it again unchanged.
						if (a == null)
						{
							a = new dkprotocol.CubeDigStart();
							// NoteObject registers each newly created instance with the reader;
							// every creation path in these Read methods does this right after new.
							ProtoReader.NoteObject(a, b);
						}
						b.AppendExtensionData(a);
					}
					else
					{
						if (a == null)
						{
							a = new dkprotocol.CubeDigStart();
							ProtoReader.NoteObject(a, b);
						}
						a.start_time = b.ReadInt64();
					}
				}
				else
				{
					if (a == null)
					{
						a = new dkprotocol.CubeDigStart();
						ProtoReader.NoteObject(a, b);
					}
					dkprotocol.CubeDigStart obj = a;
					// The existing cube_position is passed to the nested Read, so a second
					// occurrence of field 1 merges into the same Coordinates rather than replacing
					// it.
					dkprotocol.Coordinates coordinates = a.cube_position;
					// StartSubItem limits the reader to the length-prefixed nested message, so the
					// Coordinates Read stops at its end. EndSubItem must follow with the same
					// token before the outer loop resumes.
					SubItemToken token = ProtoReader.StartSubItem(b);
					dkprotocol.Coordinates coordinates2 = dkserializer.Read(coordinates, b);
					ProtoReader.EndSubItem(token, b);
					// Only a non-null result is assigned, so a value that is already present is
					// never cleared by the nested read.
					if (coordinates2 != null)
					{
						obj.cube_position = coordinates2;
					}
				}
			}
		}
		finally
		{
		}
		// An empty message with no field headers at all still yields a new, registered instance,
		// so callers never get null back.
		if (a == null)
		{
			a = new dkprotocol.CubeDigStart();
			ProtoReader.NoteObject(a, b);
		}
		return a;
	}

	
	/// <summary>
	/// Writes a CubeFilled. The exact-type check rejects subclasses, since this writer only knows
	/// the fields of this class. A null cube_position is omitted, so no field 1 is written, and
	/// extension data captured on read is appended last.
	/// </summary>
	private static void Write(dkprotocol.CubeFilled a, ProtoWriter b)
	{
		if (a.GetType() != typeof(dkprotocol.CubeFilled))
		{
			TypeModel.ThrowUnexpectedSubtype(typeof(dkprotocol.CubeFilled), a.GetType());
		}
		dkprotocol.Coordinates coordinates = a.cube_position;
		if (coordinates != null)
		{
			ProtoWriter.WriteFieldHeader(1, WireType.String, b);
			// StartSubItem/EndSubItem wrap the nested Write so the writer can place the nested
			// message's byte length in front of it. The token ties the two calls together, and
			// they must not be interleaved with other sub-items.
			SubItemToken token = ProtoWriter.StartSubItem(coordinates, b);
			dkserializer.Write(coordinates, b);
			ProtoWriter.EndSubItem(token, b);
		}
		ProtoWriter.AppendExtensionData(a, b);
	}

	
	/// <summary>
	/// Follows the CubeDigStart reader pattern, with only field 1 (cube_position) known; everything
	/// else goes to extension data. For example, a stream holding only field 5 yields a CubeFilled
	/// with cube_position untouched and field 5 kept for re-writing.
	/// </summary>
	private static dkprotocol.CubeFilled Read(dkprotocol.CubeFilled a, ProtoReader b)
	{
		try
		{
			int num;
			while ((num = b.ReadFieldHeader()) > 0)
			{
				int num2 = num;
				if (num2 != 1)
				{
					if (a == null)
					{
						a = new dkprotocol.CubeFilled();
						ProtoReader.NoteObject(a, b);
					}
					b.AppendExtensionData(a);
				}
				else
				{
					if (a == null)
					{
						a = new dkprotocol.CubeFilled();
						ProtoReader.NoteObject(a, b);
					}
					dkprotocol.CubeFilled obj = a;
					dkprotocol.Coordinates coordinates = a.cube_position;
					SubItemToken token = ProtoReader.StartSubItem(b);
					dkprotocol.Coordinates coordinates2 = dkserializer.Read(coordinates, b);
					ProtoReader.EndSubItem(token, b);
					if (coordinates2 != null)
					{
						obj.cube_position = coordinates2;
					}
				}
			}
		}
		finally
		{
		}
		if (a == null)
		{
			a = new dkprotocol.CubeFilled();
			ProtoReader.NoteObject(a, b);
		}
		return a;
	}

	
	/// <summary>
	/// Writes clock as field 1 unconditionally, even when it is 0, so the field is always present
	/// on the wire. For example, clock 0 still produces a field 1 header followed by a one-byte
	/// varint 0.
	/// </summary>
	private static void Write(dkprotocol.CurrentDungeonClock a, ProtoWriter b)
	{
		if (a.GetType() != typeof(dkprotocol.CurrentDungeonClock))
		{
			TypeModel.ThrowUnexpectedSubtype(typeof(dkprotocol.CurrentDungeonClock), a.GetType());
		}
		long clock = a.clock;
		ProtoWriter.WriteFieldHeader(1, WireType.Variant, b);
		ProtoWriter.WriteInt64(clock, b);
		ProtoWriter.AppendExtensionData(a, b);
	}

	
	/// <summary>
	/// Field 1 is read as a signed 64-bit varint into clock; if it is absent, clock keeps whatever
	/// the new or passed-in instance already holds.
	/// </summary>
	private static dkprotocol.CurrentDungeonClock Read(dkprotocol.CurrentDungeonClock a, ProtoReader b)
	{
		try
		{
			int num;
			while ((num = b.ReadFieldHeader()) > 0)
			{
				int num2 = num;
				if (num2 != 1)
				{
					if (a == null)
					{
						a = new dkprotocol.CurrentDungeonClock();
						ProtoReader.NoteObject(a, b);
					}
					b.AppendExtensionData(a);
				}
				else
				{
					if (a == null)
					{
						a = new dkprotocol.CurrentDungeonClock();
						ProtoReader.NoteObject(a, b);
					}
					a.clock = b.ReadInt64();
				}
			}
		}
		finally
		{
		}
		if (a == null)
		{
			a = new dkprotocol.CurrentDungeonClock();
			ProtoReader.NoteObject(a, b);
		}
		return a;
	}

	
	/// <summary>
	/// Writes position as length-delimited field 1 through the Coordinates writer, and skips it
	/// entirely when null.
	/// </summary>
	private static void Write(dkprotocol.Debug_RemoveBuilding a, ProtoWriter b)
	{
		if (a.GetType() != typeof(dkprotocol.Debug_RemoveBuilding))
		{
			TypeModel.ThrowUnexpectedSubtype(typeof(dkprotocol.Debug_RemoveBuilding), a.GetType());
		}
		dkprotocol.Coordinates coordinates = a.position;
		if (coordinates != null)
		{
			ProtoWriter.WriteFieldHeader(1, WireType.String, b);
			SubItemToken token = ProtoWriter.StartSubItem(coordinates, b);
			dkserializer.Write(coordinates, b);
			ProtoWriter.EndSubItem(token, b);
		}
		ProtoWriter.AppendExtensionData(a, b);
	}

	
	/// <summary>
	/// Reads position the same way CubeFilled reads cube_position: merged through the Coordinates
	/// reader inside a sub-item, and assigned only when the result is non-null.
	/// </summary>
	private static dkprotocol.Debug_RemoveBuilding Read(dkprotocol.Debug_RemoveBuilding a, ProtoReader b)
	{
		try
		{
			int num;
			while ((num = b.ReadFieldHeader()) > 0)
			{
				int num2 = num;
				if (num2 != 1)
				{
					if (a == null)
					{
						a = new dkprotocol.Debug_RemoveBuilding();
						ProtoReader.NoteObject(a, b);
					}
					b.AppendExtensionData(a);
				}
				else
				{
					if (a == null)
					{
						a = new dkprotocol.Debug_RemoveBuilding();
						ProtoReader.NoteObject(a, b);
					}
					dkprotocol.Debug_RemoveBuilding obj = a;
					dkprotocol.Coordinates coordinates = a.position;
					SubItemToken token = ProtoReader.StartSubItem(b);
					dkprotocol.Coordinates coordinates2 = dkserializer.Read(coordinates, b);
					ProtoReader.EndSubItem(token, b);
					if (coordinates2 != null)
					{
						obj.position = coordinates2;
					}
				}
			}
		}
		finally
		{
		}
		if (a == null)
		{
			a = new dkprotocol.Debug_RemoveBuilding();
			ProtoReader.NoteObject(a, b);
		}
		return a;
	}

	
	/// <summary>
	/// spell_type is written as a length-delimited string in field 1 only when it is non-null;
	/// otherwise only extension data follows.
	/// </summary>
	private static void Write(dkprotocol.Debug_RemoveSpell a, ProtoWriter b)
	{
		if (a.GetType() != typeof(dkprotocol.Debug_RemoveSpell))
		{
			TypeModel.ThrowUnexpectedSubtype(typeof(dkprotocol.Debug_RemoveSpell), a.GetType());
		}
		string spell_type = a.spell_type;
		if (spell_type != null)
		{
			ProtoWriter.WriteFieldHeader(1, WireType.String, b);
			ProtoWriter.WriteString(spell_type, b);
		}
		ProtoWriter.AppendExtensionData(a, b);
	}

	
	private static dkprotocol.Debug_RemoveSpell Read(dkprotocol.Debug_RemoveSpell a, ProtoReader b)
	{
		try
		{
			int num;
			while ((num = b.ReadFieldHeader()) > 0)
			{
				int num2 = num;
				if (num2 != 1)
				{
					if (a == null)
					{
						a = new dkprotocol.Debug_RemoveSpell();
						ProtoReader.NoteObject(a, b);
					}
					b.AppendExtensionData(a);
				}
				else
				{
					if (a == null)
					{
						a = new dkprotocol.Debug_RemoveSpell();
						ProtoReader.NoteObject(a, b);
					}
					dkprotocol.Debug_RemoveSpell obj = a;
					// A string read from the wire replaces spell_type only when it is non-null;
					// otherwise any prior value stays.
					string text = b.ReadString();
					if (text != null)
					{
						obj.spell_type = text;
					}
				}
			}
		}
		finally
		{
		}
		if (a == null)
		{
			a = new dkprotocol.Debug_RemoveSpell();
			ProtoReader.NoteObject(a, b);
		}
		return a;
	}

	
	/// <summary>
	/// Field 1 is emitted only when dummySpecified is set. A false dummy with the flag set is still
	/// written, while an unset flag omits the field entirely.
	/// </summary>
	private static void Write(dkprotocol.DisableChat a, ProtoWriter b)
	{
		if (a.GetType() != typeof(dkprotocol.DisableChat))
		{
			TypeModel.ThrowUnexpectedSubtype(typeof(dkprotocol.DisableChat), a.GetType());
		}
		if (a.dummySpecified)
		{
			bool dummy = a.dummy;
			ProtoWriter.WriteFieldHeader(1, WireType.Variant, b);
			ProtoWriter.WriteBoolean(dummy, b);
		}
		ProtoWriter.AppendExtensionData(a, b);
	}

	
	private static dkprotocol.DisableChat Read(dkprotocol.DisableChat a, ProtoReader b)
	{
		try
		{
			int num;
			while ((num = b.ReadFieldHeader()) > 0)
			{
				int num2 = num;
				if (num2 != 1)
				{
					if (a == null)
					{
						a = new dkprotocol.DisableChat();
						ProtoReader.NoteObject(a, b);
					}
					b.AppendExtensionData(a);
				}
				else
				{
					if (a == null)
					{
						a = new dkprotocol.DisableChat();
						ProtoReader.NoteObject(a, b);
					}
					// Reading field 1 also sets dummySpecified to true, so a read-then-write round
					// trip keeps the field present exactly when it arrived.
					a.dummy = b.ReadBoolean();
					a.dummySpecified = true;
				}
			}
		}
		finally
		{
		}
		if (a == null)
		{
			a = new dkprotocol.DisableChat();
			ProtoReader.NoteObject(a, b);
		}
		return a;
	}

	
	/// <summary>
	/// Uses the same presence rule as DisableChat: the bool in field 1 is written only while
	/// dummySpecified is true.
	/// </summary>
	private static void Write(dkprotocol.DisplayedSpenderConversionOffer a, ProtoWriter b)
	{
		if (a.GetType() != typeof(dkprotocol.DisplayedSpenderConversionOffer))
		{
			TypeModel.ThrowUnexpectedSubtype(typeof(dkprotocol.DisplayedSpenderConversionOffer), a.GetType());
		}
		if (a.dummySpecified)
		{
			bool dummy = a.dummy;
			ProtoWriter.WriteFieldHeader(1, WireType.Variant, b);
			ProtoWriter.WriteBoolean(dummy, b);
		}
		ProtoWriter.AppendExtensionData(a, b);
	}

	
	/// <summary>
	/// Mirrors the DisableChat reader: field 1 sets both dummy and dummySpecified, and anything
	/// else is kept as extension data.
	/// </summary>
	private static dkprotocol.DisplayedSpenderConversionOffer Read(dkprotocol.DisplayedSpenderConversionOffer a, ProtoReader b)
	{
		try
		{
			int num;
			while ((num = b.ReadFieldHeader()) > 0)
			{
				int num2 = num;
				if (num2 != 1)
				{
					if (a == null)
					{
						a = new dkprotocol.DisplayedSpenderConversionOffer();
						ProtoReader.NoteObject(a, b);
					}
					b.AppendExtensionData(a);
				}
				else
				{
					if (a == null)
					{
						a = new dkprotocol.DisplayedSpenderConversionOffer();
						ProtoReader.NoteObject(a, b);
					}
					a.dummy = b.ReadBoolean();
					a.dummySpecified = true;
				}
			}
		}
		finally
		{
		}
		if (a == null)
		{
			a = new dkprotocol.DisplayedSpenderConversionOffer();
			ProtoReader.NoteObject(a, b);
		}
		return a;
	}

	
	/// <summary>
	/// Writes position as field 1 only when it is non-null, then finish_time (field 2) and
	/// accelerated (field 3) unconditionally. A finish_time of 0 or an accelerated of false
	/// therefore still appears on the wire.
	/// </summary>
	private static void Write(dkprotocol.FinishBuilding a, ProtoWriter b)
	{
		if (a.GetType() != typeof(dkprotocol.FinishBuilding))
		{
			TypeModel.ThrowUnexpectedSubtype(typeof(dkprotocol.FinishBuilding), a.GetType());
		}
		dkprotocol.Coordinates coordinates = a.position;
		if (coordinates != null)
		{
			ProtoWriter.WriteFieldHeader(1, WireType.String, b);
			SubItemToken token = ProtoWriter.StartSubItem(coordinates, b);
			dkserializer.Write(coordinates, b);
			ProtoWriter.EndSubItem(token, b);
		}
		long finish_time = a.finish_time;
		ProtoWriter.WriteFieldHeader(2, WireType.Variant, b);
		ProtoWriter.WriteInt64(finish_time, b);
		bool accelerated = a.accelerated;
		ProtoWriter.WriteFieldHeader(3, WireType.Variant, b);
		ProtoWriter.WriteBoolean(accelerated, b);
		ProtoWriter.AppendExtensionData(a, b);
	}

	
	/// <summary>
	/// Dispatches fields 1 to 3 through the nested else-branches. Field 1 merges position through
	/// the Coordinates reader, field 2 reads an Int64 finish_time, and field 3 reads a Boolean
	/// accelerated. Unknown numbers fall through to extension data in the innermost branch.
	/// </summary>
	private static dkprotocol.FinishBuilding Read(dkprotocol.FinishBuilding a, ProtoReader b)
	{
		try
		{
			int num;
			while ((num = b.ReadFieldHeader()) > 0)
			{
				int num2 = num;
				if (num2 != 1)
				{
					if (num2 != 2)
					{
						if (num2 != 3)
						{
							if (a == null)
							{
								a = new dkprotocol.FinishBuilding();
								ProtoReader.NoteObject(a, b);
							}
							b.AppendExtensionData(a);
						}
						else
						{
							if (a == null)
							{
								a = new dkprotocol.FinishBuilding();
								ProtoReader.NoteObject(a, b);
							}
							a.accelerated = b.ReadBoolean();
						}
					}
					else
					{
						if (a == null)
						{
							a = new dkprotocol.FinishBuilding();
							ProtoReader.NoteObject(a, b);
						}
						a.finish_time = b.ReadInt64();
					}
				}
				else
				{
					if (a == null)
					{
						a = new dkprotocol.FinishBuilding();
						ProtoReader.NoteObject(a, b);
					}
					dkprotocol.FinishBuilding obj = a;
					dkprotocol.Coordinates coordinates = a.position;
					SubItemToken token = ProtoReader.StartSubItem(b);
					dkprotocol.Coordinates coordinates2 = dkserializer.Read(coordinates, b);
					ProtoReader.EndSubItem(token, b);
					if (coordinates2 != null)
					{
						obj.position = coordinates2;
					}
				}
			}
		}
		finally
		{
		}
		if (a == null)
		{
			a = new dkprotocol.FinishBuilding();
			ProtoReader.NoteObject(a, b);
		}
		return a;
	}

	
	/// <summary>
	/// quest_key is optional and skipped when null, but rank, progress and reason are always
	/// written. The reason enum is not cast: each known member maps to an explicit wire integer,
	/// SUCCESS to 0 and FAILURE to 1.
	/// </summary>
	private static void Write(dkprotocol.FinishQuestRequest a, ProtoWriter b)
	{
		if (a.GetType() != typeof(dkprotocol.FinishQuestRequest))
		{
			TypeModel.ThrowUnexpectedSubtype(typeof(dkprotocol.FinishQuestRequest), a.GetType());
		}
		string quest_key = a.quest_key;
		if (quest_key != null)
		{
			ProtoWriter.WriteFieldHeader(1, WireType.String, b);
			ProtoWriter.WriteString(quest_key, b);
		}
		uint rank = a.rank;
		ProtoWriter.WriteFieldHeader(2, WireType.Variant, b);
		ProtoWriter.WriteUInt32(rank, b);
		uint progress = a.progress;
		ProtoWriter.WriteFieldHeader(3, WireType.Variant, b);
		ProtoWriter.WriteUInt32(progress, b);
		dkprotocol.FinishQuestRequest.FinishReason reason = a.reason;
		ProtoWriter.WriteFieldHeader(4, WireType.Variant, b);
		dkprotocol.FinishQuestRequest.FinishReason finishReason = reason;
		if (finishReason != dkprotocol.FinishQuestRequest.FinishReason.SUCCESS)
		{
			if (finishReason != dkprotocol.FinishQuestRequest.FinishReason.FAILURE)
			{
				// Any other value, such as one produced by casting an arbitrary integer to
				// FinishReason, throws instead of being written. The field 4 header has already
				// been emitted by this point.
				ProtoWriter.ThrowEnumException(b, finishReason);
			}
			else
			{
				ProtoWriter.WriteInt32(1, b);
			}
		}
		else
		{
			ProtoWriter.WriteInt32(0, b);
		}
		ProtoWriter.AppendExtensionData(a, b);
	}

	
	/// <summary>
	/// Reads quest_key (1), rank (2), progress (3) and reason (4); rank and progress are unsigned
	/// 32-bit varints, and unknown fields go to extension data.
	/// </summary>
	private static dkprotocol.FinishQuestRequest Read(dkprotocol.FinishQuestRequest a, ProtoReader b)
	{
		try
		{
			int num;
			while ((num = b.ReadFieldHeader()) > 0)
			{
				int num2 = num;
				if (num2 != 1)
				{
					if (num2 != 2)
					{
						if (num2 != 3)
						{
							if (num2 != 4)
							{
								if (a == null)
								{
									a = new dkprotocol.FinishQuestRequest();
									ProtoReader.NoteObject(a, b);
								}
								b.AppendExtensionData(a);
							}
							else
							{
								if (a == null)
								{
									a = new dkprotocol.FinishQuestRequest();
									ProtoReader.NoteObject(a, b);
								}
								dkprotocol.FinishQuestRequest obj = a;
								// The wire integer is mapped back by value: 0 becomes SUCCESS and
								// 1 becomes FAILURE. Anything else, for example 2, goes through
								// ThrowEnumException rather than being stored as an undefined
								// member.
								int num3 = b.ReadInt32();
								dkprotocol.FinishQuestRequest.FinishReason reason = default(dkprotocol.FinishQuestRequest.FinishReason);
								if (num3 != 0)
								{
									if (num3 != 1)
									{
										b.ThrowEnumException(typeof(dkprotocol.FinishQuestRequest.FinishReason), num3);
									}
									else
									{
										reason = dkprotocol.FinishQuestRequest.FinishReason.FAILURE;
									}
								}
								else
								{
									reason = dkprotocol.FinishQuestRequest.FinishReason.SUCCESS;
								}
								obj.reason = reason;
							}
						}
						else
						{
							if (a == null)
							{
								a = new dkprotocol.FinishQuestRequest();
								ProtoReader.NoteObject(a, b);
							}
							a.progress = b.ReadUInt32();
						}
					}
					else
					{
						if (a == null)
						{
							a = new dkprotocol.FinishQuestRequest();
							ProtoReader.NoteObject(a, b);
						}
						a.rank = b.ReadUInt32();
					}
				}
				else
				{
					if (a == null)
					{
						a = new dkprotocol.FinishQuestRequest();
						ProtoReader.NoteObject(a, b);
					}
					dkprotocol.FinishQuestRequest obj2 = a;
					string text = b.ReadString();
					if (text != null)
					{
						obj2.quest_key = text;
					}
				}
			}
		}
		finally
		{
		}
		if (a == null)
		{
			a = new dkprotocol.FinishQuestRequest();
			ProtoReader.NoteObject(a, b);
		}
		return a;
	}

	
	/// <summary>
	/// Writes a bare FinishReason as field 1, using the same 0/1 mapping as the reason field inside
	/// FinishQuestRequest; the two mappings must be kept in step.
	/// </summary>
	private static void Write(dkprotocol.FinishQuestRequest.FinishReason a, ProtoWriter b)
	{
		ProtoWriter.WriteFieldHeader(1, WireType.Variant, b);
		dkprotocol.FinishQuestRequest.FinishReason finishReason = a;
		if (finishReason != dkprotocol.FinishQuestRequest.FinishReason.SUCCESS)
		{
			if (finishReason != dkprotocol.FinishQuestRequest.FinishReason.FAILURE)
			{
				ProtoWriter.ThrowEnumException(b, finishReason);
			}
			else
			{
				ProtoWriter.WriteInt32(1, b);
			}
		}
		else
		{
			ProtoWriter.WriteInt32(0, b);
		}
	}

	
	/// <summary>
	/// Reads a bare FinishReason value with no field-header loop. The integer is read directly and
	/// mapped 0 to SUCCESS and 1 to FAILURE, and other values raise an enum exception. The incoming
	/// a is not consulted.
	/// </summary>
	private static dkprotocol.FinishQuestRequest.FinishReason Read(dkprotocol.FinishQuestRequest.FinishReason a, ProtoReader b)
	{
		dkprotocol.FinishQuestRequest.FinishReason result = default(dkprotocol.FinishQuestRequest.FinishReason);
		int num = b.ReadInt32();
		dkprotocol.FinishQuestRequest.FinishReason finishReason;
		if (num != 0)
		{
			if (num != 1)
			{
				b.ThrowEnumException(typeof(dkprotocol.FinishQuestRequest.FinishReason), num);
				finishReason = result;
			}
			else
			{
				finishReason = dkprotocol.FinishQuestRequest.FinishReason.FAILURE;
			}
		}
		else
		{
			finishReason = dkprotocol.FinishQuestRequest.FinishReason.SUCCESS;
		}
		return finishReason;
	}

	
	/// <summary>
	/// Unlike FinishBuilding, this message uses field 1 for accelerated and field 2 for
	/// finish_time, and both are always written. The numbers follow each message's own field
	/// layout, not the member names.
	/// </summary>
	private static void Write(dkprotocol.FinishResearchSpell a, ProtoWriter b)
	{
		if (a.GetType() != typeof(dkprotocol.FinishResearchSpell))
		{
			TypeModel.ThrowUnexpectedSubtype(typeof(dkprotocol.FinishResearchSpell), a.GetType());
		}
		bool accelerated = a.accelerated;
		ProtoWriter.WriteFieldHeader(1, WireType.Variant, b);
		ProtoWriter.WriteBoolean(accelerated, b);
		long finish_time = a.finish_time;
		ProtoWriter.WriteFieldHeader(2, WireType.Variant, b);
		ProtoWriter.WriteInt64(finish_time, b);
		ProtoWriter.AppendExtensionData(a, b);
	}

	
	/// <summary>
	/// Field 1 reads accelerated as a Boolean and field 2 reads finish_time as an Int64, matching
	/// the writer's numbering.
	/// </summary>
	private static dkprotocol.FinishResearchSpell Read(dkprotocol.FinishResearchSpell a, ProtoReader b)
	{
		try
		{
			int num;
			while ((num = b.ReadFieldHeader()) > 0)
			{
				int num2 = num;
				if (num2 != 1)
				{
					if (num2 != 2)
					{
						if (a == null)
						{
							a = new dkprotocol.FinishResearchSpell();
							ProtoReader.NoteObject(a, b);
						}
						b.AppendExtensionData(a);
					}
					else
					{
						if (a == null)
						{
							a = new dkprotocol.FinishResearchSpell();
							ProtoReader.NoteObject(a, b);
						}
						a.finish_time = b.ReadInt64();
					}
				}
				else
				{
					if (a == null)
					{
						a = new dkprotocol.FinishResearchSpell();
						ProtoReader.NoteObject(a, b);
					}
					a.accelerated = b.ReadBoolean();
				}
			}
		}
		finally
		{
		}
		if (a == null)
		{
			a = new dkprotocol.FinishResearchSpell();
			ProtoReader.NoteObject(a, b);
		}
		return a;
	}

	
	/// <summary>
	/// Uses the same layout as FinishResearchSpell: accelerated in field 1 and finish_time in field
	/// 2, each written even at default values.
	/// </summary>
	private static void Write(dkprotocol.FinishTrainCreature a, ProtoWriter b)
	{
		if (a.GetType() != typeof(dkprotocol.FinishTrainCreature))
		{
			TypeModel.ThrowUnexpectedSubtype(typeof(dkprotocol.FinishTrainCreature), a.GetType());
		}
		bool accelerated = a.accelerated;
		ProtoWriter.WriteFieldHeader(1, WireType.Variant, b);
		ProtoWriter.WriteBoolean(accelerated, b);
		long finish_time = a.finish_time;
		ProtoWriter.WriteFieldHeader(2, WireType.Variant, b);
		ProtoWriter.WriteInt64(finish_time, b);
		ProtoWriter.AppendExtensionData(a, b);
	}

	
	/// <summary>
	/// Reads the same two fields as the FinishResearchSpell reader, creating the instance lazily
	/// and keeping unknown fields as extension data.
	/// </summary>
	private static dkprotocol.FinishTrainCreature Read(dkprotocol.FinishTrainCreature a, ProtoReader b)
	{
		try
		{
			int num;
			while ((num = b.ReadFieldHeader()) > 0)
			{
				int num2 = num;
				if (num2 != 1)
				{
					if (num2 != 2)
					{
						if (a == null)
						{
							a = new dkprotocol.FinishTrainCreature();
							ProtoReader.NoteObject(a, b);
						}
						b.AppendExtensionData(a);
					}
					else
					{
						if (a == null)
						{
							a = new dkprotocol.FinishTrainCreature();
							ProtoReader.NoteObject(a, b);
						}
						a.finish_time = b.ReadInt64();
					}
				}
				else
				{
					if (a == null)
					{
						a = new dkprotocol.FinishTrainCreature();
						ProtoReader.NoteObject(a, b);
					}
					a.accelerated = b.ReadBoolean();
				}
			}
		}
		finally
		{
		}
		if (a == null)
		{
			a = new dkprotocol.FinishTrainCreature();
			ProtoReader.NoteObject(a, b);
		}
		return a;
	}

	
	/// <summary>
	/// Writes result as field 1 unconditionally, and requested_external_transaction_id as field 2
	/// only when non-null, then the extension data. The status enum maps member by member to wire
	/// integers 1 through 5, in the order INVALID_FULFILLMENT_STATUS, FULFILLMENT_PENDING,
	/// FULFILLMENT_COMPLETE, PARTIAL_MODULE_FAILURE, COMPLETE_MODULE_FAILURE. No member is written
	/// as 0.
	/// </summary>
	private static void Write(dkprotocol.FulfillmentStatusNotification a, ProtoWriter b)
	{
		if (a.GetType() != typeof(dkprotocol.FulfillmentStatusNotification))
		{
			TypeModel.ThrowUnexpectedSubtype(typeof(dkprotocol.FulfillmentStatusNotification), a.GetType());
		}
		dkprotocol.FulfillmentStatusNotification.FulfillmentTransactionStatus result = a.result;
		ProtoWriter.WriteFieldHeader(1, WireType.Variant, b);
		dkprotocol.FulfillmentStatusNotification.FulfillmentTransactionStatus fulfillmentTransactionStatus = result;
		if (fulfillmentTransactionStatus != dkprotocol.FulfillmentStatusNotification.FulfillmentTransactionStatus.INVALID_FULFILLMENT_STATUS)
		{
			if (fulfillmentTransactionStatus != dkprotocol.FulfillmentStatusNotification.FulfillmentTransactionStatus.FULFILLMENT_PENDING)
			{
				if (fulfillmentTransactionStatus != dkprotocol.FulfillmentStatusNotification.FulfillmentTransactionStatus.FULFILLMENT_COMPLETE)
				{
					if (fulfillmentTransactionStatus != dkprotocol.FulfillmentStatusNotification.FulfillmentTransactionStatus.PARTIAL_MODULE_FAILURE)
					{
						if (fulfillmentTransactionStatus != dkprotocol.FulfillmentStatusNotification.FulfillmentTransactionStatus.COMPLETE_MODULE_FAILURE)
						{
							// A value outside the five listed members throws after the field 1
							// header is written. For example, FULFILLMENT_COMPLETE writes 3, while
							// an unlisted cast value stops serialization here.
							ProtoWriter.ThrowEnumException(b, fulfillmentTransactionStatus);
						}
						else
						{
							ProtoWriter.WriteInt32(5, b);
						}
					}
					else
					{
						ProtoWriter.WriteInt32(4, b);
					}
				}
				else
				{
					ProtoWriter.WriteInt32(3, b);
				}
			}
			else
			{
				ProtoWriter.WriteInt32(2, b);
			}
		}
		else
		{
			ProtoWriter.WriteInt32(1, b);
		}
		string requested_external_transaction_id = a.requested_external_transaction_id;
		if (requested_external_transaction_id != null)
		{
			ProtoWriter.WriteFieldHeader(2, WireType.String, b);
			ProtoWriter.WriteString(requested_external_transaction_id, b);
		}
		ProtoWriter.AppendExtensionData(a, b);
	}
}
