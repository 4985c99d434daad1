/*
 * Adapts boxed enum values to strongly typed Read calls for a protobuf-net TypeModel subclass.
 * Each static method takes a value as object plus a ProtoBuf.ProtoReader. It unboxes the value to
 * one specific enum type, passes it with the reader to the Read overload for that enum, and
 * returns the result boxed as object. A null value becomes the enum's default, so the overload
 * always gets a typed value. The methods hold no state; the reader is the only thing the caller
 * shares with them.
 */
using ProtoBuf.Meta;
using ProtoBuf.Serializers;


public sealed partial class dkserializer : TypeModel
{
    /// <summary>
    /// For a null value the call is Read(default(CSTicketType), reader), which passes the enum
    /// value whose number is 0, whether or not a member has that name. A non-null value is unboxed,
    /// so it must hold a CSTicketType or its underlying integer type, or the cast throws
    /// InvalidCastException.
    /// </summary>
    internal static object _220(object value, ProtoBuf.ProtoReader reader) { if (value != null) { return Read((dkprotocol.SubmitCSTicket.CSTicketType)value, reader); } return Read(default(dkprotocol.SubmitCSTicket.CSTicketType), reader); }
    /// <summary>
    /// The Read overload is picked at compile time from the cast target. If the cast and the
    /// default(...) name different enums, the two branches call different overloads.
    /// </summary>
    internal static object _221(object value, ProtoBuf.ProtoReader reader) { if (value != null) { return Read((dkprotocol.SubmitCSTicket.FeedbackType)value, reader); } return Read(default(dkprotocol.SubmitCSTicket.FeedbackType), reader); }
    internal static object _222(object value, ProtoBuf.ProtoReader reader) { if (value != null) { return Read((dkprotocol.SubmitCSTicket.HarassmentType)value, reader); } return Read(default(dkprotocol.SubmitCSTicket.HarassmentType), reader); }
    internal static object _223(object value, ProtoBuf.ProtoReader reader) { if (value != null) { return Read((dkprotocol.SubmitCSTicket.OffensiveContentType)value, reader); } return Read(default(dkprotocol.SubmitCSTicket.OffensiveContentType), reader); }
    /// <summary>
    /// Same null-to-default rule, applied to PlatformType: a missing value reaches Read as numeric
    /// 0.
    /// </summary>
    internal static object _224(object value, ProtoBuf.ProtoReader reader) { if (value != null) { return Read((dkprotocol.SubmitCSTicket.PlatformType)value, reader); } return Read(default(dkprotocol.SubmitCSTicket.PlatformType), reader); }
    internal static object _225(object value, ProtoBuf.ProtoReader reader) { if (value != null) { return Read((dkprotocol.SubmitCSTicket.SpendIssueType)value, reader); } return Read(default(dkprotocol.SubmitCSTicket.SpendIssueType), reader); }
    internal static object _226(object value, ProtoBuf.ProtoReader reader) { if (value != null) { return Read((dkprotocol.SubmitCSTicket.StoreIssueType)value, reader); } return Read(default(dkprotocol.SubmitCSTicket.StoreIssueType), reader); }
    internal static object _229(object value, ProtoBuf.ProtoReader reader) { if (value != null) { return Read((dkprotocol.SubmitEmailAddressRequest.ReceiveEmailType)value, reader); } return Read(default(dkprotocol.SubmitEmailAddressRequest.ReceiveEmailType), reader); }
    internal static object _230(object value, ProtoBuf.ProtoReader reader) { if (value != null) { return Read((dkprotocol.SubmitEmailAddressRequest.SubmitEmailSource)value, reader); } return Read(default(dkprotocol.SubmitEmailAddressRequest.SubmitEmailSource), reader); }
    internal static object _232(object value, ProtoBuf.ProtoReader reader) { if (value != null) { return Read((dkprotocol.SubmitEmailAddressResponse.ResponseStatus)value, reader); } return Read(default(dkprotocol.SubmitEmailAddressResponse.ResponseStatus), reader); }
    /// <summary>
    /// TournamentState is a top-level enum in dkprotocol rather than nested in a message type, but
    /// the handling is identical.
    /// </summary>
    internal static object _238(object value, ProtoBuf.ProtoReader reader) { if (value != null) { return Read((dkprotocol.TournamentState)value, reader); } return Read(default(dkprotocol.TournamentState), reader); }
    internal static object _241(object value, ProtoBuf.ProtoReader reader) { if (value != null) { return Read((dkprotocol.TournamentStatusResponse.ResponseStatus)value, reader); } return Read(default(dkprotocol.TournamentStatusResponse.ResponseStatus), reader); }
    internal static object _243(object value, ProtoBuf.ProtoReader reader) { if (value != null) { return Read((dkprotocol.TutorialRaidType)value, reader); } return Read(default(dkprotocol.TutorialRaidType), reader); }
    internal static object _249(object value, ProtoBuf.ProtoReader reader) { if (value != null) { return Read((dkprotocol.UpgradeAccountResult.UpgradeAccountResultType)value, reader); } return Read(default(dkprotocol.UpgradeAccountResult.UpgradeAccountResultType), reader); }
    /// <summary>
    /// FulfillmentResolutionDataType is unboxed and dispatched the same way as the other enums.
    /// </summary>
    internal static object _252(object value, ProtoBuf.ProtoReader reader) { if (value != null) { return Read((dkprotocol.ValidatePurchaseReceipt.FulfillmentResolutionDataType)value, reader); } return Read(default(dkprotocol.ValidatePurchaseReceipt.FulfillmentResolutionDataType), reader); }
    internal static object _254(object value, ProtoBuf.ProtoReader reader) { if (value != null) { return Read((dkprotocol.ValidatePurchaseReceiptResult.FulfillmentRequestResult)value, reader); } return Read(default(dkprotocol.ValidatePurchaseReceiptResult.FulfillmentRequestResult), reader); }
    /// <summary>
    /// Returns whatever the ThirdPartyAccountType overload returns, boxed as object. The caller
    /// cannot tell from the result whether the input was null or an explicit 0.
    /// </summary>
    internal static object _257(object value, ProtoBuf.ProtoReader reader) { if (value != null) { return Read((dkprotocol.ViewDungeonRequest.ThirdPartyAccountType)value, reader); } return Read(default(dkprotocol.ViewDungeonRequest.ThirdPartyAccountType), reader); }
}
