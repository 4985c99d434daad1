/*
 * Protobuf-net request message with two required fields (request_type, platform), nine optional
 * ones, two nested enums and a nested message holding a delta in milliseconds. Each optional
 * scalar is kept in a nullable or reference field where null means absent. Its public getter hides
 * that null behind a fallback value, and its Specified property exposes presence. The private
 * ShouldSerialize/Reset pair lets the serializer skip an absent field and clear a present one.
 * Assigning an optional property through its setter always marks it present, even when the value
 * equals the fallback.
 */
namespace dkprotocol {
  
  
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"ClientRequestGameData")]
  public class ClientRequestGameData : global::ProtoBuf.IExtensible
  {
    /// <summary>
    /// Required enum field; a fresh instance holds 0, which is not one of the RequestType members,
    /// until a value is assigned.
    /// </summary>
    private ClientRequestGameData.RequestType _request_type;
    /// <summary>
    /// Null means debug_override was never set; the getter then reports NEW_DUNGEON while
    /// debug_overrideSpecified stays false.
    /// </summary>
    private ClientRequestGameData.DungeonOverrideType? _debug_override;
    private ulong? _have_data_hash;
    private uint _platform;
    /// <summary>
    /// Optional nested message; null is its default and leaves field 5 unwritten.
    /// </summary>
    private ClientRequestGameData.QAHackFastForward _qa_hack_fast_forward = null;
    private long? _mobile_id;
    private string _sell_id;
    private string _language_code;
    private string _country_code;
    private bool? _request_resupply;
    private bool? _purchase_premium;
    private global::ProtoBuf.IExtension extensionObject;
    
    public ClientRequestGameData() {}
    
    /// <summary>
    /// Varint-encoded (TwosComplement) field 1; being required, it is written even when it holds
    /// the default.
    /// </summary>
    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"request_type", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public ClientRequestGameData.RequestType request_type
    {
      get { return _request_type; }
      set { _request_type = value; }
    }
    
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"debug_override", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public ClientRequestGameData.DungeonOverrideType debug_override
    {
      // Absent reads as NEW_DUNGEON, so callers can only tell an explicit NEW_DUNGEON from no
      // value by checking debug_overrideSpecified.
      get { return _debug_override ?? ClientRequestGameData.DungeonOverrideType.NEW_DUNGEON; }
      set { _debug_override = value; }
    }
    [global::System.ComponentModel.Browsable(false)]
    public bool debug_overrideSpecified
    {
      get { return _debug_override != null; }
      // Acts only when the requested presence differs from the current one. Setting true while
      // null stores the getter's fallback (NEW_DUNGEON), and setting false while set clears the
      // field to null. Any other call leaves the stored value alone.
      set { if (value == (_debug_override == null))_debug_override = value ? this.debug_override : (ClientRequestGameData.DungeonOverrideType?)null; }
    }
    /// <summary>
    /// protobuf-net finds this method by its name pattern to decide whether field 2 is written, and
    /// uses Reset to clear the member; both only go through debug_overrideSpecified.
    /// </summary>
    private bool ShouldSerializedebug_override() { return debug_overrideSpecified; }
    private void Resetdebug_override() { debug_overrideSpecified = false; }
    
    /// <summary>
    /// FixedSize makes this a fixed 64-bit field rather than a varint, so every present value costs
    /// 9 bytes: a one-byte tag plus 8 bytes of value.
    /// </summary>
    [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"have_data_hash", DataFormat = global::ProtoBuf.DataFormat.FixedSize)]
    public ulong have_data_hash
    {
      // Absent reads as 0, so a hash of 0 and no hash look alike unless have_data_hashSpecified is
      // checked.
      get { return _have_data_hash ?? default(ulong); }
      set { _have_data_hash = value; }
    }
    [global::System.ComponentModel.Browsable(false)]
    public bool have_data_hashSpecified
    {
      get { return _have_data_hash != null; }
      set { if (value == (_have_data_hash == null))_have_data_hash = value ? this.have_data_hash : (ulong?)null; }
    }
    private bool ShouldSerializehave_data_hash() { return have_data_hashSpecified; }
    private void Resethave_data_hash() { have_data_hashSpecified = false; }
    
    /// <summary>
    /// Required unsigned value sent as a varint; values of 128 and above take two or more bytes.
    /// </summary>
    [global::ProtoBuf.ProtoMember(4, IsRequired = true, Name=@"platform", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public uint platform
    {
      get { return _platform; }
      set { _platform = value; }
    }
    
    /// <summary>
    /// Sub-message written as field 5 only when non-null; there is no Specified property, so
    /// presence is just the reference being set.
    /// </summary>
    [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"qa_hack_fast_forward", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(null)]
    public ClientRequestGameData.QAHackFastForward qa_hack_fast_forward
    {
      get { return _qa_hack_fast_forward; }
      set { _qa_hack_fast_forward = value; }
    }
    
    /// <summary>
    /// Signed value in fixed 64-bit form, so a negative number costs 8 bytes instead of the 10 a
    /// negative varint would take.
    /// </summary>
    [global::ProtoBuf.ProtoMember(6, IsRequired = false, Name=@"mobile_id", DataFormat = global::ProtoBuf.DataFormat.FixedSize)]
    public long mobile_id
    {
      get { return _mobile_id ?? default(long); }
      set { _mobile_id = value; }
    }
    [global::System.ComponentModel.Browsable(false)]
    public bool mobile_idSpecified
    {
      get { return _mobile_id != null; }
      // Same rule as the other Specified setters: true on an absent value stores 0, and false on a
      // present value drops it.
      set { if (value == (_mobile_id == null))_mobile_id = value ? this.mobile_id : (long?)null; }
    }
    private bool ShouldSerializemobile_id() { return mobile_idSpecified; }
    private void Resetmobile_id() { mobile_idSpecified = false; }
    
    [global::ProtoBuf.ProtoMember(7, IsRequired = false, Name=@"sell_id", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public string sell_id
    {
      // Absent reads as an empty string; assigning an empty string still marks the field present
      // and writes it.
      get { return _sell_id ?? ""; }
      set { _sell_id = value; }
    }
    [global::System.ComponentModel.Browsable(false)]
    public bool sell_idSpecified
    {
      get { return _sell_id != null; }
      set { if (value == (_sell_id == null)) _sell_id = value ? this.sell_id : (string)null; }
    }
    private bool ShouldSerializesell_id() { return sell_idSpecified; }
    private void Resetsell_id() { sell_idSpecified = false; }
    
    [global::ProtoBuf.ProtoMember(8, IsRequired = false, Name=@"language_code", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public string language_code
    {
      get { return _language_code ?? ""; }
      set { _language_code = value; }
    }
    [global::System.ComponentModel.Browsable(false)]
    public bool language_codeSpecified
    {
      get { return _language_code != null; }
      // Setting true on an absent code stores an empty string, so the field is then written with
      // zero length.
      set { if (value == (_language_code == null)) _language_code = value ? this.language_code : (string)null; }
    }
    private bool ShouldSerializelanguage_code() { return language_codeSpecified; }
    private void Resetlanguage_code() { language_codeSpecified = false; }
    
    [global::ProtoBuf.ProtoMember(9, IsRequired = false, Name=@"country_code", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public string country_code
    {
      get { return _country_code ?? ""; }
      set { _country_code = value; }
    }
    [global::System.ComponentModel.Browsable(false)]
    public bool country_codeSpecified
    {
      get { return _country_code != null; }
      set { if (value == (_country_code == null)) _country_code = value ? this.country_code : (string)null; }
    }
    private bool ShouldSerializecountry_code() { return country_codeSpecified; }
    private void Resetcountry_code() { country_codeSpecified = false; }
    
    /// <summary>
    /// Plain bool encoded as a varint of 0 or 1; absent reads as false.
    /// </summary>
    [global::ProtoBuf.ProtoMember(10, IsRequired = false, Name=@"request_resupply", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public bool request_resupply
    {
      get { return _request_resupply ?? default(bool); }
      set { _request_resupply = value; }
    }
    [global::System.ComponentModel.Browsable(false)]
    public bool request_resupplySpecified
    {
      get { return _request_resupply != null; }
      set { if (value == (_request_resupply == null))_request_resupply = value ? this.request_resupply : (bool?)null; }
    }
    private bool ShouldSerializerequest_resupply() { return request_resupplySpecified; }
    private void Resetrequest_resupply() { request_resupplySpecified = false; }
    
    /// <summary>
    /// Works like request_resupply: it reads false when absent, and an explicitly assigned false is
    /// still written.
    /// </summary>
    [global::ProtoBuf.ProtoMember(11, IsRequired = false, Name=@"purchase_premium", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public bool purchase_premium
    {
      get { return _purchase_premium ?? default(bool); }
      set { _purchase_premium = value; }
    }
    [global::System.ComponentModel.Browsable(false)]
    public bool purchase_premiumSpecified
    {
      get { return _purchase_premium != null; }
      set { if (value == (_purchase_premium == null))_purchase_premium = value ? this.purchase_premium : (bool?)null; }
    }
    private bool ShouldSerializepurchase_premium() { return purchase_premiumSpecified; }
    private void Resetpurchase_premium() { purchase_premiumSpecified = false; }
    
    /// <summary>
    /// Gives protobuf-net the store for fields this contract does not declare, creating it on first
    /// need when createIfMissing is true.
    /// </summary>
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
    { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    /// <summary>
    /// Nested message with one required signed delta in milliseconds, sent as field 5 of the outer
    /// request.
    /// </summary>
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"QAHackFastForward")]
    public class QAHackFastForward : global::ProtoBuf.IExtensible
    {
      private long _delta_ms;
      private global::ProtoBuf.IExtension extensionObject;
      
      public QAHackFastForward() {}
      
      /// <summary>
      /// Varint with TwosComplement, so a negative delta is encoded in 10 bytes.
      /// </summary>
      [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"delta_ms", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
      public long delta_ms
      {
        get { return _delta_ms; }
        set { _delta_ms = value; }
      }
      global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
    
    /// <summary>
    /// Values start at 1, and these numbers are what go on the wire, so renumbering a member
    /// changes what the other side decodes.
    /// </summary>
    [global::ProtoBuf.ProtoContract(Name=@"DungeonOverrideType")]
    public enum DungeonOverrideType
    {
      [global::ProtoBuf.ProtoEnum(Name=@"NEW_DUNGEON", Value=1)]
      NEW_DUNGEON = 1,
      [global::ProtoBuf.ProtoEnum(Name=@"POST_FTUE_DUNGEON", Value=2)]
      POST_FTUE_DUNGEON = 2,
      [global::ProtoBuf.ProtoEnum(Name=@"ELDER_DUNGEON", Value=3)]
      ELDER_DUNGEON = 3,
      [global::ProtoBuf.ProtoEnum(Name=@"BOT_DUNGEON", Value=4)]
      BOT_DUNGEON = 4
    }

    /// <summary>
    /// Required request_type takes one of these two values; 0 is not a member.
    /// </summary>
    [global::ProtoBuf.ProtoContract(Name=@"RequestType")]
    public enum RequestType
    {
      
      [global::ProtoBuf.ProtoEnum(Name=@"GAME_DATA", Value=1)]
      GAME_DATA = 1,
      
      [global::ProtoBuf.ProtoEnum(Name=@"PLAYER_DATA", Value=2)]
      PLAYER_DATA = 2
    }
  }
  
}
