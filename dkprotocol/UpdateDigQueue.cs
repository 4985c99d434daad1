/*
 * Defines Coordinates, a pair of required int values x and y, and UpdateDigQueue, which pairs a
 * required bool with a repeated list of Coordinates. Coordinates is also the position type held by
 * each cube message, so any change to its field numbers or types changes the encoding of all of
 * them as well.
 */
#pragma warning disable CS1591, CS0612, CS3021, IDE1006
namespace dkprotocol
{

    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = "Coordinates")]
    public partial class Coordinates : global::ProtoBuf.IExtensible
    {
        private int _x;
        /// <summary>
        /// Required, so 0 is still written. Negative positions cost more: as a TwosComplement
        /// varint, x = -1 takes ten bytes, while x = 1 takes one.
        /// </summary>
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = "x", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int x
        {
            get { return _x; }
            set { _x = value; }
        }
        private int _y;
        [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name = "y", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int y
        {
            get { return _y; }
            set { _y = value; }
        }
        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }

    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = "UpdateDigQueue")]
    public partial class UpdateDigQueue : global::ProtoBuf.IExtensible
    {
        /// <summary>
        /// Required, so a false value is still written as a one-byte varint 0.
        /// </summary>
        private bool _new_value;
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = "new_value", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public bool new_value
        {
            get { return _new_value; }
            set { _new_value = value; }
        }
        /// <summary>
        /// Has no setter. protobuf-net fills the list by adding decoded items, so deserializing
        /// into an instance that already has entries appends to them. The list is not packed: each
        /// entry is written as its own field-2 record in list order, duplicates are kept, and an
        /// empty list writes nothing.
        /// </summary>
        private readonly global::System.Collections.Generic.List<Coordinates> _cube_positions = new global::System.Collections.Generic.List<Coordinates>();
        [global::ProtoBuf.ProtoMember(2, Name = "cube_positions", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public global::System.Collections.Generic.List<Coordinates> cube_positions
        {
            get { return _cube_positions; }
        }

        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }

}

#pragma warning restore CS1591, CS0612, CS3021, IDE1006
