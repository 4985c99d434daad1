/*
 * Defines PurchaseGold, a message whose single member is a required unsigned amount sent as field
 * 1 with ZigZag data format.
 */
using System;
namespace dkprotocol
{
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"PurchaseGold")]
  public partial class PurchaseGold : global::ProtoBuf.IExtensible
  {
    /// <summary>
    /// Starts at 0 and, being required, is written even when left at 0.
    /// </summary>
    private uint _amount;
    private global::ProtoBuf.IExtension extensionObject;
    
    public PurchaseGold() {}
    
    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"amount", DataFormat = global::ProtoBuf.DataFormat.ZigZag)]
    public uint amount
    {
      get { return _amount; }
      set { _amount = value; }
    }
    
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
    { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
  
}
