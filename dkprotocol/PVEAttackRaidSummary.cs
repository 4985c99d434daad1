/*
 * Protobuf-net message for one attack raid: a required dungeon_name plus optional gold, stone and
 * immortal_type. The optional members use a nullable-field scheme in which null means absent and
 * getters fall back to 0 or an empty string. The Specified and ShouldSerialize members decide
 * whether each optional field is written.
 */
namespace dkprotocol {
  
  
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"PVEAttackRaidSummary")]
  public class PVEAttackRaidSummary : global::ProtoBuf.IExtensible
  {
    /// <summary>
    /// Required, and its getter has no fallback, so it returns null until assigned.
    /// </summary>
    private string _dungeon_name;
    private uint? _gold;
    private uint? _stone;
    private string _immortal_type;
    private global::ProtoBuf.IExtension extensionObject;
    
    public PVEAttackRaidSummary() {}
    
    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"dungeon_name", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public string dungeon_name
    {
      get { return _dungeon_name; }
      set { _dungeon_name = value; }
    }
    
    /// <summary>
    /// Unsigned varint: a gold value of 300 is written as two bytes after the tag, while 0 to 127
    /// fit in one.
    /// </summary>
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"gold", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public uint gold
    {
      get { return _gold ?? default(uint); }
      set { _gold = value; }
    }
    [global::System.ComponentModel.Browsable(false)]
    public bool goldSpecified
    {
      get { return _gold != null; }
      // Setting true on absent gold stores 0 and marks it present; setting false on present gold
      // discards the amount.
      set { if (value == (_gold == null))_gold = value ? this.gold : (uint?)null; }
    }
    private bool ShouldSerializegold() { return goldSpecified; }
    private void Resetgold() { goldSpecified = false; }
    
    [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"stone", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public uint stone
    {
      get { return _stone ?? default(uint); }
      set { _stone = value; }
    }
    [global::System.ComponentModel.Browsable(false)]
    public bool stoneSpecified
    {
      get { return _stone != null; }
      set { if (value == (_stone == null))_stone = value ? this.stone : (uint?)null; }
    }
    private bool ShouldSerializestone() { return stoneSpecified; }
    private void Resetstone() { stoneSpecified = false; }
    
    [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"immortal_type", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public string immortal_type
    {
      // Absent reads as an empty string, so an empty immortal_type and no immortal_type differ
      // only in immortal_typeSpecified.
      get { return _immortal_type ?? ""; }
      set { _immortal_type = value; }
    }
    [global::System.ComponentModel.Browsable(false)]
    public bool immortal_typeSpecified
    {
      get { return _immortal_type != null; }
      set { if (value == (_immortal_type == null)) _immortal_type = value ? this.immortal_type : (string)null; }
    }
    private bool ShouldSerializeimmortal_type() { return immortal_typeSpecified; }
    private void Resetimmortal_type() { immortal_typeSpecified = false; }
    
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
    { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
  
}
