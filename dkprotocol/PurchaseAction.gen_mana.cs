/*
 * Defines PurchaseMana. Its only field, amount, is optional, unlike the required amount of
 * PurchaseGold and PurchaseStone. A nullable backing field records whether amount was set.
 */
using System;
namespace dkprotocol
{
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"PurchaseMana")]
  public partial class PurchaseMana : global::ProtoBuf.IExtensible
  {
    /// <summary>
    /// Null means no amount is sent; the getter then reads 0.
    /// </summary>
    private uint? _amount;
    private global::ProtoBuf.IExtension extensionObject;
    
    public PurchaseMana() {}
    
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"amount", DataFormat = global::ProtoBuf.DataFormat.ZigZag)]
    public uint amount
    {
      get { return _amount ?? default(uint); }
      set { _amount = value; }
    }
    [global::System.ComponentModel.Browsable(false)]
    public bool amountSpecified
    {
      get { return _amount != null; }
      // Setting amountSpecified to true while unset stores 0. Setting it to false clears any
      // amount, for example 50, back to null so it is left off the wire.
      set { if (value == (_amount == null)) _amount = value ? this.amount : (uint?)null; }
    }
    private bool ShouldSerializeamount() { return amountSpecified; }
    private void Resetamount() { amountSpecified = false; }
    
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
    { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
  
}
