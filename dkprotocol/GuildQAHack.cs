/*
 * Defines a protobuf-net message that holds an optional nested GrantAchievement, which carries a
 * string key plus two unsigned counters. The outer field is a nested message and is written only
 * when it is non-null, while all three inner fields are required. Each class keeps an extension
 * object, so fields with undeclared tags survive a read-then-write round trip.
 */
namespace dkprotocol {
  using global::System;
  using global::System.Collections.Generic;
  using global::ProtoBuf;

  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"GuildQAHack")]
  public class GuildQAHack : global::ProtoBuf.IExtensible {
    public GuildQAHack() {}

    /// <summary>
    /// Null means the field is absent, and DefaultValue(null) lets protobuf-net skip writing it in
    /// that case.
    /// </summary>
    private GuildQAHack.GrantAchievement _grant_achievement = null;
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"grant_achievement", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(null)]
    public GuildQAHack.GrantAchievement grant_achievement {
      get { return _grant_achievement; }
      set { _grant_achievement = value; }
    }

    /// <summary>
    /// GetExtensionObject creates this lazily when createIfMissing is true. It holds fields read
    /// off the wire whose tags this class does not declare.
    /// </summary>
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }

      [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"GrantAchievement")]
      public class GrantAchievement : global::ProtoBuf.IExtensible {
        public GrantAchievement() {}

        private string _key;
        /// <summary>
        /// Because the field is required, protobuf-net writes it even when it holds the default.
        /// DataFormat.Default encodes strings as length-prefixed UTF-8.
        /// </summary>
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"key", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public string key {
          get { return _key; }
          set { _key = value; }
        }

        private uint _rank;
        /// <summary>
        /// TwosComplement on a uint means a plain varint, so 5 takes one byte and 300 takes two.
        /// </summary>
        [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name=@"rank", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public uint rank {
          get { return _rank; }
          set { _rank = value; }
        }

        private uint _progress;
        [global::ProtoBuf.ProtoMember(3, IsRequired = true, Name=@"progress", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public uint progress {
          get { return _progress; }
          set { _progress = value; }
        }

        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
          { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
      }
  
  }

}
