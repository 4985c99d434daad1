// Tests of the dkprotocol library through the precompiled model dkserializer, used the way the
// client's network code uses it: Serialize(stream, message) and Deserialize(stream, null, type).
using System.IO;
using dkprotocol;
using Xunit;

/// <summary>
/// Each test round-trips or hand-checks bytes through the same model the client uses, so a passing
/// test shows that its writer and reader for that type agree.
/// </summary>
public class ProtocolTests
{
    /// <summary>
    /// One model instance serves every test; Bytes and Parse both go through it.
    /// </summary>
    static readonly dkserializer Model = new dkserializer();

    /// <summary>
    /// Writes into a growable MemoryStream; ToArray copies only the written bytes, so the result is
    /// exactly the message's encoding, with no length prefix.
    /// </summary>
    static byte[] Bytes(object msg)
    {
        var ms = new MemoryStream();
        Model.Serialize(ms, msg);
        return ms.ToArray();
    }

    /// <summary>
    /// Passing null asks for a fresh instance of the type. The whole array is read as one message,
    /// so body must hold nothing else.
    /// </summary>
    static T Parse<T>(byte[] body) => (T)Model.Deserialize(new MemoryStream(body), null, typeof(T));

    [Fact]
    public void ClientLoginRoundTripsWithOptionalFields()
    {
        var login = new ClientLogin { device_id = "dev-1", client_version = "1.2.3", login_method = ClientLogin.LoginMethod.GOOGLEPLAY };
        // googleplay_id is the only optional id assigned, so it is the only one written; the
        // asserts check that presence is tracked per field.
        login.googleplay_id = "g-42";
        var back = Parse<ClientLogin>(Bytes(login));
        Assert.Equal("dev-1", back.device_id);
        Assert.Equal("1.2.3", back.client_version);
        Assert.Equal(ClientLogin.LoginMethod.GOOGLEPLAY, back.login_method);
        Assert.True(back.googleplay_idSpecified);
        Assert.Equal("g-42", back.googleplay_id);
        Assert.False(back.gamecenter_idSpecified);
    }

    [Fact]
    public void FullDataSetResponseRoundTripsNestedAndRepeatedFields()
    {
        // Key 75 (FullDataSetResponse) and 74 (FullDataSet) are hand-written Write/Read pairs.
        var data = new FullDataSet { core = new JsonData { json = "{\"core\":1}" }, quests = new JsonData { json = "[]" } };
        data.creatures.Add(new JsonData { json = "c1" });
        data.creatures.Add(new JsonData { json = "c2" });
        // gold is set and stone is not, so the raid comes back with stoneSpecified false.
        data.attack_raids.Add(new dkprotocol.PVEAttackRaidSummary { dungeon_name = "r1", gold = 30 });
        var back = Parse<FullDataSetResponse>(Bytes(new FullDataSetResponse { up_to_date = false, data = data }));
        Assert.False(back.up_to_date);
        Assert.Equal("{\"core\":1}", back.data.core.json);
        Assert.Equal(new[] { "c1", "c2" }, back.data.creatures.ConvertAll(c => c.json));
        var raid = Assert.Single(back.data.attack_raids);
        Assert.Equal("r1", raid.dungeon_name);
        Assert.Equal(30U, raid.gold);
        Assert.False(raid.stoneSpecified);
        // buildings was never filled; Assert.Empty would throw on null, so it must come back as an
        // empty list.
        Assert.Empty(back.data.buildings);
        Assert.Equal("[]", back.data.quests.json);
    }

    [Fact]
    public void GuildSearchResponseRoundTripsRepeatedMessages()
    {
        // status and found_guilds are independent fields, so an error status can still carry rows.
        var msg = new GuildSearchResponse { status = GuildSearchResponse.ResponseStatus.ERR_NOT_FOUND };
        msg.found_guilds.Add(new GuildSearchData { name = "A", id = 7, recruiting_status = GuildRecord.GuildRecruitingStatus.CLOSED });
        msg.found_guilds.Add(new GuildSearchData { name = "B", id = 8, num_members = 3, recruiting_status = GuildRecord.GuildRecruitingStatus.OPEN });
        var back = Parse<GuildSearchResponse>(Bytes(msg));
        Assert.Equal(GuildSearchResponse.ResponseStatus.ERR_NOT_FOUND, back.status);
        Assert.Equal(2, back.found_guilds.Count);
        Assert.Equal(GuildRecord.GuildRecruitingStatus.CLOSED, back.found_guilds[0].recruiting_status);
        Assert.Equal(8UL, back.found_guilds[1].id);
        Assert.Equal(3U, back.found_guilds[1].num_members);
    }

    [Fact]
    public void EnumsGoOnTheWireWithTheirDeclaredNumbers()
    {
        // PromoteDemoteRequest: field 1 promotee_id, field 2 action (PROMOTE = 1), field 3 new_rank (LIEUTENANT = 4).
        var req = new PromoteDemoteRequest { promotee_id = 5, action = PromoteDemoteRequest.PromoteDemote.PROMOTE, new_rank = GuildPlayerRecord.GuildPlayerRank.LIEUTENANT };
        // Each pair is a tag, (field << 3) | 0 for a varint, then the enum's declared number: 1<<3
        // = 0x08, 2<<3 = 0x10, 3<<3 = 0x18.
        Assert.Equal(new byte[] { 0x08, 5, 0x10, 1, 0x18, 4 }, Bytes(req));
        // Reading 0 into action and 5 into new_rank must give DEMOTE and LEADER, so those are
        // their declared numbers.
        var back = Parse<PromoteDemoteRequest>(new byte[] { 0x08, 5, 0x10, 0, 0x18, 5 });
        Assert.Equal(PromoteDemoteRequest.PromoteDemote.DEMOTE, back.action);
        Assert.Equal(GuildPlayerRecord.GuildPlayerRank.LEADER, back.new_rank);
        // GuildRecruitingStatus: OPEN = 1, INVITE_ONLY = 2, CLOSED = 3 (field 7 of GuildSearchData).
        Assert.Equal(GuildRecord.GuildRecruitingStatus.CLOSED, Parse<GuildSearchData>(new byte[] { 0x38, 3 }).recruiting_status);
        Assert.Equal(ClientLoginResult.LoginResult.NO_UEP, Parse<ClientLoginResult>(new byte[] { 0x08, 2 }).login_result);
    }

    [Fact]
    public void UnknownEnumNumberIsRejected()
    {
        // 9 is outside OPEN..CLOSED (1..3), so the reader throws instead of storing a raw number.
        Assert.ThrowsAny<System.Exception>(() => Parse<GuildSearchData>(new byte[] { 0x38, 9 }));
    }

    [Fact]
    public void UnknownFieldsAreKeptAndWrittenBack()
    {
        // ViewDungeonResponse has fields 1 and 2; field 9 (varint 300) is unknown to it.
        var body = new byte[] { 0x08, 1, 0x48, 0xAC, 0x02 };
        var msg = Parse<ViewDungeonResponse>(body);
        Assert.True(msg.success);
        // The whole array matches, so the unknown field is written back byte for byte, after field
        // 1.
        Assert.Equal(body, Bytes(msg));
    }

    [Fact]
    public void DataSerializeBufferReadsAReceivedFrameAfterASkipAndPacksOverItsBytes()
    {
        // A received frame: a 2-byte field to skip, then varint fields 3 and 4.
        var frame = new Zalvazo.TcpNet.DataSerializeBuffer(new byte[] { 0xAA, 0xBB, 3, 4, 5, 6 });
        // Moves the parse position past 0xAA and 0xBB.
        frame.Skip(2);
        // Bytes 3 and 4 are under 0x80, so each is a whole one-byte varint; 5 and 6 stay unread.
        Assert.Equal(3U, frame.ParseVarUInt32());
        Assert.Equal(4U, frame.ParseVarUInt32());
        // Packing over its existing bytes (length == capacity) writes in place; Buffer hands back the bytes.
        frame.ResetParse();
        frame.PackUInt8(9);
        // Only index 0 changes and the length stays 6, so packing neither clears nor reallocates
        // the array.
        Assert.Equal(new byte[] { 9, 0xBB, 3, 4, 5, 6 }, frame.Buffer);
    }
}
