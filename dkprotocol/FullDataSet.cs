/*
 * Protobuf-net message bundling one required JsonData (core), six repeated lists and ten optional
 * JsonData fields numbered 8 to 17. The lists are created with the object, exposed without setters
 * and filled in place when a message is read, so they are never null, and an empty list writes
 * nothing. The optional members default to null, and a null member is left out of the output.
 */
namespace dkprotocol {
  
  
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"FullDataSet")]
  public class FullDataSet : global::ProtoBuf.IExtensible
  {
    
    public FullDataSet() {}
    
    /// <summary>
    /// Required field 1; unlike the optional members below, it has no initializer, so a new
    /// instance holds null here until one is set.
    /// </summary>
    private JsonData _core;
    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"core", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public JsonData core
    {
      get { return _core; }
      set { _core = value; }
    }
    /// <summary>
    /// Each element is a separate JsonData message repeated under field 2. A read appends to this
    /// list, so merging into an instance that already holds items keeps the old ones.
    /// </summary>
    private readonly global::System.Collections.Generic.List<JsonData> _creatures = new global::System.Collections.Generic.List<JsonData>();
    [global::ProtoBuf.ProtoMember(2, Name=@"creatures", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public global::System.Collections.Generic.List<JsonData> creatures
    {
      get { return _creatures; }
    }
  
    private readonly global::System.Collections.Generic.List<JsonData> _buildings = new global::System.Collections.Generic.List<JsonData>();
    [global::ProtoBuf.ProtoMember(3, Name=@"buildings", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public global::System.Collections.Generic.List<JsonData> buildings
    {
      get { return _buildings; }
    }
  
    /// <summary>
    /// Field 4; the list object itself can't be replaced, only cleared or added to, since the
    /// property has no setter.
    /// </summary>
    private readonly global::System.Collections.Generic.List<JsonData> _spells = new global::System.Collections.Generic.List<JsonData>();
    [global::ProtoBuf.ProtoMember(4, Name=@"spells", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public global::System.Collections.Generic.List<JsonData> spells
    {
      get { return _spells; }
    }
  
    /// <summary>
    /// Field 5, one JsonData per entry, written in list order.
    /// </summary>
    private readonly global::System.Collections.Generic.List<JsonData> _statuses = new global::System.Collections.Generic.List<JsonData>();
    [global::ProtoBuf.ProtoMember(5, Name=@"statuses", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public global::System.Collections.Generic.List<JsonData> statuses
    {
      get { return _statuses; }
    }
  
    /// <summary>
    /// Field 6 holds typed summary messages rather than raw JSON, each with its own required name.
    /// </summary>
    private readonly global::System.Collections.Generic.List<PVEDefenseRaidSummary> _defense_raids = new global::System.Collections.Generic.List<PVEDefenseRaidSummary>();
    [global::ProtoBuf.ProtoMember(6, Name=@"defense_raids", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public global::System.Collections.Generic.List<PVEDefenseRaidSummary> defense_raids
    {
      get { return _defense_raids; }
    }
  
    /// <summary>
    /// Field 7 holds PVEAttackRaidSummary messages, which carry a dungeon name and immortal_type
    /// instead of gem and dreadstone.
    /// </summary>
    private readonly global::System.Collections.Generic.List<PVEAttackRaidSummary> _attack_raids = new global::System.Collections.Generic.List<PVEAttackRaidSummary>();
    [global::ProtoBuf.ProtoMember(7, Name=@"attack_raids", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public global::System.Collections.Generic.List<PVEAttackRaidSummary> attack_raids
    {
      get { return _attack_raids; }
    }
  
    /// <summary>
    /// Optional fields 8 to 17 all share one shape: a JsonData reference whose null default leaves
    /// the field unwritten. No Specified property exists, so null is the only sign of absence.
    /// </summary>
    private JsonData _boosts = null;
    [global::ProtoBuf.ProtoMember(8, IsRequired = false, Name=@"boosts", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(null)]
    public JsonData boosts
    {
      get { return _boosts; }
      set { _boosts = value; }
    }
  
    private JsonData _achievements = null;
    [global::ProtoBuf.ProtoMember(9, IsRequired = false, Name=@"achievements", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(null)]
    public JsonData achievements
    {
      get { return _achievements; }
      set { _achievements = value; }
    }
  
    private JsonData _store = null;
    [global::ProtoBuf.ProtoMember(10, IsRequired = false, Name=@"store", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(null)]
    public JsonData store
    {
      get { return _store; }
      set { _store = value; }
    }
  
    /// <summary>
    /// Named in camel case, unlike the other members; the number 11, not the name, is what goes on
    /// the wire.
    /// </summary>
    private JsonData _guildPerks = null;
    [global::ProtoBuf.ProtoMember(11, IsRequired = false, Name=@"guildPerks", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(null)]
    public JsonData guildPerks
    {
      get { return _guildPerks; }
      set { _guildPerks = value; }
    }
  
    private JsonData _scheduled_events = null;
    [global::ProtoBuf.ProtoMember(12, IsRequired = false, Name=@"scheduled_events", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(null)]
    public JsonData scheduled_events
    {
      get { return _scheduled_events; }
      set { _scheduled_events = value; }
    }
  
    private JsonData _guild_achievements = null;
    [global::ProtoBuf.ProtoMember(13, IsRequired = false, Name=@"guild_achievements", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(null)]
    public JsonData guild_achievements
    {
      get { return _guild_achievements; }
      set { _guild_achievements = value; }
    }
  
    private JsonData _scheduled_tournaments = null;
    [global::ProtoBuf.ProtoMember(14, IsRequired = false, Name=@"scheduled_tournaments", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(null)]
    public JsonData scheduled_tournaments
    {
      get { return _scheduled_tournaments; }
      set { _scheduled_tournaments = value; }
    }
  
    private JsonData _leagues = null;
    [global::ProtoBuf.ProtoMember(15, IsRequired = false, Name=@"leagues", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(null)]
    public JsonData leagues
    {
      get { return _leagues; }
      set { _leagues = value; }
    }
  
    private JsonData _challenges = null;
    [global::ProtoBuf.ProtoMember(16, IsRequired = false, Name=@"challenges", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(null)]
    public JsonData challenges
    {
      get { return _challenges; }
      set { _challenges = value; }
    }
  
    /// <summary>
    /// Last member, field 17; a new member needs a number not already used by 1 to 17 here.
    /// </summary>
    private JsonData _quests = null;
    [global::ProtoBuf.ProtoMember(17, IsRequired = false, Name=@"quests", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(null)]
    public JsonData quests
    {
      get { return _quests; }
      set { _quests = value; }
    }
    /// <summary>
    /// Holds fields read from the wire that match none of the numbers 1 to 17, so they can be
    /// written back out.
    /// </summary>
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
    { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
  
}
