/*
 * Converts several protocol message classes and enums to and from the protobuf wire format by
 * hand, using protobuf-net's ProtoWriter and ProtoReader. Each message gets a Write and Read pair;
 * each enum also gets a standalone pair that wraps the value as field 1. Write emits a field
 * header and then the value. Only fields that are set or non-null are written, and any captured
 * extension data is appended at the end. Read loops over field headers until the message ends,
 * creates the target object the first time it needs one, assigns each known field, and keeps
 * unknown fields as extension data. Every enum value is checked against the known members in both
 * directions, and an unknown value raises an enum exception rather than passing through.
 */
using System;

using ProtoBuf;
using ProtoBuf.Meta;

public sealed partial class dkserializer : TypeModel
{
        /// <summary>
        /// Writes a JoinGuildResponse.ResponseStatus as a standalone varint under field 1, with no
        /// surrounding message. For example, field 1 with the varint wire type gives the tag byte
        /// (1 &lt;&lt; 3) | 0 = 8, followed by the enum's integer value.
        /// </summary>
        static void Write (dkprotocol.JoinGuildResponse.ResponseStatus a, ProtoWriter b)
        {
            {
                // The header is written before the value is checked, so an unknown value raises
                // the exception after the tag has already gone to the writer.
                ProtoWriter.WriteFieldHeader (1, WireType.Variant, b);

                // Each branch writes the matching member's own integer value, so the chain acts as
                // a whitelist. Any value outside these fifteen members, such as a cast integer,
                // reaches ThrowEnumException instead of being sent.
                if (a == dkprotocol.JoinGuildResponse.ResponseStatus.JOIN_SUCCESS) ProtoWriter.WriteInt32 ((Int32) dkprotocol.JoinGuildResponse.ResponseStatus.JOIN_SUCCESS, b);
                else if (a == dkprotocol.JoinGuildResponse.ResponseStatus.JOIN_FAIL_AUTHORIZATION_ERROR) ProtoWriter.WriteInt32 ((Int32) dkprotocol.JoinGuildResponse.ResponseStatus.JOIN_FAIL_AUTHORIZATION_ERROR, b);
                else if (a == dkprotocol.JoinGuildResponse.ResponseStatus.JOIN_FAIL_NOT_FOUND) ProtoWriter.WriteInt32 ((Int32) dkprotocol.JoinGuildResponse.ResponseStatus.JOIN_FAIL_NOT_FOUND, b);
                else if (a == dkprotocol.JoinGuildResponse.ResponseStatus.JOIN_FAIL_GUILD_FULL) ProtoWriter.WriteInt32 ((Int32) dkprotocol.JoinGuildResponse.ResponseStatus.JOIN_FAIL_GUILD_FULL, b);
                else if (a == dkprotocol.JoinGuildResponse.ResponseStatus.JOIN_FAIL_INTERNAL_ERROR) ProtoWriter.WriteInt32 ((Int32) dkprotocol.JoinGuildResponse.ResponseStatus.JOIN_FAIL_INTERNAL_ERROR, b);
                else if (a == dkprotocol.JoinGuildResponse.ResponseStatus.JOIN_FAIL_BAD_ALTANOR_ID) ProtoWriter.WriteInt32 ((Int32) dkprotocol.JoinGuildResponse.ResponseStatus.JOIN_FAIL_BAD_ALTANOR_ID, b);
                else if (a == dkprotocol.JoinGuildResponse.ResponseStatus.JOIN_FAIL_AUTO_MODERATION) ProtoWriter.WriteInt32 ((Int32) dkprotocol.JoinGuildResponse.ResponseStatus.JOIN_FAIL_AUTO_MODERATION, b);
                else if (a == dkprotocol.JoinGuildResponse.ResponseStatus.JOIN_FAIL_NO_USER_SESSION) ProtoWriter.WriteInt32 ((Int32) dkprotocol.JoinGuildResponse.ResponseStatus.JOIN_FAIL_NO_USER_SESSION, b);
                else if (a == dkprotocol.JoinGuildResponse.ResponseStatus.JOIN_FAIL_BANNED) ProtoWriter.WriteInt32 ((Int32) dkprotocol.JoinGuildResponse.ResponseStatus.JOIN_FAIL_BANNED, b);
                else if (a == dkprotocol.JoinGuildResponse.ResponseStatus.PETITION_SENT) ProtoWriter.WriteInt32 ((Int32) dkprotocol.JoinGuildResponse.ResponseStatus.PETITION_SENT, b);
                else if (a == dkprotocol.JoinGuildResponse.ResponseStatus.PETITION_DECLINED) ProtoWriter.WriteInt32 ((Int32) dkprotocol.JoinGuildResponse.ResponseStatus.PETITION_DECLINED, b);
                else if (a == dkprotocol.JoinGuildResponse.ResponseStatus.PETITION_APPROVED) ProtoWriter.WriteInt32 ((Int32) dkprotocol.JoinGuildResponse.ResponseStatus.PETITION_APPROVED, b);
                else if (a == dkprotocol.JoinGuildResponse.ResponseStatus.PETITION_FAIL_ALREADY_SENT) ProtoWriter.WriteInt32 ((Int32) dkprotocol.JoinGuildResponse.ResponseStatus.PETITION_FAIL_ALREADY_SENT, b);
                else if (a == dkprotocol.JoinGuildResponse.ResponseStatus.PETITION_FAIL_AUTHORIZATION_ERROR) ProtoWriter.WriteInt32 ((Int32) dkprotocol.JoinGuildResponse.ResponseStatus.PETITION_FAIL_AUTHORIZATION_ERROR, b);
                else if (a == dkprotocol.JoinGuildResponse.ResponseStatus.PETITION_FAIL_NOT_ENOUGH_EVENT_POINTS) ProtoWriter.WriteInt32 ((Int32) dkprotocol.JoinGuildResponse.ResponseStatus.PETITION_FAIL_NOT_ENOUGH_EVENT_POINTS, b);
                else ProtoWriter.ThrowEnumException (b, a);
            }
        }
        /// <summary>
        /// Reads one varint and maps it back to a JoinGuildResponse.ResponseStatus member. It
        /// mirrors the Write above and uses the same fifteen members.
        /// </summary>
        static dkprotocol.JoinGuildResponse.ResponseStatus Read (dkprotocol.JoinGuildResponse.ResponseStatus a, ProtoReader b)
        {
            // Starts from the enum's default. That value is returned only when a listed member
            // matches, because an unmatched number raises the enum exception first.
            dkprotocol.JoinGuildResponse.ResponseStatus result = default(dkprotocol.JoinGuildResponse.ResponseStatus);
            // The reader is expected to be positioned on the value, because this method reads no
            // field header itself.
            Int32 num = b.ReadInt32 ();
            {
                if (num == (Int32) dkprotocol.JoinGuildResponse.ResponseStatus.JOIN_SUCCESS) result = dkprotocol.JoinGuildResponse.ResponseStatus.JOIN_SUCCESS;
                else if (num == (Int32) dkprotocol.JoinGuildResponse.ResponseStatus.JOIN_FAIL_AUTHORIZATION_ERROR) result = dkprotocol.JoinGuildResponse.ResponseStatus.JOIN_FAIL_AUTHORIZATION_ERROR;
                else if (num == (Int32) dkprotocol.JoinGuildResponse.ResponseStatus.JOIN_FAIL_NOT_FOUND) result = dkprotocol.JoinGuildResponse.ResponseStatus.JOIN_FAIL_NOT_FOUND;
                else if (num == (Int32) dkprotocol.JoinGuildResponse.ResponseStatus.JOIN_FAIL_GUILD_FULL) result = dkprotocol.JoinGuildResponse.ResponseStatus.JOIN_FAIL_GUILD_FULL;
                else if (num == (Int32) dkprotocol.JoinGuildResponse.ResponseStatus.JOIN_FAIL_INTERNAL_ERROR) result = dkprotocol.JoinGuildResponse.ResponseStatus.JOIN_FAIL_INTERNAL_ERROR;
                else if (num == (Int32) dkprotocol.JoinGuildResponse.ResponseStatus.JOIN_FAIL_BAD_ALTANOR_ID) result = dkprotocol.JoinGuildResponse.ResponseStatus.JOIN_FAIL_BAD_ALTANOR_ID;
                else if (num == (Int32) dkprotocol.JoinGuildResponse.ResponseStatus.JOIN_FAIL_AUTO_MODERATION) result = dkprotocol.JoinGuildResponse.ResponseStatus.JOIN_FAIL_AUTO_MODERATION;
                else if (num == (Int32) dkprotocol.JoinGuildResponse.ResponseStatus.JOIN_FAIL_NO_USER_SESSION) result = dkprotocol.JoinGuildResponse.ResponseStatus.JOIN_FAIL_NO_USER_SESSION;
                else if (num == (Int32) dkprotocol.JoinGuildResponse.ResponseStatus.JOIN_FAIL_BANNED) result = dkprotocol.JoinGuildResponse.ResponseStatus.JOIN_FAIL_BANNED;
                else if (num == (Int32) dkprotocol.JoinGuildResponse.ResponseStatus.PETITION_SENT) result = dkprotocol.JoinGuildResponse.ResponseStatus.PETITION_SENT;
                else if (num == (Int32) dkprotocol.JoinGuildResponse.ResponseStatus.PETITION_DECLINED) result = dkprotocol.JoinGuildResponse.ResponseStatus.PETITION_DECLINED;
                else if (num == (Int32) dkprotocol.JoinGuildResponse.ResponseStatus.PETITION_APPROVED) result = dkprotocol.JoinGuildResponse.ResponseStatus.PETITION_APPROVED;
                else if (num == (Int32) dkprotocol.JoinGuildResponse.ResponseStatus.PETITION_FAIL_ALREADY_SENT) result = dkprotocol.JoinGuildResponse.ResponseStatus.PETITION_FAIL_ALREADY_SENT;
                else if (num == (Int32) dkprotocol.JoinGuildResponse.ResponseStatus.PETITION_FAIL_AUTHORIZATION_ERROR) result = dkprotocol.JoinGuildResponse.ResponseStatus.PETITION_FAIL_AUTHORIZATION_ERROR;
                else if (num == (Int32) dkprotocol.JoinGuildResponse.ResponseStatus.PETITION_FAIL_NOT_ENOUGH_EVENT_POINTS) result = dkprotocol.JoinGuildResponse.ResponseStatus.PETITION_FAIL_NOT_ENOUGH_EVENT_POINTS;
                else b.ThrowEnumException (typeof (dkprotocol.JoinGuildResponse.ResponseStatus), num);
            }
            return result;
        }
        /// <summary>
        /// Serializes a JsonData message. Its single string field json goes out as field 1,
        /// length-delimited, with tag (1 &lt;&lt; 3) | 2 = 10.
        /// </summary>
        static void Write (dkprotocol.JsonData a, ProtoWriter b)
        {
            // Only the exact JsonData type is accepted. An instance of a derived class raises an
            // unexpected-subtype exception, because this writer knows only the base layout.
            if (a.GetType () != typeof(dkprotocol.JsonData))
                ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype (typeof(dkprotocol.JsonData), a.GetType ());
            {
                String c = a.json;
                // A null json writes nothing at all, so a reader sees the field as absent rather
                // than as an empty string.
                if (c != null)
                {
                    ProtoWriter.WriteFieldHeader (1, WireType.String, b);
                    ProtoWriter.WriteString (c, b);
                }
            }
            // Unknown fields that Read kept on this object are written back after the known
            // fields, so they survive a read-then-write round trip.
            ProtoWriter.AppendExtensionData (a, b);
        }
        /// <summary>
        /// Deserializes a JsonData message into a, or into a new instance when a is null. It
        /// returns the filled object, which has a value even when the input has no fields.
        /// </summary>
        static dkprotocol.JsonData Read (dkprotocol.JsonData a, ProtoReader b)
        {
            int num;
            // ReadFieldHeader returns a positive field number for each field and zero or less at
            // the end of the message. Fields may arrive in any order, and a repeated field simply
            // overwrites the earlier value.
            while ((num = b.ReadFieldHeader ()) > 0)
            {
                if (num == 1)
                {
                    // The object is created on the first field that needs it, and NoteObject
                    // registers the new instance with the reader before any data is stored in it.
                    if (a == null) ProtoReader.NoteObject (a =  new dkprotocol.JsonData (), b);
                    {
                        dkprotocol.JsonData d = (dkprotocol.JsonData) a;
                        String c = b.ReadString ();
                        // A null string from the reader leaves any existing json value in place
                        // instead of clearing it.
                        if (c != null) d.json = c;
                    }
                }
                else
                {
                    // Field numbers other than 1 are not dropped. AppendExtensionData stores their
                    // raw bytes on the object so the Write above can emit them again.
                    if (a == null) ProtoReader.NoteObject (a =  new dkprotocol.JsonData (), b);
                    b.AppendExtensionData (a);
                }
            }
            // An empty message, or one that ends before any field, still yields a fresh instance,
            // so callers never receive null from this method.
            if (a == null) ProtoReader.NoteObject (a =  new dkprotocol.JsonData (), b);
            return a;
        }
        /// <summary>
        /// Serializes a LeaderboardRequest. Fields 1 to 3 (leaderboard_type, score_type and id) are
        /// always written, while field 4 (bracket_id) appears only when its Specified flag is set.
        /// </summary>
        static void Write (dkprotocol.LeaderboardRequest a, ProtoWriter b)
        {
            if (a.GetType () != typeof(dkprotocol.LeaderboardRequest))
                ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype (typeof(dkprotocol.LeaderboardRequest), a.GetType ());
            {
                dkprotocol.LeaderboardType d = a.leaderboard_type;
                {
                    // leaderboard_type has no Specified gate, so it is written even when it holds
                    // the enum's default value. An unknown value raises the enum exception after
                    // the header is written.
                    ProtoWriter.WriteFieldHeader (1, WireType.Variant, b);
                    if (d == dkprotocol.LeaderboardType.TOP_PLAYERS) ProtoWriter.WriteInt32 ((Int32) dkprotocol.LeaderboardType.TOP_PLAYERS, b);
                    else if (d == dkprotocol.LeaderboardType.TOP_GUILDS) ProtoWriter.WriteInt32 ((Int32) dkprotocol.LeaderboardType.TOP_GUILDS, b);
                    else if (d == dkprotocol.LeaderboardType.TOURNAMENT_GUILD) ProtoWriter.WriteInt32 ((Int32) dkprotocol.LeaderboardType.TOURNAMENT_GUILD, b);
                    else ProtoWriter.ThrowEnumException (b, d);
                }
                dkprotocol.ScoreType e = a.score_type;
                {
                    // score_type is also unconditional and checked against the six known ScoreType
                    // members, with tag (2 << 3) | 0 = 16.
                    ProtoWriter.WriteFieldHeader (2, WireType.Variant, b);
                    if (e == dkprotocol.ScoreType.PLAYER_EVIL) ProtoWriter.WriteInt32 ((Int32) dkprotocol.ScoreType.PLAYER_EVIL, b);
                    else if (e == dkprotocol.ScoreType.PLAYER_COMBAT_POINTS) ProtoWriter.WriteInt32 ((Int32) dkprotocol.ScoreType.PLAYER_COMBAT_POINTS, b);
                    else if (e == dkprotocol.ScoreType.PLAYER_DUNGEON_HEARTS_DESTROYED) ProtoWriter.WriteInt32 ((Int32) dkprotocol.ScoreType.PLAYER_DUNGEON_HEARTS_DESTROYED, b);
                    else if (e == dkprotocol.ScoreType.PLAYER_RESOURCES_PLUNDERED) ProtoWriter.WriteInt32 ((Int32) dkprotocol.ScoreType.PLAYER_RESOURCES_PLUNDERED, b);
                    else if (e == dkprotocol.ScoreType.GUILD_EVIL) ProtoWriter.WriteInt32 ((Int32) dkprotocol.ScoreType.GUILD_EVIL, b);
                    else if (e == dkprotocol.ScoreType.TOURNAMENT_POINTS) ProtoWriter.WriteInt32 ((Int32) dkprotocol.ScoreType.TOURNAMENT_POINTS, b);
                    else ProtoWriter.ThrowEnumException (b, e);
                }
                UInt64 f = a.id;
                {
                    // id uses the Fixed64 wire type, so it always takes exactly 8 bytes after the
                    // tag (3 << 3) | 1 = 25, whatever its size. An id of 1 still costs 8 bytes,
                    // while a varint would have used one.
                    ProtoWriter.WriteFieldHeader (3, WireType.Fixed64, b);
                    ProtoWriter.WriteUInt64 (f, b);
                }
                // bracket_id is sent only when bracket_idSpecified is true, so a bracket_id of
                // zero can still be sent deliberately and an unset one is omitted. Its tag is (4
                // << 3) | 0 = 32.
                if (a.bracket_idSpecified)
                {
                    UInt32 g = a.bracket_id;
                    {
                        ProtoWriter.WriteFieldHeader (4, WireType.Variant, b);
                        ProtoWriter.WriteUInt32 (g, b);
                    }
                }
            }
            ProtoWriter.AppendExtensionData (a, b);
        }
        /// <summary>
        /// Deserializes a LeaderboardRequest field by field, creating the object on first use. The
        /// four known field numbers map to the four properties, and anything else goes to extension
        /// data.
        /// </summary>
        static dkprotocol.LeaderboardRequest Read (dkprotocol.LeaderboardRequest a, ProtoReader b)
        {
            int num;
            while ((num = b.ReadFieldHeader ()) > 0)
            {
                if (num == 1)
                {
                    if (a == null) ProtoReader.NoteObject (a =  new dkprotocol.LeaderboardRequest (), b);
                    {
                        dkprotocol.LeaderboardRequest d = (dkprotocol.LeaderboardRequest) a;
                        Int32 c = b.ReadInt32 ();
                        // The raw integer is accepted only if it equals a known LeaderboardType
                        // member. Any other number raises the enum exception, so leaderboard_type
                        // never holds an unlisted value from the wire.
                        if (c == (Int32) dkprotocol.LeaderboardType.TOP_PLAYERS) d.leaderboard_type = dkprotocol.LeaderboardType.TOP_PLAYERS;
                        else if (c == (Int32) dkprotocol.LeaderboardType.TOP_GUILDS) d.leaderboard_type = dkprotocol.LeaderboardType.TOP_GUILDS;
                        else if (c == (Int32) dkprotocol.LeaderboardType.TOURNAMENT_GUILD) d.leaderboard_type = dkprotocol.LeaderboardType.TOURNAMENT_GUILD;
                        else b.ThrowEnumException (typeof (dkprotocol.LeaderboardType), c);
                    }
                }
                else if (num == 2)
                {
                    if (a == null) ProtoReader.NoteObject (a =  new dkprotocol.LeaderboardRequest (), b);
                    {
                        dkprotocol.LeaderboardRequest d = (dkprotocol.LeaderboardRequest) a;
                        Int32 c = b.ReadInt32 ();
                        // The same whitelist applies to score_type. Its six ScoreType members must
                        // stay in step with the chain in Write, or values will fail to round-trip.
                        if (c == (Int32) dkprotocol.ScoreType.PLAYER_EVIL) d.score_type = dkprotocol.ScoreType.PLAYER_EVIL;
                        else if (c == (Int32) dkprotocol.ScoreType.PLAYER_COMBAT_POINTS) d.score_type = dkprotocol.ScoreType.PLAYER_COMBAT_POINTS;
                        else if (c == (Int32) dkprotocol.ScoreType.PLAYER_DUNGEON_HEARTS_DESTROYED) d.score_type = dkprotocol.ScoreType.PLAYER_DUNGEON_HEARTS_DESTROYED;
                        else if (c == (Int32) dkprotocol.ScoreType.PLAYER_RESOURCES_PLUNDERED) d.score_type = dkprotocol.ScoreType.PLAYER_RESOURCES_PLUNDERED;
                        else if (c == (Int32) dkprotocol.ScoreType.GUILD_EVIL) d.score_type = dkprotocol.ScoreType.GUILD_EVIL;
                        else if (c == (Int32) dkprotocol.ScoreType.TOURNAMENT_POINTS) d.score_type = dkprotocol.ScoreType.TOURNAMENT_POINTS;
                        else b.ThrowEnumException (typeof (dkprotocol.ScoreType), c);
                    }
                }
                else if (num == 3)
                {
                    if (a == null) ProtoReader.NoteObject (a =  new dkprotocol.LeaderboardRequest (), b);
                    // ReadUInt64 matches the Fixed64 encoding used in Write. The reader decodes
                    // according to the wire type in the header it just read.
                    a.id = b.ReadUInt64 ();
                }
                else if (num == 4)
                {
                    if (a == null) ProtoReader.NoteObject (a =  new dkprotocol.LeaderboardRequest (), b);
                    a.bracket_id = b.ReadUInt32 ();
                    // The Specified flag is set whenever field 4 is present, even if the value is
                    // zero, so a later Write sends bracket_id again.
                    a.bracket_idSpecified = true;
                }
                else
                {
                    if (a == null) ProtoReader.NoteObject (a =  new dkprotocol.LeaderboardRequest (), b);
                    b.AppendExtensionData (a);
                }
            }
            // As with JsonData, an input with no fields produces a new, empty LeaderboardRequest
            // rather than null.
            if (a == null) ProtoReader.NoteObject (a =  new dkprotocol.LeaderboardRequest (), b);
            return a;
        }
        /// <summary>
        /// Serializes a LeaderboardResponse. Status in field 1 is always written, and fields 2 to 7
        /// are each gated by their own Specified flag.
        /// </summary>
        static void Write (dkprotocol.LeaderboardResponse a, ProtoWriter b)
        {
            if (a.GetType () != typeof(dkprotocol.LeaderboardResponse))
                ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype (typeof(dkprotocol.LeaderboardResponse), a.GetType ());
            {
                // status is unconditional and is limited to the three known ResponseStatus
                // members.
                dkprotocol.LeaderboardResponse.ResponseStatus f = a.status;
                {
                    ProtoWriter.WriteFieldHeader (1, WireType.Variant, b);
                    if (f == dkprotocol.LeaderboardResponse.ResponseStatus.LEADERBOARD_STATUS_OK) ProtoWriter.WriteInt32 ((Int32) dkprotocol.LeaderboardResponse.ResponseStatus.LEADERBOARD_STATUS_OK, b);
                    else if (f == dkprotocol.LeaderboardResponse.ResponseStatus.LEADERBOARD_STATUS_ERROR) ProtoWriter.WriteInt32 ((Int32) dkprotocol.LeaderboardResponse.ResponseStatus.LEADERBOARD_STATUS_ERROR, b);
                    else if (f == dkprotocol.LeaderboardResponse.ResponseStatus.LEADERBOARD_STATUS_ERROR_AUTHORIZATION) ProtoWriter.WriteInt32 ((Int32) dkprotocol.LeaderboardResponse.ResponseStatus.LEADERBOARD_STATUS_ERROR_AUTHORIZATION, b);
                    else ProtoWriter.ThrowEnumException (b, f);
                }
                // leaderboard_type, unlike in the request, is optional here and is written as
                // field 2 only when leaderboard_typeSpecified is true.
                if (a.leaderboard_typeSpecified)
                {
                    dkprotocol.LeaderboardType g = a.leaderboard_type;
                    {
                        ProtoWriter.WriteFieldHeader (2, WireType.Variant, b);
                        if (g == dkprotocol.LeaderboardType.TOP_PLAYERS) ProtoWriter.WriteInt32 ((Int32) dkprotocol.LeaderboardType.TOP_PLAYERS, b);
                        else if (g == dkprotocol.LeaderboardType.TOP_GUILDS) ProtoWriter.WriteInt32 ((Int32) dkprotocol.LeaderboardType.TOP_GUILDS, b);
                        else if (g == dkprotocol.LeaderboardType.TOURNAMENT_GUILD) ProtoWriter.WriteInt32 ((Int32) dkprotocol.LeaderboardType.TOURNAMENT_GUILD, b);
                        else ProtoWriter.ThrowEnumException (b, g);
                    }
                }
                // score_type follows the same pattern as field 3, with tag (3 << 3) | 0 = 24.
                if (a.score_typeSpecified)
                {
                    dkprotocol.ScoreType h = a.score_type;
                    {
                        ProtoWriter.WriteFieldHeader (3, WireType.Variant, b);
                        if (h == dkprotocol.ScoreType.PLAYER_EVIL) ProtoWriter.WriteInt32 ((Int32) dkprotocol.ScoreType.PLAYER_EVIL, b);
                        else if (h == dkprotocol.ScoreType.PLAYER_COMBAT_POINTS) ProtoWriter.WriteInt32 ((Int32) dkprotocol.ScoreType.PLAYER_COMBAT_POINTS, b);
                        else if (h == dkprotocol.ScoreType.PLAYER_DUNGEON_HEARTS_DESTROYED) ProtoWriter.WriteInt32 ((Int32) dkprotocol.ScoreType.PLAYER_DUNGEON_HEARTS_DESTROYED, b);
                        else if (h == dkprotocol.ScoreType.PLAYER_RESOURCES_PLUNDERED) ProtoWriter.WriteInt32 ((Int32) dkprotocol.ScoreType.PLAYER_RESOURCES_PLUNDERED, b);
                        else if (h == dkprotocol.ScoreType.GUILD_EVIL) ProtoWriter.WriteInt32 ((Int32) dkprotocol.ScoreType.GUILD_EVIL, b);
                        else if (h == dkprotocol.ScoreType.TOURNAMENT_POINTS) ProtoWriter.WriteInt32 ((Int32) dkprotocol.ScoreType.TOURNAMENT_POINTS, b);
                        else ProtoWriter.ThrowEnumException (b, h);
                    }
                }
                // leaderboard_json needs two conditions: the Specified flag must be true and the
                // string must be non-null. If the flag is set but the string is null, nothing is
                // written.
                if (a.leaderboard_jsonSpecified)
                {
                    String i = a.leaderboard_json;
                    if (i != null)
                    {
                        ProtoWriter.WriteFieldHeader (4, WireType.String, b);
                        ProtoWriter.WriteString (i, b);
                    }
                }
                if (a.rankSpecified)
                {
                    Int32 j = a.rank;
                    {
                        // rank is a signed Int32 written as a varint. Under the protobuf encoding
                        // a negative rank is sign-extended and takes 10 bytes, while small
                        // non-negative ranks take one.
                        ProtoWriter.WriteFieldHeader (5, WireType.Variant, b);
                        ProtoWriter.WriteInt32 (j, b);
                    }
                }
                if (a.bracket_idSpecified)
                {
                    UInt32 k = a.bracket_id;
                    {
                        ProtoWriter.WriteFieldHeader (6, WireType.Variant, b);
                        // bracket_id is unsigned and written as field 6, varint tag (6 << 3) | 0 =
                        // 48.
                        ProtoWriter.WriteUInt32 (k, b);
                    }
                }
                if (a.last_update_time_msSpecified)
                {
                    Int64 l = a.last_update_time_ms;
                    {
                        // last_update_time_ms goes out as a 64-bit varint with tag (7 << 3) | 0 =
                        // 56. Its size grows with the value rather than being fixed at 8 bytes
                        // like the request's id.
                        ProtoWriter.WriteFieldHeader (7, WireType.Variant, b);
                        ProtoWriter.WriteInt64 (l, b);
                    }
                }
            }
            ProtoWriter.AppendExtensionData (a, b);
        }
        /// <summary>
        /// Deserializes a LeaderboardResponse. Each optional field that is found sets both its
        /// value and its Specified flag, so a read-then-write round trip emits the same set of
        /// fields.
        /// </summary>
        static dkprotocol.LeaderboardResponse Read (dkprotocol.LeaderboardResponse a, ProtoReader b)
        {
            int num;
            while ((num = b.ReadFieldHeader ()) > 0)
            {
                if (num == 1)
                {
                    if (a == null) ProtoReader.NoteObject (a =  new dkprotocol.LeaderboardResponse (), b);
                    {
                        dkprotocol.LeaderboardResponse d = (dkprotocol.LeaderboardResponse) a;
                        Int32 c = b.ReadInt32 ();
                        if (c == (Int32) dkprotocol.LeaderboardResponse.ResponseStatus.LEADERBOARD_STATUS_OK) d.status = dkprotocol.LeaderboardResponse.ResponseStatus.LEADERBOARD_STATUS_OK;
                        else if (c == (Int32) dkprotocol.LeaderboardResponse.ResponseStatus.LEADERBOARD_STATUS_ERROR) d.status = dkprotocol.LeaderboardResponse.ResponseStatus.LEADERBOARD_STATUS_ERROR;
                        else if (c == (Int32) dkprotocol.LeaderboardResponse.ResponseStatus.LEADERBOARD_STATUS_ERROR_AUTHORIZATION) d.status = dkprotocol.LeaderboardResponse.ResponseStatus.LEADERBOARD_STATUS_ERROR_AUTHORIZATION;
                        else b.ThrowEnumException (typeof (dkprotocol.LeaderboardResponse.ResponseStatus), c);
                    }
                }
                else if (num == 2)
                {
                    if (a == null) ProtoReader.NoteObject (a =  new dkprotocol.LeaderboardResponse (), b);
                    {
                        dkprotocol.LeaderboardResponse d = (dkprotocol.LeaderboardResponse) a;
                        Int32 c = b.ReadInt32 ();
                        if (c == (Int32) dkprotocol.LeaderboardType.TOP_PLAYERS) d.leaderboard_type = dkprotocol.LeaderboardType.TOP_PLAYERS;
                        else if (c == (Int32) dkprotocol.LeaderboardType.TOP_GUILDS) d.leaderboard_type = dkprotocol.LeaderboardType.TOP_GUILDS;
                        else if (c == (Int32) dkprotocol.LeaderboardType.TOURNAMENT_GUILD) d.leaderboard_type = dkprotocol.LeaderboardType.TOURNAMENT_GUILD;
                        else b.ThrowEnumException (typeof (dkprotocol.LeaderboardType), c);
                        // The flag is set only after the value passes the whitelist. An unknown
                        // number raises the exception before this line, so
                        // leaderboard_typeSpecified does not change.
                        a.leaderboard_typeSpecified = true;
                    }
                }
                else if (num == 3)
                {
                    if (a == null) ProtoReader.NoteObject (a =  new dkprotocol.LeaderboardResponse (), b);
                    {
                        dkprotocol.LeaderboardResponse d = (dkprotocol.LeaderboardResponse) a;
                        Int32 c = b.ReadInt32 ();
                        if (c == (Int32) dkprotocol.ScoreType.PLAYER_EVIL) d.score_type = dkprotocol.ScoreType.PLAYER_EVIL;
                        else if (c == (Int32) dkprotocol.ScoreType.PLAYER_COMBAT_POINTS) d.score_type = dkprotocol.ScoreType.PLAYER_COMBAT_POINTS;
                        else if (c == (Int32) dkprotocol.ScoreType.PLAYER_DUNGEON_HEARTS_DESTROYED) d.score_type = dkprotocol.ScoreType.PLAYER_DUNGEON_HEARTS_DESTROYED;
                        else if (c == (Int32) dkprotocol.ScoreType.PLAYER_RESOURCES_PLUNDERED) d.score_type = dkprotocol.ScoreType.PLAYER_RESOURCES_PLUNDERED;
                        else if (c == (Int32) dkprotocol.ScoreType.GUILD_EVIL) d.score_type = dkprotocol.ScoreType.GUILD_EVIL;
                        else if (c == (Int32) dkprotocol.ScoreType.TOURNAMENT_POINTS) d.score_type = dkprotocol.ScoreType.TOURNAMENT_POINTS;
                        else b.ThrowEnumException (typeof (dkprotocol.ScoreType), c);
                        // Same ordering as field 2: score_typeSpecified becomes true only once a
                        // known ScoreType has been stored.
                        a.score_typeSpecified = true;
                    }
                }
                else if (num == 4)
                {
                    if (a == null) ProtoReader.NoteObject (a =  new dkprotocol.LeaderboardResponse (), b);
                    {
                        dkprotocol.LeaderboardResponse c = (dkprotocol.LeaderboardResponse) a;
                        String d = b.ReadString ();
                        // A null string leaves leaderboard_json unchanged, but the flag below is
                        // still set.
                        if (d != null) c.leaderboard_json = d;
                    }
                    // This runs even if the string was null. A later Write still skips the field
                    // because of the null check there.
                    a.leaderboard_jsonSpecified = true;
                }
                else if (num == 5)
                {
                    if (a == null) ProtoReader.NoteObject (a =  new dkprotocol.LeaderboardResponse (), b);
                    // rank is read as a signed varint, so the 10-byte form of a negative value
                    // decodes back to the same negative number.
                    a.rank = b.ReadInt32 ();
                    a.rankSpecified = true;
                }
                else if (num == 6)
                {
                    if (a == null) ProtoReader.NoteObject (a =  new dkprotocol.LeaderboardResponse (), b);
                    a.bracket_id = b.ReadUInt32 ();
                    a.bracket_idSpecified = true;
                }
                else if (num == 7)
                {
                    if (a == null) ProtoReader.NoteObject (a =  new dkprotocol.LeaderboardResponse (), b);
                    // Each of fields 5 to 7 sets its value and then its flag in the same branch,
                    // and a repeated field overwrites the earlier value.
                    a.last_update_time_ms = b.ReadInt64 ();
                    a.last_update_time_msSpecified = true;
                }
                else
                {
                    if (a == null) ProtoReader.NoteObject (a =  new dkprotocol.LeaderboardResponse (), b);
                    b.AppendExtensionData (a);
                }
            }
            // An empty input still returns a new LeaderboardResponse. Its status is whatever the
            // object holds when constructed, because no field was read.
            if (a == null) ProtoReader.NoteObject (a =  new dkprotocol.LeaderboardResponse (), b);
            return a;
        }
        /// <summary>
        /// Standalone writer for LeaderboardResponse.ResponseStatus, wrapping the value as field 1
        /// with tag 8. It uses the same three-member whitelist as the status field above.
        /// </summary>
        static void Write (dkprotocol.LeaderboardResponse.ResponseStatus a, ProtoWriter b)
        {
            {
                ProtoWriter.WriteFieldHeader (1, WireType.Variant, b);

                if (a == dkprotocol.LeaderboardResponse.ResponseStatus.LEADERBOARD_STATUS_OK) ProtoWriter.WriteInt32 ((Int32) dkprotocol.LeaderboardResponse.ResponseStatus.LEADERBOARD_STATUS_OK, b);
                else if (a == dkprotocol.LeaderboardResponse.ResponseStatus.LEADERBOARD_STATUS_ERROR) ProtoWriter.WriteInt32 ((Int32) dkprotocol.LeaderboardResponse.ResponseStatus.LEADERBOARD_STATUS_ERROR, b);
                else if (a == dkprotocol.LeaderboardResponse.ResponseStatus.LEADERBOARD_STATUS_ERROR_AUTHORIZATION) ProtoWriter.WriteInt32 ((Int32) dkprotocol.LeaderboardResponse.ResponseStatus.LEADERBOARD_STATUS_ERROR_AUTHORIZATION, b);
                else ProtoWriter.ThrowEnumException (b, a);
            }
        }
        /// <summary>
        /// Standalone reader that turns one varint into a LeaderboardResponse.ResponseStatus,
        /// raising the enum exception for any number outside the three members.
        /// </summary>
        static dkprotocol.LeaderboardResponse.ResponseStatus Read (dkprotocol.LeaderboardResponse.ResponseStatus a, ProtoReader b)
        {
            dkprotocol.LeaderboardResponse.ResponseStatus result = default(dkprotocol.LeaderboardResponse.ResponseStatus);
            Int32 num = b.ReadInt32 ();
            {
                if (num == (Int32) dkprotocol.LeaderboardResponse.ResponseStatus.LEADERBOARD_STATUS_OK) result = dkprotocol.LeaderboardResponse.ResponseStatus.LEADERBOARD_STATUS_OK;
                else if (num == (Int32) dkprotocol.LeaderboardResponse.ResponseStatus.LEADERBOARD_STATUS_ERROR) result = dkprotocol.LeaderboardResponse.ResponseStatus.LEADERBOARD_STATUS_ERROR;
                else if (num == (Int32) dkprotocol.LeaderboardResponse.ResponseStatus.LEADERBOARD_STATUS_ERROR_AUTHORIZATION) result = dkprotocol.LeaderboardResponse.ResponseStatus.LEADERBOARD_STATUS_ERROR_AUTHORIZATION;
                else b.ThrowEnumException (typeof (dkprotocol.LeaderboardResponse.ResponseStatus), num);
            }
            return result;
        }
        /// <summary>
        /// Standalone writer for LeaderboardType under field 1. It uses the same three members that
        /// both message writers check.
        /// </summary>
        static void Write (dkprotocol.LeaderboardType a, ProtoWriter b)
        {
            {
                ProtoWriter.WriteFieldHeader (1, WireType.Variant, b);

                if (a == dkprotocol.LeaderboardType.TOP_PLAYERS) ProtoWriter.WriteInt32 ((Int32) dkprotocol.LeaderboardType.TOP_PLAYERS, b);
                else if (a == dkprotocol.LeaderboardType.TOP_GUILDS) ProtoWriter.WriteInt32 ((Int32) dkprotocol.LeaderboardType.TOP_GUILDS, b);
                else if (a == dkprotocol.LeaderboardType.TOURNAMENT_GUILD) ProtoWriter.WriteInt32 ((Int32) dkprotocol.LeaderboardType.TOURNAMENT_GUILD, b);
                else ProtoWriter.ThrowEnumException (b, a);
            }
        }
        /// <summary>
        /// Standalone reader for LeaderboardType that reads only the value, with no header. It
        /// returns a listed member or raises the enum exception.
        /// </summary>
        static dkprotocol.LeaderboardType Read (dkprotocol.LeaderboardType a, ProtoReader b)
        {
            dkprotocol.LeaderboardType result = default(dkprotocol.LeaderboardType);
            Int32 num = b.ReadInt32 ();
            {
                if (num == (Int32) dkprotocol.LeaderboardType.TOP_PLAYERS) result = dkprotocol.LeaderboardType.TOP_PLAYERS;
                else if (num == (Int32) dkprotocol.LeaderboardType.TOP_GUILDS) result = dkprotocol.LeaderboardType.TOP_GUILDS;
                else if (num == (Int32) dkprotocol.LeaderboardType.TOURNAMENT_GUILD) result = dkprotocol.LeaderboardType.TOURNAMENT_GUILD;
                else b.ThrowEnumException (typeof (dkprotocol.LeaderboardType), num);
            }
            return result;
        }
        /// <summary>
        /// Serializes a LinkFacebookAccount message, whose only known field, facebook_id, goes out
        /// as length-delimited field 1, followed by any extension data.
        /// </summary>
        static void Write (dkprotocol.LinkFacebookAccount a, ProtoWriter b)
        {
            if (a.GetType () != typeof(dkprotocol.LinkFacebookAccount))
                ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype (typeof(dkprotocol.LinkFacebookAccount), a.GetType ());
            {
                String c = a.facebook_id;
                // A null facebook_id writes no field, so the message may consist only of extension
                // data or be empty.
                if (c != null)
                {
                    ProtoWriter.WriteFieldHeader (1, WireType.String, b);
                    ProtoWriter.WriteString (c, b);
                }
            }
            ProtoWriter.AppendExtensionData (a, b);
        }
        /// <summary>
        /// Deserializes a LinkFacebookAccount. Field 1 sets facebook_id and every other field
        /// number is kept as extension data on the object.
        /// </summary>
        static dkprotocol.LinkFacebookAccount Read (dkprotocol.LinkFacebookAccount a, ProtoReader b)
        {
            int num;
            while ((num = b.ReadFieldHeader ()) > 0)
            {
                if (num == 1)
                {
                    if (a == null) ProtoReader.NoteObject (a =  new dkprotocol.LinkFacebookAccount (), b);
                    {
                        dkprotocol.LinkFacebookAccount d = (dkprotocol.LinkFacebookAccount) a;
                        String c = b.ReadString ();
                        // As with JsonData, a null string from the reader does not overwrite a
                        // facebook_id that is already present.
                        if (c != null) d.facebook_id = c;
                    }
                }
                else
                {
                    if (a == null) ProtoReader.NoteObject (a =  new dkprotocol.LinkFacebookAccount (), b);
                    b.AppendExtensionData (a);
                }
            }
            // An input with no fields still produces a new LinkFacebookAccount, so the caller
            // always gets an object back.
            if (a == null) ProtoReader.NoteObject (a =  new dkprotocol.LinkFacebookAccount (), b);
            return a;
        }
}
