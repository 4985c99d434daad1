/*
 * Defines the protobuf-net message contracts for guild chat: chat events, a chat query, adding an
 * event, and the chat response. It also defines contracts for processing a guild join request,
 * quitting a guild, and resetting the army donation and withdrawal cooldowns. Each optional scalar
 * is kept in a nullable backing field, and its getter falls back to the type's default when that
 * field is null. A paired Specified property and the ShouldSerialize/Reset methods, matched by
 * name, leave unset fields out of the output. Required fields use plain backing fields, and
 * repeated fields are get-only lists created with the object. Any unknown fields read from the
 * wire are kept in a per-instance extension object.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using ProtoBuf;

namespace dkprotocol
{

    /// <summary>
    /// A single guild chat entry. Fields 1–3 and 7 are optional. Title and text (4, 5) are required
    /// strings, and params (6) is a repeated string list. Field numbers, not property names, are
    /// what reach the wire, so renumbering one breaks compatibility with peers already using these
    /// numbers.
    /// </summary>
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name="GuildChatEvent")]
    public class GuildChatEvent : global::ProtoBuf.IExtensible
    {

        /// <summary>
        /// Null means the field was never set or was cleared, and it is then left out when
        /// serializing; any non-null value, even the enum's zero value, counts as present.
        /// </summary>
        private GuildChatType? _guild_chat_type = null;

        /// <summary>
        /// TwosComplement writes the enum's integer value as a plain varint.
        /// </summary>
        [global::ProtoBuf.ProtoMember(1, IsRequired=false, Name="guild_chat_type", DataFormat=global::ProtoBuf.DataFormat.TwosComplement)]
        public GuildChatType guild_chat_type
        {
            // Unset and explicitly-default read the same here; check guild_chat_typeSpecified to
            // tell them apart.
            get { return _guild_chat_type ?? default(GuildChatType); }
            set { _guild_chat_type = value; }
        }
        /// <summary>
        /// Browsable(false) hides this flag from ComponentModel designers such as property grids;
        /// it is still public and usable from code.
        /// </summary>
        [global::System.ComponentModel.Browsable(false)]
        public bool guild_chat_typeSpecified
        {
            get { return _guild_chat_type != null; }
            // Changes state only when the flag disagrees with the current state. Setting true on
            // an unset field stores the getter's fallback, default(GuildChatType), making the
            // default explicitly present. Setting false clears the field. Setting true on a field
            // already holding a value leaves that value alone.
            set { if (value == (_guild_chat_type == null)) _guild_chat_type = value ? this.guild_chat_type : (GuildChatType?)null; }
        }
        /// <summary>
        /// Found by its name pattern; returning false makes serialization skip field 1.
        /// </summary>
        private bool ShouldSerializeguild_chat_type() { return guild_chat_typeSpecified; }
        /// <summary>
        /// Clearing through the Specified setter nulls the backing field, so the getter goes back
        /// to the default.
        /// </summary>
        private void Resetguild_chat_type() { guild_chat_typeSpecified = false; }

        /// <summary>
        /// Follows the same nullable presence scheme as guild_chat_type, here for field 2.
        /// </summary>
        private ChatNotificationType? _notification_type = null;

        [global::ProtoBuf.ProtoMember(2, IsRequired=false, Name="notification_type", DataFormat=global::ProtoBuf.DataFormat.TwosComplement)]
        public ChatNotificationType notification_type
        {
            get { return _notification_type ?? default(ChatNotificationType); }
            set { _notification_type = value; }
        }
        [global::System.ComponentModel.Browsable(false)]
        public bool notification_typeSpecified
        {
            get { return _notification_type != null; }
            // Same toggle rule as guild_chat_typeSpecified: true on an unset field stores
            // default(ChatNotificationType), and false clears it.
            set { if (value == (_notification_type == null)) _notification_type = value ? this.notification_type : (ChatNotificationType?)null; }
        }
        private bool ShouldSerializenotification_type() { return notification_typeSpecified; }
        private void Resetnotification_type() { notification_typeSpecified = false; }

        /// <summary>
        /// Optional unsigned 64-bit id for field 3; null means absent.
        /// </summary>
        private ulong? _player_account_id = null;

        [global::ProtoBuf.ProtoMember(3, IsRequired=false, Name="player_account_id", DataFormat=global::ProtoBuf.DataFormat.TwosComplement)]
        public ulong player_account_id
        {
            // An unset id reads as 0, so code that treats 0 as no player cannot tell that from an
            // explicit 0 without player_account_idSpecified.
            get { return _player_account_id ?? default(ulong); }
            set { _player_account_id = value; }
        }
        [global::System.ComponentModel.Browsable(false)]
        public bool player_account_idSpecified
        {
            get { return _player_account_id != null; }
            set { if (value == (_player_account_id == null)) _player_account_id = value ? this.player_account_id : (ulong?)null; }
        }
        private bool ShouldSerializeplayer_account_id() { return player_account_idSpecified; }
        private void Resetplayer_account_id() { player_account_idSpecified = false; }

        private string _title;

        /// <summary>
        /// Marked required, so there is no Specified flag or ShouldSerialize method. The backing
        /// field starts null until a caller assigns it.
        /// </summary>
        [global::ProtoBuf.ProtoMember(4, IsRequired=true, Name="title", DataFormat=global::ProtoBuf.DataFormat.Default)]
        public string title
        {
            get { return _title; }
            set { _title = value; }
        }

        private string _text;

        /// <summary>
        /// Required field 5, handled the same way as title: there is no presence flag, and the
        /// field starts null.
        /// </summary>
        [global::ProtoBuf.ProtoMember(5, IsRequired=true, Name="text", DataFormat=global::ProtoBuf.DataFormat.Default)]
        public string text
        {
            get { return _text; }
            set { _text = value; }
        }

        /// <summary>
        /// Readonly and created with the object, so the list is never null. Callers fill it with
        /// Add rather than replacing it. Deserialization adds the incoming items to this same list.
        /// An empty list puts nothing on the wire.
        /// </summary>
        private readonly List<string> _params = new List<string>();
        /// <summary>
        /// The @ escape lets the C# keyword params serve as the property name; the wire name stays
        /// "params".
        /// </summary>
        [global::ProtoBuf.ProtoMember(6, Name="params", DataFormat=global::ProtoBuf.DataFormat.Default)]
        public List<string> @params
        {
            get { return _params; }
        }

        /// <summary>
        /// There is no "= null" initializer, but a nullable field starts null anyway, so presence
        /// works as it does for the other optional fields.
        /// </summary>
        private long? _creation_time_ms;

        /// <summary>
        /// A signed 64-bit varint: non-negative values take one to nine bytes, while any negative
        /// value such as -1 takes ten under TwosComplement.
        /// </summary>
        [global::ProtoBuf.ProtoMember(7, IsRequired=false, Name="creation_time_ms", DataFormat=global::ProtoBuf.DataFormat.TwosComplement)]
        public long creation_time_ms
        {
            get { return _creation_time_ms ?? default(long); }
            set { _creation_time_ms = value; }
        }
        [global::System.ComponentModel.Browsable(false)]
        public bool creation_time_msSpecified
        {
            get { return _creation_time_ms != null; }
            // Same toggle rule as the other Specified setters: true on an unset field stores 0L,
            // and false clears it.
            set { if (value == (_creation_time_ms == null)) _creation_time_ms = value ? this.creation_time_ms : (long?)null; }
        }
        private bool ShouldSerializecreation_time_ms() { return creation_time_msSpecified; }
        private void Resetcreation_time_ms() { creation_time_msSpecified = false; }
        /// <summary>
        /// Holds fields read from the wire that this contract does not declare. It stays null until
        /// the extension lookup is called with createIfMissing true.
        /// </summary>
        private global::ProtoBuf.IExtension extensionObject;
        /// <summary>
        /// Explicit interface implementation, so it can only be reached through an IExtensible
        /// reference. The ref argument lets the library helper create the holder and store it back
        /// into extensionObject.
        /// </summary>
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    /// <summary>
    /// Carries only an optional bool. With dummy unset and no extension data, an instance
    /// serializes to zero bytes.
    /// </summary>
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name="GuildChatQuery")]
    public class GuildChatQuery : global::ProtoBuf.IExtensible
    {

        private bool? _dummy = null;

        [global::ProtoBuf.ProtoMember(1, IsRequired=false, Name="dummy", DataFormat=global::ProtoBuf.DataFormat.Default)]
        public bool dummy
        {
            get { return _dummy ?? default(bool); }
            set { _dummy = value; }
        }
        [global::System.ComponentModel.Browsable(false)]
        public bool dummySpecified
        {
            get { return _dummy != null; }
            // Setting true on an unset dummy stores false explicitly, so field 1 is written even
            // though its value is false.
            set { if (value == (_dummy == null)) _dummy = value ? this.dummy : (bool?)null; }
        }
        private bool ShouldSerializedummy() { return dummySpecified; }
        private void Resetdummy() { dummySpecified = false; }
        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    /// <summary>
    /// Wraps exactly one chat event as required field 1, written as a nested length-delimited
    /// message.
    /// </summary>
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name="GuildChatAddRequest")]
    public class GuildChatAddRequest : global::ProtoBuf.IExtensible
    {

        /// <summary>
        /// Starts null; a caller has to assign an event before serializing, since the field is
        /// declared required.
        /// </summary>
        private GuildChatEvent _event;

        [global::ProtoBuf.ProtoMember(1, IsRequired=true, Name="event", DataFormat=global::ProtoBuf.DataFormat.Default)]
        public GuildChatEvent @event
        {
            get { return _event; }
            set { _event = value; }
        }
        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    /// <summary>
    /// Reply to chat operations. It holds a required status, an optional chat version number, and a
    /// repeated list of events.
    /// </summary>
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name="GuildChatResponse")]
    public class GuildChatResponse : global::ProtoBuf.IExtensible
    {

        /// <summary>
        /// A new instance starts with status 0, which is SUCCESS. A response built without setting
        /// status therefore reports success.
        /// </summary>
        private GuildChatResponse.ResponseStatus _status;

        [global::ProtoBuf.ProtoMember(1, IsRequired=true, Name="status", DataFormat=global::ProtoBuf.DataFormat.TwosComplement)]
        public GuildChatResponse.ResponseStatus status
        {
            get { return _status; }
            set { _status = value; }
        }

        /// <summary>
        /// Optional unsigned 32-bit value for field 2; the getter returns 0 when it is unset.
        /// </summary>
        private uint? _chatVersion;

        [global::ProtoBuf.ProtoMember(2, IsRequired=false, Name="chatVersion", DataFormat=global::ProtoBuf.DataFormat.TwosComplement)]
        public uint chatVersion
        {
            get { return _chatVersion ?? default(uint); }
            set { _chatVersion = value; }
        }
        [global::System.ComponentModel.Browsable(false)]
        public bool chatVersionSpecified
        {
            get { return _chatVersion != null; }
            // Setting true on an unset chatVersion stores 0u explicitly, so 0 then goes on the
            // wire.
            set { if (value == (_chatVersion == null)) _chatVersion = value ? this.chatVersion : (uint?)null; }
        }
        private bool ShouldSerializechatVersion() { return chatVersionSpecified; }
        private void ResetchatVersion() { chatVersionSpecified = false; }

        /// <summary>
        /// Get-only list of nested GuildChatEvent messages; it is never null and starts empty. Each
        /// element is written as its own field-3 entry.
        /// </summary>
        private readonly List<GuildChatEvent> _eventList = new List<GuildChatEvent>();
        [global::ProtoBuf.ProtoMember(3, Name="eventList", DataFormat=global::ProtoBuf.DataFormat.Default)]
        public List<GuildChatEvent> eventList
        {
            get { return _eventList; }
        }
        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        #region Nested classes
        /// <summary>
        /// The ProtoEnum Value numbers are what travel on the wire. These values belong only to
        /// GuildChatResponse, so the same name in another ResponseStatus may carry a different
        /// number.
        /// </summary>
        [global::ProtoBuf.ProtoContract(Name="ResponseStatus")]
        public enum ResponseStatus
        {

            [global::ProtoBuf.ProtoEnum(Name="SUCCESS", Value=0)]
            SUCCESS = 0,
            [global::ProtoBuf.ProtoEnum(Name="CHAT_ADD_BEFORE_QUERY", Value=1)]
            CHAT_ADD_BEFORE_QUERY = 1,
            [global::ProtoBuf.ProtoEnum(Name="DB_ADD_REQUEST_FAILED", Value=2)]
            DB_ADD_REQUEST_FAILED = 2,
            [global::ProtoBuf.ProtoEnum(Name="PLAYER_NOT_FOUND", Value=3)]
            PLAYER_NOT_FOUND = 3,
            [global::ProtoBuf.ProtoEnum(Name="PLAYER_RANK_INSUFFICIENT", Value=4)]
            PLAYER_RANK_INSUFFICIENT = 4,
            [global::ProtoBuf.ProtoEnum(Name="GUILD_NOT_FOUND", Value=5)]
            GUILD_NOT_FOUND = 5,
            [global::ProtoBuf.ProtoEnum(Name="DB_GUILD_UPDATE_FAILED", Value=6)]
            DB_GUILD_UPDATE_FAILED = 6,
            [global::ProtoBuf.ProtoEnum(Name="CHAT_TEXT_INVALID", Value=7)]
            CHAT_TEXT_INVALID = 7,
            [global::ProtoBuf.ProtoEnum(Name="PARSE_FAILURE", Value=8)]
            PARSE_FAILURE = 8,
            /// <summary>
            /// Here this status is 9. ProcessJoinResponse uses 8 for the same name and
            /// GuildPlayerQuitResponse uses 10, so compare them by type, not by raw integer.
            /// </summary>
            [global::ProtoBuf.ProtoEnum(Name="TEMPORARILY_UNAVAILABLE", Value=9)]
            TEMPORARILY_UNAVAILABLE = 9
        }

        #endregion

    }

    /// <summary>
    /// Both fields are required and use plain backing fields, so a fresh instance holds account id
    /// 0 and accept false until set.
    /// </summary>
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name="ProcessJoinRequest")]
    public class ProcessJoinRequest : global::ProtoBuf.IExtensible
    {

        private ulong _requester_account_id;

        /// <summary>
        /// The unsigned id is written as a varint under TwosComplement; values of 2^63 and above
        /// take ten bytes.
        /// </summary>
        [global::ProtoBuf.ProtoMember(1, IsRequired=true, Name="requester_account_id", DataFormat=global::ProtoBuf.DataFormat.TwosComplement)]
        public ulong requester_account_id
        {
            get { return _requester_account_id; }
            set { _requester_account_id = value; }
        }

        /// <summary>
        /// Required bool for field 2; the default false is written like any other value, since
        /// there is no presence flag.
        /// </summary>
        private bool _accept;

        [global::ProtoBuf.ProtoMember(2, IsRequired=true, Name="accept", DataFormat=global::ProtoBuf.DataFormat.Default)]
        public bool accept
        {
            get { return _accept; }
            set { _accept = value; }
        }
        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    /// <summary>
    /// Result of processing a join request. It pairs a status with an account id, and both are
    /// required.
    /// </summary>
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name="ProcessJoinResponse")]
    public class ProcessJoinResponse : global::ProtoBuf.IExtensible
    {

        /// <summary>
        /// Defaults to 0, which is SUCCESS in this enum, until a caller assigns a result.
        /// </summary>
        private ProcessJoinResponse.ResponseStatus _result;

        [global::ProtoBuf.ProtoMember(1, IsRequired=true, Name="result", DataFormat=global::ProtoBuf.DataFormat.TwosComplement)]
        public ProcessJoinResponse.ResponseStatus result
        {
            get { return _result; }
            set { _result = value; }
        }

        /// <summary>
        /// Required field 2; a fresh instance holds 0 until it is set.
        /// </summary>
        private ulong _requester_account_id;

        [global::ProtoBuf.ProtoMember(2, IsRequired=true, Name="requester_account_id", DataFormat=global::ProtoBuf.DataFormat.TwosComplement)]
        public ulong requester_account_id
        {
            get { return _requester_account_id; }
            set { _requester_account_id = value; }
        }
        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        #region Nested classes
        /// <summary>
        /// A separate enum type from GuildChatResponse.ResponseStatus. Converting between them by
        /// casting would keep the integer but change the meaning, for example 1 to 1 here.
        /// </summary>
        [global::ProtoBuf.ProtoContract(Name="ResponseStatus")]
        public enum ResponseStatus
        {

            [global::ProtoBuf.ProtoEnum(Name="SUCCESS", Value=0)]
            SUCCESS = 0,
            [global::ProtoBuf.ProtoEnum(Name="FAILED_HANDLER_NOT_GUILD_MEMBER", Value=1)]
            FAILED_HANDLER_NOT_GUILD_MEMBER = 1,
            [global::ProtoBuf.ProtoEnum(Name="FAILED_HANDLER_INSUFFICIENT_RANK", Value=2)]
            FAILED_HANDLER_INSUFFICIENT_RANK = 2,
            [global::ProtoBuf.ProtoEnum(Name="FAILED_GUILD_NOT_FOUND", Value=3)]
            FAILED_GUILD_NOT_FOUND = 3,
            [global::ProtoBuf.ProtoEnum(Name="FAILED_REQUESTOR_NOT_FOUND", Value=4)]
            FAILED_REQUESTOR_NOT_FOUND = 4,
            [global::ProtoBuf.ProtoEnum(Name="FAILED_REQUEST_ALREADY_PROCESSED", Value=5)]
            FAILED_REQUEST_ALREADY_PROCESSED = 5,
            /// <summary>
            /// The Name string matches the member name exactly. Renaming one without the other
            /// makes them diverge wherever protobuf-net goes by name.
            /// </summary>
            [global::ProtoBuf.ProtoEnum(Name="FAILED_DB_UPDTE_ERROR", Value=6)]
            FAILED_DB_UPDTE_ERROR = 6,
            [global::ProtoBuf.ProtoEnum(Name="FAILED_GENERAL_DB_ERROR", Value=7)]
            FAILED_GENERAL_DB_ERROR = 7,
            [global::ProtoBuf.ProtoEnum(Name="TEMPORARILY_UNAVAILABLE", Value=8)]
            TEMPORARILY_UNAVAILABLE = 8
        }

        #endregion

    }

    /// <summary>
    /// Same dummy-only shape as GuildChatQuery: an unset instance serializes to zero bytes, and the
    /// request is told apart by its message type.
    /// </summary>
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name="GuildPlayerQuitRequest")]
    public class GuildPlayerQuitRequest : global::ProtoBuf.IExtensible
    {

        private bool? _dummy = null;

        [global::ProtoBuf.ProtoMember(1, IsRequired=false, Name="dummy", DataFormat=global::ProtoBuf.DataFormat.Default)]
        public bool dummy
        {
            get { return _dummy ?? default(bool); }
            set { _dummy = value; }
        }
        [global::System.ComponentModel.Browsable(false)]
        public bool dummySpecified
        {
            get { return _dummy != null; }
            // Same toggle rule: true on an unset dummy stores false explicitly.
            set { if (value == (_dummy == null)) _dummy = value ? this.dummy : (bool?)null; }
        }
        private bool ShouldSerializedummy() { return dummySpecified; }
        private void Resetdummy() { dummySpecified = false; }
        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    /// <summary>
    /// Carries only a required status. Its default value of 0 reads as SUCCESS.
    /// </summary>
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name="GuildPlayerQuitResponse")]
    public class GuildPlayerQuitResponse : global::ProtoBuf.IExtensible
    {

        private GuildPlayerQuitResponse.ResponseStatus _status;

        [global::ProtoBuf.ProtoMember(1, IsRequired=true, Name="status", DataFormat=global::ProtoBuf.DataFormat.TwosComplement)]
        public GuildPlayerQuitResponse.ResponseStatus status
        {
            get { return _status; }
            set { _status = value; }
        }
        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        #region Nested classes
        /// <summary>
        /// Eleven values from 0 to 10; TEMPORARILY_UNAVAILABLE is the highest, at 10.
        /// </summary>
        [global::ProtoBuf.ProtoContract(Name="ResponseStatus")]
        public enum ResponseStatus
        {

            [global::ProtoBuf.ProtoEnum(Name="SUCCESS", Value=0)]
            SUCCESS = 0,
            [global::ProtoBuf.ProtoEnum(Name="DB_ADD_REQUEST_FAILED", Value=1)]
            DB_ADD_REQUEST_FAILED = 1,
            [global::ProtoBuf.ProtoEnum(Name="QUERY_NOT_PROCESSED", Value=2)]
            QUERY_NOT_PROCESSED = 2,
            [global::ProtoBuf.ProtoEnum(Name="PLAYER_RECORD_NOT_FOUND", Value=3)]
            PLAYER_RECORD_NOT_FOUND = 3,
            [global::ProtoBuf.ProtoEnum(Name="NO_RANK_TO_QUIT_GUILD", Value=4)]
            NO_RANK_TO_QUIT_GUILD = 4,
            [global::ProtoBuf.ProtoEnum(Name="PLAYER_RECORD_NOT_UPDATED", Value=5)]
            PLAYER_RECORD_NOT_UPDATED = 5,
            [global::ProtoBuf.ProtoEnum(Name="GUILD_RECORD_NOT_UPDATED", Value=6)]
            GUILD_RECORD_NOT_UPDATED = 6,
            [global::ProtoBuf.ProtoEnum(Name="GUILD_RECORD_NOT_DELETED", Value=7)]
            GUILD_RECORD_NOT_DELETED = 7,
            [global::ProtoBuf.ProtoEnum(Name="GUILD_RECORD_NOT_FOUND", Value=8)]
            GUILD_RECORD_NOT_FOUND = 8,
            [global::ProtoBuf.ProtoEnum(Name="PLAYER_RECORD_NOT_DELETED", Value=9)]
            PLAYER_RECORD_NOT_DELETED = 9,
            [global::ProtoBuf.ProtoEnum(Name="TEMPORARILY_UNAVAILABLE", Value=10)]
            TEMPORARILY_UNAVAILABLE = 10
        }

        #endregion
    }

    /// <summary>
    /// Empty-payload request following the dummy pattern; nothing but the type distinguishes it
    /// from the other dummy requests.
    /// </summary>
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name="ResetArmyDonationCooldownRequest")]
    public class ResetArmyDonationCooldownRequest : global::ProtoBuf.IExtensible
    {

        private bool? _dummy = null;

        [global::ProtoBuf.ProtoMember(1, IsRequired=false, Name="dummy", DataFormat=global::ProtoBuf.DataFormat.Default)]
        public bool dummy
        {
            get { return _dummy ?? default(bool); }
            set { _dummy = value; }
        }
        [global::System.ComponentModel.Browsable(false)]
        public bool dummySpecified
        {
            get { return _dummy != null; }
            // Same toggle rule: true stores false explicitly when dummy was unset, and false
            // clears it.
            set { if (value == (_dummy == null)) _dummy = value ? this.dummy : (bool?)null; }
        }
        private bool ShouldSerializedummy() { return dummySpecified; }
        private void Resetdummy() { dummySpecified = false; }
        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    /// <summary>
    /// Status-only reply. It defaults to SUCCESS, which is 0, until a status is assigned.
    /// </summary>
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name="ResetArmyDonationCooldownResponse")]
    public class ResetArmyDonationCooldownResponse : global::ProtoBuf.IExtensible
    {

        private ResetArmyDonationCooldownResponse.ResponseStatus _status;

        [global::ProtoBuf.ProtoMember(1, IsRequired=true, Name="status", DataFormat=global::ProtoBuf.DataFormat.TwosComplement)]
        public ResetArmyDonationCooldownResponse.ResponseStatus status
        {
            get { return _status; }
            set { _status = value; }
        }
        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        #region Nested classes
        /// <summary>
        /// Six values from 0 to 5. Unlike the other response enums here, it has no
        /// TEMPORARILY_UNAVAILABLE.
        /// </summary>
        [global::ProtoBuf.ProtoContract(Name="ResponseStatus")]
        public enum ResponseStatus
        {

            [global::ProtoBuf.ProtoEnum(Name="SUCCESS", Value=0)]
            SUCCESS = 0,
            [global::ProtoBuf.ProtoEnum(Name="NO_PLAYER_FOUND", Value=1)]
            NO_PLAYER_FOUND = 1,
            [global::ProtoBuf.ProtoEnum(Name="DUNGEON_SIM_NOT_FOUND", Value=2)]
            DUNGEON_SIM_NOT_FOUND = 2,
            [global::ProtoBuf.ProtoEnum(Name="INSUFFICIENT_GEMS", Value=3)]
            INSUFFICIENT_GEMS = 3,
            [global::ProtoBuf.ProtoEnum(Name="NO_COOLDOWN_IN_EFFECT", Value=4)]
            NO_COOLDOWN_IN_EFFECT = 4,
            [global::ProtoBuf.ProtoEnum(Name="CORE_DATA_NOT_FOUND", Value=5)]
            CORE_DATA_NOT_FOUND = 5
        }

        #endregion
    }

    /// <summary>
    /// Same empty-payload shape as the donation cooldown request. The two can only be told apart by
    /// the message type chosen when reading.
    /// </summary>
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name="ResetArmyWithdrawalCooldownRequest")]
    public class ResetArmyWithdrawalCooldownRequest : global::ProtoBuf.IExtensible
    {

        private bool? _dummy = null;

        [global::ProtoBuf.ProtoMember(1, IsRequired=false, Name="dummy", DataFormat=global::ProtoBuf.DataFormat.Default)]
        public bool dummy
        {
            get { return _dummy ?? default(bool); }
            set { _dummy = value; }
        }
        [global::System.ComponentModel.Browsable(false)]
        public bool dummySpecified
        {
            get { return _dummy != null; }
            // Same toggle rule as the other dummy flags.
            set { if (value == (_dummy == null)) _dummy = value ? this.dummy : (bool?)null; }
        }
        private bool ShouldSerializedummy() { return dummySpecified; }
        private void Resetdummy() { dummySpecified = false; }
        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    /// <summary>
    /// Status-only reply that mirrors the donation cooldown response.
    /// </summary>
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name="ResetArmyWithdrawalCooldownResponse")]
    public class ResetArmyWithdrawalCooldownResponse : global::ProtoBuf.IExtensible
    {

        private ResetArmyWithdrawalCooldownResponse.ResponseStatus _status;

        [global::ProtoBuf.ProtoMember(1, IsRequired=true, Name="status", DataFormat=global::ProtoBuf.DataFormat.TwosComplement)]
        public ResetArmyWithdrawalCooldownResponse.ResponseStatus status
        {
            get { return _status; }
            set { _status = value; }
        }
        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        #region Nested classes
        /// <summary>
        /// Has the same names and numbers (0 to 5) as the donation cooldown enum, but it is a
        /// distinct type. Moving a value between them needs an explicit cast through the integer.
        /// </summary>
        [global::ProtoBuf.ProtoContract(Name="ResponseStatus")]
        public enum ResponseStatus
        {

            [global::ProtoBuf.ProtoEnum(Name="SUCCESS", Value=0)]
            SUCCESS = 0,
            [global::ProtoBuf.ProtoEnum(Name="NO_PLAYER_FOUND", Value=1)]
            NO_PLAYER_FOUND = 1,
            [global::ProtoBuf.ProtoEnum(Name="DUNGEON_SIM_NOT_FOUND", Value=2)]
            DUNGEON_SIM_NOT_FOUND = 2,
            [global::ProtoBuf.ProtoEnum(Name="INSUFFICIENT_GEMS", Value=3)]
            INSUFFICIENT_GEMS = 3,
            [global::ProtoBuf.ProtoEnum(Name="NO_COOLDOWN_IN_EFFECT", Value=4)]
            NO_COOLDOWN_IN_EFFECT = 4,
            [global::ProtoBuf.ProtoEnum(Name="CORE_DATA_NOT_FOUND", Value=5)]
            CORE_DATA_NOT_FOUND = 5
        }

        #endregion
    }

}
