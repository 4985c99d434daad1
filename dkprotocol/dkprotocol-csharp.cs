/*
 * Declares protobuf-net message contracts, each a data class whose properties map to numbered
 * protobuf fields. ResourcesChanged carries seven optional unsigned amounts, an optional
 * Coordinates value, a required ResourceChangeType and an optional flag. The other classes carry
 * positions, names, indexes, long time values and flags. Optional scalars sit in nullable backing
 * fields, each with an XSpecified property and private ShouldSerialize/Reset methods that
 * protobuf-net finds by name, so an unset field is left off the wire instead of being sent as
 * zero. Every class keeps an extension object so fields unknown to the contract survive a read and
 * rewrite.
 */
using System;
using ProtoBuf;
using System.ComponentModel;

namespace dkprotocol
{


/// <summary>
/// The XSpecified properties are the only way a receiver can tell "field not sent" from "field sent
/// as zero", because each getter folds null into the type's default.
/// </summary>
[Serializable, ProtoContract(Name=@"ResourcesChanged")]
public class ResourcesChanged : IExtensible
{
	/// <summary>
	/// Null means the field was never set or was read from a payload that lacked it.
	/// </summary>
	private uint? _gems;
	/// <summary>
	/// Field numbers, not names, identify members on the wire, so changing 1 here would route
	/// existing payloads into a different property. TwosComplement on a uint is a plain varint: 300
	/// takes two bytes, 5 takes one.
	/// </summary>
	[ProtoMember(1, IsRequired = false, Name=@"gems", DataFormat = DataFormat.TwosComplement)]
	public uint gems
	{
		get { return _gems ?? default(uint); }
		// Any assignment, including 0, makes the field specified, so gems = 0 is written while a
		// gems never touched is not.
		set { _gems = value; }
	}
	[Browsable(false)]
	public bool gemsSpecified
	{
		get { return _gems != null; }
		// Changes only when the request differs from the current state. Setting true on an unset
		// field stores this.gems, which is 0 there, so 0 goes out. Setting true when _gems is 5
		// does nothing. Setting false on 5 stores null and drops the value.
		set { if (value == (_gems==null)) _gems = value ? this.gems : (uint?)null; }
	}
	/// <summary>
	/// protobuf-net pairs ShouldSerialize and Reset with the property by exact name, so renaming
	/// gems without renaming these breaks that pairing.
	/// </summary>
	private bool ShouldSerializegems() { return gemsSpecified; }
	/// <summary>
	/// Resets through the Specified setter, which nulls the backing field whenever it currently
	/// holds a value.
	/// </summary>
	private void Resetgems() { gemsSpecified = false; }

	/// <summary>
	/// Follows the same nullable and Specified pattern as gems under field number 2. Each of the
	/// seven amounts is kept independently, so any subset can be present in one message.
	/// </summary>
	private uint? _evil;
	[ProtoMember(2, IsRequired = false, Name=@"evil", DataFormat = DataFormat.TwosComplement)]
	public uint evil
	{
		get { return _evil ?? default(uint); }
		set { _evil = value; }
	}
	[Browsable(false)]
	public bool evilSpecified
	{
		get { return _evil != null; }
		set { if (value == (_evil==null)) _evil = value ? this.evil : (uint?)null; }
	}
	private bool ShouldSerializeevil() { return evilSpecified; }
	private void Resetevil() { evilSpecified = false; }

	private uint? _mana;
	/// <summary>
	/// Field 3; an absent mana reads as 0, so callers applying partial updates should test
	/// manaSpecified first.
	/// </summary>
	[ProtoMember(3, IsRequired = false, Name=@"mana", DataFormat = DataFormat.TwosComplement)]
	public uint mana
	{
		get { return _mana ?? default(uint); }
		set { _mana = value; }
	}
	[Browsable(false)]
	public bool manaSpecified
	{
		get { return _mana != null; }
		set { if (value == (_mana==null)) _mana = value ? this.mana : (uint?)null; }
	}
	private bool ShouldSerializemana() { return manaSpecified; }
	private void Resetmana() { manaSpecified = false; }

	private uint? _gold;
	[ProtoMember(4, IsRequired = false, Name=@"gold", DataFormat = DataFormat.TwosComplement)]
	public uint gold
	{
		get { return _gold ?? default(uint); }
		set { _gold = value; }
	}
	[Browsable(false)]
	public bool goldSpecified
	{
		get { return _gold != null; }
		set { if (value == (_gold==null)) _gold = value ? this.gold : (uint?)null; }
	}
	private bool ShouldSerializegold() { return goldSpecified; }
	private void Resetgold() { goldSpecified = false; }

	private uint? _stone;
	[ProtoMember(5, IsRequired = false, Name=@"stone", DataFormat = DataFormat.TwosComplement)]
	public uint stone
	{
		get { return _stone ?? default(uint); }
		set { _stone = value; }
	}
	[Browsable(false)]
	public bool stoneSpecified
	{
		get { return _stone != null; }
		set { if (value == (_stone==null)) _stone = value ? this.stone : (uint?)null; }
	}
	private bool ShouldSerializestone() { return stoneSpecified; }
	private void Resetstone() { stoneSpecified = false; }

	/// <summary>
	/// Field 6, same optional uint handling as the amounts above.
	/// </summary>
	private uint? _dreadstones;
	[ProtoMember(6, IsRequired = false, Name=@"dreadstones", DataFormat = DataFormat.TwosComplement)]
	public uint dreadstones
	{
		get { return _dreadstones ?? default(uint); }
		set { _dreadstones = value; }
	}
	[Browsable(false)]
	public bool dreadstonesSpecified
	{
		get { return _dreadstones != null; }
		set { if (value == (_dreadstones==null)) _dreadstones = value ? this.dreadstones : (uint?)null; }
	}
	private bool ShouldSerializedreadstones() { return dreadstonesSpecified; }
	private void Resetdreadstones() { dreadstonesSpecified = false; }

	/// <summary>
	/// Field 7, the last optional uint. Unlike the required fields below, it is omitted when never
	/// assigned.
	/// </summary>
	private uint? _combat_points_deductible;
	[ProtoMember(7, IsRequired = false, Name=@"combat_points_deductible", DataFormat = DataFormat.TwosComplement)]
	public uint combat_points_deductible
	{
		get { return _combat_points_deductible ?? default(uint); }
		set { _combat_points_deductible = value; }
	}
	[Browsable(false)]
	public bool combat_points_deductibleSpecified
	{
		get { return _combat_points_deductible != null; }
		set { if (value == (_combat_points_deductible==null)) _combat_points_deductible = value ? this.combat_points_deductible : (uint?)null; }
	}
	private bool ShouldSerializecombat_points_deductible() { return combat_points_deductibleSpecified; }
	private void Resetcombat_points_deductible() { combat_points_deductibleSpecified = false; }

	/// <summary>
	/// A reference type, so null already means absent and no Specified companion is needed.
	/// DefaultValue(null) tells protobuf-net that null is the default, which leaves the field out
	/// of the output.
	/// </summary>
	private Coordinates _cube_position = null;
	[ProtoMember(8, IsRequired = false, Name=@"cube_position", DataFormat = DataFormat.Default)]
	[DefaultValue(null)]
	public Coordinates cube_position
	{
		get { return _cube_position; }
		set { _cube_position = value; }
	}
	/// <summary>
	/// Required, so it is written even when it holds the enum's zero value. It has no nullable
	/// backing and no Specified flag, so it can't be marked absent.
	/// </summary>
	private ResourceChangeType _change_type;
	[ProtoMember(9, IsRequired = true, Name=@"change_type", DataFormat = DataFormat.TwosComplement)]
	public ResourceChangeType change_type
	{
		get { return _change_type; }
		set { _change_type = value; }
	}
	/// <summary>
	/// Field 10 uses the same nullable pattern with bool?. An explicit false is sent, while an
	/// unassigned flag is not written at all.
	/// </summary>
	private bool? _magic_imp_grant;
	[ProtoMember(10, IsRequired = false, Name=@"magic_imp_grant", DataFormat = DataFormat.Default)]
	public bool magic_imp_grant
	{
		get { return _magic_imp_grant ?? default(bool); }
		set { _magic_imp_grant = value; }
	}
	[Browsable(false)]
	public bool magic_imp_grantSpecified
	{
		get { return _magic_imp_grant != null; }
		// Setting true on an unset flag stores false, so the message then carries an explicit
		// false.
		set { if (value == (_magic_imp_grant==null)) _magic_imp_grant = value ? this.magic_imp_grant : (bool?)null; }
	}
	private bool ShouldSerializemagic_imp_grant() { return magic_imp_grantSpecified; }
	private void Resetmagic_imp_grant() { magic_imp_grantSpecified = false; }

	/// <summary>
	/// Stays null until GetExtensionObject is called with createIfMissing true. It holds fields
	/// read from the wire that have no matching ProtoMember here.
	/// </summary>
	private IExtension extensionObject;
	/// <summary>
	/// Explicit interface implementation, reachable only through an IExtensible reference.
	/// Extensible.GetExtensionObject fills the ref field on first creation, so later calls see the
	/// same store.
	/// </summary>
	IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		=> Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
}

/// <summary>
/// One required long, always written even when it is 0.
/// </summary>
[Serializable, ProtoContract(Name=@"CurrentDungeonClock")]
public class CurrentDungeonClock : IExtensible
{
	private long _clock;
	/// <summary>
	/// Plain varint without zigzag: a non-negative value stays compact, but any negative long takes
	/// ten bytes.
	/// </summary>
	[ProtoMember(1, IsRequired = true, Name=@"clock", DataFormat = DataFormat.TwosComplement)]
	public long clock
	{
		get { return _clock; }
		set { _clock = value; }
	}

	private IExtension extensionObject;
	IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		=> Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
}

/// <summary>
/// Every member is required, so each is written even at its default; place_time 0 still goes out.
/// </summary>
[Serializable, ProtoContract(Name=@"PlaceBuilding")]
public class PlaceBuilding : IExtensible
{
	private Coordinates _position;
	[ProtoMember(1, IsRequired = true, Name=@"position", DataFormat = DataFormat.Default)]
	public Coordinates position
	{
		get { return _position; }
		set { _position = value; }
	}
	/// <summary>
	/// A string reference with no default handling; it is serialized whenever non-null.
	/// </summary>
	private string _building_type;
	[ProtoMember(2, IsRequired = true, Name=@"building_type", DataFormat = DataFormat.Default)]
	public string building_type
	{
		get { return _building_type; }
		set { _building_type = value; }
	}
	private long _place_time;
	[ProtoMember(3, IsRequired = true, Name=@"place_time", DataFormat = DataFormat.TwosComplement)]
	public long place_time
	{
		get { return _place_time; }
		set { _place_time = value; }
	}

	private IExtension extensionObject;
	IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		=> Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
}

/// <summary>
/// Two required positions under fields 1 and 2; which is which depends only on field number.
/// </summary>
[Serializable, ProtoContract(Name=@"MoveBuilding")]
public class MoveBuilding : IExtensible
{
	private Coordinates _previous_position;
	[ProtoMember(1, IsRequired = true, Name=@"previous_position", DataFormat = DataFormat.Default)]
	public Coordinates previous_position
	{
		get { return _previous_position; }
		set { _previous_position = value; }
	}
	private Coordinates _new_position;
	[ProtoMember(2, IsRequired = true, Name=@"new_position", DataFormat = DataFormat.Default)]
	public Coordinates new_position
	{
		get { return _new_position; }
		set { _new_position = value; }
	}

	private IExtension extensionObject;
	IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		=> Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
}

/// <summary>
/// Structurally the same as MoveBuilding, but a different contract name and class, so the two are
/// not interchangeable when deserializing.
/// </summary>
[Serializable, ProtoContract(Name=@"SwapBuildings")]
public class SwapBuildings : IExtensible
{
	private Coordinates _first_position;
	[ProtoMember(1, IsRequired = true, Name=@"first_position", DataFormat = DataFormat.Default)]
	public Coordinates first_position
	{
		get { return _first_position; }
		set { _first_position = value; }
	}
	private Coordinates _second_position;
	[ProtoMember(2, IsRequired = true, Name=@"second_position", DataFormat = DataFormat.Default)]
	public Coordinates second_position
	{
		get { return _second_position; }
		set { _second_position = value; }
	}

	private IExtension extensionObject;
	IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		=> Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
}

/// <summary>
/// A position plus a required long time value, the same shape as CancelBuilding and
/// HarvestBuilding.
/// </summary>
[Serializable, ProtoContract(Name=@"UpgradeBuilding")]
public class UpgradeBuilding : IExtensible
{
	private Coordinates _position;
	[ProtoMember(1, IsRequired = true, Name=@"position", DataFormat = DataFormat.Default)]
	public Coordinates position
	{
		get { return _position; }
		set { _position = value; }
	}
	private long _upgrade_time;
	[ProtoMember(2, IsRequired = true, Name=@"upgrade_time", DataFormat = DataFormat.TwosComplement)]
	public long upgrade_time
	{
		get { return _upgrade_time; }
		set { _upgrade_time = value; }
	}

	private IExtension extensionObject;
	IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		=> Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
}

/// <summary>
/// accelerated is a required bool, so false is written explicitly rather than omitted.
/// </summary>
[Serializable, ProtoContract(Name=@"FinishBuilding")]
public class FinishBuilding : IExtensible
{
	private Coordinates _position;
	[ProtoMember(1, IsRequired = true, Name=@"position", DataFormat = DataFormat.Default)]
	public Coordinates position
	{
		get { return _position; }
		set { _position = value; }
	}
	private long _finish_time;
	[ProtoMember(2, IsRequired = true, Name=@"finish_time", DataFormat = DataFormat.TwosComplement)]
	public long finish_time
	{
		get { return _finish_time; }
		set { _finish_time = value; }
	}
	private bool _accelerated;
	[ProtoMember(3, IsRequired = true, Name=@"accelerated", DataFormat = DataFormat.Default)]
	public bool accelerated
	{
		get { return _accelerated; }
		set { _accelerated = value; }
	}

	private IExtension extensionObject;
	IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		=> Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
}

/// <summary>
/// Same two-field shape as UpgradeBuilding; only the contract name and the second member's name
/// differ.
/// </summary>
[Serializable, ProtoContract(Name=@"CancelBuilding")]
public class CancelBuilding : IExtensible
{
	private Coordinates _position;
	[ProtoMember(1, IsRequired = true, Name=@"position", DataFormat = DataFormat.Default)]
	public Coordinates position
	{
		get { return _position; }
		set { _position = value; }
	}
	private long _cancel_time;
	[ProtoMember(2, IsRequired = true, Name=@"cancel_time", DataFormat = DataFormat.TwosComplement)]
	public long cancel_time
	{
		get { return _cancel_time; }
		set { _cancel_time = value; }
	}

	private IExtension extensionObject;
	IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		=> Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
}

/// <summary>
/// Same position-plus-long layout as UpgradeBuilding and CancelBuilding, under its own contract
/// name.
/// </summary>
[Serializable, ProtoContract(Name=@"HarvestBuilding")]
public class HarvestBuilding : IExtensible
{
	private Coordinates _position;
	[ProtoMember(1, IsRequired = true, Name=@"position", DataFormat = DataFormat.Default)]
	public Coordinates position
	{
		get { return _position; }
		set { _position = value; }
	}
	private long _harvest_time;
	[ProtoMember(2, IsRequired = true, Name=@"harvest_time", DataFormat = DataFormat.TwosComplement)]
	public long harvest_time
	{
		get { return _harvest_time; }
		set { _harvest_time = value; }
	}

	private IExtension extensionObject;
	IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		=> Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
}

/// <summary>
/// Carries only a required position.
/// </summary>
[Serializable, ProtoContract(Name=@"RearmTrap")]
public class RearmTrap : IExtensible
{
	private Coordinates _position;
	[ProtoMember(1, IsRequired = true, Name=@"position", DataFormat = DataFormat.Default)]
	public Coordinates position
	{
		get { return _position; }
		set { _position = value; }
	}

	private IExtension extensionObject;
	IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		=> Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
}

/// <summary>
/// Its only member is optional. If dummy is never assigned, the serialized body is empty and the
/// message carries nothing beyond its type.
/// </summary>
[Serializable, ProtoContract(Name=@"RearmAllTraps")]
public class RearmAllTraps : IExtensible
{
	private bool? _dummy;
	[ProtoMember(1, IsRequired = false, Name=@"dummy", DataFormat = DataFormat.Default)]
	public bool dummy
	{
		get { return _dummy ?? default(bool); }
		set { _dummy = value; }
	}
	[Browsable(false)]
	public bool dummySpecified
	{
		get { return _dummy != null; }
		// Same toggle rule as gemsSpecified: true on an unset field stores false, so one bool
		// field is written.
		set { if (value == (_dummy==null)) _dummy = value ? this.dummy : (bool?)null; }
	}
	private bool ShouldSerializedummy() { return dummySpecified; }
	private void Resetdummy() { dummySpecified = false; }

	private IExtension extensionObject;
	IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		=> Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
}

/// <summary>
/// A single required position under its own contract name.
/// </summary>
[Serializable, ProtoContract(Name=@"Debug_RemoveBuilding")]
public class Debug_RemoveBuilding : IExtensible
{
	private Coordinates _position;
	[ProtoMember(1, IsRequired = true, Name=@"position", DataFormat = DataFormat.Default)]
	public Coordinates position
	{
		get { return _position; }
		set { _position = value; }
	}

	private IExtension extensionObject;
	IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		=> Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
}

/// <summary>
/// A single required string, the same layout as RefundCreatureFromQueue under a different contract
/// name.
/// </summary>
[Serializable, ProtoContract(Name=@"Debug_RemoveSpell")]
public class Debug_RemoveSpell : IExtensible
{
	private string _spell_type;
	[ProtoMember(1, IsRequired = true, Name=@"spell_type", DataFormat = DataFormat.Default)]
	public string spell_type
	{
		get { return _spell_type; }
		set { _spell_type = value; }
	}

	private IExtension extensionObject;
	IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		=> Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
}

/// <summary>
/// Both members are required: a string name at 1 and a long time value at 2.
/// </summary>
[Serializable, ProtoContract(Name=@"PurchaseCreature")]
public class PurchaseCreature : IExtensible
{
	private string _unit_name;
	[ProtoMember(1, IsRequired = true, Name=@"unit_name", DataFormat = DataFormat.Default)]
	public string unit_name
	{
		get { return _unit_name; }
		set { _unit_name = value; }
	}
	private long _purchase_time;
	[ProtoMember(2, IsRequired = true, Name=@"purchase_time", DataFormat = DataFormat.TwosComplement)]
	public long purchase_time
	{
		get { return _purchase_time; }
		set { _purchase_time = value; }
	}

	private IExtension extensionObject;
	IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		=> Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
}

/// <summary>
/// Only a name, with no time value, unlike PurchaseCreature.
/// </summary>
[Serializable, ProtoContract(Name=@"RefundCreatureFromQueue")]
public class RefundCreatureFromQueue : IExtensible
{
	private string _unit_name;
	[ProtoMember(1, IsRequired = true, Name=@"unit_name", DataFormat = DataFormat.Default)]
	public string unit_name
	{
		get { return _unit_name; }
		set { _unit_name = value; }
	}

	private IExtension extensionObject;
	IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		=> Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
}

/// <summary>
/// A required uint, so index 0 is written rather than skipped.
/// </summary>
[Serializable, ProtoContract(Name=@"RefundCreatureFromPortal")]
public class RefundCreatureFromPortal : IExtensible
{
	private uint _portal_index;
	[ProtoMember(1, IsRequired = true, Name=@"portal_index", DataFormat = DataFormat.TwosComplement)]
	public uint portal_index
	{
		get { return _portal_index; }
		set { _portal_index = value; }
	}

	private IExtension extensionObject;
	IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		=> Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
}

/// <summary>
/// Index at field 1 and long time value at 2, both required.
/// </summary>
[Serializable, ProtoContract(Name=@"SpawnPortal")]
public class SpawnPortal : IExtensible
{
	private uint _portal_index;
	[ProtoMember(1, IsRequired = true, Name=@"portal_index", DataFormat = DataFormat.TwosComplement)]
	public uint portal_index
	{
		get { return _portal_index; }
		set { _portal_index = value; }
	}
	private long _spawn_time;
	[ProtoMember(2, IsRequired = true, Name=@"spawn_time", DataFormat = DataFormat.TwosComplement)]
	public long spawn_time
	{
		get { return _spawn_time; }
		set { _spawn_time = value; }
	}

	private IExtension extensionObject;
	IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		=> Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
}

/// <summary>
/// Same string-plus-long layout as ResearchSpell and PurchaseCreature.
/// </summary>
[Serializable, ProtoContract(Name=@"AccelerateSummon")]
public class AccelerateSummon : IExtensible
{
	private string _creature_type;
	[ProtoMember(1, IsRequired = true, Name=@"creature_type", DataFormat = DataFormat.Default)]
	public string creature_type
	{
		get { return _creature_type; }
		set { _creature_type = value; }
	}
	private long _finish_time;
	[ProtoMember(2, IsRequired = true, Name=@"finish_time", DataFormat = DataFormat.TwosComplement)]
	public long finish_time
	{
		get { return _finish_time; }
		set { _finish_time = value; }
	}

	private IExtension extensionObject;
	IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		=> Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
}

/// <summary>
/// A required string at 1 and a required long at 2.
/// </summary>
[Serializable, ProtoContract(Name=@"ResearchSpell")]
public class ResearchSpell : IExtensible
{
	private string _spell_type;
	[ProtoMember(1, IsRequired = true, Name=@"spell_type", DataFormat = DataFormat.Default)]
	public string spell_type
	{
		get { return _spell_type; }
		set { _spell_type = value; }
	}
	private long _research_time;
	[ProtoMember(2, IsRequired = true, Name=@"research_time", DataFormat = DataFormat.TwosComplement)]
	public long research_time
	{
		get { return _research_time; }
		set { _research_time = value; }
	}

	private IExtension extensionObject;
	IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		=> Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
}

/// <summary>
/// Same single optional dummy as RearmAllTraps, so an unassigned instance serializes with no
/// fields.
/// </summary>
[Serializable, ProtoContract(Name=@"CancelResearchSpell")]
public class CancelResearchSpell : IExtensible
{
	private bool? _dummy;
	[ProtoMember(1, IsRequired = false, Name=@"dummy", DataFormat = DataFormat.Default)]
	public bool dummy
	{
		get { return _dummy ?? default(bool); }
		set { _dummy = value; }
	}
	[Browsable(false)]
	public bool dummySpecified
	{
		get { return _dummy != null; }
		set { if (value == (_dummy==null)) _dummy = value ? this.dummy : (bool?)null; }
	}
	private bool ShouldSerializedummy() { return dummySpecified; }
	private void Resetdummy() { dummySpecified = false; }

	private IExtension extensionObject;
	IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		=> Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
}

/// <summary>
/// Field numbers are the reverse of FinishBuilding: accelerated is 1 and finish_time is 2. Code
/// that copies between the two must go by property name, since their wire layouts differ.
/// </summary>
[Serializable, ProtoContract(Name=@"FinishResearchSpell")]
public class FinishResearchSpell : IExtensible
{
	private bool _accelerated;
	[ProtoMember(1, IsRequired = true, Name=@"accelerated", DataFormat = DataFormat.Default)]
	public bool accelerated
	{
		get { return _accelerated; }
		set { _accelerated = value; }
	}
	private long _finish_time;
	[ProtoMember(2, IsRequired = true, Name=@"finish_time", DataFormat = DataFormat.TwosComplement)]
	public long finish_time
	{
		get { return _finish_time; }
		set { _finish_time = value; }
	}

	private IExtension extensionObject;
	IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		=> Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
}
}
