/*
 * Defines a protobuf message with three optional fields: two nested messages (ForceScheduledRaid
 * with a long time, ForcePvpRaid with a ulong player_id) and a uint tournament_points_scored. The
 * nested messages are held by reference, so a null one is left off the wire. The uint uses a
 * nullable backing field so that "not set" and "set to 0" stay distinct. Unknown fields that are
 * read in are kept in each class's own extension slot.
 */
#pragma warning disable CS1591, CS0612, CS3021, IDE1006
namespace dkprotocol
{

    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = "CombatSimQAHack")]
    public partial class CombatSimQAHack : global::ProtoBuf.IExtensible
    {

        /// <summary>
        /// A null value means the field is absent. protobuf-net writes no entry for a null
        /// sub-message, and the DefaultValue of null matches that.
        /// </summary>
        private CombatSimQAHack.ForceScheduledRaid _force_scheduled_raid = null;
        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name = "force_scheduled_raid", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue((string)null)]
        public CombatSimQAHack.ForceScheduledRaid force_scheduled_raid
        {
            get { return _force_scheduled_raid; }
            set { _force_scheduled_raid = value; }
        }

        private CombatSimQAHack.ForcePvpRaid _force_pvp_raid = null;
        [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name = "force_pvp_raid", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue((string)null)]
        public CombatSimQAHack.ForcePvpRaid force_pvp_raid
        {
            get { return _force_pvp_raid; }
            set { _force_pvp_raid = value; }
        }

        /// <summary>
        /// Nullable so that presence is tracked apart from the value. Null means not set, and the
        /// public getter then reports 0.
        /// </summary>
        private uint? _tournament_points_scored;
        [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name = "tournament_points_scored", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public uint tournament_points_scored
        {
            get { return _tournament_points_scored ?? default(uint); }
            set { _tournament_points_scored = value; }
        }
        [global::System.ComponentModel.Browsable(false)]
        public bool tournament_points_scoredSpecified
        {
            get { return _tournament_points_scored != null; }
            // The assignment runs only when the requested state differs from the current one. For
            // example, with the field unset, setting this to true stores the getter's 0, so a 0 is
            // then written. Setting it to false clears the value. Setting true when a value such
            // as 7 is already present leaves 7 untouched.
            set { if (value == (_tournament_points_scored == null)) _tournament_points_scored = value ? this.tournament_points_scored : (uint?)null; }
        }
        /// <summary>
        /// protobuf-net looks up ShouldSerialize plus the member name by convention to decide
        /// whether to emit field 3, so only a present value is written.
        /// </summary>
        private bool ShouldSerializetournament_points_scored() { return tournament_points_scoredSpecified; }
        /// <summary>
        /// Clears presence by way of the Specified setter, which leaves the getter reporting 0
        /// again.
        /// </summary>
        private void Resettournament_points_scored() { tournament_points_scoredSpecified = false; }

        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);

        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = "ForceScheduledRaid")]
        public partial class ForceScheduledRaid : global::ProtoBuf.IExtensible
        {
            private long _time;
            /// <summary>
            /// Required inside the nested message: time is always written, 0 included. As a
            /// TwosComplement varint, any negative value takes ten bytes.
            /// </summary>
            [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = "time", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            public long time
            {
                get { return _time; }
                set { _time = value; }
            }
            private global::ProtoBuf.IExtension extensionObject;
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
                => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
        }

        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = "ForcePvpRaid")]
        public partial class ForcePvpRaid : global::ProtoBuf.IExtensible
        {
            private ulong _player_id;
            /// <summary>
            /// Required and unsigned. Values below 128 encode in one byte, and the full 64-bit
            /// range needs up to ten.
            /// </summary>
            [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = "player_id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            public ulong player_id
            {
                get { return _player_id; }
                set { _player_id = value; }
            }
            private global::ProtoBuf.IExtension extensionObject;
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
                => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
        }

    }

}

#pragma warning restore CS1591, CS0612, CS3021, IDE1006
