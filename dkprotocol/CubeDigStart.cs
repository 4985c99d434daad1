/*
 * Defines five protobuf messages that each identify one cube by a Coordinates sub-message in field
 * 1. Two of them add a required long in field 2: start_time on CubeDigStart and finish_time on
 * CubeAccelerated. The classes share no state and call nothing on one another, and each is
 * serialized on its own. Every declared field is required. Each class keeps any undeclared fields
 * it reads in its own extension slot, so they can be written back out unchanged.
 */
#pragma warning disable CS1591, CS0612, CS3021, IDE1006
namespace dkprotocol
{

    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = "CubeDigStart")]
    public partial class CubeDigStart : global::ProtoBuf.IExtensible
    {

        /// <summary>
        /// Stores the Coordinates reference exactly as assigned, so a later change to that same
        /// Coordinates instance shows through this property.
        /// </summary>
        private Coordinates _cube_position;
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = "cube_position", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public Coordinates cube_position
        {
            get { return _cube_position; }
            set { _cube_position = value; }
        }

        private long _start_time;
        /// <summary>
        /// Required, so it is written even when 0. The code gives no unit, and a negative value
        /// costs ten bytes as a TwosComplement varint.
        /// </summary>
        [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name = "start_time", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public long start_time
        {
            get { return _start_time; }
            set { _start_time = value; }
        }
        private global::ProtoBuf.IExtension extensionObject;
        /// <summary>
        /// With createIfMissing true, the holder is created on first use and stored through the ref
        /// field. With false, the existing holder or null is returned.
        /// </summary>
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }

    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = "CubeDigFinish")]
    public partial class CubeDigFinish : global::ProtoBuf.IExtensible
    {

        /// <summary>
        /// CubeDigFinish, CubeFilled and CubeDigCanceled each declare only this same field 1 of
        /// type Coordinates, so their encoded bytes are identical. A receiver must learn which of
        /// them it holds from context, not from the payload.
        /// </summary>
        private Coordinates _cube_position;
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = "cube_position", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public Coordinates cube_position
        {
            get { return _cube_position; }
            set { _cube_position = value; }
        }
        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }

    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = "CubeFilled")]
    public partial class CubeFilled : global::ProtoBuf.IExtensible
    {

        /// <summary>
        /// The same layout as CubeDigFinish: one required position and nothing else.
        /// </summary>
        private Coordinates _cube_position;
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = "cube_position", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public Coordinates cube_position
        {
            get { return _cube_position; }
            set { _cube_position = value; }
        }
        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }

    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = "CubeAccelerated")]
    public partial class CubeAccelerated : global::ProtoBuf.IExtensible
    {

        private Coordinates _cube_position;
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = "cube_position", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public Coordinates cube_position
        {
            get { return _cube_position; }
            set { _cube_position = value; }
        }

        private long _finish_time;
        /// <summary>
        /// Paired with the position in field 2, as start_time is on CubeDigStart. Being required, a
        /// finish_time of 0 is still sent.
        /// </summary>
        [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name = "finish_time", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public long finish_time
        {
            get { return _finish_time; }
            set { _finish_time = value; }
        }
        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }

    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = "CubeDigCanceled")]
    public partial class CubeDigCanceled : global::ProtoBuf.IExtensible
    {

        /// <summary>
        /// The same single-position layout again. Adding a field here would make this message's
        /// bytes differ from those of CubeDigFinish and CubeFilled.
        /// </summary>
        private Coordinates _cube_position;
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = "cube_position", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public Coordinates cube_position
        {
            get { return _cube_position; }
            set { _cube_position = value; }
        }
        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }

}

#pragma warning restore CS1591, CS0612, CS3021, IDE1006
