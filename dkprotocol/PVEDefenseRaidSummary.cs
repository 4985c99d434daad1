/*
 * Protobuf-net message for one defense raid: a required raid_name and four optional unsigned
 * amounts, gold, stone, gem and dreadstone, numbered 2 to 5. Each amount is stored as a nullable
 * uint so that absent and zero can be told apart through its Specified property, though the getter
 * reports both as 0. ShouldSerialize checks that flag, so only amounts that were assigned or read
 * go on the wire.
 */
namespace dkprotocol {
  
  
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"PVEDefenseRaidSummary")]
  public class PVEDefenseRaidSummary : global::ProtoBuf.IExtensible
  {
    /// <summary>
    /// Required field 1 with no fallback in its getter; it is null on a new instance.
    /// </summary>
    private string _raid_name;
    private uint? _gold;
    private uint? _stone;
    private uint? _gem;
    private uint? _dreadstone;
    private global::ProtoBuf.IExtension extensionObject;
    
    public PVEDefenseRaidSummary() {}
    
    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"raid_name", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public string raid_name
    {
      get { return _raid_name; }
      set { _raid_name = value; }
    }
    
    /// <summary>
    /// Assigning 0 still counts as present, so gold = 0 writes field 2 with a one-byte value of 0.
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
      // Only acts when the requested state differs: goldSpecified = true on absent gold stores 0,
      // and false on present gold clears it; repeated calls change nothing.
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
    
    [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"gem", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public uint gem
    {
      get { return _gem ?? default(uint); }
      set { _gem = value; }
    }
    [global::System.ComponentModel.Browsable(false)]
    public bool gemSpecified
    {
      get { return _gem != null; }
      set { if (value == (_gem == null))_gem = value ? this.gem : (uint?)null; }
    }
    private bool ShouldSerializegem() { return gemSpecified; }
    private void Resetgem() { gemSpecified = false; }
    
    /// <summary>
    /// Field 5, with the same scheme as gold, stone and gem.
    /// </summary>
    [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"dreadstone", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public uint dreadstone
    {
      get { return _dreadstone ?? default(uint); }
      set { _dreadstone = value; }
    }
    [global::System.ComponentModel.Browsable(false)]
    public bool dreadstoneSpecified
    {
      get { return _dreadstone != null; }
      set { if (value == (_dreadstone == null))_dreadstone = value ? this.dreadstone : (uint?)null; }
    }
    private bool ShouldSerializedreadstone() { return dreadstoneSpecified; }
    private void Resetdreadstone() { dreadstoneSpecified = false; }
    
    /// <summary>
    /// Keeps any fields read with numbers other than 1 to 5, so a re-write carries them along.
    /// </summary>
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
    { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
  
}
