/*
 * Defines the boost purchase exchange. PurchaseBoost names a boost by boost_id, and
 * PurchaseBoostResponse echoes that id with a granted flag, a required start_time, an optional
 * end_time and cooldown, and a list of BoostTypeUpdate entries. Each BoostTypeUpdate gives a
 * boost_type with a required end_time and an optional start_time. Optional numbers live in
 * nullable fields, each with a Specified property plus ShouldSerialize and Reset methods that
 * protobuf-net uses to decide whether to write the field and to clear it.
 */
using System;
using System.Collections.Generic;
namespace dkprotocol
{
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"PurchaseBoost")]
  public partial class PurchaseBoost : global::ProtoBuf.IExtensible
  {
    /// <summary>
    /// Unsigned id sent as field 1; required, so 0 is still written.
    /// </summary>
    private uint _boost_id;
    private global::ProtoBuf.IExtension extensionObject;
    
    public PurchaseBoost() {}
    
    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"boost_id", DataFormat = global::ProtoBuf.DataFormat.ZigZag)]
    public uint boost_id
    {
      get { return _boost_id; }
      set { _boost_id = value; }
    }
    
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
    { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
  
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"PurchaseBoostResponse")]
  public partial class PurchaseBoostResponse : global::ProtoBuf.IExtensible
  {
    private uint _boost_id;
    private bool _granted;
    /// <summary>
    /// Readonly and created here, so updated_boosts is never null. With no setter, entries are
    /// added to this list, and an empty list writes no field 3 at all.
    /// </summary>
    private readonly List<dkprotocol.PurchaseBoostResponse.BoostTypeUpdate> _updated_boosts = new List<dkprotocol.PurchaseBoostResponse.BoostTypeUpdate>();
    /// <summary>
    /// Required, unlike end_time and cooldown, so it is present in every serialized response.
    /// </summary>
    private ulong _start_time;
    /// <summary>
    /// Null marks end_time absent. The public getter turns that into 0, so check end_timeSpecified
    /// before treating 0 as a real time.
    /// </summary>
    private ulong? _end_time;
    private ulong? _cooldown;
    private global::ProtoBuf.IExtension extensionObject;
    
    public PurchaseBoostResponse() {}
    
    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"boost_id", DataFormat = global::ProtoBuf.DataFormat.ZigZag)]
    public uint boost_id
    {
      get { return _boost_id; }
      set { _boost_id = value; }
    }
    
    [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name=@"granted", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public bool granted
    {
      get { return _granted; }
      set { _granted = value; }
    }
    
    [global::ProtoBuf.ProtoMember(3, Name=@"updated_boosts", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public List<dkprotocol.PurchaseBoostResponse.BoostTypeUpdate> updated_boosts
    {
      get { return _updated_boosts; }
    }
    
    [global::ProtoBuf.ProtoMember(4, IsRequired = true, Name=@"start_time", DataFormat = global::ProtoBuf.DataFormat.ZigZag)]
    public ulong start_time
    {
      get { return _start_time; }
      set { _start_time = value; }
    }
    
    [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"end_time", DataFormat = global::ProtoBuf.DataFormat.ZigZag)]
    public ulong end_time
    {
      get { return _end_time ?? default(ulong); }
      set { _end_time = value; }
    }
    [global::System.ComponentModel.Browsable(false)]
    public bool end_timeSpecified
    {
      get { return _end_time != null; }
      // For example, with _end_time null, setting end_timeSpecified to true stores 0. With
      // _end_time at 1500, setting it to false returns it to null, while setting it to true leaves
      // 1500.
      set { if (value == (_end_time == null)) _end_time = value ? this.end_time : (ulong?)null; }
    }
    /// <summary>
    /// protobuf-net finds this by its ShouldSerialize-plus-member-name pattern to decide whether to
    /// write field 5, so renaming the property without it changes what is sent.
    /// </summary>
    private bool ShouldSerializeend_time() { return end_timeSpecified; }
    /// <summary>
    /// Clears end_time back to absent through the Specified setter rather than setting it to 0.
    /// </summary>
    private void Resetend_time() { end_timeSpecified = false; }
    
    [global::ProtoBuf.ProtoMember(6, IsRequired = false, Name=@"cooldown", DataFormat = global::ProtoBuf.DataFormat.ZigZag)]
    public ulong cooldown
    {
      get { return _cooldown ?? default(ulong); }
      set { _cooldown = value; }
    }
    [global::System.ComponentModel.Browsable(false)]
    public bool cooldownSpecified
    {
      get { return _cooldown != null; }
      // Same rule as end_timeSpecified: true on an unset cooldown stores 0, and false clears it.
      set { if (value == (_cooldown == null)) _cooldown = value ? this.cooldown : (ulong?)null; }
    }
    private bool ShouldSerializecooldown() { return cooldownSpecified; }
    private void Resetcooldown() { cooldownSpecified = false; }
    
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
    { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"BoostTypeUpdate")]
    public partial class BoostTypeUpdate : global::ProtoBuf.IExtensible
    {
      /// <summary>
      /// Required field 1 of each update; unsigned and 0 by default.
      /// </summary>
      private uint _boost_type;
      private ulong _end_time;
      /// <summary>
      /// Optional here, while end_time is required. An update may carry only an end, and start_time
      /// then reads as 0 with start_timeSpecified false.
      /// </summary>
      private ulong? _start_time;
      private global::ProtoBuf.IExtension extensionObject;
      
      public BoostTypeUpdate() {}
      
      [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"boost_type", DataFormat = global::ProtoBuf.DataFormat.ZigZag)]
      public uint boost_type
      {
        get { return _boost_type; }
        set { _boost_type = value; }
      }
      
      [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name=@"end_time", DataFormat = global::ProtoBuf.DataFormat.ZigZag)]
      public ulong end_time
      {
        get { return _end_time; }
        set { _end_time = value; }
      }
      
      [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"start_time", DataFormat = global::ProtoBuf.DataFormat.ZigZag)]
      public ulong start_time
      {
        get { return _start_time ?? default(ulong); }
        set { _start_time = value; }
      }
      [global::System.ComponentModel.Browsable(false)]
      public bool start_timeSpecified
      {
        get { return _start_time != null; }
        set { if (value == (_start_time == null)) _start_time = value ? this.start_time : (ulong?)null; }
      }
      private bool ShouldSerializestart_time() { return start_timeSpecified; }
      private void Resetstart_time() { start_timeSpecified = false; }
      
      global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
  
  }
}
