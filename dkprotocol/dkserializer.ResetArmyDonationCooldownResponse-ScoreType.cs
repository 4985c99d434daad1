/*
 * Converts several protocol messages and enums to and from the protobuf wire format through
 * protobuf-net's ProtoWriter and ProtoReader, as hand-written Write/Read overloads on the shared
 * dkserializer type model. Each enum is mapped explicitly between named members and fixed
 * integers, and any unmapped value on either side is reported through ThrowEnumException. Message
 * writers reject subclasses, emit known fields by number, and then append any extension data the
 * object carries. Message readers loop over field headers, create the target object only when
 * needed, and keep unrecognised fields as extension data so a later Write can emit them again.
 * Message writers call the enum and Coordinates overloads inline, and the Coordinates reader is
 * called inside a sub-item.
 */
using System;
using ProtoBuf;
using ProtoBuf.Meta;
public sealed partial class dkserializer: TypeModel
{
	/// <summary>
	/// Writes the status as a standalone value wrapped in field 1 as a varint, mapping SUCCESS to 0
	/// through CORE_DATA_NOT_FOUND to 5. The numbers must stay in step with the matching Read
	/// below, or values would come back as the wrong member.
	/// </summary>
	private static void Write(global::dkprotocol.ResetArmyDonationCooldownResponse.ResponseStatus a, ProtoWriter b)
	{
		ProtoWriter.WriteFieldHeader(1, WireType.Variant, b);
		if(a == global::dkprotocol.ResetArmyDonationCooldownResponse.ResponseStatus.SUCCESS)
		{
			ProtoWriter.WriteInt32((int)(0), b);
		}
		else if(a == global::dkprotocol.ResetArmyDonationCooldownResponse.ResponseStatus.NO_PLAYER_FOUND)
		{
			ProtoWriter.WriteInt32((int)(1), b);
		}
		else if(a == global::dkprotocol.ResetArmyDonationCooldownResponse.ResponseStatus.DUNGEON_SIM_NOT_FOUND)
		{
			ProtoWriter.WriteInt32((int)(2), b);
		}
		else if(a == global::dkprotocol.ResetArmyDonationCooldownResponse.ResponseStatus.INSUFFICIENT_GEMS)
		{
			ProtoWriter.WriteInt32((int)(3), b);
		}
		else if(a == global::dkprotocol.ResetArmyDonationCooldownResponse.ResponseStatus.NO_COOLDOWN_IN_EFFECT)
		{
			ProtoWriter.WriteInt32((int)(4), b);
		}
		else if(a == global::dkprotocol.ResetArmyDonationCooldownResponse.ResponseStatus.CORE_DATA_NOT_FOUND)
		{
			ProtoWriter.WriteInt32((int)(5), b);
		}
		else
		{
			// Any value outside the six mapped members, such as an integer cast to the enum type,
			// is reported here instead of being written.
			ProtoWriter.ThrowEnumException(b, (object)a);
		}
	}
	/// <summary>
	/// Reads only the varint value, because the field header has already been consumed by the
	/// caller. Wire values 0 to 5 map back to the same members the writer uses.
	/// </summary>
	private static global::dkprotocol.ResetArmyDonationCooldownResponse.ResponseStatus Read(global::dkprotocol.ResetArmyDonationCooldownResponse.ResponseStatus a, ProtoReader b)
	{
		global::dkprotocol.ResetArmyDonationCooldownResponse.ResponseStatus c = default(global::dkprotocol.ResetArmyDonationCooldownResponse.ResponseStatus);
		// For example, a wire value of 3 gives INSUFFICIENT_GEMS, and a wire value of 9 reaches
		// ThrowEnumException.
		int d = b.ReadInt32();
		if(d == (int)(0))
		{
			c = global::dkprotocol.ResetArmyDonationCooldownResponse.ResponseStatus.SUCCESS;
		}
		else if(d == (int)(1))
		{
			c = global::dkprotocol.ResetArmyDonationCooldownResponse.ResponseStatus.NO_PLAYER_FOUND;
		}
		else if(d == (int)(2))
		{
			c = global::dkprotocol.ResetArmyDonationCooldownResponse.ResponseStatus.DUNGEON_SIM_NOT_FOUND;
		}
		else if(d == (int)(3))
		{
			c = global::dkprotocol.ResetArmyDonationCooldownResponse.ResponseStatus.INSUFFICIENT_GEMS;
		}
		else if(d == (int)(4))
		{
			c = global::dkprotocol.ResetArmyDonationCooldownResponse.ResponseStatus.NO_COOLDOWN_IN_EFFECT;
		}
		else if(d == (int)(5))
		{
			c = global::dkprotocol.ResetArmyDonationCooldownResponse.ResponseStatus.CORE_DATA_NOT_FOUND;
		}
		else
		{
			b.ThrowEnumException(typeof(global::dkprotocol.ResetArmyDonationCooldownResponse.ResponseStatus), d);
		}
		return c;
	}
	/// <summary>
	/// The exact-type check means a subclass instance is refused rather than being written with
	/// only the base fields.
	/// </summary>
	private static void Write(global::dkprotocol.ResetArmyWithdrawalCooldownRequest a, ProtoWriter b)
	{
		if(a.GetType() != typeof(global::dkprotocol.ResetArmyWithdrawalCooldownRequest))
			TypeModel.ThrowUnexpectedSubtype(typeof(global::dkprotocol.ResetArmyWithdrawalCooldownRequest), a.GetType());
		// The dummy flag is emitted only when its Specified companion is set, so an unset value
		// and an explicit false can be told apart on the wire.
		if(a.dummySpecified)
		{
			bool c = (bool)a.dummy;
			ProtoWriter.WriteFieldHeader(1, WireType.Variant, b);
			ProtoWriter.WriteBoolean(c, b);
		}
		// Unknown fields captured by an earlier Read are written back after the known fields, so
		// they survive a read-write round trip.
		ProtoWriter.AppendExtensionData((IExtensible)a, b);
	}
	/// <summary>
	/// Merges into a if it is given, or builds a new request the first time any field is seen.
	/// ReadFieldHeader returns 0 or less at the end of the message, which ends the loop.
	/// </summary>
	private static global::dkprotocol.ResetArmyWithdrawalCooldownRequest Read(global::dkprotocol.ResetArmyWithdrawalCooldownRequest a, ProtoReader b)
	{
		int c;
		while((c = b.ReadFieldHeader()) > 0)
		{
			if(c == 1)
			{ if(a == null)
				{
					// Every creation site registers the new object with the reader through
					// NoteObject before any field is assigned.
					var _tmp = new global::dkprotocol.ResetArmyWithdrawalCooldownRequest();
					ProtoReader.NoteObject(_tmp, b);
					a = _tmp;
				}
				a.dummy = b.ReadBoolean();
				// Setting the Specified flag here means a message read with field 1 present writes
				// field 1 again on output.
				a.dummySpecified = true;continue;
			}
			if(a == null)
			{
				var _tmp = new global::dkprotocol.ResetArmyWithdrawalCooldownRequest();
				ProtoReader.NoteObject(_tmp, b);
				a = _tmp;
			}
			// Any field number not handled above is kept as extension data on the object instead
			// of being dropped.
			b.AppendExtensionData(a);
		}
		// An empty message still returns a fresh instance, so callers never receive null from this
		// method.
		if(a == null)
		{
			var _tmp = new global::dkprotocol.ResetArmyWithdrawalCooldownRequest();
			ProtoReader.NoteObject(_tmp, b);
			a = _tmp;
		}
		return a;
	}
	/// <summary>
	/// Unlike the optional fields elsewhere, status has no Specified flag and is always written, so
	/// a default status still appears on the wire as field 1.
	/// </summary>
	private static void Write(global::dkprotocol.ResetArmyWithdrawalCooldownResponse a, ProtoWriter b)
	{
		if(a.GetType() != typeof(global::dkprotocol.ResetArmyWithdrawalCooldownResponse))
			TypeModel.ThrowUnexpectedSubtype(typeof(global::dkprotocol.ResetArmyWithdrawalCooldownResponse), a.GetType());
		// The status is copied to a local first, and the same inline mapping as the standalone
		// ResponseStatus writer is then applied.
		global::dkprotocol.ResetArmyWithdrawalCooldownResponse.ResponseStatus d = a.status;
		ProtoWriter.WriteFieldHeader(1, WireType.Variant, b);
		{
			global::dkprotocol.ResetArmyWithdrawalCooldownResponse.ResponseStatus c = d;
			if(c == global::dkprotocol.ResetArmyWithdrawalCooldownResponse.ResponseStatus.SUCCESS)
			{
				ProtoWriter.WriteInt32((int)(0), b);
			}
			else if(c == global::dkprotocol.ResetArmyWithdrawalCooldownResponse.ResponseStatus.NO_PLAYER_FOUND)
			{
				ProtoWriter.WriteInt32((int)(1), b);
			}
			else if(c == global::dkprotocol.ResetArmyWithdrawalCooldownResponse.ResponseStatus.DUNGEON_SIM_NOT_FOUND)
			{
				ProtoWriter.WriteInt32((int)(2), b);
			}
			else if(c == global::dkprotocol.ResetArmyWithdrawalCooldownResponse.ResponseStatus.INSUFFICIENT_GEMS)
			{
				ProtoWriter.WriteInt32((int)(3), b);
			}
			else if(c == global::dkprotocol.ResetArmyWithdrawalCooldownResponse.ResponseStatus.NO_COOLDOWN_IN_EFFECT)
			{
				ProtoWriter.WriteInt32((int)(4), b);
			}
			else if(c == global::dkprotocol.ResetArmyWithdrawalCooldownResponse.ResponseStatus.CORE_DATA_NOT_FOUND)
			{
				ProtoWriter.WriteInt32((int)(5), b);
			}
			else
			{
				ProtoWriter.ThrowEnumException(b, (object)c);
			}
		}
		ProtoWriter.AppendExtensionData((IExtensible)a, b);
	}
	/// <summary>
	/// The status local is declared outside the loop. If field 1 appears several times, each
	/// occurrence overwrites the property, and the last one wins.
	/// </summary>
	private static global::dkprotocol.ResetArmyWithdrawalCooldownResponse Read(global::dkprotocol.ResetArmyWithdrawalCooldownResponse a, ProtoReader b)
	{
		global::dkprotocol.ResetArmyWithdrawalCooldownResponse.ResponseStatus d = default(global::dkprotocol.ResetArmyWithdrawalCooldownResponse.ResponseStatus);
		int c;
		while((c = b.ReadFieldHeader()) > 0)
		{
			if(c == 1)
			{ if(a == null)
				{
					var _tmp = new global::dkprotocol.ResetArmyWithdrawalCooldownResponse();
					ProtoReader.NoteObject(_tmp, b);
					a = _tmp;
				}
				global::dkprotocol.ResetArmyWithdrawalCooldownResponse _ref = a;
				// For example, f equal to 4 sets NO_COOLDOWN_IN_EFFECT. An unmapped f throws
				// before the property is assigned.
				int f = b.ReadInt32();
				if(f == (int)(0))
				{
					d = global::dkprotocol.ResetArmyWithdrawalCooldownResponse.ResponseStatus.SUCCESS;
				}
				else if(f == (int)(1))
				{
					d = global::dkprotocol.ResetArmyWithdrawalCooldownResponse.ResponseStatus.NO_PLAYER_FOUND;
				}
				else if(f == (int)(2))
				{
					d = global::dkprotocol.ResetArmyWithdrawalCooldownResponse.ResponseStatus.DUNGEON_SIM_NOT_FOUND;
				}
				else if(f == (int)(3))
				{
					d = global::dkprotocol.ResetArmyWithdrawalCooldownResponse.ResponseStatus.INSUFFICIENT_GEMS;
				}
				else if(f == (int)(4))
				{
					d = global::dkprotocol.ResetArmyWithdrawalCooldownResponse.ResponseStatus.NO_COOLDOWN_IN_EFFECT;
				}
				else if(f == (int)(5))
				{
					d = global::dkprotocol.ResetArmyWithdrawalCooldownResponse.ResponseStatus.CORE_DATA_NOT_FOUND;
				}
				else
				{
					b.ThrowEnumException(typeof(global::dkprotocol.ResetArmyWithdrawalCooldownResponse.ResponseStatus), f);
				}
				_ref.status = d;continue;
			}
			if(a == null)
			{
				var _tmp = new global::dkprotocol.ResetArmyWithdrawalCooldownResponse();
				ProtoReader.NoteObject(_tmp, b);
				a = _tmp;
			}
			b.AppendExtensionData(a);
		}
		if(a == null)
		{
			var _tmp = new global::dkprotocol.ResetArmyWithdrawalCooldownResponse();
			ProtoReader.NoteObject(_tmp, b);
			a = _tmp;
		}
		return a;
	}
	/// <summary>
	/// Same 0-to-5 mapping as the donation response status, but applied to the withdrawal
	/// response's own nested enum type.
	/// </summary>
	private static void Write(global::dkprotocol.ResetArmyWithdrawalCooldownResponse.ResponseStatus a, ProtoWriter b)
	{
		ProtoWriter.WriteFieldHeader(1, WireType.Variant, b);
		if(a == global::dkprotocol.ResetArmyWithdrawalCooldownResponse.ResponseStatus.SUCCESS)
		{
			ProtoWriter.WriteInt32((int)(0), b);
		}
		else if(a == global::dkprotocol.ResetArmyWithdrawalCooldownResponse.ResponseStatus.NO_PLAYER_FOUND)
		{
			ProtoWriter.WriteInt32((int)(1), b);
		}
		else if(a == global::dkprotocol.ResetArmyWithdrawalCooldownResponse.ResponseStatus.DUNGEON_SIM_NOT_FOUND)
		{
			ProtoWriter.WriteInt32((int)(2), b);
		}
		else if(a == global::dkprotocol.ResetArmyWithdrawalCooldownResponse.ResponseStatus.INSUFFICIENT_GEMS)
		{
			ProtoWriter.WriteInt32((int)(3), b);
		}
		else if(a == global::dkprotocol.ResetArmyWithdrawalCooldownResponse.ResponseStatus.NO_COOLDOWN_IN_EFFECT)
		{
			ProtoWriter.WriteInt32((int)(4), b);
		}
		else if(a == global::dkprotocol.ResetArmyWithdrawalCooldownResponse.ResponseStatus.CORE_DATA_NOT_FOUND)
		{
			ProtoWriter.WriteInt32((int)(5), b);
		}
		else
		{
			ProtoWriter.ThrowEnumException(b, (object)a);
		}
	}
	/// <summary>
	/// Reads just the varint value for a standalone withdrawal status. The value mapping must match
	/// the inline mapping in the response reader.
	/// </summary>
	private static global::dkprotocol.ResetArmyWithdrawalCooldownResponse.ResponseStatus Read(global::dkprotocol.ResetArmyWithdrawalCooldownResponse.ResponseStatus a, ProtoReader b)
	{
		global::dkprotocol.ResetArmyWithdrawalCooldownResponse.ResponseStatus c = default(global::dkprotocol.ResetArmyWithdrawalCooldownResponse.ResponseStatus);
		int d = b.ReadInt32();
		if(d == (int)(0))
		{
			c = global::dkprotocol.ResetArmyWithdrawalCooldownResponse.ResponseStatus.SUCCESS;
		}
		else if(d == (int)(1))
		{
			c = global::dkprotocol.ResetArmyWithdrawalCooldownResponse.ResponseStatus.NO_PLAYER_FOUND;
		}
		else if(d == (int)(2))
		{
			c = global::dkprotocol.ResetArmyWithdrawalCooldownResponse.ResponseStatus.DUNGEON_SIM_NOT_FOUND;
		}
		else if(d == (int)(3))
		{
			c = global::dkprotocol.ResetArmyWithdrawalCooldownResponse.ResponseStatus.INSUFFICIENT_GEMS;
		}
		else if(d == (int)(4))
		{
			c = global::dkprotocol.ResetArmyWithdrawalCooldownResponse.ResponseStatus.NO_COOLDOWN_IN_EFFECT;
		}
		else if(d == (int)(5))
		{
			c = global::dkprotocol.ResetArmyWithdrawalCooldownResponse.ResponseStatus.CORE_DATA_NOT_FOUND;
		}
		else
		{
			b.ThrowEnumException(typeof(global::dkprotocol.ResetArmyWithdrawalCooldownResponse.ResponseStatus), d);
		}
		return c;
	}
	/// <summary>
	/// The grant member is wire value 0 and the total member is wire value 1. Every other value is
	/// refused.
	/// </summary>
	private static void Write(global::dkprotocol.ResourceChangeType a, ProtoWriter b)
	{
		ProtoWriter.WriteFieldHeader(1, WireType.Variant, b);
		if(a == global::dkprotocol.ResourceChangeType.RESOURCE_CHANGE_GRANT)
		{
			ProtoWriter.WriteInt32((int)(0), b);
		}
		else if(a == global::dkprotocol.ResourceChangeType.RESOURCE_CHANGE_TOTAL)
		{
			ProtoWriter.WriteInt32((int)(1), b);
		}
		else
		{
			ProtoWriter.ThrowEnumException(b, (object)a);
		}
	}
	/// <summary>
	/// Reverse of the writer above. For example, 1 yields RESOURCE_CHANGE_TOTAL.
	/// </summary>
	private static global::dkprotocol.ResourceChangeType Read(global::dkprotocol.ResourceChangeType a, ProtoReader b)
	{
		global::dkprotocol.ResourceChangeType c = default(global::dkprotocol.ResourceChangeType);
		int d = b.ReadInt32();
		if(d == (int)(0))
		{
			c = global::dkprotocol.ResourceChangeType.RESOURCE_CHANGE_GRANT;
		}
		else if(d == (int)(1))
		{
			c = global::dkprotocol.ResourceChangeType.RESOURCE_CHANGE_TOTAL;
		}
		else
		{
			b.ThrowEnumException(typeof(global::dkprotocol.ResourceChangeType), d);
		}
		return c;
	}
	/// <summary>
	/// Seven resource counters in fields 1 to 7 and the flag in field 10 are each emitted only when
	/// their Specified flag is set. The sub-message in field 8 is emitted only when non-null, and
	/// change_type in field 9 is always emitted.
	/// </summary>
	private static void Write(global::dkprotocol.ResourcesChanged a, ProtoWriter b)
	{
		if(a.GetType() != typeof(global::dkprotocol.ResourcesChanged))
			TypeModel.ThrowUnexpectedSubtype(typeof(global::dkprotocol.ResourcesChanged), a.GetType());
		if(a.gemsSpecified)
		{
			// Counters are written as unsigned varints, so readers must also read them with
			// ReadUInt32 to get the same numbers back.
			uint c = (uint)a.gems;
			ProtoWriter.WriteFieldHeader(1, WireType.Variant, b);
			ProtoWriter.WriteUInt32(c, b);
		}
		if(a.evilSpecified)
		{
			uint d = (uint)a.evil;
			ProtoWriter.WriteFieldHeader(2, WireType.Variant, b);
			ProtoWriter.WriteUInt32(d, b);
		}
		if(a.manaSpecified)
		{
			uint e = (uint)a.mana;
			ProtoWriter.WriteFieldHeader(3, WireType.Variant, b);
			ProtoWriter.WriteUInt32(e, b);
		}
		if(a.goldSpecified)
		{
			uint f = (uint)a.gold;
			ProtoWriter.WriteFieldHeader(4, WireType.Variant, b);
			ProtoWriter.WriteUInt32(f, b);
		}
		if(a.stoneSpecified)
		{
			uint g = (uint)a.stone;
			ProtoWriter.WriteFieldHeader(5, WireType.Variant, b);
			ProtoWriter.WriteUInt32(g, b);
		}
		if(a.dreadstonesSpecified)
		{
			uint h = (uint)a.dreadstones;
			ProtoWriter.WriteFieldHeader(6, WireType.Variant, b);
			ProtoWriter.WriteUInt32(h, b);
		}
		if(a.combat_points_deductibleSpecified)
		{
			uint i = (uint)a.combat_points_deductible;
			ProtoWriter.WriteFieldHeader(7, WireType.Variant, b);
			ProtoWriter.WriteUInt32(i, b);
		}
		// A null position leaves field 8 out entirely.
		if(a.cube_position != null)
		{
			global::dkprotocol.Coordinates j = a.cube_position;
			// The coordinates are written length-delimited. StartSubItem and EndSubItem bracket
			// the nested Write so the length prefix matches the bytes written between them.
			ProtoWriter.WriteFieldHeader(8, WireType.String, b); SubItemToken _token_ = ProtoWriter.StartSubItem(j, b);{
				Write(j, b);
			}ProtoWriter.EndSubItem(_token_, b);
		}
		// change_type is written on every call, even when it holds the enum's default member.
		global::dkprotocol.ResourceChangeType k = a.change_type;
		ProtoWriter.WriteFieldHeader(9, WireType.Variant, b);
		{
			global::dkprotocol.ResourceChangeType c = k;
			if(c == global::dkprotocol.ResourceChangeType.RESOURCE_CHANGE_GRANT)
			{
				ProtoWriter.WriteInt32((int)(0), b);
			}
			else if(c == global::dkprotocol.ResourceChangeType.RESOURCE_CHANGE_TOTAL)
			{
				ProtoWriter.WriteInt32((int)(1), b);
			}
			else
			{
				ProtoWriter.ThrowEnumException(b, (object)c);
			}
		}
		// The magic_imp_grant flag follows the same Specified rule as the counters, in field 10.
		if(a.magic_imp_grantSpecified)
		{
			bool l = (bool)a.magic_imp_grant;
			ProtoWriter.WriteFieldHeader(10, WireType.Variant, b);
			ProtoWriter.WriteBoolean(l, b);
		}
		ProtoWriter.AppendExtensionData((IExtensible)a, b);
	}
	/// <summary>
	/// Field numbers 1 to 10 mirror the writer. Each counter read also sets its Specified flag, so
	/// writing the object back keeps exactly the fields that were present.
	/// </summary>
	private static global::dkprotocol.ResourcesChanged Read(global::dkprotocol.ResourcesChanged a, ProtoReader b)
	{
		// This local holds the decoded change type and is reused if field 9 repeats.
		global::dkprotocol.ResourceChangeType e = default(global::dkprotocol.ResourceChangeType);
		int c;
		while((c = b.ReadFieldHeader()) > 0)
		{
			if(c == 1)
			{ if(a == null)
				{
					var _tmp = new global::dkprotocol.ResourcesChanged();
					ProtoReader.NoteObject(_tmp, b);
					a = _tmp;
				}
				a.gems = (uint)b.ReadUInt32();
				a.gemsSpecified = true;continue;
			}
			else if(c == 2)
			{ if(a == null)
				{
					var _tmp = new global::dkprotocol.ResourcesChanged();
					ProtoReader.NoteObject(_tmp, b);
					a = _tmp;
				}
				a.evil = (uint)b.ReadUInt32();
				a.evilSpecified = true;continue;
			}
			else if(c == 3)
			{ if(a == null)
				{
					var _tmp = new global::dkprotocol.ResourcesChanged();
					ProtoReader.NoteObject(_tmp, b);
					a = _tmp;
				}
				a.mana = (uint)b.ReadUInt32();
				a.manaSpecified = true;continue;
			}
			else if(c == 4)
			{ if(a == null)
				{
					var _tmp = new global::dkprotocol.ResourcesChanged();
					ProtoReader.NoteObject(_tmp, b);
					a = _tmp;
				}
				a.gold = (uint)b.ReadUInt32();
				a.goldSpecified = true;continue;
			}
			else if(c == 5)
			{ if(a == null)
				{
					var _tmp = new global::dkprotocol.ResourcesChanged();
					ProtoReader.NoteObject(_tmp, b);
					a = _tmp;
				}
				a.stone = (uint)b.ReadUInt32();
				a.stoneSpecified = true;continue;
			}
			else if(c == 6)
			{ if(a == null)
				{
					var _tmp = new global::dkprotocol.ResourcesChanged();
					ProtoReader.NoteObject(_tmp, b);
					a = _tmp;
				}
				a.dreadstones = (uint)b.ReadUInt32();
				a.dreadstonesSpecified = true;continue;
			}
			else if(c == 7)
			{ if(a == null)
				{
					var _tmp = new global::dkprotocol.ResourcesChanged();
					ProtoReader.NoteObject(_tmp, b);
					a = _tmp;
				}
				a.combat_points_deductible = (uint)b.ReadUInt32();
				a.combat_points_deductibleSpecified = true;continue;
			}
			else if(c == 8)
			{ if(a == null)
				{
					var _tmp = new global::dkprotocol.ResourcesChanged();
					ProtoReader.NoteObject(_tmp, b);
					a = _tmp;
				}
				global::dkprotocol.ResourcesChanged _ref = a;
				// The current position is passed into the Coordinates reader, so a repeated field
				// 8 merges into the existing object rather than replacing it outright.
				global::dkprotocol.Coordinates _val = a.cube_position;
				SubItemToken _token_ = ProtoReader.StartSubItem(b);
				global::dkprotocol.Coordinates _sub = Read(_val, b);
				ProtoReader.EndSubItem(_token_, b);
				// The existing position is replaced only when the nested read returned an object.
				if(_sub != null)
				{
					_ref.cube_position = _sub;
				} continue;
			}
			else if(c == 9)
			{ if(a == null)
				{
					var _tmp = new global::dkprotocol.ResourcesChanged();
					ProtoReader.NoteObject(_tmp, b);
					a = _tmp;
				}
				global::dkprotocol.ResourcesChanged _ref = a;
				int f = b.ReadInt32();
				if(f == (int)(0))
				{
					e = global::dkprotocol.ResourceChangeType.RESOURCE_CHANGE_GRANT;
				}
				else if(f == (int)(1))
				{
					e = global::dkprotocol.ResourceChangeType.RESOURCE_CHANGE_TOTAL;
				}
				else
				{
					b.ThrowEnumException(typeof(global::dkprotocol.ResourceChangeType), f);
				}
				// The decoded change type is stored on the message only after the mapping
				// succeeds.
				_ref.change_type = e;continue;
			}
			else if(c == 10)
			{ if(a == null)
				{
					var _tmp = new global::dkprotocol.ResourcesChanged();
					ProtoReader.NoteObject(_tmp, b);
					a = _tmp;
				}
				a.magic_imp_grant = b.ReadBoolean();
				a.magic_imp_grantSpecified = true;continue;
			}
			if(a == null)
			{
				var _tmp = new global::dkprotocol.ResourcesChanged();
				ProtoReader.NoteObject(_tmp, b);
				a = _tmp;
			}
			b.AppendExtensionData(a);
		}
		if(a == null)
		{
			var _tmp = new global::dkprotocol.ResourcesChanged();
			ProtoReader.NoteObject(_tmp, b);
			a = _tmp;
		}
		return a;
	}
	/// <summary>
	/// creature_type is optional and is skipped when null. accelerated and finish_time have no
	/// presence flag and are always written as fields 2 and 3.
	/// </summary>
	private static void Write(global::dkprotocol.ReviveImmortal a, ProtoWriter b)
	{
		if(a.GetType() != typeof(global::dkprotocol.ReviveImmortal))
			TypeModel.ThrowUnexpectedSubtype(typeof(global::dkprotocol.ReviveImmortal), a.GetType());
		if(a.creature_type != null)
		{
			string c = (string)a.creature_type;
			ProtoWriter.WriteFieldHeader(1, WireType.String, b);
			ProtoWriter.WriteString(c, b);
		}
		// A false accelerated flag is still written, so readers always see field 2 from this
		// writer.
		bool d = (bool)a.accelerated;
		ProtoWriter.WriteFieldHeader(2, WireType.Variant, b);
		ProtoWriter.WriteBoolean(d, b);
		// finish_time is written as a signed 64-bit varint, so negative values take the full ten
		// varint bytes.
		long e = (long)a.finish_time;
		ProtoWriter.WriteFieldHeader(3, WireType.Variant, b);
		ProtoWriter.WriteInt64(e, b);
		ProtoWriter.AppendExtensionData((IExtensible)a, b);
	}
	/// <summary>
	/// Reads creature_type as a string, accelerated as a boolean and finish_time as a 64-bit
	/// integer. Fields that are absent keep whatever value the object already had.
	/// </summary>
	private static global::dkprotocol.ReviveImmortal Read(global::dkprotocol.ReviveImmortal a, ProtoReader b)
	{
		int c;
		while((c = b.ReadFieldHeader()) > 0)
		{
			if(c == 1)
			{ if(a == null)
				{
					var _tmp = new global::dkprotocol.ReviveImmortal();
					ProtoReader.NoteObject(_tmp, b);
					a = _tmp;
				}
				global::dkprotocol.ReviveImmortal _ref = a;
				string d = b.ReadString();
				// A string is assigned only when one was read, so an existing creature_type is
				// kept otherwise.
				if(d != null)
				{
					_ref.creature_type = d;
				} continue;
			}
			else if(c == 2)
			{ if(a == null)
				{
					var _tmp = new global::dkprotocol.ReviveImmortal();
					ProtoReader.NoteObject(_tmp, b);
					a = _tmp;
				}
				a.accelerated = b.ReadBoolean();continue;
			}
			else if(c == 3)
			{ if(a == null)
				{
					var _tmp = new global::dkprotocol.ReviveImmortal();
					ProtoReader.NoteObject(_tmp, b);
					a = _tmp;
				}
				a.finish_time = (long)b.ReadInt64();continue;
			}
			if(a == null)
			{
				var _tmp = new global::dkprotocol.ReviveImmortal();
				ProtoReader.NoteObject(_tmp, b);
				a = _tmp;
			}
			b.AppendExtensionData(a);
		}
		if(a == null)
		{
			var _tmp = new global::dkprotocol.ReviveImmortal();
			ProtoReader.NoteObject(_tmp, b);
			a = _tmp;
		}
		return a;
	}
	/// <summary>
	/// sequence_id is always written as field 1, even when it is zero.
	/// </summary>
	private static void Write(global::dkprotocol.SaveTutorialSequence a, ProtoWriter b)
	{
		if(a.GetType() != typeof(global::dkprotocol.SaveTutorialSequence))
			TypeModel.ThrowUnexpectedSubtype(typeof(global::dkprotocol.SaveTutorialSequence), a.GetType());
		uint c = (uint)a.sequence_id;
		ProtoWriter.WriteFieldHeader(1, WireType.Variant, b);
		ProtoWriter.WriteUInt32(c, b);
		ProtoWriter.AppendExtensionData((IExtensible)a, b);
	}
	/// <summary>
	/// A repeated field 1 simply overwrites sequence_id, so the last value read is kept.
	/// </summary>
	private static global::dkprotocol.SaveTutorialSequence Read(global::dkprotocol.SaveTutorialSequence a, ProtoReader b)
	{
		int c;
		while((c = b.ReadFieldHeader()) > 0)
		{
			if(c == 1)
			{ if(a == null)
				{
					var _tmp = new global::dkprotocol.SaveTutorialSequence();
					ProtoReader.NoteObject(_tmp, b);
					a = _tmp;
				}
				a.sequence_id = (uint)b.ReadUInt32();continue;
			}
			if(a == null)
			{
				var _tmp = new global::dkprotocol.SaveTutorialSequence();
				ProtoReader.NoteObject(_tmp, b);
				a = _tmp;
			}
			b.AppendExtensionData(a);
		}
		if(a == null)
		{
			var _tmp = new global::dkprotocol.SaveTutorialSequence();
			ProtoReader.NoteObject(_tmp, b);
			a = _tmp;
		}
		return a;
	}
	/// <summary>
	/// The wire values here start at 1, not 0. PLAYER_EVIL is 1 and TOURNAMENT_POINTS is 6.
	/// </summary>
	private static void Write(global::dkprotocol.ScoreType a, ProtoWriter b)
	{
		ProtoWriter.WriteFieldHeader(1, WireType.Variant, b);
		if(a == global::dkprotocol.ScoreType.PLAYER_EVIL)
		{
			ProtoWriter.WriteInt32((int)(1), b);
		}
		else if(a == global::dkprotocol.ScoreType.PLAYER_COMBAT_POINTS)
		{
			ProtoWriter.WriteInt32((int)(2), b);
		}
		else if(a == global::dkprotocol.ScoreType.PLAYER_DUNGEON_HEARTS_DESTROYED)
		{
			ProtoWriter.WriteInt32((int)(3), b);
		}
		else if(a == global::dkprotocol.ScoreType.PLAYER_RESOURCES_PLUNDERED)
		{
			ProtoWriter.WriteInt32((int)(4), b);
		}
		else if(a == global::dkprotocol.ScoreType.GUILD_EVIL)
		{
			ProtoWriter.WriteInt32((int)(5), b);
		}
		else if(a == global::dkprotocol.ScoreType.TOURNAMENT_POINTS)
		{
			ProtoWriter.WriteInt32((int)(6), b);
		}
		else
		{
			ProtoWriter.ThrowEnumException(b, (object)a);
		}
	}
	/// <summary>
	/// Because the mapping starts at 1, a wire value of 0 is not accepted and reaches
	/// ThrowEnumException, as does anything above 6.
	/// </summary>
	private static global::dkprotocol.ScoreType Read(global::dkprotocol.ScoreType a, ProtoReader b)
	{
		global::dkprotocol.ScoreType c = default(global::dkprotocol.ScoreType);
		int d = b.ReadInt32();
		if(d == (int)(1))
		{
			c = global::dkprotocol.ScoreType.PLAYER_EVIL;
		}
		else if(d == (int)(2))
		{
			c = global::dkprotocol.ScoreType.PLAYER_COMBAT_POINTS;
		}
		else if(d == (int)(3))
		{
			c = global::dkprotocol.ScoreType.PLAYER_DUNGEON_HEARTS_DESTROYED;
		}
		else if(d == (int)(4))
		{
			c = global::dkprotocol.ScoreType.PLAYER_RESOURCES_PLUNDERED;
		}
		else if(d == (int)(5))
		{
			c = global::dkprotocol.ScoreType.GUILD_EVIL;
		}
		else if(d == (int)(6))
		{
			c = global::dkprotocol.ScoreType.TOURNAMENT_POINTS;
		}
		else
		{
			b.ThrowEnumException(typeof(global::dkprotocol.ScoreType), d);
		}
		return c;
	}
}
