/*
 * Defines a request whose only field is an optional bool. Presence is tracked by whether the
 * nullable backing field is null, so an unset message serializes to no bytes unless extension data
 * was kept.
 */
using System;
#pragma warning disable CS1591, CS0612, NX8019, NX8000
namespace dkprotocol
{
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"GuildServerStatusRequest")]
    public class GuildServerStatusRequest : global::ProtoBuf.IExtensible
    {
        [global::System.ComponentModel.Browsable(false)]
        public bool dummySpecified
        {
            get => _dummy != null;
            set 
            {
                // Acts only when presence would change: setting true on an absent field stores
                // dummy's current read, false, and setting false clears the field back to null.
                if (value == (_dummy == null)) _dummy = value ? dummy : (bool?) null;
            }
        }
        private bool ShouldSerializedummy() => dummySpecified;
        private void Resetdummy() => dummySpecified = false;
        
        private bool? _dummy = default;
        private global::ProtoBuf.IExtension extensionObject;
        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"dummy", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public bool dummy
        {
            // Absent reads as false, the same as an explicit false, so use dummySpecified to tell
            // them apart.
            get => _dummy ?? default(bool);
            set => _dummy = value;
        }
        private global::ProtoBuf.IExtension GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing) 
            => GetExtensionObject(createIfMissing);
    }

}

#pragma warning restore CS1591, CS0612, NX8019, NX8000
