/*
 * Describes the outcome of a matchmaking request as a protobuf message: a required ResultStatus in
 * field 1 followed by ten optional fields. Every optional field uses the same pattern. A nullable
 * backing field records presence, and the getter hides null behind a default (0, false, the enum's
 * zero value or the empty string). A Specified property exposes and toggles that presence, and a
 * private ShouldSerialize method lets protobuf-net skip absent fields. Readers must therefore
 * check the Specified flag, not the value, to tell "not sent" from "sent as zero".
 */
#pragma warning disable CS1591, CS0612, CS3021, IDE1006
namespace dkprotocol
{

    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = "MatchmakingResult")]
    public partial class MatchmakingResult : global::ProtoBuf.IExtensible
    {
        /// <summary>
        /// Required, so it is written on every serialization. A new instance holds 0, which is
        /// RESULT_SUCCESS, so the result reads as success until it is assigned.
        /// </summary>
        private MatchmakingResult.ResultStatus _result;
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = "result", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public MatchmakingResult.ResultStatus result
        {
            get { return _result; }
            set { _result = value; }
        }
        /// <summary>
        /// Null until assigned or read from the wire. While null, player_id reports 0 and is not
        /// serialized.
        /// </summary>
        private ulong? _player_id;
        [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name = "player_id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public ulong player_id
        {
            get { return _player_id ?? default(ulong); }
            set { _player_id = value; }
        }
        [global::System.ComponentModel.Browsable(false)]
        public bool player_idSpecified
        {
            get { return _player_id != null; }
            // Changes the backing field only when the request differs from the current state.
            // Turning it on from absent stores 0, turning it off drops any value, and turning it
            // on again when a value is present keeps that value.
            set { if (value == (_player_id == null)) _player_id = value ? this.player_id : (ulong?)null; }
        }
        /// <summary>
        /// Named by convention so that protobuf-net calls it before writing field 2. It returns
        /// false while the backing field is null.
        /// </summary>
        private bool ShouldSerializeplayer_id() { return player_idSpecified; }
        private void Resetplayer_id() { player_idSpecified = false; }

        private string _player_json;
        [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name = "player_json", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public string player_json
        {
            // Null turns into "" only when read; the field itself stays absent. Assigning "" makes
            // player_jsonSpecified true and writes a zero-length string, which a receiver can tell
            // apart from a missing one.
            get { return _player_json ?? ""; }
            set { _player_json = value; }
        }
        [global::System.ComponentModel.Browsable(false)]
        public bool player_jsonSpecified
        {
            get { return _player_json != null; }
            // For strings, turning presence on from absent stores the getter's "", so an empty
            // string is then sent. Turning it off sets the field back to null.
            set { if (value == (_player_json == null)) _player_json = value ? this.player_json : (string)null; }
        }
        private bool ShouldSerializeplayer_json() { return player_jsonSpecified; }
        private void Resetplayer_json() { player_jsonSpecified = false; }

        private string _defense_raid_name;
        /// <summary>
        /// Follows the same presence rules as player_json, under field number 4.
        /// </summary>
        [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name = "defense_raid_name", DataFormat = global::ProtoBuf.DataFormat.Default)]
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

        private string _raid_json;
        /// <summary>
        /// Another optional string, with the same null-versus-empty distinction as player_json,
        /// under field 5.
        /// </summary>
        [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name = "raid_json", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public string raid_json
        {
            get { return _raid_json ?? ""; }
            set { _raid_json = value; }
        }
        [global::System.ComponentModel.Browsable(false)]
        public bool raid_jsonSpecified
        {
            get { return _raid_json != null; }
            set { if (value == (_raid_json == null)) _raid_json = value ? this.raid_json : (string)null; }
        }
        private bool ShouldSerializeraid_json() { return raid_jsonSpecified; }
        private void Resetraid_json() { raid_jsonSpecified = false; }

        /// <summary>
        /// When absent, the getter returns default(PveMatchType), that enum's zero value. So a
        /// reported zero value may mean either "sent as zero" or "not sent" unless
        /// pve_typeSpecified is checked.
        /// </summary>
        private PveMatchType? _pve_type;
        [global::ProtoBuf.ProtoMember(6, IsRequired = false, Name = "pve_type", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public PveMatchType pve_type
        {
            get { return _pve_type ?? default(PveMatchType); }
            set { _pve_type = value; }
        }
        [global::System.ComponentModel.Browsable(false)]
        public bool pve_typeSpecified
        {
            get { return _pve_type != null; }
            set { if (value == (_pve_type == null)) _pve_type = value ? this.pve_type : (PveMatchType?)null; }
        }
        private bool ShouldSerializepve_type() { return pve_typeSpecified; }
        private void Resetpve_type() { pve_typeSpecified = false; }

        /// <summary>
        /// Three states are possible: absent, false and true. A present bool is written as a
        /// one-byte varint 0 or 1, so revengeSpecified is what separates an explicit false from an
        /// omitted field.
        /// </summary>
        private bool? _revenge;
        [global::ProtoBuf.ProtoMember(7, IsRequired = false, Name = "revenge", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public bool revenge
        {
            get { return _revenge ?? default(bool); }
            set { _revenge = value; }
        }
        [global::System.ComponentModel.Browsable(false)]
        public bool revengeSpecified
        {
            get { return _revenge != null; }
            set { if (value == (_revenge == null)) _revenge = value ? this.revenge : (bool?)null; }
        }
        private bool ShouldSerializerevenge() { return revengeSpecified; }
        private void Resetrevenge() { revengeSpecified = false; }

        private uint? _raidable_gold;
        /// <summary>
        /// Unsigned varint encoding. For example, 300 takes two bytes and 100 takes one. When
        /// absent, the getter reports 0.
        /// </summary>
        [global::ProtoBuf.ProtoMember(8, IsRequired = false, Name = "raidable_gold", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public uint raidable_gold
        {
            get { return _raidable_gold ?? default(uint); }
            set { _raidable_gold = value; }
        }
        [global::System.ComponentModel.Browsable(false)]
        public bool raidable_goldSpecified
        {
            get { return _raidable_gold != null; }
            set { if (value == (_raidable_gold == null)) _raidable_gold = value ? this.raidable_gold : (uint?)null; }
        }
        private bool ShouldSerializeraidable_gold() { return raidable_goldSpecified; }
        private void Resetraidable_gold() { raidable_goldSpecified = false; }

        private uint? _raidable_stone;
        /// <summary>
        /// Uses the same encoding and presence rules as raidable_gold, under field 9.
        /// </summary>
        [global::ProtoBuf.ProtoMember(9, IsRequired = false, Name = "raidable_stone", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public uint raidable_stone
        {
            get { return _raidable_stone ?? default(uint); }
            set { _raidable_stone = value; }
        }
        [global::System.ComponentModel.Browsable(false)]
        public bool raidable_stoneSpecified
        {
            get { return _raidable_stone != null; }
            set { if (value == (_raidable_stone == null)) _raidable_stone = value ? this.raidable_stone : (uint?)null; }
        }
        private bool ShouldSerializeraidable_stone() { return raidable_stoneSpecified; }
        private void Resetraidable_stone() { raidable_stoneSpecified = false; }

        private uint? _trophy_gain;
        /// <summary>
        /// Unsigned, so it cannot carry a negative change. Presence and the 0 default behave as in
        /// the other optional numbers.
        /// </summary>
        [global::ProtoBuf.ProtoMember(10, IsRequired = false, Name = "trophy_gain", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public uint trophy_gain
        {
            get { return _trophy_gain ?? default(uint); }
            set { _trophy_gain = value; }
        }
        [global::System.ComponentModel.Browsable(false)]
        public bool trophy_gainSpecified
        {
            get { return _trophy_gain != null; }
            set { if (value == (_trophy_gain == null)) _trophy_gain = value ? this.trophy_gain : (uint?)null; }
        }
        private bool ShouldSerializetrophy_gain() { return trophy_gainSpecified; }
        private void Resettrophy_gain() { trophy_gainSpecified = false; }

        private int? _trophy_loss;
        /// <summary>
        /// This is the only signed counter here. With TwosComplement, a positive value such as 5
        /// takes one byte, while any negative value such as -5 is sign-extended to 64 bits and
        /// takes ten bytes.
        /// </summary>
        [global::ProtoBuf.ProtoMember(11, IsRequired = false, Name = "trophy_loss", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int trophy_loss
        {
            get { return _trophy_loss ?? default(int); }
            set { _trophy_loss = value; }
        }
        [global::System.ComponentModel.Browsable(false)]
        public bool trophy_lossSpecified
        {
            get { return _trophy_loss != null; }
            set { if (value == (_trophy_loss == null)) _trophy_loss = value ? this.trophy_loss : (int?)null; }
        }
        private bool ShouldSerializetrophy_loss() { return trophy_lossSpecified; }
        private void Resettrophy_loss() { trophy_lossSpecified = false; }

        private global::ProtoBuf.IExtension extensionObject;
        /// <summary>
        /// This extension slot holds any fields outside tags 1 to 11 that are received, so they are
        /// not lost when the message is read and then written again.
        /// </summary>
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);

        /// <summary>
        /// Values go on the wire as TwosComplement varints of their numbers, so the numeric Value,
        /// not the name, must stay stable between sender and receiver.
        /// </summary>
        [global::ProtoBuf.ProtoContract(Name = "ResultStatus")]
        public enum ResultStatus
        {

            /// <summary>
            /// As value 0, this is also what result holds before any assignment.
            /// </summary>
            [global::ProtoBuf.ProtoEnum(Name = "RESULT_SUCCESS", Value = 0)]
            RESULT_SUCCESS = 0,
            /// <summary>
            /// The failure statuses run from 1 to 4. Each number in this enum appears once, so a
            /// received status maps back to exactly one member.
            /// </summary>
            [global::ProtoBuf.ProtoEnum(Name = "RESULT_FAILURE_NO_RESULT", Value = 1)]
            RESULT_FAILURE_NO_RESULT = 1,
            [global::ProtoBuf.ProtoEnum(Name = "RESULT_FAILURE_TARGET_ONLINE", Value = 2)]
            RESULT_FAILURE_TARGET_ONLINE = 2,
            [global::ProtoBuf.ProtoEnum(Name = "RESULT_FAILURE_TARGET_CAVEIN", Value = 3)]
            RESULT_FAILURE_TARGET_CAVEIN = 3,
            [global::ProtoBuf.ProtoEnum(Name = "RESULT_FAILURE_TARGET_IN_MATCH", Value = 4)]
            RESULT_FAILURE_TARGET_IN_MATCH = 4
        }

    }
}

#pragma warning restore CS1591, CS0612, CS3021, IDE1006
