/*
 * Declares protocol-buffer message contracts that protobuf-net serializes: a fulfillment status
 * reply, a full game data set with its wrapper response, and a guild achievement record. Each
 * ProtoMember tag number is the field's identity on the wire. Renumbering a member breaks
 * compatibility with peers, while renaming the property does not, because Name only labels the
 * field. FullDataSetResponse nests a FullDataSet, which in turn holds JsonData and raid summary
 * messages. Each class keeps an extension object so fields it does not declare survive being read
 * and written back out.
 */
namespace dkprotocol
{
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"FulfillmentStatusNotification")]
  public partial class FulfillmentStatusNotification : global::ProtoBuf.IExtensible
  {
    /// <summary>
    /// The members start at 1, so no named member has the value 0 that an uninitialized enum field
    /// would hold; the property initializer on result covers that case.
    /// </summary>
    public enum FulfillmentTransactionStatus
    {
      processed = 1,
      duplicate_success = 2,
      duplicate_correlation_id = 3,
      requestID_does_not_exist = 4,
      requestID_wrongUser = 5
    }
    
    /// <summary>
    /// The DefaultValue and the initializer both name processed. protobuf-net skips writing a value
    /// equal to the DefaultValue, so a reader that receives no field 1 falls back to the
    /// initializer and sees processed. Changing one without the other would make a processed result
    /// read back as a different status.
    /// </summary>
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"result", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(FulfillmentStatusNotification.FulfillmentTransactionStatus.processed)]
    public dkprotocol.FulfillmentStatusNotification.FulfillmentTransactionStatus result { get; set; } = FulfillmentStatusNotification.FulfillmentTransactionStatus.processed;
    /// <summary>
    /// Marked required, unlike result, so the serializer does not treat this field as one it may
    /// omit.
    /// </summary>
    [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name="requested_external_transaction_id", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public string requested_external_transaction_id { get; set; }
    /// <summary>
    /// Holds fields read from the wire that have no matching member; it stays null until
    /// protobuf-net asks for it with createIfMissing set to true.
    /// </summary>
    private global::ProtoBuf.IExtension extensionObject;
    /// <summary>
    /// Implemented explicitly, so the extension store is reachable only through IExtensible;
    /// Extensible.GetExtensionObject creates the store into the field on demand.
    /// </summary>
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
  }
  
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"FullDataSet")]
  public partial class FullDataSet : global::ProtoBuf.IExtensible
  {
    /// <summary>
    /// Optional nested message; when it is null the field is left off the wire.
    /// </summary>
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"core", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(null)]
    public dkprotocol.JsonData core { get; set; }
    
    /// <summary>
    /// Repeated field exposed through a getter only. The list is created with the object and
    /// protobuf-net adds each decoded element to it, so callers fill it with Add rather than by
    /// assigning a new list.
    /// </summary>
    [global::ProtoBuf.ProtoMember(2, Name=@"creatures", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public global::System.Collections.Generic.List<dkprotocol.JsonData> creatures { get; } = new global::System.Collections.Generic.List<dkprotocol.JsonData>();

    
    [global::ProtoBuf.ProtoMember(3, Name=@"buildings", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public global::System.Collections.Generic.List<dkprotocol.JsonData> buildings { get; } = new global::System.Collections.Generic.List<dkprotocol.JsonData>();

    
    [global::ProtoBuf.ProtoMember(4, Name=@"spells", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public global::System.Collections.Generic.List<dkprotocol.JsonData> spells { get; } = new global::System.Collections.Generic.List<dkprotocol.JsonData>();

    
    [global::ProtoBuf.ProtoMember(5, Name=@"statuses", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public global::System.Collections.Generic.List<dkprotocol.JsonData> statuses { get; } = new global::System.Collections.Generic.List<dkprotocol.JsonData>();

    
    /// <summary>
    /// The raid lists hold their own summary messages instead of JsonData, and their element layout
    /// is defined by those types.
    /// </summary>
    [global::ProtoBuf.ProtoMember(6, Name=@"defense_raids", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public global::System.Collections.Generic.List<dkprotocol.PVEDefenseRaidSummary> defense_raids { get; } = new global::System.Collections.Generic.List<dkprotocol.PVEDefenseRaidSummary>();

    
    [global::ProtoBuf.ProtoMember(7, Name=@"attack_raids", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public global::System.Collections.Generic.List<dkprotocol.PVEAttackRaidSummary> attack_raids { get; } = new global::System.Collections.Generic.List<dkprotocol.PVEAttackRaidSummary>();

    
    /// <summary>
    /// Fields 8 to 17 follow the same pattern as core: each is a single optional JsonData, and null
    /// means the field is absent.
    /// </summary>
    [global::ProtoBuf.ProtoMember(8, IsRequired = false, Name=@"boosts", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(null)]
    public dkprotocol.JsonData boosts { get; set; }
    
    [global::ProtoBuf.ProtoMember(9, IsRequired = false, Name=@"achievements", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(null)]
    public dkprotocol.JsonData achievements { get; set; }
    
    [global::ProtoBuf.ProtoMember(10, IsRequired = false, Name=@"store", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(null)]
    public dkprotocol.JsonData store { get; set; }
    
    [global::ProtoBuf.ProtoMember(11, IsRequired = false, Name=@"guildPerks", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(null)]
    public dkprotocol.JsonData guildPerks { get; set; }
    
    [global::ProtoBuf.ProtoMember(12, IsRequired = false, Name=@"scheduled_events", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(null)]
    public dkprotocol.JsonData scheduled_events { get; set; }
    
    [global::ProtoBuf.ProtoMember(13, IsRequired = false, Name=@"guild_achievements", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(null)]
    public dkprotocol.JsonData guild_achievements { get; set; }
    
    [global::ProtoBuf.ProtoMember(14, IsRequired = false, Name=@"scheduled_tournaments", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(null)]
    public dkprotocol.JsonData scheduled_tournaments { get; set; }
    
    [global::ProtoBuf.ProtoMember(15, IsRequired = false, Name=@"leagues", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(null)]
    public dkprotocol.JsonData leagues { get; set; }
    
    [global::ProtoBuf.ProtoMember(16, IsRequired = false, Name=@"challenges", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(null)]
    public dkprotocol.JsonData challenges { get; set; }
    
    [global::ProtoBuf.ProtoMember(17, IsRequired = false, Name=@"quests", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(null)]
    public dkprotocol.JsonData quests { get; set; }
    /// <summary>
    /// Same extension store as in FulfillmentStatusNotification, kept separately for each message
    /// instance.
    /// </summary>
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
  }
  
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"FullDataSetResponse")]
  public partial class FullDataSetResponse : global::ProtoBuf.IExtensible
  {
    /// <summary>
    /// Required, so it is written even when false, unlike an optional bool that would be skipped at
    /// its default.
    /// </summary>
    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"up_to_date", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public bool up_to_date { get; set; }
    
    /// <summary>
    /// On the wire this field is independent of up_to_date; nothing in this class requires data to
    /// be set or cleared for either flag value.
    /// </summary>
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"data", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(null)]
    public dkprotocol.FullDataSet data { get; set; }
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
  }
  
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"GuildAchievement")]
  public partial class GuildAchievement : global::ProtoBuf.IExtensible
  {
    /// <summary>
    /// Optional with no DefaultValue; a null key is not written.
    /// </summary>
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"key", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public string key { get; set; }
    
    /// <summary>
    /// TwosComplement encodes the uint as a plain varint, and IsRequired keeps a rank of 0 on the
    /// wire even though the DefaultValue is also 0.
    /// </summary>
    [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name=@"rank", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(uint))]
    public uint rank { get; set; }
    
    /// <summary>
    /// Uses the same encoding and rule as rank, so a value of 0 is still written.
    /// </summary>
    [global::ProtoBuf.ProtoMember(3, IsRequired = true, Name=@"value", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(uint))]
    public uint value { get; set; }
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
  }
  
}
