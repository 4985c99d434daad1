/*
 * Defines the protobuf-net message contracts for client control traffic: a login reply, a
 * token-based connect, a ping/pong timestamp, an account upgrade with its reply, and purchase
 * receipt validation with its reply and a fulfillment status notice. Each class only holds data,
 * and protobuf-net encodes and decodes it by the numbers in the ProtoMember attributes. An
 * optional field sits in a nullable or nullable-reference backing field, and presence is exposed
 * through an XSpecified property that the private ShouldSerializeX and ResetX methods defer to. A
 * required field is a plain field and is written every time. Each class keeps an extensionObject
 * so that wire fields it does not map survive a read-then-write round trip through IExtensible.
 */
using System;
using System.Net.Sockets;
using System.IO.Compression;
using ProtoBuf;
using ProtoBuf.Meta;
using System.ComponentModel;
namespace dkprotocol
{
[System.SerializableAttribute()]
[ProtoContractAttribute(Name=@"ClientLoginResult")]
public class ClientLoginResult : IExtensible
{
  
  /// <summary>
  /// Required and backed by a plain enum, so a freshly constructed ClientLoginResult reports
  /// SUCCESS (0) until something assigns a different value.
  /// </summary>
  private ClientLoginResult.LoginResult _login_result;
  [ProtoMemberAttribute(1, IsRequired = true, Name=@"login_result", DataFormat = DataFormat.TwosComplement)]
  public ClientLoginResult.LoginResult login_result
  {
    get { return _login_result; }
    set { _login_result = value; }
  }
  /// <summary>
  /// Null here means the field is absent. The getter falls back to 0, so a token of 0 and a missing
  /// token read the same through uep_token; only uep_tokenSpecified tells them apart.
  /// </summary>
  private ulong? _uep_token;
  /// <summary>
  /// FixedSize writes the value as a fixed 64-bit field, which takes 8 bytes whatever the token is.
  /// </summary>
  [ProtoMemberAttribute(2, IsRequired = false, Name=@"uep_token", DataFormat = DataFormat.FixedSize)]
  public ulong uep_token
  {
    get { return _uep_token ?? default(ulong); }
    set { _uep_token = value; }
  }
  [global::System.ComponentModel.Browsable(false)]
  public bool uep_tokenSpecified
  {
    get { return _uep_token != null; }
    set
    {
      // The setter acts only when the requested state differs from the current one. Setting true
      // on a null field stores the getter's fallback, 0. Setting false on a present field clears
      // it. Setting true when a value is already present keeps that value, so a token of 42 stays
      // 42.
      if (value == (_uep_token == null))
        _uep_token = value ? this.uep_token : (ulong?)null;
    }
  }
  /// <summary>
  /// protobuf-net calls ShouldSerializeX to skip an absent field when writing, and ResetX to clear
  /// it, so both must stay in step with the Specified property.
  /// </summary>
  private bool ShouldSerializeuep_token() { return uep_tokenSpecified; }
  private void Resetuep_token() { uep_tokenSpecified = false; }
  
  private string _uep_host_address;
  [ProtoMemberAttribute(3, IsRequired = false, Name=@"uep_host_address", DataFormat = DataFormat.Default)]
  public string uep_host_address
  {
    // An absent address reads as "". Assigning null through this setter also marks the field
    // absent, and turning uep_host_addressSpecified on from absent stores "".
    get { return _uep_host_address ?? ""; }
    set { _uep_host_address = value; }
  }
  [global::System.ComponentModel.Browsable(false)]
  public bool uep_host_addressSpecified
  {
    get { return _uep_host_address != null; }
    set
    {
      if (value == (_uep_host_address == null))
        _uep_host_address = value ? this.uep_host_address : (string)null;
    }
  }
  private bool ShouldSerializeuep_host_address() { return uep_host_addressSpecified; }
  private void Resetuep_host_address() { uep_host_addressSpecified = false; }
  
  private uint? _uep_host_port;
  /// <summary>
  /// TwosComplement on a uint writes a plain varint. A port of 443 needs 9 bits, so it takes 2
  /// bytes on the wire instead of the 4 a fixed field would take.
  /// </summary>
  [ProtoMemberAttribute(4, IsRequired = false, Name=@"uep_host_port", DataFormat = DataFormat.TwosComplement)]
  public uint uep_host_port
  {
    get { return _uep_host_port ?? default(uint); }
    set { _uep_host_port = value; }
  }
  [global::System.ComponentModel.Browsable(false)]
  public bool uep_host_portSpecified
  {
    get { return _uep_host_port != null; }
    set
    {
      if (value == (_uep_host_port == null))
        _uep_host_port = value ? this.uep_host_port : (uint?)null;
    }
  }
  private bool ShouldSerializeuep_host_port() { return uep_host_portSpecified; }
  private void Resetuep_host_port() { uep_host_portSpecified = false; }
  
  private ulong? _account_id;
  /// <summary>
  /// Same presence rules and fixed 8-byte encoding as uep_token; an account_id of 0 is
  /// distinguishable from an absent one only through account_idSpecified.
  /// </summary>
  [ProtoMemberAttribute(5, IsRequired = false, Name=@"account_id", DataFormat = DataFormat.FixedSize)]
  public ulong account_id
  {
    get { return _account_id ?? default(ulong); }
    set { _account_id = value; }
  }
  [global::System.ComponentModel.Browsable(false)]
  public bool account_idSpecified
  {
    get { return _account_id != null; }
    set
    {
      if (value == (_account_id == null))
        _account_id = value ? this.account_id : (ulong?)null;
    }
  }
  private bool ShouldSerializeaccount_id() { return account_idSpecified; }
  private void Resetaccount_id() { account_idSpecified = false; }
  /// <summary>
  /// Holds wire fields that this contract does not map. It stays null until GetExtensionObject is
  /// called with createIfMissing true.
  /// </summary>
  private IExtension extensionObject;
  /// <summary>
  /// Each C# member takes its implicit value 0 through 13, which matches the Value in its
  /// attribute. Inserting a member mid-list without giving it an explicit value would shift every
  /// later C# value away from its attribute.
  /// </summary>
  [ProtoContractAttribute(Name=@"LoginResult")]
  public enum LoginResult
  {
    [ProtoEnumAttribute(Name=@"SUCCESS", Value=(int)0)]
    SUCCESS,
    [ProtoEnumAttribute(Name=@"AUTH_FAILED", Value=(int)1)]
    AUTH_FAILED,
    [ProtoEnumAttribute(Name=@"NO_UEP", Value=(int)2)]
    NO_UEP,
    [ProtoEnumAttribute(Name=@"BAD_CLIENT_VERSION", Value=(int)3)]
    BAD_CLIENT_VERSION,
    [ProtoEnumAttribute(Name=@"EMPTY_DEVICE_ID", Value=(int)4)]
    EMPTY_DEVICE_ID,
    [ProtoEnumAttribute(Name=@"MISSING_SOCIAL_CREDENTIALS", Value=(int)5)]
    MISSING_SOCIAL_CREDENTIALS,
    [ProtoEnumAttribute(Name=@"UNSUPPORTED_LOGIN_METHOD", Value=(int)6)]
    UNSUPPORTED_LOGIN_METHOD,
    [ProtoEnumAttribute(Name=@"LAS_UNAVAILABLE", Value=(int)7)]
    LAS_UNAVAILABLE,
    [ProtoEnumAttribute(Name=@"LAS_ERROR", Value=(int)8)]
    LAS_ERROR,
    [ProtoEnumAttribute(Name=@"MM_UNAVAILABLE", Value=(int)9)]
    MM_UNAVAILABLE,
    [ProtoEnumAttribute(Name=@"ALREADY_LOGGED_IN", Value=(int)10)]
    ALREADY_LOGGED_IN,
    [ProtoEnumAttribute(Name=@"IN_MATCH", Value=(int)11)]
    IN_MATCH,
    [ProtoEnumAttribute(Name=@"LAS_REJECTED", Value=(int)12)]
    LAS_REJECTED,
    [ProtoEnumAttribute(Name=@"MAX_POPULATION", Value=(int)13)]
    MAX_POPULATION
  }
  
  /// <summary>
  /// Explicit interface implementation, so the extension store is reachable only through an
  /// IExtensible reference; the helper allocates it lazily through the ref.
  /// </summary>
  IExtension IExtensible.GetExtensionObject(bool createIfMissing)
    { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
}

[System.SerializableAttribute()]
[ProtoContractAttribute(Name=@"ClientUEPConnect")]
public class ClientUEPConnect : IExtensible
{
  
  /// <summary>
  /// The only field, required and plain, so a token of 0 is still written, as 8 fixed bytes.
  /// </summary>
  private ulong _uep_token;
  [ProtoMemberAttribute(1, IsRequired = true, Name=@"uep_token", DataFormat = DataFormat.FixedSize)]
  public ulong uep_token
  {
    get { return _uep_token; }
    set { _uep_token = value; }
  }
  private IExtension extensionObject;
  IExtension IExtensible.GetExtensionObject(bool createIfMissing)
    { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
}

[System.SerializableAttribute()]
[ProtoContractAttribute(Name=@"PingPong")]
public class PingPong : IExtensible
{
  
  /// <summary>
  /// Optional signed time. TwosComplement encodes a negative long as a 10-byte varint, so -1 costs
  /// 10 bytes while 1 costs 1.
  /// </summary>
  private long? _current_time;
  [ProtoMemberAttribute(1, IsRequired = false, Name=@"current_time", DataFormat = DataFormat.TwosComplement)]
  public long current_time
  {
    get { return _current_time ?? default(long); }
    set { _current_time = value; }
  }
  [global::System.ComponentModel.Browsable(false)]
  public bool current_timeSpecified
  {
    get { return _current_time != null; }
    set
    {
      if (value == (_current_time == null))
        _current_time = value ? this.current_time : (long?)null;
    }
  }
  /// <summary>
  /// When current_time is absent and no extension data is held, the message serializes to zero
  /// bytes.
  /// </summary>
  private bool ShouldSerializecurrent_time() { return current_timeSpecified; }
  private void Resetcurrent_time() { current_timeSpecified = false; }
  private IExtension extensionObject;
  IExtension IExtensible.GetExtensionObject(bool createIfMissing)
    { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
}

[System.SerializableAttribute()]
[ProtoContractAttribute(Name=@"UpgradeAccount")]
public class UpgradeAccount : IExtensible
{
  
  /// <summary>
  /// Required, so it is written even when left at the default value of the ClientLogin.LoginMethod
  /// enum.
  /// </summary>
  private ClientLogin.LoginMethod _login_method;
  [ProtoMemberAttribute(1, IsRequired = true, Name=@"login_method", DataFormat = DataFormat.TwosComplement)]
  public ClientLogin.LoginMethod login_method
  {
    get { return _login_method; }
    set { _login_method = value; }
  }
  /// <summary>
  /// gamecenter_id and googleplay_id are independent optional strings. Nothing in this class
  /// requires either one, or stops both from being set together.
  /// </summary>
  private string _gamecenter_id;
  [ProtoMemberAttribute(2, IsRequired = false, Name=@"gamecenter_id", DataFormat = DataFormat.Default)]
  public string gamecenter_id
  {
    get { return _gamecenter_id ?? ""; }
    set { _gamecenter_id = value; }
  }
  [global::System.ComponentModel.Browsable(false)]
  public bool gamecenter_idSpecified
  {
    get { return _gamecenter_id != null; }
    set
    {
      if (value == (_gamecenter_id == null))
        _gamecenter_id = value ? this.gamecenter_id : (string)null;
    }
  }
  private bool ShouldSerializegamecenter_id() { return gamecenter_idSpecified; }
  private void Resetgamecenter_id() { gamecenter_idSpecified = false; }
  
  private string _googleplay_id;
  [ProtoMemberAttribute(3, IsRequired = false, Name=@"googleplay_id", DataFormat = DataFormat.Default)]
  public string googleplay_id
  {
    get { return _googleplay_id ?? ""; }
    set { _googleplay_id = value; }
  }
  [global::System.ComponentModel.Browsable(false)]
  public bool googleplay_idSpecified
  {
    get { return _googleplay_id != null; }
    set
    {
      if (value == (_googleplay_id == null))
        _googleplay_id = value ? this.googleplay_id : (string)null;
    }
  }
  private bool ShouldSerializegoogleplay_id() { return googleplay_idSpecified; }
  private void Resetgoogleplay_id() { googleplay_idSpecified = false; }
  private IExtension extensionObject;
  IExtension IExtensible.GetExtensionObject(bool createIfMissing)
    { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }

[System.SerializableAttribute()]
[ProtoContractAttribute(Name=@"UpgradeAccountResult")]
public class UpgradeAccountResult : IExtensible
{
  
  /// <summary>
  /// A fresh instance reports UPGRADE_ACCOUNT_SUCCESS (0) until assigned, because the field is a
  /// plain enum.
  /// </summary>
  private UpgradeAccountResult.UpgradeAccountResultType _upgrade_result;
  [ProtoMemberAttribute(1, IsRequired = true, Name = @"upgrade_result", DataFormat = DataFormat.TwosComplement)]
  public UpgradeAccountResult.UpgradeAccountResultType upgrade_result
  {
    get { return _upgrade_result; }
    set { _upgrade_result = value; }
  }
  private IExtension extensionObject;
  IExtension IExtensible.GetExtensionObject(bool createIfMissing)
    { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  [ProtoContractAttribute(Name=@"UpgradeAccountResultType")]
  public enum UpgradeAccountResultType
  {
    [ProtoEnumAttribute(Name=@"UPGRADE_ACCOUNT_SUCCESS", Value=(int)0)]
    UPGRADE_ACCOUNT_SUCCESS,
    [ProtoEnumAttribute(Name=@"UPGRADE_ACCOUNT_FAILURE", Value=(int)1)]
    UPGRADE_ACCOUNT_FAILURE,
    [ProtoEnumAttribute(Name=@"UPGRADE_ACCOUNT_UNSUPPORTED", Value=(int)2)]
    UPGRADE_ACCOUNT_UNSUPPORTED,
    [ProtoEnumAttribute(Name=@"UPGRADE_ACCOUNT_SYSTEM_UNAVAILABLE", Value=(int)3)]
    UPGRADE_ACCOUNT_SYSTEM_UNAVAILABLE,
    /// <summary>
    /// Its value 4 equals the count of the four result members before it (0 to 3).
    /// </summary>
    [ProtoEnumAttribute(Name=@"NUM_UPGRADE_ACCOUNT_RESULT_TYPES", Value=(int)4)]
    NUM_UPGRADE_ACCOUNT_RESULT_TYPES
  }
  
}

[System.SerializableAttribute()]
[ProtoContractAttribute(Name=@"ValidatePurchaseReceipt")]
public class ValidatePurchaseReceipt : IExtensible
{

    /// <summary>
    /// A fresh instance holds INVALID_RESOLUTION_DATA_TYPE (0) until assigned.
    /// </summary>
    private ValidatePurchaseReceipt.FulfillmentResolutionDataType _resolution_data_type;
    [ProtoMemberAttribute(1, IsRequired = true, Name = @"resolution_data_type", DataFormat = DataFormat.TwosComplement)]
    public ValidatePurchaseReceipt.FulfillmentResolutionDataType resolution_data_type
    {
        get { return _resolution_data_type; }
        set { _resolution_data_type = value; }
    }

    /// <summary>
    /// Unlike the optional strings elsewhere, this required field has no "" fallback and no
    /// Specified property, so an unset value reads as null.
    /// </summary>
    private string _requested_external_transaction_id;
    [ProtoMemberAttribute(2, IsRequired = true, Name = @"requested_external_transaction_id", DataFormat = DataFormat.Default)]
    public string requested_external_transaction_id
    {
        get { return _requested_external_transaction_id; }
        set { _requested_external_transaction_id = value; }
    }

    /// <summary>
    /// Same shape as the field above: required, with no fallback, so it reads as null until
    /// assigned.
    /// </summary>
    private string _offer_resolution_data;
    [ProtoMemberAttribute(3, IsRequired = true, Name = @"offer_resolution_data", DataFormat = DataFormat.Default)]
    public string offer_resolution_data
    {
        get { return _offer_resolution_data; }
        set { _offer_resolution_data = value; }
    }
    private IExtension extensionObject;
    IExtension IExtensible.GetExtensionObject(bool createIfMissing)
    { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    [ProtoContractAttribute(Name = @"FulfillmentResolutionDataType")]
    public enum FulfillmentResolutionDataType
    {

        [ProtoEnumAttribute(Name = @"INVALID_RESOLUTION_DATA_TYPE", Value = (int)0)]
        INVALID_RESOLUTION_DATA_TYPE,
        [ProtoEnumAttribute(Name = @"RAW_OFFER", Value = (int)1)]
        RAW_OFFER,
        [ProtoEnumAttribute(Name = @"APPLE_RECEIPT", Value = (int)2)]
        APPLE_RECEIPT,
        [ProtoEnumAttribute(Name = @"GOOGLE_RECEIPT", Value = (int)3)]
        GOOGLE_RECEIPT,
        [ProtoEnumAttribute(Name = @"AMAZON_RECEIPT", Value = (int)4)]
        AMAZON_RECEIPT
    }
}

[System.SerializableAttribute()]
[ProtoContractAttribute(Name=@"ValidatePurchaseReceiptResult")]
public class ValidatePurchaseReceiptResult : IExtensible
{
  
  /// <summary>
  /// This enum has no member with value 0, but a fresh instance holds 0, which matches no named
  /// result. Assign result before writing the message.
  /// </summary>
  private ValidatePurchaseReceiptResult.FulfillmentRequestResult _result;
  [ProtoMemberAttribute(1, IsRequired = true, Name=@"result", DataFormat = DataFormat.TwosComplement)]
  public ValidatePurchaseReceiptResult.FulfillmentRequestResult result
  {
    get { return _result; }
    set { _result = value; }
  }
  
  /// <summary>
  /// Uses the same field name and number 2 as in ValidatePurchaseReceipt, and the same required,
  /// null-when-unset behaviour.
  /// </summary>
  private string _requested_external_transaction_id;
  [ProtoMemberAttribute(2, IsRequired = true, Name=@"requested_external_transaction_id", DataFormat = DataFormat.Default)]
  public string requested_external_transaction_id
  {
    get { return _requested_external_transaction_id; }
    set { _requested_external_transaction_id = value; }
  }
  private IExtension extensionObject;
  IExtension IExtensible.GetExtensionObject(bool createIfMissing)
    { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  /// <summary>
  /// Values are given explicitly in both the C# members and the attributes, from 1 to 6, so
  /// reordering members does not change the wire values.
  /// </summary>
  [ProtoContractAttribute(Name=@"FulfillmentRequestResult")]
  public enum FulfillmentRequestResult
  {
    [ProtoEnumAttribute(Name = @"FULFILLMENT_REQUEST_SUCCESS", Value = (int)1)]
    FULFILLMENT_REQUEST_SUCCESS = 1,
    [ProtoEnumAttribute(Name = @"FULFILLMENT_REQUEST_SUCCESS_NO_RESULT", Value = (int)2)]
    FULFILLMENT_REQUEST_SUCCESS_NO_RESULT = 2,
    [ProtoEnumAttribute(Name = @"FULFILLMENT_REQUEST_FAILURE", Value = (int)3)]
    FULFILLMENT_REQUEST_FAILURE = 3,
    [ProtoEnumAttribute(Name = @"DUPLICATE_TRANSACTION", Value = (int)4)]
    DUPLICATE_TRANSACTION = 4,
    [ProtoEnumAttribute(Name = @"DATA_RESOLUTION_FAILURE", Value = (int)5)]
    DATA_RESOLUTION_FAILURE = 5,
    [ProtoEnumAttribute(Name = @"INVALID_OFFER", Value = (int)6)]
    INVALID_OFFER = 6
    }
}

[System.SerializableAttribute()]
[ProtoContractAttribute(Name=@"FulfillmentStatusNotification")]
public class FulfillmentStatusNotification : IExtensible
{
  
  /// <summary>
  /// As in ValidatePurchaseReceiptResult, the enum starts at 1, so a fresh instance holds 0, a
  /// value no member names, until result is set.
  /// </summary>
  private FulfillmentStatusNotification.FulfillmentTransactionStatus _result;
  [ProtoMemberAttribute(1, IsRequired = true, Name=@"result", DataFormat = DataFormat.TwosComplement)]
  public FulfillmentStatusNotification.FulfillmentTransactionStatus result
  {
    get { return _result; }
    set { _result = value; }
  }
  
  /// <summary>
  /// Required and with no fallback, so it reads as null until assigned, like the matching field in
  /// the receipt messages.
  /// </summary>
  private string _requested_external_transaction_id;
  [ProtoMemberAttribute(2, IsRequired = true, Name=@"requested_external_transaction_id", DataFormat = DataFormat.Default)]
  public string requested_external_transaction_id
  {
    get { return _requested_external_transaction_id; }
    set { _requested_external_transaction_id = value; }
  }
  private IExtension extensionObject;
  IExtension IExtensible.GetExtensionObject(bool createIfMissing)
    { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  /// <summary>
  /// Explicit values 1 to 5 keep the C# and wire numbering tied regardless of member order.
  /// </summary>
  [ProtoContractAttribute(Name=@"FulfillmentTransactionStatus")]
  public enum FulfillmentTransactionStatus
  {
    [ProtoEnumAttribute(Name = @"INVALID_FULFILLMENT_STATUS", Value = (int)1)]
    INVALID_FULFILLMENT_STATUS = 1,
    [ProtoEnumAttribute(Name = @"FULFILLMENT_PENDING", Value = (int)2)]
    FULFILLMENT_PENDING = 2,
    [ProtoEnumAttribute(Name = @"FULFILLMENT_COMPLETE", Value = (int)3)]
    FULFILLMENT_COMPLETE = 3,
    [ProtoEnumAttribute(Name = @"PARTIAL_MODULE_FAILURE", Value = (int)4)]
    PARTIAL_MODULE_FAILURE = 4,
    [ProtoEnumAttribute(Name = @"COMPLETE_MODULE_FAILURE", Value = (int)5)]
    COMPLETE_MODULE_FAILURE = 5
    }
}
}
