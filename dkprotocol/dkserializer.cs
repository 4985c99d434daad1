/*
 * Serializes and deserializes a set of protocol message classes in the protobuf wire format, with
 * one static Write and one static Read overload per message type on this TypeModel subclass. Each
 * Write emits fields in ascending field number. It skips null strings, null nested messages and
 * optional values whose Specified flag is false, then appends any unknown fields kept from an
 * earlier read. Each Read loops over field headers until the reader reports the end of the current
 * message, creates the target object on the first field if none was passed in, and stores
 * unrecognised field numbers in that object's extension data. Nested and repeated messages call
 * the matching overloads between StartSubItem and EndSubItem, so the calls recurse in the same
 * shape as the message nesting.
 */
using dkprotocol;

public sealed partial class dkserializer : ProtoBuf.Meta.TypeModel {
    static readonly System.Collections.Generic.Dictionary<System.Type, int>
        knownTypes;
    static void Write(AccelerateSummon a, ProtoBuf.ProtoWriter b) {
        // Only the exact declared type is accepted; a derived instance throws here, since only the
        // fields listed below would be written. A null argument fails earlier, at the GetType
        // call, which is why the nested writes further down test for null before recursing.
        if ((object)((object)a).GetType() != (object)typeof(AccelerateSummon)) ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(AccelerateSummon), ((object)a).GetType());
        string c = a.creature_type;
        // A null string writes nothing, so field 1 is simply absent on the wire; an empty string
        // still writes a header and a zero length. The tag byte for field 1 with the String wire
        // type is (1 << 3) | 2 = 0x0A.
        if (c == null) {
        }
        else {
ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.String, b);
            ProtoBuf.ProtoWriter.WriteString(c, b);
        }
        long d = a.finish_time;
        // finish_time is written unconditionally, even when zero, with tag (2 << 3) | 0 = 0x10. As
        // a plain int64 varint, a negative value such as -1 takes ten bytes.
        ProtoBuf.ProtoWriter.WriteFieldHeader(2, ProtoBuf.WireType.Variant, b);
        ProtoBuf.ProtoWriter.WriteInt64(d, b);
// Unknown fields captured by Read are re-emitted after the known ones, so a decode and re-encode
// keeps data this class does not model.
ProtoBuf.ProtoWriter.AppendExtensionData(a, b);
    }

    /// <summary>
    /// Merges fields into a when it is non-null; otherwise it builds a new instance lazily. Every
    /// path returns a non-null object, even for an empty message.
    /// </summary>
    static AccelerateSummon Read(AccelerateSummon a, ProtoBuf.ProtoReader b) {
        int c;
// ReadFieldHeader returns 0 at the end of the stream or of the enclosing sub-item, which ends the
// loop. Each recognised field number is handled in its own branch, which then continues to the
// next header.
while ((c = b.ReadFieldHeader()) > 0) {
            if (c != 1) {
            } else{
                // NoteObject registers the new instance with the reader before any field is set on
                // it. It is called only for objects this method creates, not for an instance
                // passed in by the caller.
                if ((object)a == null) {
                    AccelerateSummon d = new AccelerateSummon();
                    ProtoBuf.ProtoReader.NoteObject(d, b);
                    a = d;
                }AccelerateSummon e = a; string f = b.ReadString(); if (f != null) {
                    e.creature_type = f;
                } else{
                }
                continue;
            }
            if (c != 2) {
            } else{
                if ((object)a == null) {
                    AccelerateSummon g = new AccelerateSummon();
                    ProtoBuf.ProtoReader.NoteObject(g, b);
                    a = g;
                }
// Read as a signed 64-bit varint to match WriteInt64 in Write; reading it as unsigned would turn
// -1 into 18446744073709551615.
a.finish_time = b.ReadInt64();
                continue;
            }
// Any other field number, for example 3, is not dropped: the object is created if needed, and the
// raw field is kept as extension data for the next Write.
if ((object)a == null) {
                AccelerateSummon h = new AccelerateSummon();
                ProtoBuf.ProtoReader.NoteObject(h, b);
                a = h;
            }
b.AppendExtensionData(a);
        }
        // An empty payload never enters the loop, so this creates a default instance rather than
        // returning null.
        if ((object)a == null) {
            AccelerateSummon i = new AccelerateSummon();
            ProtoBuf.ProtoReader.NoteObject(i, b);
            a = i;
        }

return a;
    }

    /// <summary>
    /// The message carries a single optional string on field 1; a null key produces an empty
    /// message body apart from any extension data.
    /// </summary>
    static void Write(AchievementRewardClaimed a, ProtoBuf.ProtoWriter b) {
        if ((object)((object)a).GetType() != (object)typeof(AchievementRewardClaimed)) ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(AchievementRewardClaimed), ((object)a).GetType());
        string c = a.key;
        if (c == null) {
        }
        else {
ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.String, b);
            ProtoBuf.ProtoWriter.WriteString(c, b);
        }
ProtoBuf.ProtoWriter.AppendExtensionData(a, b);
    }

    /// <summary>
    /// Reading an empty message returns a new object whose key keeps its initial value, because
    /// nothing is assigned to it.
    /// </summary>
    static AchievementRewardClaimed Read(AchievementRewardClaimed a, ProtoBuf.ProtoReader b) {
        int c;
while ((c = b.ReadFieldHeader()) > 0) {
            if (c != 1) {
            } else{
                if ((object)a == null) {
                    AchievementRewardClaimed d = new AchievementRewardClaimed();
                    ProtoBuf.ProtoReader.NoteObject(d, b);
                    a = d;
                }AchievementRewardClaimed e = a; string f = b.ReadString(); if (f != null) {
                    e.key = f;
                } else{
                }
                continue;
            }
if ((object)a == null) {
                AchievementRewardClaimed g = new AchievementRewardClaimed();
                ProtoBuf.ProtoReader.NoteObject(g, b);
                a = g;
            }
b.AppendExtensionData(a);
        }
        if ((object)a == null) {
            AchievementRewardClaimed h = new AchievementRewardClaimed();
            ProtoBuf.ProtoReader.NoteObject(h, b);
            a = h;
        }

return a;
    }

    /// <summary>
    /// Wire-identical to AchievementRewardClaimed, with one string on field 1, so bytes written by
    /// either Write can be read by the other's Read.
    /// </summary>
    static void Write(AchievementUnlockProcessed a, ProtoBuf.ProtoWriter b) {
        if ((object)((object)a).GetType() != (object)typeof(AchievementUnlockProcessed)) ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(AchievementUnlockProcessed), ((object)a).GetType());
        string c = a.key;
        if (c == null) {
        }
        else {
ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.String, b);
            ProtoBuf.ProtoWriter.WriteString(c, b);
        }
ProtoBuf.ProtoWriter.AppendExtensionData(a, b);
    }

    /// <summary>
    /// Follows the same lazy-create, dispatch and extension-data pattern as the other Read
    /// overloads; any field other than 1 ends up in extension data.
    /// </summary>
    static AchievementUnlockProcessed Read(AchievementUnlockProcessed a, ProtoBuf.ProtoReader b) {
        int c;
while ((c = b.ReadFieldHeader()) > 0) {
            if (c != 1) {
            } else{
                if ((object)a == null) {
                    AchievementUnlockProcessed d = new AchievementUnlockProcessed();
                    ProtoBuf.ProtoReader.NoteObject(d, b);
                    a = d;
                }AchievementUnlockProcessed e = a; string f = b.ReadString(); if (f != null) {
                    e.key = f;
                } else{
                }
                continue;
            }
if ((object)a == null) {
                AchievementUnlockProcessed g = new AchievementUnlockProcessed();
                ProtoBuf.ProtoReader.NoteObject(g, b);
                a = g;
            }
b.AppendExtensionData(a);
        }
        if ((object)a == null) {
            AchievementUnlockProcessed h = new AchievementUnlockProcessed();
            ProtoBuf.ProtoReader.NoteObject(h, b);
            a = h;
        }

return a;
    }

    static void Write(AchievementUpdate a, ProtoBuf.ProtoWriter b) {
        if ((object)((object)a).GetType() != (object)typeof(AchievementUpdate)) ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(AchievementUpdate), ((object)a).GetType());
        string c = a.key;
        if (c == null) {
        }
        else {
ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.String, b);
            ProtoBuf.ProtoWriter.WriteString(c, b);
        }
        // value is always written, so 0 still produces the two bytes 0x10 0x00 rather than being
        // omitted.
        uint d = a.value;
        ProtoBuf.ProtoWriter.WriteFieldHeader(2, ProtoBuf.WireType.Variant, b);
        ProtoBuf.ProtoWriter.WriteUInt32(d, b);
        // rank is written only when rankSpecified is true: rank 0 with the flag set is sent as
        // 0x18 0x00, while rank 5 with the flag cleared is dropped.
        if (a.rankSpecified) {
            uint e = a.rank;
            ProtoBuf.ProtoWriter.WriteFieldHeader(3, ProtoBuf.WireType.Variant, b);
            ProtoBuf.ProtoWriter.WriteUInt32(e, b);
        }
ProtoBuf.ProtoWriter.AppendExtensionData(a, b);
    }

    static AchievementUpdate Read(AchievementUpdate a, ProtoBuf.ProtoReader b) {
        int c;
while ((c = b.ReadFieldHeader()) > 0) {
            if (c != 1) {
            } else{
                if ((object)a == null) {
                    AchievementUpdate d = new AchievementUpdate();
                    ProtoBuf.ProtoReader.NoteObject(d, b);
                    a = d;
                }AchievementUpdate e = a; string f = b.ReadString(); if (f != null) {
                    e.key = f;
                } else{
                }
                continue;
            }
            if (c != 2) {
            } else{
                if ((object)a == null) {
                    AchievementUpdate g = new AchievementUpdate();
                    ProtoBuf.ProtoReader.NoteObject(g, b);
                    a = g;
                }
// Read with ReadUInt32 to match WriteUInt32, so the full unsigned range survives the round trip.
a.value = b.ReadUInt32();
                continue;
            }
            if (c != 3) {
            } else{
                if ((object)a == null) {
                    AchievementUpdate h = new AchievementUpdate();
                    ProtoBuf.ProtoReader.NoteObject(h, b);
                    a = h;
                }
a.rank = b.ReadUInt32();
// Setting the flag on read makes a later Write emit rank again, so decoding and re-encoding keeps
// field 3 even when its value is 0.
a.rankSpecified = true;
                continue;
            }
if ((object)a == null) {
                AchievementUpdate i = new AchievementUpdate();
                ProtoBuf.ProtoReader.NoteObject(i, b);
                a = i;
            }
b.AppendExtensionData(a);
        }
        if ((object)a == null) {
            AchievementUpdate j = new AchievementUpdate();
            ProtoBuf.ProtoReader.NoteObject(j, b);
            a = j;
        }

return a;
    }

    static void Write(ActiveImmortalResponse a, ProtoBuf.ProtoWriter b) {
        if ((object)((object)a).GetType() != (object)typeof(ActiveImmortalResponse)) ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(ActiveImmortalResponse), ((object)a).GetType());
        string f = a.active_immortal;
        if (f == null) {
        }
        else {
ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.String, b);
            ProtoBuf.ProtoWriter.WriteString(f, b);
        }
        // Each list element becomes its own field-2 record, not a packed block: three items give
        // three separate 0x12 headers, each followed by a length prefix. A null list writes
        // nothing.
        System.Collections.Generic.List<ActiveImmortalResponse.OwnedImmortal> g = a.owned_immortals;
        System.Collections.Generic.List<ActiveImmortalResponse.OwnedImmortal> c;
        ProtoBuf.SubItemToken e;
        if (g == null) {
        }
        else {
            c = g;
            foreach (ActiveImmortalResponse.OwnedImmortal h in c) {
                ProtoBuf.ProtoWriter.WriteFieldHeader(2, ProtoBuf.WireType.String, b);
                // StartSubItem reserves the length prefix, and EndSubItem fills it in once the
                // nested Write is done; the token must go back to the same writer, in that order,
                // before the next field starts.
                e = ProtoBuf.ProtoWriter.StartSubItem(h, b);
Write(h, b);
                ProtoBuf.ProtoWriter.EndSubItem(e, b);
            }
        }
        // captured_immortal is optional: a null reference omits field 3 entirely, with tag 0x1A
        // written only when it is present.
        ActiveImmortalResponse.CapturedImmortal i = a.captured_immortal;
        if (i == null) {
        }
        else {
ProtoBuf.ProtoWriter.WriteFieldHeader(3, ProtoBuf.WireType.String, b);
            e = ProtoBuf.ProtoWriter.StartSubItem(i, b);
            Write(i, b);
            ProtoBuf.ProtoWriter.EndSubItem(e, b);
        }
ProtoBuf.ProtoWriter.AppendExtensionData(a, b);
    }

    /// <summary>
    /// Handles a string, a repeated message and a single nested message; the nested types are read
    /// through their own overloads inside sub-item bounds.
    /// </summary>
    static ActiveImmortalResponse Read(ActiveImmortalResponse a, ProtoBuf.ProtoReader b) {
        int c;
while ((c = b.ReadFieldHeader()) > 0) {
            if (c != 1) {
            } else{
                if ((object)a == null) {
                    ActiveImmortalResponse j = new ActiveImmortalResponse();
                    ProtoBuf.ProtoReader.NoteObject(j, b);
                    a = j;
                }ActiveImmortalResponse k = a; string l = b.ReadString(); if (l != null) {
                    k.active_immortal = l;
                } else{
                }
                continue;
            }
            if (c != 2) {
            } else{
                if ((object)a == null) {
                    ActiveImmortalResponse m = new ActiveImmortalResponse();
                    ProtoBuf.ProtoReader.NoteObject(m, b);
                    a = m;
                }
                // Reads the current element, then keeps going while the very next header carries
                // the same field number e.
                System.Collections.Generic.List<ActiveImmortalResponse.OwnedImmortal> d = a.owned_immortals;
                if (d == null) d = new System.Collections.Generic.List<ActiveImmortalResponse.OwnedImmortal>();
                int e = b.FieldNumber;
                System.Collections.Generic.List<ActiveImmortalResponse.OwnedImmortal> n;
                ActiveImmortalResponse.OwnedImmortal o;
                do {
                    n = d;
                    ProtoBuf.SubItemToken f = ProtoBuf.ProtoReader.StartSubItem(b);
// Each element starts from null, so the OwnedImmortal Read creates and returns a fresh object for
// every record.
o = Read((ActiveImmortalResponse.OwnedImmortal)null, b);
                    ProtoBuf.ProtoReader.EndSubItem(f, b);
                    n.Add(o);
                } while (b.TryReadFieldHeader(e));
                continue;
            }
            if (c != 3) {
            } else{
                if ((object)a == null) {
                    ActiveImmortalResponse p = new ActiveImmortalResponse();
                    ProtoBuf.ProtoReader.NoteObject(p, b);
                    a = p;
                }
                ActiveImmortalResponse q = a;
                // The existing captured_immortal is passed in, so a repeated field 3 merges into
                // the same object instead of replacing it: a second record carrying only tier
                // updates tier and keeps player_name.
                ActiveImmortalResponse.CapturedImmortal r = a.captured_immortal;
                // StartSubItem bounds the reader to the length-delimited payload, so the nested
                // loop sees the end of its message at that limit; EndSubItem then restores the
                // outer position, and the two calls must stay paired.
                ProtoBuf.SubItemToken f = ProtoBuf.ProtoReader.StartSubItem(b);
                ActiveImmortalResponse.CapturedImmortal s = Read(r, b);
                ProtoBuf.ProtoReader.EndSubItem(f, b);
                if ((object)s != null) {
                    q.captured_immortal = s;
                } else{
                }
                continue;
            }
if ((object)a == null) {
                ActiveImmortalResponse t = new ActiveImmortalResponse();
                ProtoBuf.ProtoReader.NoteObject(t, b);
                a = t;
            }
b.AppendExtensionData(a);
        }
        if ((object)a == null) {
            ActiveImmortalResponse u = new ActiveImmortalResponse();
            ProtoBuf.ProtoReader.NoteObject(u, b);
            a = u;
        }

return a;
    }

    static void Write(ActiveImmortalResponse.CapturedImmortal a, ProtoBuf.ProtoWriter b) {
        if ((object)((object)a).GetType() != (object)typeof(ActiveImmortalResponse.CapturedImmortal)) ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(ActiveImmortalResponse.CapturedImmortal), ((object)a).GetType());
        // player_id is always written with WriteUInt64 under tag 0x08; any value up to 127 fits in
        // a single byte after the tag.
        ulong c = a.player_id;
        ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.Variant, b);
        ProtoBuf.ProtoWriter.WriteUInt64(c, b);
        string d = a.player_name;
        if (d == null) {
        }
        else {
ProtoBuf.ProtoWriter.WriteFieldHeader(2, ProtoBuf.WireType.String, b);
            ProtoBuf.ProtoWriter.WriteString(d, b);
        }
        string e = a.creature_type;
        if (e == null) {
        }
        else {
ProtoBuf.ProtoWriter.WriteFieldHeader(3, ProtoBuf.WireType.String, b);
            ProtoBuf.ProtoWriter.WriteString(e, b);
        }
        // tier goes last as field 4 with tag (4 << 3) = 0x20 and is written even when 0.
        uint f = a.tier;
        ProtoBuf.ProtoWriter.WriteFieldHeader(4, ProtoBuf.WireType.Variant, b);
        ProtoBuf.ProtoWriter.WriteUInt32(f, b);
ProtoBuf.ProtoWriter.AppendExtensionData(a, b);
    }

    /// <summary>
    /// Field order on the wire does not matter here, because each header is dispatched by number;
    /// tier may arrive before player_id and is still stored.
    /// </summary>
    static ActiveImmortalResponse.CapturedImmortal Read(ActiveImmortalResponse.CapturedImmortal a, ProtoBuf.ProtoReader b) {
        int c;
while ((c = b.ReadFieldHeader()) > 0) {
            if (c != 1) {
            } else{
                if ((object)a == null) {
                    ActiveImmortalResponse.CapturedImmortal d = new ActiveImmortalResponse.CapturedImmortal();
                    ProtoBuf.ProtoReader.NoteObject(d, b);
                    a = d;
                }
a.player_id = b.ReadUInt64();
                continue;
            }
            if (c != 2) {
            } else{
                if ((object)a == null) {
                    ActiveImmortalResponse.CapturedImmortal e = new ActiveImmortalResponse.CapturedImmortal();
                    ProtoBuf.ProtoReader.NoteObject(e, b);
                    a = e;
                }ActiveImmortalResponse.CapturedImmortal f = a; string g = b.ReadString(); if (g != null) {
                    f.player_name = g;
                } else{
                }
                continue;
            }
            if (c != 3) {
            } else{
                if ((object)a == null) {
                    ActiveImmortalResponse.CapturedImmortal h = new ActiveImmortalResponse.CapturedImmortal();
                    ProtoBuf.ProtoReader.NoteObject(h, b);
                    a = h;
                }ActiveImmortalResponse.CapturedImmortal i = a; string j = b.ReadString(); if (j != null) {
                    i.creature_type = j;
                } else{
                }
                continue;
            }
            if (c != 4) {
            } else{
                if ((object)a == null) {
                    ActiveImmortalResponse.CapturedImmortal k = new ActiveImmortalResponse.CapturedImmortal();
                    ProtoBuf.ProtoReader.NoteObject(k, b);
                    a = k;
                }
a.tier = b.ReadUInt32();
                continue;
            }
if ((object)a == null) {
                ActiveImmortalResponse.CapturedImmortal l = new ActiveImmortalResponse.CapturedImmortal();
                ProtoBuf.ProtoReader.NoteObject(l, b);
                a = l;
            }
b.AppendExtensionData(a);
        }
        if ((object)a == null) {
            ActiveImmortalResponse.CapturedImmortal m = new ActiveImmortalResponse.CapturedImmortal();
            ProtoBuf.ProtoReader.NoteObject(m, b);
            a = m;
        }

return a;
    }

    static void Write(ActiveImmortalResponse.OwnedImmortal a, ProtoBuf.ProtoWriter b) {
        if ((object)((object)a).GetType() != (object)typeof(ActiveImmortalResponse.OwnedImmortal)) ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(ActiveImmortalResponse.OwnedImmortal), ((object)a).GetType());
        // Field 1 is skipped when creature_type is null; the numeric fields that follow are always
        // written, even when zero.
        string c = a.creature_type;
        if (c == null) {
        }
        else {
ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.String, b);
            ProtoBuf.ProtoWriter.WriteString(c, b);
        }
        // Field numbers jump from 1 to 3, and nothing is written under field 2.
        long d = a.knockdown_start_time_ms;
        ProtoBuf.ProtoWriter.WriteFieldHeader(3, ProtoBuf.WireType.Variant, b);
        ProtoBuf.ProtoWriter.WriteInt64(d, b);
        ulong e = a.knockdown_duration_ms;
        ProtoBuf.ProtoWriter.WriteFieldHeader(4, ProtoBuf.WireType.Variant, b);
        ProtoBuf.ProtoWriter.WriteUInt64(e, b);
        // knockdown_acceleration_ms is signed while knockdown_duration_ms is unsigned. Each side
        // pairs WriteInt64 with ReadInt64 and WriteUInt64 with ReadUInt64, so changing one side
        // alone would make a value of -1 read back as 18446744073709551615.
        long f = a.knockdown_acceleration_ms;
        ProtoBuf.ProtoWriter.WriteFieldHeader(5, ProtoBuf.WireType.Variant, b);
        ProtoBuf.ProtoWriter.WriteInt64(f, b);
        uint g = a.knockdown_speed_percent;
        ProtoBuf.ProtoWriter.WriteFieldHeader(6, ProtoBuf.WireType.Variant, b);
        ProtoBuf.ProtoWriter.WriteUInt32(g, b);
        long h = a.knockdown_speed_change_timestamp_ms;
        ProtoBuf.ProtoWriter.WriteFieldHeader(7, ProtoBuf.WireType.Variant, b);
        ProtoBuf.ProtoWriter.WriteInt64(h, b);
        // captured_by_id uses field 8 with tag (8 << 3) = 0x40 and is written even when 0.
        long i = a.captured_by_id;
        ProtoBuf.ProtoWriter.WriteFieldHeader(8, ProtoBuf.WireType.Variant, b);
        ProtoBuf.ProtoWriter.WriteInt64(i, b);
ProtoBuf.ProtoWriter.AppendExtensionData(a, b);
    }

    static ActiveImmortalResponse.OwnedImmortal Read(ActiveImmortalResponse.OwnedImmortal a, ProtoBuf.ProtoReader b) {
        int c;
while ((c = b.ReadFieldHeader()) > 0) {
            if (c != 1) {
            } else{
                if ((object)a == null) {
                    ActiveImmortalResponse.OwnedImmortal d = new ActiveImmortalResponse.OwnedImmortal();
                    ProtoBuf.ProtoReader.NoteObject(d, b);
                    a = d;
                }ActiveImmortalResponse.OwnedImmortal e = a; string f = b.ReadString(); if (f != null) {
                    e.creature_type = f;
                } else{
                }
                continue;
            }
            // There is no branch for field 2, so a field 2 on the wire falls through to the
            // extension-data path and is written back out by AppendExtensionData.
            if (c != 3) {
            } else{
                if ((object)a == null) {
                    ActiveImmortalResponse.OwnedImmortal g = new ActiveImmortalResponse.OwnedImmortal();
                    ProtoBuf.ProtoReader.NoteObject(g, b);
                    a = g;
                }
a.knockdown_start_time_ms = b.ReadInt64();
                continue;
            }
            if (c != 4) {
            } else{
                if ((object)a == null) {
                    ActiveImmortalResponse.OwnedImmortal h = new ActiveImmortalResponse.OwnedImmortal();
                    ProtoBuf.ProtoReader.NoteObject(h, b);
                    a = h;
                }
a.knockdown_duration_ms = b.ReadUInt64();
                continue;
            }
            if (c != 5) {
            } else{
                if ((object)a == null) {
                    ActiveImmortalResponse.OwnedImmortal i = new ActiveImmortalResponse.OwnedImmortal();
                    ProtoBuf.ProtoReader.NoteObject(i, b);
                    a = i;
                }
a.knockdown_acceleration_ms = b.ReadInt64();
                continue;
            }
            if (c != 6) {
            } else{
                if ((object)a == null) {
                    ActiveImmortalResponse.OwnedImmortal j = new ActiveImmortalResponse.OwnedImmortal();
                    ProtoBuf.ProtoReader.NoteObject(j, b);
                    a = j;
                }
a.knockdown_speed_percent = b.ReadUInt32();
                continue;
            }
            if (c != 7) {
            } else{
                if ((object)a == null) {
                    ActiveImmortalResponse.OwnedImmortal k = new ActiveImmortalResponse.OwnedImmortal();
                    ProtoBuf.ProtoReader.NoteObject(k, b);
                    a = k;
                }
a.knockdown_speed_change_timestamp_ms = b.ReadInt64();
                continue;
            }
            if (c != 8) {
            } else{
                if ((object)a == null) {
                    ActiveImmortalResponse.OwnedImmortal l = new ActiveImmortalResponse.OwnedImmortal();
                    ProtoBuf.ProtoReader.NoteObject(l, b);
                    a = l;
                }
a.captured_by_id = b.ReadInt64();
                continue;
            }
// Any field numbered 2 or above 8 reaches this point and is kept as extension data rather than
// being lost.
if ((object)a == null) {
                ActiveImmortalResponse.OwnedImmortal m = new ActiveImmortalResponse.OwnedImmortal();
                ProtoBuf.ProtoReader.NoteObject(m, b);
                a = m;
            }
b.AppendExtensionData(a);
        }
        if ((object)a == null) {
            ActiveImmortalResponse.OwnedImmortal n = new ActiveImmortalResponse.OwnedImmortal();
            ProtoBuf.ProtoReader.NoteObject(n, b);
            a = n;
        }

return a;
    }

    static void Write(AddBolsteringImp a, ProtoBuf.ProtoWriter b) {
        if ((object)((object)a).GetType() != (object)typeof(AddBolsteringImp)) ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(AddBolsteringImp), ((object)a).GetType());
        // Coordinates is nested as a length-delimited sub-message on field 1 and is written by its
        // own overload between StartSubItem and EndSubItem.
        Coordinates d = a.building_position;
        if (d == null) {
        }
        else {
ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.String, b);
            ProtoBuf.SubItemToken c = ProtoBuf.ProtoWriter.StartSubItem(d, b);
            Write(d, b);
            ProtoBuf.ProtoWriter.EndSubItem(c, b);
        }
        // num_imps is always written as field 2, so a value of 0 still produces the bytes 0x10
        // 0x00.
        uint e = a.num_imps;
        ProtoBuf.ProtoWriter.WriteFieldHeader(2, ProtoBuf.WireType.Variant, b);
        ProtoBuf.ProtoWriter.WriteUInt32(e, b);
ProtoBuf.ProtoWriter.AppendExtensionData(a, b);
    }

    static AddBolsteringImp Read(AddBolsteringImp a, ProtoBuf.ProtoReader b) {
        int c;
while ((c = b.ReadFieldHeader()) > 0) {
            if (c != 1) {
            } else{
                if ((object)a == null) {
                    AddBolsteringImp e = new AddBolsteringImp();
                    ProtoBuf.ProtoReader.NoteObject(e, b);
                    a = e;
                }
                AddBolsteringImp f = a;
                // Passing the current building_position lets repeated field 1 records merge into
                // one Coordinates object; the assignment happens only when the nested Read returns
                // non-null.
                Coordinates g = a.building_position;
                ProtoBuf.SubItemToken d = ProtoBuf.ProtoReader.StartSubItem(b);
                Coordinates h = Read(g, b);
                ProtoBuf.ProtoReader.EndSubItem(d, b);
                if ((object)h != null) {
                    f.building_position = h;
                } else{
                }
                continue;
            }
            if (c != 2) {
            } else{
                if ((object)a == null) {
                    AddBolsteringImp i = new AddBolsteringImp();
                    ProtoBuf.ProtoReader.NoteObject(i, b);
                    a = i;
                }
// If field 2 appears more than once, the last value read wins.
a.num_imps = b.ReadUInt32();
                continue;
            }
if ((object)a == null) {
                AddBolsteringImp j = new AddBolsteringImp();
                ProtoBuf.ProtoReader.NoteObject(j, b);
                a = j;
            }
b.AppendExtensionData(a);
        }
        if ((object)a == null) {
            AddBolsteringImp k = new AddBolsteringImp();
            ProtoBuf.ProtoReader.NoteObject(k, b);
            a = k;
        }

return a;
    }

    static void Write(AddToLeaderboardRequest a, ProtoBuf.ProtoWriter b) {
        if ((object)((object)a).GetType() != (object)typeof(AddToLeaderboardRequest)) ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(AddToLeaderboardRequest), ((object)a).GetType());
        // Entries are written in list order, each as its own field-1 record with tag 0x0A and a
        // length prefix.
        System.Collections.Generic.List<AddToLeaderboardRequest.LeaderboardEntry> f = a.entry_list;
        if (f == null) {
        }
        else {
            System.Collections.Generic.List<AddToLeaderboardRequest.LeaderboardEntry> c = f;
            foreach (AddToLeaderboardRequest.LeaderboardEntry g in c) {
                ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.String, b);
                ProtoBuf.SubItemToken e = ProtoBuf.ProtoWriter.StartSubItem(g, b);
                Write(g, b);
                ProtoBuf.ProtoWriter.EndSubItem(e, b);
            }
        }
        // overwrite_and_skip_checks is sent only when its Specified flag is set; true encodes as
        // 0x10 0x01 and false as 0x10 0x00, so an explicit false still reaches the reader.
        if (a.overwrite_and_skip_checksSpecified) {
            bool h = a.overwrite_and_skip_checks;
            ProtoBuf.ProtoWriter.WriteFieldHeader(2, ProtoBuf.WireType.Variant, b);
            ProtoBuf.ProtoWriter.WriteBoolean(h, b);
        }
ProtoBuf.ProtoWriter.AppendExtensionData(a, b);
    }

    static AddToLeaderboardRequest Read(AddToLeaderboardRequest a, ProtoBuf.ProtoReader b) {
        int c;
while ((c = b.ReadFieldHeader()) > 0) {
            if (c != 1) {
            } else{
                if ((object)a == null) {
                    AddToLeaderboardRequest g = new AddToLeaderboardRequest();
                    ProtoBuf.ProtoReader.NoteObject(g, b);
                    a = g;
                }
                System.Collections.Generic.List<AddToLeaderboardRequest.LeaderboardEntry> d = a.entry_list;
                if (d == null) d = new System.Collections.Generic.List<AddToLeaderboardRequest.LeaderboardEntry>();
                // e holds the field number just read, which is 1 here, so the loop below collects
                // the contiguous run of field-1 entries.
                int e = b.FieldNumber;
                System.Collections.Generic.List<AddToLeaderboardRequest.LeaderboardEntry> h;
                AddToLeaderboardRequest.LeaderboardEntry i;
                do {
                    h = d;
                    ProtoBuf.SubItemToken f = ProtoBuf.ProtoReader.StartSubItem(b);
// Each entry is read from null, so every LeaderboardEntry in the run is a new object added in wire
// order.
i = Read((AddToLeaderboardRequest.LeaderboardEntry)null, b);
                    ProtoBuf.ProtoReader.EndSubItem(f, b);
                    h.Add(i);
                } while (b.TryReadFieldHeader(e));
                continue;
            }
            if (c != 2) {
            } else{
                if ((object)a == null) {
                    AddToLeaderboardRequest j = new AddToLeaderboardRequest();
                    ProtoBuf.ProtoReader.NoteObject(j, b);
                    a = j;
                }
// The flag is set together with the value, so a received false is written back on the next Write
// instead of being dropped.
a.overwrite_and_skip_checks = b.ReadBoolean();
a.overwrite_and_skip_checksSpecified = true;
                continue;
            }
if ((object)a == null) {
                AddToLeaderboardRequest k = new AddToLeaderboardRequest();
                ProtoBuf.ProtoReader.NoteObject(k, b);
                a = k;
            }
b.AppendExtensionData(a);
        }
        // A message with no fields still yields an instance with no entries read and the flag left
        // unset.
        if ((object)a == null) {
            AddToLeaderboardRequest l = new AddToLeaderboardRequest();
            ProtoBuf.ProtoReader.NoteObject(l, b);
            a = l;
        }

return a;
    }
}
