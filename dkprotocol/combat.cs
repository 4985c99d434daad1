#pragma warning disable CS1591, CS0612, CS3021, IDE1006
namespace dkprotocol
{

    /// <summary>
    /// A pair of signed grid coordinates. The contract Name is only the schema name; on the wire
    /// each field is known by its number (1 and 2), so renaming a C# property keeps compatibility
    /// but renumbering breaks it.
    /// </summary>
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"CombatCoord")]
    public class CombatCoord : global::ProtoBuf.IExtensible
    {
        private int _x;
        /// <summary>
        /// TwosComplement writes the int as a plain varint, so x = 300 takes two bytes after the
        /// tag but any negative value such as -1 takes ten. IsRequired makes x = 0 still go on the
        /// wire.
        /// </summary>
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"x", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int x
        {
            get { return _x; }
            set { _x = value; }
        }
        private int _y;
        [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name = @"y", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int y
        {
            get { return _y; }
            set { _y = value; }
        }
        /// <summary>
        /// Holds any fields whose numbers this class does not declare, so they survive a read
        /// followed by a write. It stays null until GetExtensionObject is called with
        /// createIfMissing set to true.
        /// </summary>
        private global::ProtoBuf.IExtension extensionObject;
        /// <summary>
        /// Passes the backing field by ref so the protobuf-net helper can allocate a store on first
        /// demand and keep it here. With createIfMissing false and nothing stored yet, it returns
        /// null.
        /// </summary>
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    /// <summary>
    /// A building's location plus its hitpoints at two moments; CombatEnd.buildings holds a list of
    /// these.
    /// </summary>
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"CombatBuildingIdent")]
    public class CombatBuildingIdent : global::ProtoBuf.IExtensible
    {
        /// <summary>
        /// A nested message, written length-delimited under field 1. The reference starts null, so
        /// a new instance has no location until the caller assigns a CombatCoord.
        /// </summary>
        private CombatCoord _loc;
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"loc", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public CombatCoord loc
        {
            get { return _loc; }
            set { _loc = value; }
        }
        /// <summary>
        /// An unsigned varint; because it is required, a value of 0 is still written, so a reader
        /// sees field 2 even for zero hitpoints.
        /// </summary>
        private uint _hp_start;
        [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name = @"hp_start", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public uint hp_start
        {
            get { return _hp_start; }
            set { _hp_start = value; }
        }
        /// <summary>
        /// Stored and sent on its own, with no link to hp_start in this code; for example hp_start
        /// = 500 and hp_end = 120 are simply two independent varints.
        /// </summary>
        private uint _hp_end;
        [global::ProtoBuf.ProtoMember(3, IsRequired = true, Name = @"hp_end", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public uint hp_end
        {
            get { return _hp_end; }
            set { _hp_end = value; }
        }
        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    /// <summary>
    /// Carries only one optional flag; if dummy is never set, the message encodes to zero bytes,
    /// which is still a valid empty message.
    /// </summary>
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"CombatStart")]
    public class CombatStart : global::ProtoBuf.IExtensible
    {
        /// <summary>
        /// Null means the field is absent, which is a separate state from an explicit false.
        /// </summary>
        private bool? _dummy;
        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name = @"dummy", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public bool dummy
        {
            // Hides absence by returning false when unset, so dummySpecified is the only way to
            // tell "not sent" from "sent as false".
            get { return _dummy ?? default(bool); }
            // Any assignment marks the field present, even false; dummy = false makes the message
            // encode one field instead of none.
            set { _dummy = value; }
        }
        [global::System.ComponentModel.Browsable(false)]
        public bool dummySpecified
        {
            // Presence is exactly "backing field is non-null".
            get { return _dummy != null; }
            // Acts only when the requested state differs from the current one: true on an absent
            // field stores the getter's default (false) and so makes it present; false on a
            // present field clears it to null; setting the current state again does nothing.
            set { if (value == (_dummy == null)) _dummy = value ? this.dummy : (bool?)null; }
        }
        /// <summary>
        /// protobuf-net finds ShouldSerialize plus the exact member name and skips the field when
        /// it returns false, so the method name must track the property name exactly even though it
        /// is private.
        /// </summary>
        private bool ShouldSerializedummy() { return dummySpecified; }
        /// <summary>
        /// The matching Reset hook returns the field to the absent state.
        /// </summary>
        private void Resetdummy() { dummySpecified = false; }

        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    /// <summary>
    /// The end-of-fight report: one required end kind, an optional replay version and blob, the
    /// per-building list, and two optional counters.
    /// </summary>
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"CombatEnd")]
    public class CombatEnd : global::ProtoBuf.IExtensible
    {
        /// <summary>
        /// The enum's underlying value is written as a varint; being required, it is written even
        /// when that value is zero.
        /// </summary>
        private CombatEndType _end_type;
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"end_type", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public CombatEndType end_type
        {
            get { return _end_type; }
            set { _end_type = value; }
        }
        private uint? _client_replay_version;
        [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name = @"client_replay_version", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public uint client_replay_version
        {
            // Returns 0 when unset, which cannot be told apart from an explicit 0 without
            // client_replay_versionSpecified.
            get { return _client_replay_version ?? default(uint); }
            set { _client_replay_version = value; }
        }
        [global::System.ComponentModel.Browsable(false)]
        public bool client_replay_versionSpecified
        {
            get { return _client_replay_version != null; }
            set { if (value == (_client_replay_version == null)) _client_replay_version = value ? this.client_replay_version : (uint?)null; }
        }
        private bool ShouldSerializeclient_replay_version() { return client_replay_versionSpecified; }
        private void Resetclient_replay_version() { client_replay_versionSpecified = false; }

        /// <summary>
        /// A reference-type field, so null itself marks absence; a non-null empty array counts as
        /// present and is written as a zero-length field.
        /// </summary>
        private byte[] _replay;
        [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name = @"replay", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public byte[] replay
        {
            // Hands out the stored array reference itself, so changing its bytes changes what a
            // later serialization writes.
            get { return _replay; }
            set { _replay = value; }
        }
        [global::System.ComponentModel.Browsable(false)]
        public bool replaySpecified
        {
            get { return _replay != null; }
            set { if (value == (_replay == null)) _replay = value ? this.replay : (byte[])null; }
        }
        private bool ShouldSerializereplay() { return replaySpecified; }
        private void Resetreplay() { replaySpecified = false; }

        /// <summary>
        /// Created once and never replaced, so it is never null; with no setter, callers fill it
        /// through Add or Clear. An empty list writes nothing, and merging a message into an
        /// instance that already holds entries appends to them.
        /// </summary>
        private readonly global::System.Collections.Generic.List<CombatBuildingIdent> _buildings = new global::System.Collections.Generic.List<CombatBuildingIdent>();
        /// <summary>
        /// A repeated message field: each building is written as its own field-4 entry with a
        /// length prefix, in list order.
        /// </summary>
        [global::ProtoBuf.ProtoMember(4, Name = @"buildings", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public global::System.Collections.Generic.List<CombatBuildingIdent> buildings
        {
            get { return _buildings; }
        }

        /// <summary>
        /// Optional unsigned counter; 0 from the getter may mean either unset or an explicit 0.
        /// </summary>
        private uint? _num_waves_complete;
        [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name = @"num_waves_complete", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public uint num_waves_complete
        {
            get { return _num_waves_complete ?? default(uint); }
            set { _num_waves_complete = value; }
        }
        [global::System.ComponentModel.Browsable(false)]
        public bool num_waves_completeSpecified
        {
            get { return _num_waves_complete != null; }
            set { if (value == (_num_waves_complete == null)) _num_waves_complete = value ? this.num_waves_complete : (uint?)null; }
        }
        private bool ShouldSerializenum_waves_complete() { return num_waves_completeSpecified; }
        private void Resetnum_waves_complete() { num_waves_completeSpecified = false; }

        /// <summary>
        /// Nothing here limits the range; any uint value is stored and sent as given.
        /// </summary>
        private uint? _percent;
        [global::ProtoBuf.ProtoMember(6, IsRequired = false, Name = @"percent", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public uint percent
        {
            get { return _percent ?? default(uint); }
            // Assigning percent = 0 still marks it present and writes a 0; setting
            // percentSpecified = false afterwards removes it again.
            set { _percent = value; }
        }
        [global::System.ComponentModel.Browsable(false)]
        public bool percentSpecified
        {
            get { return _percent != null; }
            set { if (value == (_percent == null)) _percent = value ? this.percent : (uint?)null; }
        }
        private bool ShouldSerializepercent() { return percentSpecified; }
        private void Resetpercent() { percentSpecified = false; }

        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    /// <summary>
    /// The outcome of a fight: a required success flag and two optional strings that this code
    /// neither parses nor checks for JSON content.
    /// </summary>
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"CombatResult")]
    public class CombatResult : global::ProtoBuf.IExtensible
    {
        /// <summary>
        /// Required, so false is written explicitly as a zero varint rather than omitted.
        /// </summary>
        private bool _success;
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"success", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public bool success
        {
            get { return _success; }
            set { _success = value; }
        }
        private string _summary_json;
        [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name = @"summary_json", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public string summary_json
        {
            // Returns an empty string when absent, so summary_jsonSpecified is needed to tell an
            // absent field from one sent empty.
            get { return _summary_json ?? ""; }
            set { _summary_json = value; }
        }
        [global::System.ComponentModel.Browsable(false)]
        public bool summary_jsonSpecified
        {
            get { return _summary_json != null; }
            set { if (value == (_summary_json == null)) _summary_json = value ? this.summary_json : (string)null; }
        }
        private bool ShouldSerializesummary_json() { return summary_jsonSpecified; }
        private void Resetsummary_json() { summary_jsonSpecified = false; }

        private string _resupply_json;
        [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name = @"resupply_json", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public string resupply_json
        {
            // Same coalescing as summary_json; use resupply_jsonSpecified to check presence.
            get { return _resupply_json ?? ""; }
            set { _resupply_json = value; }
        }
        [global::System.ComponentModel.Browsable(false)]
        public bool resupply_jsonSpecified
        {
            get { return _resupply_json != null; }
            set { if (value == (_resupply_json == null)) _resupply_json = value ? this.resupply_json : (string)null; }
        }
        private bool ShouldSerializeresupply_json() { return resupply_jsonSpecified; }
        private void Resetresupply_json() { resupply_jsonSpecified = false; }

        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    /// <summary>
    /// An in-fight spawn event: a required name and two optional numeric codes that this code does
    /// not interpret.
    /// </summary>
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"SpawnMinion")]
    public class SpawnMinion : global::ProtoBuf.IExtensible
    {
        /// <summary>
        /// A required string, written as a length-prefixed UTF-8 field.
        /// </summary>
        private string _name;
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"name", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public string name
        {
            get { return _name; }
            set { _name = value; }
        }
        private uint? _minion_type;
        [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name = @"minion_type", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public uint minion_type
        {
            // Returns 0 when unset; minion_typeSpecified tells whether a 0 was actually sent.
            get { return _minion_type ?? default(uint); }
            set { _minion_type = value; }
        }
        [global::System.ComponentModel.Browsable(false)]
        public bool minion_typeSpecified
        {
            get { return _minion_type != null; }
            set { if (value == (_minion_type == null)) _minion_type = value ? this.minion_type : (uint?)null; }
        }
        private bool ShouldSerializeminion_type() { return minion_typeSpecified; }
        private void Resetminion_type() { minion_typeSpecified = false; }

        private uint? _spawn_type;
        [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name = @"spawn_type", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public uint spawn_type
        {
            // Same three-state handling as minion_type: absent, present as 0, or present with a
            // value.
            get { return _spawn_type ?? default(uint); }
            set { _spawn_type = value; }
        }
        [global::System.ComponentModel.Browsable(false)]
        public bool spawn_typeSpecified
        {
            get { return _spawn_type != null; }
            set { if (value == (_spawn_type == null)) _spawn_type = value ? this.spawn_type : (uint?)null; }
        }
        private bool ShouldSerializespawn_type() { return spawn_typeSpecified; }
        private void Resetspawn_type() { spawn_typeSpecified = false; }

        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    /// <summary>
    /// Marks a trap used at a grid location, reusing the same CombatCoord message as building
    /// entries.
    /// </summary>
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"ConsumeTrap")]
    public class ConsumeTrap : global::ProtoBuf.IExtensible
    {
        private CombatCoord _loc;
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"loc", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public CombatCoord loc
        {
            get { return _loc; }
            set { _loc = value; }
        }
        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    /// <summary>
    /// A spell event: a name plus a required tier number, both always written.
    /// </summary>
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"SpellCast")]
    public class SpellCast : global::ProtoBuf.IExtensible
    {
        private string _name;
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"name", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public string name
        {
            get { return _name; }
            set { _name = value; }
        }
        private uint _tier;
        [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name = @"tier", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public uint tier
        {
            get { return _tier; }
            set { _tier = value; }
        }
        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    /// <summary>
    /// A single required name field.
    /// </summary>
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"GuildDefenderKilled")]
    public class GuildDefenderKilled : global::ProtoBuf.IExtensible
    {
        private string _name;
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"name", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public string name
        {
            get { return _name; }
            set { _name = value; }
        }
        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    /// <summary>
    /// A single required numeric code, written even when 0; its meaning is not defined here.
    /// </summary>
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"CombatCaptureImmortal")]
    public class CombatCaptureImmortal : global::ProtoBuf.IExtensible
    {
        private uint _currency_type;
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"currency_type", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public uint currency_type
        {
            get { return _currency_type; }
            set { _currency_type = value; }
        }
        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    /// <summary>
    /// A name, a tier and a boolean at field 3; all three are required, so the boolean is written
    /// even when false.
    /// </summary>
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"CombatImmortalKnockDown")]
    public class CombatImmortalKnockDown : global::ProtoBuf.IExtensible
    {
        private string _name;
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"name", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public string name
        {
            get { return _name; }
            set { _name = value; }
        }
        private uint _tier;
        [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name = @"tier", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public uint tier
        {
            get { return _tier; }
            set { _tier = value; }
        }
        private bool _attacker;
        [global::ProtoBuf.ProtoMember(3, IsRequired = true, Name = @"attacker", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public bool attacker
        {
            get { return _attacker; }
            set { _attacker = value; }
        }
        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    /// <summary>
    /// A PvE match request: a required match kind, an optional raid name, a required platform code
    /// and country string, and two optional flags.
    /// </summary>
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"RequestPveMatch")]
    public class RequestPveMatch : global::ProtoBuf.IExtensible
    {
        /// <summary>
        /// The enum value goes on the wire as a varint and is written even when zero.
        /// </summary>
        private PveMatchType _pve_type;
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"pve_type", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public PveMatchType pve_type
        {
            get { return _pve_type; }
            set { _pve_type = value; }
        }
        private string _raid_name;
        [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name = @"raid_name", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public string raid_name
        {
            // Returns an empty string when no raid name was set; raid_nameSpecified reports
            // whether one was.
            get { return _raid_name ?? ""; }
            set { _raid_name = value; }
        }
        [global::System.ComponentModel.Browsable(false)]
        public bool raid_nameSpecified
        {
            get { return _raid_name != null; }
            set { if (value == (_raid_name == null)) _raid_name = value ? this.raid_name : (string)null; }
        }
        private bool ShouldSerializeraid_name() { return raid_nameSpecified; }
        private void Resetraid_name() { raid_nameSpecified = false; }

        /// <summary>
        /// A numeric platform code passed through without interpretation in this code.
        /// </summary>
        private uint _platform;
        [global::ProtoBuf.ProtoMember(3, IsRequired = true, Name = @"platform", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public uint platform
        {
            get { return _platform; }
            set { _platform = value; }
        }
        /// <summary>
        /// A required string; no format or length check is made here.
        /// </summary>
        private string _country_code;
        [global::ProtoBuf.ProtoMember(4, IsRequired = true, Name = @"country_code", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public string country_code
        {
            get { return _country_code; }
            set { _country_code = value; }
        }
        /// <summary>
        /// Three states: absent, false or true; only the last two are written.
        /// </summary>
        private bool? _request_resupply;
        [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name = @"request_resupply", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public bool request_resupply
        {
            get { return _request_resupply ?? default(bool); }
            set { _request_resupply = value; }
        }
        [global::System.ComponentModel.Browsable(false)]
        public bool request_resupplySpecified
        {
            get { return _request_resupply != null; }
            set { if (value == (_request_resupply == null)) _request_resupply = value ? this.request_resupply : (bool?)null; }
        }
        private bool ShouldSerializerequest_resupply() { return request_resupplySpecified; }
        private void Resetrequest_resupply() { request_resupplySpecified = false; }

        /// <summary>
        /// Like request_resupply, present only after assignment or after purchase_premiumSpecified
        /// is set to true.
        /// </summary>
        private bool? _purchase_premium;
        [global::ProtoBuf.ProtoMember(6, IsRequired = false, Name = @"purchase_premium", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public bool purchase_premium
        {
            get { return _purchase_premium ?? default(bool); }
            set { _purchase_premium = value; }
        }
        [global::System.ComponentModel.Browsable(false)]
        public bool purchase_premiumSpecified
        {
            get { return _purchase_premium != null; }
            set { if (value == (_purchase_premium == null)) _purchase_premium = value ? this.purchase_premium : (bool?)null; }
        }
        private bool ShouldSerializepurchase_premium() { return purchase_premiumSpecified; }
        private void Resetpurchase_premium() { purchase_premiumSpecified = false; }

        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    /// <summary>
    /// A PvP match request with nine numbered fields, mixing required ones (1, 2, 6, 9) with
    /// optional ones (3, 4, 5, 7, 8).
    /// </summary>
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"RequestPvpMatch")]
    public class RequestPvpMatch : global::ProtoBuf.IExtensible
    {
        /// <summary>
        /// Required unsigned varint, written even when 0.
        /// </summary>
        private uint _evil_rating;
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"evil_rating", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public uint evil_rating
        {
            get { return _evil_rating; }
            set { _evil_rating = value; }
        }
        /// <summary>
        /// Required flag, written even when false.
        /// </summary>
        private bool _raid_self;
        [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name = @"raid_self", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public bool raid_self
        {
            get { return _raid_self; }
            set { _raid_self = value; }
        }
        /// <summary>
        /// Optional string; the getter returns an empty string when it is absent.
        /// </summary>
        private string _defense_raid_name;
        [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name = @"defense_raid_name", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public string defense_raid_name
        {
            get { return _defense_raid_name ?? ""; }
            set { _defense_raid_name = value; }
        }
        [global::System.ComponentModel.Browsable(false)]
        public bool defense_raid_nameSpecified
        {
            get { return _defense_raid_name != null; }
            set { if (value == (_defense_raid_name == null)) _defense_raid_name = value ? this.defense_raid_name : (string)null; }
        }
        private bool ShouldSerializedefense_raid_name() { return defense_raid_nameSpecified; }
        private void Resetdefense_raid_name() { defense_raid_nameSpecified = false; }

        /// <summary>
        /// An unsigned 64-bit varint: 1 encodes in one byte, and values of 2^63 or more take ten.
        /// </summary>
        private ulong? _revenge_id;
        [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name = @"revenge_id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public ulong revenge_id
        {
            get { return _revenge_id ?? default(ulong); }
            set { _revenge_id = value; }
        }
        /// <summary>
        /// Lets a receiver tell "no revenge id" apart from an id of 0.
        /// </summary>
        [global::System.ComponentModel.Browsable(false)]
        public bool revenge_idSpecified
        {
            get { return _revenge_id != null; }
            set { if (value == (_revenge_id == null)) _revenge_id = value ? this.revenge_id : (ulong?)null; }
        }
        private bool ShouldSerializerevenge_id() { return revenge_idSpecified; }
        private void Resetrevenge_id() { revenge_idSpecified = false; }

        /// <summary>
        /// Optional flag that can be absent, false or true.
        /// </summary>
        private bool? _is_scheduled_raid;
        [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name = @"is_scheduled_raid", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public bool is_scheduled_raid
        {
            get { return _is_scheduled_raid ?? default(bool); }
            set { _is_scheduled_raid = value; }
        }
        [global::System.ComponentModel.Browsable(false)]
        public bool is_scheduled_raidSpecified
        {
            get { return _is_scheduled_raid != null; }
            set { if (value == (_is_scheduled_raid == null)) _is_scheduled_raid = value ? this.is_scheduled_raid : (bool?)null; }
        }
        private bool ShouldSerializeis_scheduled_raid() { return is_scheduled_raidSpecified; }
        private void Resetis_scheduled_raid() { is_scheduled_raidSpecified = false; }

        /// <summary>
        /// Field numbers belong to each message, so platform is field 6 here but field 3 in
        /// RequestPveMatch; the two must not be confused when editing either contract.
        /// </summary>
        private uint _platform;
        [global::ProtoBuf.ProtoMember(6, IsRequired = true, Name = @"platform", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public uint platform
        {
            get { return _platform; }
            set { _platform = value; }
        }
        /// <summary>
        /// Field 7 here, while the same name is field 5 in RequestPveMatch.
        /// </summary>
        private bool? _request_resupply;
        [global::ProtoBuf.ProtoMember(7, IsRequired = false, Name = @"request_resupply", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public bool request_resupply
        {
            get { return _request_resupply ?? default(bool); }
            set { _request_resupply = value; }
        }
        [global::System.ComponentModel.Browsable(false)]
        public bool request_resupplySpecified
        {
            get { return _request_resupply != null; }
            set { if (value == (_request_resupply == null)) _request_resupply = value ? this.request_resupply : (bool?)null; }
        }
        private bool ShouldSerializerequest_resupply() { return request_resupplySpecified; }
        private void Resetrequest_resupply() { request_resupplySpecified = false; }

        /// <summary>
        /// Field 8 here and field 6 in RequestPveMatch; the presence rules are the same in both.
        /// </summary>
        private bool? _purchase_premium;
        [global::ProtoBuf.ProtoMember(8, IsRequired = false, Name = @"purchase_premium", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public bool purchase_premium
        {
            get { return _purchase_premium ?? default(bool); }
            set { _purchase_premium = value; }
        }
        [global::System.ComponentModel.Browsable(false)]
        public bool purchase_premiumSpecified
        {
            get { return _purchase_premium != null; }
            set { if (value == (_purchase_premium == null)) _purchase_premium = value ? this.purchase_premium : (bool?)null; }
        }
        private bool ShouldSerializepurchase_premium() { return purchase_premiumSpecified; }
        private void Resetpurchase_premium() { purchase_premiumSpecified = false; }

        /// <summary>
        /// Required, so it is written even when false, as the last numbered field of this message.
        /// </summary>
        private bool _first_raid;
        [global::ProtoBuf.ProtoMember(9, IsRequired = true, Name = @"first_raid", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public bool first_raid
        {
            get { return _first_raid; }
            set { _first_raid = value; }
        }
        /// <summary>
        /// Keeps unknown fields of this message for a round trip, as in the other classes.
        /// </summary>
        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
}

#pragma warning restore CS1591, CS0612, CS3021, IDE1006
