/*
 * Declares protobuf-net message contracts: each class maps its properties to numbered protobuf
 * fields through ProtoMember attributes, so a protobuf-net serializer can encode and decode it.
 * Optional scalar fields share one pattern: a nullable or reference backing field where null means
 * absent, a getter that substitutes a default, a Specified flag that reports presence, and private
 * ShouldSerialize and Reset methods that protobuf-net calls by naming convention so absent fields
 * are left out of the output. Required fields use plain backing fields and are written whatever
 * they hold. Each message also keeps an extension object for fields it does not declare.
 */
namespace dkprotocol
{
    /// <summary>
    /// Message carrying why a client was dropped, with an optional text explanation, account id and
    /// suspension end time; only drop_reason is required.
    /// </summary>
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"ClientDropped")]
    public class ClientDropped : global::ProtoBuf.IExtensible
    {
        public ClientDropped() {}
        
        /// <summary>
        /// A new instance starts at enum value 0, which is OLD_CLIENT rather than NONE, so a
        /// message built without assigning this reports OLD_CLIENT.
        /// </summary>
        private dkprotocol.ClientDropped.DropReason _drop_reason = default(dkprotocol.ClientDropped.DropReason);
        /// <summary>
        /// Marked required, so it is written even when it equals its default; TwosComplement sends
        /// the enum's integer value as a plain varint.
        /// </summary>
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"drop_reason", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public dkprotocol.ClientDropped.DropReason drop_reason
        {
            get { return _drop_reason; }
            set { _drop_reason = value; }
        }

        /// <summary>
        /// Null means the explanation is absent; an empty string is a present value and is
        /// serialized.
        /// </summary>
        private string _explanation;
        [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"explanation", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public string explanation
        {
            // Readers never see null: an absent explanation reads as "", so callers must check
            // explanationSpecified to tell absent from empty.
            get { return _explanation ?? ""; }
            set { _explanation = value; }
        }
        /// <summary>Gets or sets a value indicating whether this member is set for the explanation property [field presence]</summary>
        [global::System.ComponentModel.Browsable(false)]
        public bool explanationSpecified
        {
            get { return _explanation != null; }
            // The condition fires only when the request changes presence. Example: set true while
            // the field is null, then true == true, so the field becomes this.explanation, which
            // is ""; set false while it holds "x", then false == false, so it becomes null.
            // Setting true when already present or false when already absent changes nothing.
            set { if (value == (_explanation == null)) _explanation = value ? this.explanation : (string)null; }
        }
        /// <summary>
        /// protobuf-net calls this by naming convention; returning false leaves field 2 out of the
        /// encoded message.
        /// </summary>
        private bool ShouldSerializeexplanation() { return explanationSpecified; }
        /// <summary>
        /// Called through the naming convention to clear the field; it goes through the Specified
        /// setter, so the backing field becomes null.
        /// </summary>
        private void Resetexplanation() { explanationSpecified = false; }

        /// <summary>
        /// Nullable so that "no account id" differs from an id of 0.
        /// </summary>
        private ulong? _account_id = null;
        [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"account_id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public ulong account_id
        {
            // Absent reads as 0, the same as an explicit 0; only account_idSpecified separates
            // them.
            get { return _account_id ?? default(ulong); }
            set { _account_id = value; }
        }
        /// <summary>Gets or sets a value indicating whether this member is set for the account_id property [field presence]</summary>
        [global::System.ComponentModel.Browsable(false)]
        public bool account_idSpecified
        {
            get { return _account_id != null; }
            // Setting true on an absent id stores 0 and makes it present; setting false discards
            // any stored id.
            set { if (value == (_account_id == null)) _account_id = value ? this.account_id : (ulong?)null; }
        }
        private bool ShouldSerializeaccount_id() { return account_idSpecified; }
        private void Resetaccount_id() { account_idSpecified = false; }

        /// <summary>
        /// Nullable so an absent suspension end time differs from an explicit 0.
        /// </summary>
        private long? _suspension_end_time = null;
        /// <summary>
        /// Signed with TwosComplement encoding, so any negative value takes the full ten-byte
        /// varint on the wire rather than a zigzag form.
        /// </summary>
        [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"suspension_end_time", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public long suspension_end_time
        {
            // Absent reads as 0; check suspension_end_timeSpecified before treating the value as
            // meaningful.
            get { return _suspension_end_time ?? default(long); }
            set { _suspension_end_time = value; }
        }
        /// <summary>Gets or sets a value indicating whether this member is set for the suspension_end_time property [field presence]</summary>
        [global::System.ComponentModel.Browsable(false)]
        public bool suspension_end_timeSpecified
        {
            get { return _suspension_end_time != null; }
            // Same presence toggle as the other optional fields: true on an absent field stores 0,
            // false on a present field clears it to null.
            set { if (value == (_suspension_end_time == null)) _suspension_end_time = value ? this.suspension_end_time : (long?)null; }
        }
        private bool ShouldSerializesuspension_end_time() { return suspension_end_timeSpecified; }
        private void Resetsuspension_end_time() { suspension_end_timeSpecified = false; }
    
        /// <summary>
        /// Starts null; protobuf-net's Extensible helper creates it on demand and uses it to hold
        /// fields received on the wire that this class does not declare, so they can survive a read
        /// and rewrite.
        /// </summary>
        private global::ProtoBuf.IExtension extensionObject;
        /// <summary>
        /// Explicit interface implementation: with createIfMissing false it can return null when no
        /// extension data exists yet; with true it allocates storage into the field passed by ref.
        /// </summary>
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
      
        /// <summary>
        /// Values are sent as their integers, so renumbering a member changes what the other side
        /// decodes.
        /// </summary>
        [global::ProtoBuf.ProtoContract(Name=@"DropReason")]
        public enum DropReason
        {
            
            [global::ProtoBuf.ProtoEnum(Name=@"OLD_CLIENT", Value=0)]
            OLD_CLIENT = 0,
            
            [global::ProtoBuf.ProtoEnum(Name=@"DESYNC", Value=1)]
            DESYNC = 1,
            
            [global::ProtoBuf.ProtoEnum(Name=@"RECORD_LOCK", Value=2)]
            RECORD_LOCK = 2,
            
            [global::ProtoBuf.ProtoEnum(Name=@"SERVICE_UNAVAILABLE", Value=3)]
            SERVICE_UNAVAILABLE = 3,
            
            [global::ProtoBuf.ProtoEnum(Name=@"RECORD_FAILED_PARSE", Value=4)]
            RECORD_FAILED_PARSE = 4,
            
            [global::ProtoBuf.ProtoEnum(Name=@"ACCOUNT_IN_USE", Value=5)]
            ACCOUNT_IN_USE = 5,
            
            /// <summary>
            /// NONE is 6, not 0, so it is not the default a fresh ClientDropped holds.
            /// </summary>
            [global::ProtoBuf.ProtoEnum(Name=@"NONE", Value=6)]
            NONE = 6,
            
            [global::ProtoBuf.ProtoEnum(Name=@"SUSPENDED", Value=7)]
            SUSPENDED = 7,
            
            [global::ProtoBuf.ProtoEnum(Name=@"BANNED", Value=8)]
            BANNED = 8
        }
        
    }
    
    /// <summary>
    /// Message naming a replay to fetch; its one field is required.
    /// </summary>
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"RequestReplay")]
    public class RequestReplay : global::ProtoBuf.IExtensible
    {
        public RequestReplay() {}
        
        /// <summary>
        /// Required and a reference type with no default substitution, so an unassigned name stays
        /// null.
        /// </summary>
        private string _replay_name;
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"replay_name", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public string replay_name
        {
            get { return _replay_name; }
            set { _replay_name = value; }
        }
    
        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
    
    /// <summary>
    /// Reply to a replay request: a required success flag plus optional replay bytes.
    /// </summary>
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"ReplayResponse")]
    public class ReplayResponse : global::ProtoBuf.IExtensible
    {
        public ReplayResponse() {}
        
        /// <summary>
        /// Plain bool because the field is required; false is written explicitly rather than
        /// omitted.
        /// </summary>
        private bool _success;
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"success", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public bool success
        {
            get { return _success; }
            set { _success = value; }
        }

        /// <summary>
        /// Null means no replay bytes; an empty array counts as present and is serialized as a
        /// zero-length field.
        /// </summary>
        private byte[] _replay;
        [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"replay", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public byte[] replay
        {
            // Unlike the string getters, this yields null when absent, since "?? null" substitutes
            // nothing.
            get { return _replay ?? null; }
            set { _replay = value; }
        }
        /// <summary>Gets or sets a value indicating whether this member is set for the replay property [field presence]</summary>
        [global::System.ComponentModel.Browsable(false)]
        public bool replaySpecified
        {
            get { return _replay != null; }
            // Because the getter returns null when unset, setting replaySpecified to true on an
            // absent replay assigns null again and the flag stays false; only a false on a present
            // array changes state, clearing it.
            set { if (value == (_replay == null)) _replay = value ? this.replay : (byte[])null; }
        }
        /// <summary>
        /// Gates field 2: no bytes are written unless an array is assigned.
        /// </summary>
        private bool ShouldSerializereplay() { return replaySpecified; }
        private void Resetreplay() { replaySpecified = false; }
    
        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
    
    /// <summary>
    /// Message whose only content is an optional flag; with the flag absent it encodes to no fields
    /// at all.
    /// </summary>
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"ImpSlap")]
    public class ImpSlap : global::ProtoBuf.IExtensible
    {
        public ImpSlap() {}
        
        /// <summary>
        /// Nullable so the message can be sent with nothing set; reading an absent value yields
        /// false.
        /// </summary>
        private bool? _dummy = null;
        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"dummy", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public bool dummy
        {
            get { return _dummy ?? default(bool); }
            set { _dummy = value; }
        }
        /// <summary>Gets or sets a value indicating whether this member is set for the dummy property [field presence]</summary>
        [global::System.ComponentModel.Browsable(false)]
        public bool dummySpecified
        {
            get { return _dummy != null; }
            // True on an absent flag stores false and marks it present; false on a present flag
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
    /// Bundle of independent optional actions: each sub-message or flag is sent only if set, so one
    /// message can request any combination, including none.
    /// </summary>
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"QAHack")]
    public class QAHack : global::ProtoBuf.IExtensible
    {
        public QAHack() {}
        
        /// <summary>
        /// Sub-message fields use null for absent; protobuf-net skips null references, and
        /// DefaultValue(null) states the same default.
        /// </summary>
        private QAHack.GrantAttackPoints _grant_attack_points = null;
        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"grant_attack_points", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue(null)]
        public QAHack.GrantAttackPoints grant_attack_points
        {
            get { return _grant_attack_points; }
            set { _grant_attack_points = value; }
        }

        /// <summary>
        /// Null unless assigned; setting a GrantDefendPoints instance is what puts field 2 on the
        /// wire.
        /// </summary>
        private QAHack.GrantDefendPoints _grant_defend_points = null;
        [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"grant_defend_points", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue(null)]
        public QAHack.GrantDefendPoints grant_defend_points
        {
            get { return _grant_defend_points; }
            set { _grant_defend_points = value; }
        }

        /// <summary>
        /// Null means field 3 is not sent; the nested class carries its own required amount.
        /// </summary>
        private QAHack.GrantGemHack _grant_gem_hack = null;
        [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"grant_gem_hack", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue(null)]
        public QAHack.GrantGemHack grant_gem_hack
        {
            get { return _grant_gem_hack; }
            set { _grant_gem_hack = value; }
        }

        /// <summary>
        /// Null unless assigned; the nested SetEloRating always carries an amount once present.
        /// </summary>
        private QAHack.SetEloRating _set_elo_rating = null;
        [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"set_elo_rating", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue(null)]
        public QAHack.SetEloRating set_elo_rating
        {
            get { return _set_elo_rating; }
            set { _set_elo_rating = value; }
        }

        /// <summary>
        /// Null unless assigned; field 5 appears only when an instance is set.
        /// </summary>
        private QAHack.GrantTournamentPoints _grant_tournament_points = null;
        [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"grant_tournament_points", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue(null)]
        public QAHack.GrantTournamentPoints grant_tournament_points
        {
            get { return _grant_tournament_points; }
            set { _grant_tournament_points = value; }
        }

        /// <summary>
        /// Nullable so "not requested" differs from an explicit false; both read as false through
        /// the getter.
        /// </summary>
        private bool? _league_promotion = null;
        [global::ProtoBuf.ProtoMember(6, IsRequired = false, Name=@"league_promotion", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public bool league_promotion
        {
            get { return _league_promotion ?? default(bool); }
            set { _league_promotion = value; }
        }
        /// <summary>Gets or sets a value indicating whether this member is set for the league_promotion property [field presence]</summary>
        [global::System.ComponentModel.Browsable(false)]
        public bool league_promotionSpecified
        {
            get { return _league_promotion != null; }
            // True on an absent flag stores false and marks it present, so it is sent as field 6
            // with value false.
            set { if (value == (_league_promotion == null)) _league_promotion = value ? this.league_promotion : (bool?)null; }
        }
        private bool ShouldSerializeleague_promotion() { return league_promotionSpecified; }
        private void Resetleague_promotion() { league_promotionSpecified = false; }

        /// <summary>
        /// Absent and false read alike; only league_demotionSpecified separates them.
        /// </summary>
        private bool? _league_demotion = null;
        [global::ProtoBuf.ProtoMember(7, IsRequired = false, Name=@"league_demotion", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public bool league_demotion
        {
            get { return _league_demotion ?? default(bool); }
            set { _league_demotion = value; }
        }
        /// <summary>Gets or sets a value indicating whether this member is set for the league_demotion property [field presence]</summary>
        [global::System.ComponentModel.Browsable(false)]
        public bool league_demotionSpecified
        {
            get { return _league_demotion != null; }
            set { if (value == (_league_demotion == null)) _league_demotion = value ? this.league_demotion : (bool?)null; }
        }
        private bool ShouldSerializeleague_demotion() { return league_demotionSpecified; }
        private void Resetleague_demotion() { league_demotionSpecified = false; }

        /// <summary>
        /// Nullable flag; absent reads as false and is left out of the output by
        /// ShouldSerializeclear_shown_hints.
        /// </summary>
        private bool? _clear_shown_hints = null;
        [global::ProtoBuf.ProtoMember(8, IsRequired = false, Name=@"clear_shown_hints", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public bool clear_shown_hints
        {
            get { return _clear_shown_hints ?? default(bool); }
            set { _clear_shown_hints = value; }
        }
        /// <summary>Gets or sets a value indicating whether this member is set for the clear_shown_hints property [field presence]</summary>
        [global::System.ComponentModel.Browsable(false)]
        public bool clear_shown_hintsSpecified
        {
            get { return _clear_shown_hints != null; }
            set { if (value == (_clear_shown_hints == null)) _clear_shown_hints = value ? this.clear_shown_hints : (bool?)null; }
        }
        private bool ShouldSerializeclear_shown_hints() { return clear_shown_hintsSpecified; }
        private void Resetclear_shown_hints() { clear_shown_hintsSpecified = false; }

        /// <summary>
        /// Nullable flag for field 9; the getter turns absent into false.
        /// </summary>
        private bool? _unlock_challenges = null;
        [global::ProtoBuf.ProtoMember(9, IsRequired = false, Name=@"unlock_challenges", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public bool unlock_challenges
        {
            get { return _unlock_challenges ?? default(bool); }
            set { _unlock_challenges = value; }
        }
        /// <summary>Gets or sets a value indicating whether this member is set for the unlock_challenges property [field presence]</summary>
        [global::System.ComponentModel.Browsable(false)]
        public bool unlock_challengesSpecified
        {
            get { return _unlock_challenges != null; }
            set { if (value == (_unlock_challenges == null)) _unlock_challenges = value ? this.unlock_challenges : (bool?)null; }
        }
        private bool ShouldSerializeunlock_challenges() { return unlock_challengesSpecified; }
        private void Resetunlock_challenges() { unlock_challengesSpecified = false; }

        /// <summary>
        /// Null unless assigned; the nested message's option field is required once present.
        /// </summary>
        private QAHack.QuestInformation _quest_information = null;
        [global::ProtoBuf.ProtoMember(10, IsRequired = false, Name=@"quest_information", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue(null)]
        public QAHack.QuestInformation quest_information
        {
            get { return _quest_information; }
            set { _quest_information = value; }
        }

        /// <summary>
        /// Field 11 is sent only when a GrantDreadstones instance is assigned.
        /// </summary>
        private QAHack.GrantDreadstones _grant_dreadstones = null;
        [global::ProtoBuf.ProtoMember(11, IsRequired = false, Name=@"grant_dreadstones", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue(null)]
        public QAHack.GrantDreadstones grant_dreadstones
        {
            get { return _grant_dreadstones; }
            set { _grant_dreadstones = value; }
        }
    
        /// <summary>
        /// Holds any undeclared fields read for this message; created lazily through
        /// GetExtensionObject.
        /// </summary>
        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }

        /// <summary>
        /// Each of the amount-carrying nested messages has one required unsigned field, so a
        /// present sub-message always carries a value, 0 if never assigned.
        /// </summary>
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"GrantAttackPoints")]
        public class GrantAttackPoints : global::ProtoBuf.IExtensible
        {
            public GrantAttackPoints() {}
            
            /// <summary>
            /// Unsigned and encoded as a plain varint, so the range is 0 to uint.MaxValue and
            /// negatives cannot be represented.
            /// </summary>
            private uint _amount;
            [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"amount", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            public uint amount
            {
                get { return _amount; }
                set { _amount = value; }
            }
        
            private global::ProtoBuf.IExtension extensionObject;
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
                { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }
        
        /// <summary>
        /// Same single required amount as GrantAttackPoints; only the field it fills in QAHack
        /// differs.
        /// </summary>
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"GrantDefendPoints")]
        public class GrantDefendPoints : global::ProtoBuf.IExtensible
        {
            public GrantDefendPoints() {}
            
            private uint _amount;
            [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"amount", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            public uint amount
            {
                get { return _amount; }
                set { _amount = value; }
            }
        
            private global::ProtoBuf.IExtension extensionObject;
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
                { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }
        
        /// <summary>
        /// Single required unsigned amount; present in QAHack only as field 3.
        /// </summary>
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"GrantGemHack")]
        public class GrantGemHack : global::ProtoBuf.IExtensible
        {
            public GrantGemHack() {}
            
            private uint _amount;
            [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"amount", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            public uint amount
            {
                get { return _amount; }
                set { _amount = value; }
            }
        
            private global::ProtoBuf.IExtension extensionObject;
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
                { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }
        
        /// <summary>
        /// The rating is sent as an unsigned value, so any rating below zero cannot be expressed.
        /// </summary>
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"SetEloRating")]
        public class SetEloRating : global::ProtoBuf.IExtensible
        {
            public SetEloRating() {}
            
            private uint _amount;
            [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"amount", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            public uint amount
            {
                get { return _amount; }
                set { _amount = value; }
            }
        
            private global::ProtoBuf.IExtension extensionObject;
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
                { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }
        
        /// <summary>
        /// Single required unsigned amount; attached to QAHack as field 5.
        /// </summary>
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"GrantTournamentPoints")]
        public class GrantTournamentPoints : global::ProtoBuf.IExtensible
        {
            public GrantTournamentPoints() {}
            
            private uint _amount;
            [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"amount", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            public uint amount
            {
                get { return _amount; }
                set { _amount = value; }
            }
        
            private global::ProtoBuf.IExtension extensionObject;
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
                { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }
        
        /// <summary>
        /// Single required unsigned amount; attached to QAHack as field 11.
        /// </summary>
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"GrantDreadstones")]
        public class GrantDreadstones : global::ProtoBuf.IExtensible
        {
            public GrantDreadstones() {}
            
            private uint _amount;
            [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"amount", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            public uint amount
            {
                get { return _amount; }
                set { _amount = value; }
            }
        
            private global::ProtoBuf.IExtension extensionObject;
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
                { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }
        
        /// <summary>
        /// Quest request: a required option choosing the action, plus an optional quest key and
        /// rank that only some options may need.
        /// </summary>
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"QuestInformation")]
        public class QuestInformation : global::ProtoBuf.IExtensible
        {
            public QuestInformation() {}
            
            /// <summary>
            /// Defaults to ABANDON_QUEST, value 0, when not assigned, and is written regardless
            /// because it is required.
            /// </summary>
            private QAHack.QuestInformation.QuestOption _option;
            [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"option", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            public QAHack.QuestInformation.QuestOption option
            {
                get { return _option; }
                set { _option = value; }
            }

            /// <summary>
            /// Null means no key; the getter reports "" when absent, so check quest_keySpecified to
            /// tell absent from empty.
            /// </summary>
            private string _quest_key;
            [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"quest_key", DataFormat = global::ProtoBuf.DataFormat.Default)]
            public string quest_key
            {
                get { return _quest_key ?? ""; }
                set { _quest_key = value; }
            }
            /// <summary>Gets or sets a value indicating whether this member is set for the quest_key property [field presence]</summary>
            [global::System.ComponentModel.Browsable(false)]
            public bool quest_keySpecified
            {
                get { return _quest_key != null; }
                // True on an absent key stores "" and makes it present; false on a present key
                // clears it.
                set { if (value == (_quest_key == null)) _quest_key = value ? this.quest_key : (string)null; }
            }
            private bool ShouldSerializequest_key() { return quest_keySpecified; }
            private void Resetquest_key() { quest_keySpecified = false; }

            /// <summary>
            /// Nullable so rank 0 differs from no rank; both read as 0 through the getter.
            /// </summary>
            private uint? _quest_rank = null;
            [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"quest_rank", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            public uint quest_rank
            {
                get { return _quest_rank ?? default(uint); }
                set { _quest_rank = value; }
            }
            /// <summary>Gets or sets a value indicating whether this member is set for the quest_rank property [field presence]</summary>
            [global::System.ComponentModel.Browsable(false)]
            public bool quest_rankSpecified
            {
                get { return _quest_rank != null; }
                // True on an absent rank stores 0 and marks it present; false clears a stored
                // rank.
                set { if (value == (_quest_rank == null)) _quest_rank = value ? this.quest_rank : (uint?)null; }
            }
            private bool ShouldSerializequest_rank() { return quest_rankSpecified; }
            private void Resetquest_rank() { quest_rankSpecified = false; }
        
            private global::ProtoBuf.IExtension extensionObject;
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
                { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
                        
            /// <summary>
            /// Sent as integers 0 to 3; only these four values have named members.
            /// </summary>
            [global::ProtoBuf.ProtoContract(Name=@"QuestOption")]
            public enum QuestOption
            {
                
                [global::ProtoBuf.ProtoEnum(Name=@"ABANDON_QUEST", Value=0)]
                ABANDON_QUEST = 0,
                
                [global::ProtoBuf.ProtoEnum(Name=@"RETRIEVE_RANDOM_QUEST", Value=1)]
                RETRIEVE_RANDOM_QUEST = 1,
                
                [global::ProtoBuf.ProtoEnum(Name=@"RETRIEVE_SPECIFIC_QUEST", Value=2)]
                RETRIEVE_SPECIFIC_QUEST = 2,
                
                [global::ProtoBuf.ProtoEnum(Name=@"COMPLETE_QUEST", Value=3)]
                COMPLETE_QUEST = 3
            }
            
        }
        
    }
    
    /// <summary>
    /// Message with one required unsigned count of gems.
    /// </summary>
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"InformClientOfSocialIncentiveGrant")]
    public class InformClientOfSocialIncentiveGrant : global::ProtoBuf.IExtensible
    {
        public InformClientOfSocialIncentiveGrant() {}
        
        /// <summary>
        /// Unsigned and required, so 0 is written explicitly rather than omitted.
        /// </summary>
        private uint _gems_granted;
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"gems_granted", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public uint gems_granted
        {
            get { return _gems_granted; }
            set { _gems_granted = value; }
        }
    
        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
    
    /// <summary>
    /// Message with one required flag; unlike ImpSlap's optional dummy, this one is always written,
    /// as false if never set.
    /// </summary>
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"TestYourDungeon")]
    public class TestYourDungeon : global::ProtoBuf.IExtensible
    {
        public TestYourDungeon() {}
        
        private bool _dummy;
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"dummy", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public bool dummy
        {
            get { return _dummy; }
            set { _dummy = value; }
        }
    
        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
    
    /// <summary>
    /// Message carrying an email address together with two required enum choices.
    /// </summary>
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"SubmitEmailAddressRequest")]
    public class SubmitEmailAddressRequest : global::ProtoBuf.IExtensible
    {
        public SubmitEmailAddressRequest() {}
        
        /// <summary>
        /// Required string with no default substitution, so it stays null until assigned.
        /// </summary>
        private string _email_address;
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"email_address", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public string email_address
        {
            get { return _email_address; }
            set { _email_address = value; }
        }

        /// <summary>
        /// Defaults to EMAIL_NONE, value 0, if never assigned.
        /// </summary>
        private SubmitEmailAddressRequest.ReceiveEmailType _type;
        [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name=@"type", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public SubmitEmailAddressRequest.ReceiveEmailType type
        {
            get { return _type; }
            set { _type = value; }
        }

        /// <summary>
        /// SubmitEmailSource has no member with value 0, so a request that never assigns source
        /// holds 0, outside the named set.
        /// </summary>
        private SubmitEmailAddressRequest.SubmitEmailSource _source;
        [global::ProtoBuf.ProtoMember(3, IsRequired = true, Name=@"source", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public SubmitEmailAddressRequest.SubmitEmailSource source
        {
            get { return _source; }
            set { _source = value; }
        }
    
        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
            
        /// <summary>
        /// Sent as integers 0 to 3; these four are the only named values.
        /// </summary>
        [global::ProtoBuf.ProtoContract(Name=@"ReceiveEmailType")]
        public enum ReceiveEmailType
        {
            
            [global::ProtoBuf.ProtoEnum(Name=@"EMAIL_NONE", Value=0)]
            EMAIL_NONE = 0,
            
            [global::ProtoBuf.ProtoEnum(Name=@"EMAIL_FROM_DK_ONLY", Value=1)]
            EMAIL_FROM_DK_ONLY = 1,
            
            [global::ProtoBuf.ProtoEnum(Name=@"EMAIL_FROM_EA_ONLY", Value=2)]
            EMAIL_FROM_EA_ONLY = 2,
            
            [global::ProtoBuf.ProtoEnum(Name=@"EMAIL_FROM_EA_DK", Value=3)]
            EMAIL_FROM_EA_DK = 3
        }
            
        /// <summary>
        /// Numbering starts at 1, so the C# default of 0 matches no member.
        /// </summary>
        [global::ProtoBuf.ProtoContract(Name=@"SubmitEmailSource")]
        public enum SubmitEmailSource
        {
            
            [global::ProtoBuf.ProtoEnum(Name=@"TICKET", Value=1)]
            TICKET = 1,
            
            [global::ProtoBuf.ProtoEnum(Name=@"FREE_GEMS_SIGN_UP", Value=2)]
            FREE_GEMS_SIGN_UP = 2
        }
        
    }
    
    /// <summary>
    /// Reply to SubmitEmailAddressRequest carrying a single required status.
    /// </summary>
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"SubmitEmailAddressResponse")]
    public class SubmitEmailAddressResponse : global::ProtoBuf.IExtensible
    {
        public SubmitEmailAddressResponse() {}
        
        /// <summary>
        /// Defaults to SUCCESS, value 0, unless assigned, and is always written because it is
        /// required.
        /// </summary>
        private SubmitEmailAddressResponse.ResponseStatus _status;
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"status", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public SubmitEmailAddressResponse.ResponseStatus status
        {
            get { return _status; }
            set { _status = value; }
        }
    
        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
            
        /// <summary>
        /// Two named values, 0 and 1; any other integer decoded here has no named member.
        /// </summary>
        [global::ProtoBuf.ProtoContract(Name=@"ResponseStatus")]
        public enum ResponseStatus
        {
            
            [global::ProtoBuf.ProtoEnum(Name=@"SUCCESS", Value=0)]
            SUCCESS = 0,
            
            [global::ProtoBuf.ProtoEnum(Name=@"ERROR", Value=1)]
            ERROR = 1
        }
        
    }
    
}
