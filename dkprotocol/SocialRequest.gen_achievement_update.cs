/*
 * Defines AchievementUpdate, which pairs a required string key with a required unsigned value and
 * an optional rank. A nullable field tracks whether rank is present, so a rank that was set to 0
 * differs from no rank at all.
 */
using System;
namespace dkprotocol
{
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"AchievementUpdate")]
  public partial class AchievementUpdate : global::ProtoBuf.IExtensible
  {
    private string _key;
    private uint _value;
    private uint? _rank;
    private global::ProtoBuf.IExtension extensionObject;
    
    public AchievementUpdate() {}
    
    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"key", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public string key
    {
      get { return _key; }
      set { _key = value; }
    }
    
    [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name=@"value", DataFormat = global::ProtoBuf.DataFormat.ZigZag)]
    public uint value
    {
      // Inside the setter, value is the implicit setter parameter, not this property, so this line
      // stores the assigned number.
      get { return _value; }
      set { _value = value; }
    }
    
    [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"rank", DataFormat = global::ProtoBuf.DataFormat.ZigZag)]
    public uint rank
    {
      // Reads 0 for an unset rank, the same as for a rank explicitly set to 0; use rankSpecified
      // to tell them apart.
      get { return _rank ?? default(uint); }
      set { _rank = value; }
    }
    [global::System.ComponentModel.Browsable(false)]
    public bool rankSpecified
    {
      get { return _rank != null; }
      // Setting true on an unset rank stores 0 and marks it present. Setting false drops any rank
      // so field 3 is skipped.
      set { if (value == (_rank == null)) _rank = value ? this.rank : (uint?)null; }
    }
    private bool ShouldSerializerank() { return rankSpecified; }
    private void Resetrank() { rankSpecified = false; }
    
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
    { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
  
}
