/*
 * Converts game protocol messages to and from the protobuf wire format by hand, with one static
 * Write and one Read for each message or enum. Every method overloads the same two names, so the
 * compiler picks one by the type of the first argument. Message writers emit each known field with
 * its number and wire type, and nested messages go through the matching writer between a start and
 * end sub-item call. Each message writer finishes by appending any unknown fields kept from an
 * earlier read. Message readers loop over field headers, create their target only when needed, and
 * merge values into an instance passed in. Enum values travel as fixed varint codes checked by a
 * switch, and a value outside the table throws rather than being written or returned.
 */
using ProtoBuf;
using ProtoBuf.Meta;
using System;
using dkprotocol;

public sealed partial class dkserializer : ProtoBuf.Meta.TypeModel
{
    /// <summary>
    /// Writes the upgrade outcome as field 1 with a varint code from 0 to 4, following the order of
    /// the cases below, so the bare enum arrives as a one-field message.
    /// </summary>
    private static void Write(dkprotocol.UpgradeAccountResult.UpgradeAccountResultType a, ProtoBuf.ProtoWriter b)
    {
        ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.Variant, b);
        switch (a) {
            case dkprotocol.UpgradeAccountResult.UpgradeAccountResultType.UPGRADE_ACCOUNT_SUCCESS:
                ProtoBuf.ProtoWriter.WriteInt32(0, b);
                break;
            case dkprotocol.UpgradeAccountResult.UpgradeAccountResultType.UPGRADE_ACCOUNT_FAILURE:
                ProtoBuf.ProtoWriter.WriteInt32(1, b);
                break;
            case dkprotocol.UpgradeAccountResult.UpgradeAccountResultType.UPGRADE_ACCOUNT_UNSUPPORTED:
                ProtoBuf.ProtoWriter.WriteInt32(2, b);
                break;
            case dkprotocol.UpgradeAccountResult.UpgradeAccountResultType.UPGRADE_ACCOUNT_SYSTEM_UNAVAILABLE:
                ProtoBuf.ProtoWriter.WriteInt32(3, b);
                break;
            case dkprotocol.UpgradeAccountResult.UpgradeAccountResultType.NUM_UPGRADE_ACCOUNT_RESULT_TYPES:
                ProtoBuf.ProtoWriter.WriteInt32(4, b);
                break;
            // Any value not in the table, such as an integer cast to the enum, throws instead of
            // being written, so no reader meets an unknown code from this writer.
            default:
                ProtoBuf.ProtoWriter.ThrowEnumException(b, a);
                break;
        }
    }

    /// <summary>
    /// Reads only the varint code, so the caller must already have consumed the field header. The
    /// incoming value a is never consulted, and the result comes wholly from the stream.
    /// </summary>
    private static dkprotocol.UpgradeAccountResult.UpgradeAccountResultType Read(dkprotocol.UpgradeAccountResult.UpgradeAccountResultType a, ProtoBuf.ProtoReader b)
    {
        dkprotocol.UpgradeAccountResult.UpgradeAccountResultType type = default(dkprotocol.UpgradeAccountResult.UpgradeAccountResultType);
        // Example: a code of 2 yields the level-too-low outcome, while a code of 5 or a negative
        // code reaches the default branch and throws.
        int num = b.ReadInt32();
        switch (num) {
            case 0:
                type = dkprotocol.UpgradeAccountResult.UpgradeAccountResultType.UPGRADE_ACCOUNT_SUCCESS;
                break;
            case 1:
                type = dkprotocol.UpgradeAccountResult.UpgradeAccountResultType.UPGRADE_ACCOUNT_FAILURE;
                break;
            case 2:
                type = dkprotocol.UpgradeAccountResult.UpgradeAccountResultType.UPGRADE_ACCOUNT_UNSUPPORTED;
                break;
            case 3:
                type = dkprotocol.UpgradeAccountResult.UpgradeAccountResultType.UPGRADE_ACCOUNT_SYSTEM_UNAVAILABLE;
                break;
            case 4:
                type = dkprotocol.UpgradeAccountResult.UpgradeAccountResultType.NUM_UPGRADE_ACCOUNT_RESULT_TYPES;
                break;
            default:
                b.ThrowEnumException(typeof(dkprotocol.UpgradeAccountResult.UpgradeAccountResultType), num);
                break;
        }
        return type;
    }

    /// <summary>
    /// Writes a building upgrade order in this order: the position as nested field 1 when present,
    /// then the time as field 2 every time, then any kept unknown fields.
    /// </summary>
    private static void Write(dkprotocol.UpgradeBuilding a, ProtoBuf.ProtoWriter b)
    {
        // Only the exact type is accepted. A subclass could carry fields this writer cannot see,
        // so it is rejected before any bytes are written.
        if (a.GetType() != typeof(dkprotocol.UpgradeBuilding))
            ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(dkprotocol.UpgradeBuilding), a.GetType());
        dkprotocol.Coordinates coordinates = a.position;
        // A null position is left out entirely, so a reader merging into an existing object keeps
        // whatever position that object already had.
        if (coordinates != null) {
            ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.String, b);
            // StartSubItem and EndSubItem must stay paired around the nested write, since the
            // token links them and together they make field 1 length-delimited.
            SubItemToken token = ProtoBuf.ProtoWriter.StartSubItem(coordinates, b);
            dkserializer.Write(coordinates, b);
            ProtoBuf.ProtoWriter.EndSubItem(token, b);
        }
        // The time has no presence check, so zero is still written: a value of 0 goes out as
        // header byte 16 (field 2, varint) followed by a single zero byte.
        long upgradeTime = a.upgrade_time;
        ProtoBuf.ProtoWriter.WriteFieldHeader(2, ProtoBuf.WireType.Variant, b);
        ProtoBuf.ProtoWriter.WriteInt64(upgradeTime, b);

        // Unknown fields collected by an earlier Read of this object go out last, so a message
        // passing through here keeps fields this model does not name.
        ProtoBuf.ProtoWriter.AppendExtensionData(a, b);
    }

    /// <summary>
    /// Merges fields from the stream into a, or into a new instance if a is null, and never returns
    /// null.
    /// </summary>
    private static dkprotocol.UpgradeBuilding Read(dkprotocol.UpgradeBuilding a, ProtoBuf.ProtoReader b)
    {
        int field;
        // ReadFieldHeader returns 0 at the end of the current message or sub-item, which is what
        // ends the loop.
        while ((field = b.ReadFieldHeader()) > 0) {
            switch (field) {
                case 1:
                    // The object is created on the first field seen, and NoteObject registers it
                    // with the reader at once, before any nested content is read.
                    if (a == null) {
                        a = new dkprotocol.UpgradeBuilding();
                        ProtoBuf.ProtoReader.NoteObject(a, b);
                    }
                    // The existing position is handed to the nested Read, so a repeated field 1
                    // merges into the same coordinates instead of replacing them. The result is
                    // stored back only when it is non-null.
                    dkprotocol.Coordinates local = a.position;
                    SubItemToken token2 = ProtoBuf.ProtoReader.StartSubItem(b);
                    dkprotocol.Coordinates local2 = Read(local, b);
                    ProtoBuf.ProtoReader.EndSubItem(token2, b);
                    if (local2 != null)
                        a.position = local2;
                    break;
                case 2:
                    if (a == null) {
                        a = new dkprotocol.UpgradeBuilding();
                        ProtoBuf.ProtoReader.NoteObject(a, b);
                    }
                    // A repeated field 2 overwrites the earlier one, so the last time in the
                    // stream wins.
                    a.upgrade_time = b.ReadInt64();
                    break;
                default:
                    // Unrecognized field numbers are kept on the object rather than dropped, and
                    // the matching Write appends them again.
                    if (a == null) {
                        a = new dkprotocol.UpgradeBuilding();
                        ProtoBuf.ProtoReader.NoteObject(a, b);
                    }
                    b.AppendExtensionData(a);
                    break;
            }
        }
        // Reached when the stream held no fields, such as a zero-length sub-item. The caller then
        // gets an instance whose members hold what the constructor gave them.
        if (a == null) {
            a = new dkprotocol.UpgradeBuilding();
            ProtoBuf.ProtoReader.NoteObject(a, b);
        }
        return a;
    }

    /// <summary>
    /// Writes a receipt check: the store kind as field 1 always, then the transaction id and offer
    /// data as string fields 2 and 3 only when non-null, then kept unknown fields.
    /// </summary>
    private static void Write(dkprotocol.ValidatePurchaseReceipt a, ProtoBuf.ProtoWriter b)
    {
        if (a.GetType() != typeof(dkprotocol.ValidatePurchaseReceipt))
            ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(dkprotocol.ValidatePurchaseReceipt), a.GetType());
        // The store kind maps to codes 0 through 4 in case order, so even a freshly built receipt
        // writes field 1 as long as its kind value is in the table.
        dkprotocol.ValidatePurchaseReceipt.FulfillmentResolutionDataType resolutionDataType = a.resolution_data_type;
        ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.Variant, b);
        switch (resolutionDataType) {
            case dkprotocol.ValidatePurchaseReceipt.FulfillmentResolutionDataType.INVALID_RESOLUTION_DATA_TYPE:
                ProtoBuf.ProtoWriter.WriteInt32(0, b);
                break;
            case dkprotocol.ValidatePurchaseReceipt.FulfillmentResolutionDataType.RAW_OFFER:
                ProtoBuf.ProtoWriter.WriteInt32(1, b);
                break;
            case dkprotocol.ValidatePurchaseReceipt.FulfillmentResolutionDataType.APPLE_RECEIPT:
                ProtoBuf.ProtoWriter.WriteInt32(2, b);
                break;
            case dkprotocol.ValidatePurchaseReceipt.FulfillmentResolutionDataType.GOOGLE_RECEIPT:
                ProtoBuf.ProtoWriter.WriteInt32(3, b);
                break;
            case dkprotocol.ValidatePurchaseReceipt.FulfillmentResolutionDataType.AMAZON_RECEIPT:
                ProtoBuf.ProtoWriter.WriteInt32(4, b);
                break;
            // An unlisted store value throws here, after the field 1 header is already in the
            // output and before fields 2 and 3 are written.
            default:
                ProtoBuf.ProtoWriter.ThrowEnumException(b, resolutionDataType);
                break;
        }
        string requestedExternalTransactionId = a.requested_external_transaction_id;
        // An empty string is not null, so it is still written as a zero-length field 2; only null
        // leaves the field out.
        if (requestedExternalTransactionId != null) {
            ProtoBuf.ProtoWriter.WriteFieldHeader(2, ProtoBuf.WireType.String, b);
            ProtoBuf.ProtoWriter.WriteString(requestedExternalTransactionId, b);
        }
        string offerResolutionData = a.offer_resolution_data;
        if (offerResolutionData != null) {
            ProtoBuf.ProtoWriter.WriteFieldHeader(3, ProtoBuf.WireType.String, b);
            ProtoBuf.ProtoWriter.WriteString(offerResolutionData, b);
        }

        ProtoBuf.ProtoWriter.AppendExtensionData(a, b);
    }

    /// <summary>
    /// Uses the same create-when-needed and merge pattern as the other message readers, with the
    /// decoded store kind held in a local declared outside the loop.
    /// </summary>
    private static dkprotocol.ValidatePurchaseReceipt Read(dkprotocol.ValidatePurchaseReceipt a, ProtoBuf.ProtoReader b)
    {
        // The local starts at the enum default and every valid code overwrites it. A bad code
        // throws before the assignment, so no stale value from an earlier field 1 is ever stored.
        dkprotocol.ValidatePurchaseReceipt.FulfillmentResolutionDataType type3 = default(dkprotocol.ValidatePurchaseReceipt.FulfillmentResolutionDataType);
        int field;
        while ((field = b.ReadFieldHeader()) > 0) {
            switch (field) {
                case 1:
                    if (a == null) {
                        a = new dkprotocol.ValidatePurchaseReceipt();
                        ProtoBuf.ProtoReader.NoteObject(a, b);
                    }
                    // The field is set only after the switch, so when ThrowEnumException throws, a
                    // keeps its previous store kind instead of a half-decoded one.
                    dkprotocol.ValidatePurchaseReceipt local2 = a;
                    // Example: code 3 selects the fourth store kind in the table, while code 9
                    // throws with the enum type and the number 9.
                    int num = b.ReadInt32();
                    switch (num) {
                        case 0:
                            type3 = dkprotocol.ValidatePurchaseReceipt.FulfillmentResolutionDataType.INVALID_RESOLUTION_DATA_TYPE;
                            break;
                        case 1:
                            type3 = dkprotocol.ValidatePurchaseReceipt.FulfillmentResolutionDataType.RAW_OFFER;
                            break;
                        case 2:
                            type3 = dkprotocol.ValidatePurchaseReceipt.FulfillmentResolutionDataType.APPLE_RECEIPT;
                            break;
                        case 3:
                            type3 = dkprotocol.ValidatePurchaseReceipt.FulfillmentResolutionDataType.GOOGLE_RECEIPT;
                            break;
                        case 4:
                            type3 = dkprotocol.ValidatePurchaseReceipt.FulfillmentResolutionDataType.AMAZON_RECEIPT;
                            break;
                        default:
                            b.ThrowEnumException(typeof(dkprotocol.ValidatePurchaseReceipt.FulfillmentResolutionDataType), num);
                            break;
                    }
                    local2.resolution_data_type = type3;
                    break;
                case 2:
                    if (a == null) {
                        a = new dkprotocol.ValidatePurchaseReceipt();
                        ProtoBuf.ProtoReader.NoteObject(a, b);
                    }
                    // A null result leaves any id already on a reused object in place, and any
                    // other string, including an empty one, replaces it.
                    string str = b.ReadString();
                    if (str != null)
                        a.requested_external_transaction_id = str;
                    break;
                case 3:
                    if (a == null) {
                        a = new dkprotocol.ValidatePurchaseReceipt();
                        ProtoBuf.ProtoReader.NoteObject(a, b);
                    }
                    // Same rule as the transaction id: a null read keeps the earlier offer data,
                    // and anything else replaces it.
                    string str2 = b.ReadString();
                    if (str2 != null)
                        a.offer_resolution_data = str2;
                    break;
                default:
                    if (a == null) {
                        a = new dkprotocol.ValidatePurchaseReceipt();
                        ProtoBuf.ProtoReader.NoteObject(a, b);
                    }
                    // Kept unknown fields are written again by the next Write of this object.
                    b.AppendExtensionData(a);
                    break;
            }
        }
        // With no fields read, the store kind is whatever the constructor set, not a value taken
        // from the stream.
        if (a == null) {
            a = new dkprotocol.ValidatePurchaseReceipt();
            ProtoBuf.ProtoReader.NoteObject(a, b);
        }
        return a;
    }

    /// <summary>
    /// Standalone store-kind writer with the same 0 to 4 table as the receipt writer above. The two
    /// tables must change together, or a value written one way would be read back as another.
    /// </summary>
    private static void Write(dkprotocol.ValidatePurchaseReceipt.FulfillmentResolutionDataType a, ProtoBuf.ProtoWriter b)
    {
        ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.Variant, b);
        switch (a) {
            case dkprotocol.ValidatePurchaseReceipt.FulfillmentResolutionDataType.INVALID_RESOLUTION_DATA_TYPE:
                ProtoBuf.ProtoWriter.WriteInt32(0, b);
                break;
            case dkprotocol.ValidatePurchaseReceipt.FulfillmentResolutionDataType.RAW_OFFER:
                ProtoBuf.ProtoWriter.WriteInt32(1, b);
                break;
            case dkprotocol.ValidatePurchaseReceipt.FulfillmentResolutionDataType.APPLE_RECEIPT:
                ProtoBuf.ProtoWriter.WriteInt32(2, b);
                break;
            case dkprotocol.ValidatePurchaseReceipt.FulfillmentResolutionDataType.GOOGLE_RECEIPT:
                ProtoBuf.ProtoWriter.WriteInt32(3, b);
                break;
            case dkprotocol.ValidatePurchaseReceipt.FulfillmentResolutionDataType.AMAZON_RECEIPT:
                ProtoBuf.ProtoWriter.WriteInt32(4, b);
                break;
            default:
                ProtoBuf.ProtoWriter.ThrowEnumException(b, a);
                break;
        }
    }

    /// <summary>
    /// Reads a bare store-kind code with no header, and the argument a is not consulted.
    /// </summary>
    private static dkprotocol.ValidatePurchaseReceipt.FulfillmentResolutionDataType Read(dkprotocol.ValidatePurchaseReceipt.FulfillmentResolutionDataType a, ProtoBuf.ProtoReader b)
    {
        dkprotocol.ValidatePurchaseReceipt.FulfillmentResolutionDataType type = default(dkprotocol.ValidatePurchaseReceipt.FulfillmentResolutionDataType);
        // Example: code 0 maps to the first store kind and decodes normally, unlike the
        // fulfillment outcome table, where 0 throws.
        int num = b.ReadInt32();
        switch (num) {
            case 0:
                type = dkprotocol.ValidatePurchaseReceipt.FulfillmentResolutionDataType.INVALID_RESOLUTION_DATA_TYPE;
                break;
            case 1:
                type = dkprotocol.ValidatePurchaseReceipt.FulfillmentResolutionDataType.RAW_OFFER;
                break;
            case 2:
                type = dkprotocol.ValidatePurchaseReceipt.FulfillmentResolutionDataType.APPLE_RECEIPT;
                break;
            case 3:
                type = dkprotocol.ValidatePurchaseReceipt.FulfillmentResolutionDataType.GOOGLE_RECEIPT;
                break;
            case 4:
                type = dkprotocol.ValidatePurchaseReceipt.FulfillmentResolutionDataType.AMAZON_RECEIPT;
                break;
            default:
                b.ThrowEnumException(typeof(dkprotocol.ValidatePurchaseReceipt.FulfillmentResolutionDataType), num);
                break;
        }
        return type;
    }

    /// <summary>
    /// Writes a fulfillment result: the outcome as varint field 1, then the transaction id as field
    /// 2 when non-null, then kept unknown fields.
    /// </summary>
    private static void Write(dkprotocol.ValidatePurchaseReceiptResult a, ProtoBuf.ProtoWriter b)
    {
        if (a.GetType() != typeof(dkprotocol.ValidatePurchaseReceiptResult))
            ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(dkprotocol.ValidatePurchaseReceiptResult), a.GetType());
        // Outcome codes run from 1 to 6 with no case for 0, unlike the store kind table, which
        // starts at 0.
        dkprotocol.ValidatePurchaseReceiptResult.FulfillmentRequestResult result = a.result;
        ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.Variant, b);
        switch (result) {
            case dkprotocol.ValidatePurchaseReceiptResult.FulfillmentRequestResult.FULFILLMENT_REQUEST_SUCCESS:
                ProtoBuf.ProtoWriter.WriteInt32(1, b);
                break;
            case dkprotocol.ValidatePurchaseReceiptResult.FulfillmentRequestResult.FULFILLMENT_REQUEST_SUCCESS_NO_RESULT:
                ProtoBuf.ProtoWriter.WriteInt32(2, b);
                break;
            case dkprotocol.ValidatePurchaseReceiptResult.FulfillmentRequestResult.FULFILLMENT_REQUEST_FAILURE:
                ProtoBuf.ProtoWriter.WriteInt32(3, b);
                break;
            case dkprotocol.ValidatePurchaseReceiptResult.FulfillmentRequestResult.DUPLICATE_TRANSACTION:
                ProtoBuf.ProtoWriter.WriteInt32(4, b);
                break;
            case dkprotocol.ValidatePurchaseReceiptResult.FulfillmentRequestResult.DATA_RESOLUTION_FAILURE:
                ProtoBuf.ProtoWriter.WriteInt32(5, b);
                break;
            case dkprotocol.ValidatePurchaseReceiptResult.FulfillmentRequestResult.INVALID_OFFER:
                ProtoBuf.ProtoWriter.WriteInt32(6, b);
                break;
            // An outcome outside the six cases throws after the field 1 header has already been
            // written.
            default:
                ProtoBuf.ProtoWriter.ThrowEnumException(b, result);
                break;
        }
        string requestedExternalTransactionId = a.requested_external_transaction_id;
        if (requestedExternalTransactionId != null) {
            ProtoBuf.ProtoWriter.WriteFieldHeader(2, ProtoBuf.WireType.String, b);
            ProtoBuf.ProtoWriter.WriteString(requestedExternalTransactionId, b);
        }

        ProtoBuf.ProtoWriter.AppendExtensionData(a, b);
    }

    /// <summary>
    /// Decodes a fulfillment result into a or a new instance. An outcome code of 0 or above 6
    /// throws instead of producing a value.
    /// </summary>
    private static dkprotocol.ValidatePurchaseReceiptResult Read(dkprotocol.ValidatePurchaseReceiptResult a, ProtoBuf.ProtoReader b)
    {
        dkprotocol.ValidatePurchaseReceiptResult.FulfillmentRequestResult type2 = default(dkprotocol.ValidatePurchaseReceiptResult.FulfillmentRequestResult);
        int field;
        while ((field = b.ReadFieldHeader()) > 0) {
            switch (field) {
                case 1:
                    if (a == null) {
                        a = new dkprotocol.ValidatePurchaseReceiptResult();
                        ProtoBuf.ProtoReader.NoteObject(a, b);
                    }
                    dkprotocol.ValidatePurchaseReceiptResult local2 = a;
                    // Example: code 5 gives the transaction-finalized outcome, while code 0
                    // reaches the default branch and throws.
                    int num = b.ReadInt32();
                    switch (num) {
                        case 1:
                            type2 = dkprotocol.ValidatePurchaseReceiptResult.FulfillmentRequestResult.FULFILLMENT_REQUEST_SUCCESS;
                            break;
                        case 2:
                            type2 = dkprotocol.ValidatePurchaseReceiptResult.FulfillmentRequestResult.FULFILLMENT_REQUEST_SUCCESS_NO_RESULT;
                            break;
                        case 3:
                            type2 = dkprotocol.ValidatePurchaseReceiptResult.FulfillmentRequestResult.FULFILLMENT_REQUEST_FAILURE;
                            break;
                        case 4:
                            type2 = dkprotocol.ValidatePurchaseReceiptResult.FulfillmentRequestResult.DUPLICATE_TRANSACTION;
                            break;
                        case 5:
                            type2 = dkprotocol.ValidatePurchaseReceiptResult.FulfillmentRequestResult.DATA_RESOLUTION_FAILURE;
                            break;
                        case 6:
                            type2 = dkprotocol.ValidatePurchaseReceiptResult.FulfillmentRequestResult.INVALID_OFFER;
                            break;
                        default:
                            b.ThrowEnumException(typeof(dkprotocol.ValidatePurchaseReceiptResult.FulfillmentRequestResult), num);
                            break;
                    }
                    // Only reached when a code matched, so the stored outcome is always one of the
                    // six listed values.
                    local2.result = type2;
                    break;
                case 2:
                    if (a == null) {
                        a = new dkprotocol.ValidatePurchaseReceiptResult();
                        ProtoBuf.ProtoReader.NoteObject(a, b);
                    }
                    // A null read keeps the existing transaction id, and any other string replaces
                    // it.
                    string str = b.ReadString();
                    if (str != null)
                        a.requested_external_transaction_id = str;
                    break;
                default:
                    if (a == null) {
                        a = new dkprotocol.ValidatePurchaseReceiptResult();
                        ProtoBuf.ProtoReader.NoteObject(a, b);
                    }
                    b.AppendExtensionData(a);
                    break;
            }
        }
        // An empty stream yields an object whose outcome comes from its constructor, not from the
        // wire.
        if (a == null) {
            a = new dkprotocol.ValidatePurchaseReceiptResult();
            ProtoBuf.ProtoReader.NoteObject(a, b);
        }
        return a;
    }

    /// <summary>
    /// Standalone outcome writer sharing the 1 to 6 table with the message writer above. Keep it in
    /// step with both readers.
    /// </summary>
    private static void Write(dkprotocol.ValidatePurchaseReceiptResult.FulfillmentRequestResult a, ProtoBuf.ProtoWriter b)
    {
        ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.Variant, b);
        switch (a) {
            case dkprotocol.ValidatePurchaseReceiptResult.FulfillmentRequestResult.FULFILLMENT_REQUEST_SUCCESS:
                ProtoBuf.ProtoWriter.WriteInt32(1, b);
                break;
            case dkprotocol.ValidatePurchaseReceiptResult.FulfillmentRequestResult.FULFILLMENT_REQUEST_SUCCESS_NO_RESULT:
                ProtoBuf.ProtoWriter.WriteInt32(2, b);
                break;
            case dkprotocol.ValidatePurchaseReceiptResult.FulfillmentRequestResult.FULFILLMENT_REQUEST_FAILURE:
                ProtoBuf.ProtoWriter.WriteInt32(3, b);
                break;
            case dkprotocol.ValidatePurchaseReceiptResult.FulfillmentRequestResult.DUPLICATE_TRANSACTION:
                ProtoBuf.ProtoWriter.WriteInt32(4, b);
                break;
            case dkprotocol.ValidatePurchaseReceiptResult.FulfillmentRequestResult.DATA_RESOLUTION_FAILURE:
                ProtoBuf.ProtoWriter.WriteInt32(5, b);
                break;
            case dkprotocol.ValidatePurchaseReceiptResult.FulfillmentRequestResult.INVALID_OFFER:
                ProtoBuf.ProtoWriter.WriteInt32(6, b);
                break;
            default:
                ProtoBuf.ProtoWriter.ThrowEnumException(b, a);
                break;
        }
    }

    /// <summary>
    /// Reads a bare outcome code; the caller has already read the header, and a is ignored.
    /// </summary>
    private static dkprotocol.ValidatePurchaseReceiptResult.FulfillmentRequestResult Read(dkprotocol.ValidatePurchaseReceiptResult.FulfillmentRequestResult a, ProtoBuf.ProtoReader b)
    {
        dkprotocol.ValidatePurchaseReceiptResult.FulfillmentRequestResult type = default(dkprotocol.ValidatePurchaseReceiptResult.FulfillmentRequestResult);
        int num = b.ReadInt32();
        switch (num) {
            case 1:
                type = dkprotocol.ValidatePurchaseReceiptResult.FulfillmentRequestResult.FULFILLMENT_REQUEST_SUCCESS;
                break;
            case 2:
                type = dkprotocol.ValidatePurchaseReceiptResult.FulfillmentRequestResult.FULFILLMENT_REQUEST_SUCCESS_NO_RESULT;
                break;
            case 3:
                type = dkprotocol.ValidatePurchaseReceiptResult.FulfillmentRequestResult.FULFILLMENT_REQUEST_FAILURE;
                break;
            case 4:
                type = dkprotocol.ValidatePurchaseReceiptResult.FulfillmentRequestResult.DUPLICATE_TRANSACTION;
                break;
            case 5:
                type = dkprotocol.ValidatePurchaseReceiptResult.FulfillmentRequestResult.DATA_RESOLUTION_FAILURE;
                break;
            case 6:
                type = dkprotocol.ValidatePurchaseReceiptResult.FulfillmentRequestResult.INVALID_OFFER;
                break;
            default:
                b.ThrowEnumException(typeof(dkprotocol.ValidatePurchaseReceiptResult.FulfillmentRequestResult), num);
                break;
        }
        return type;
    }

    /// <summary>
    /// Writes a request to view a dungeon, naming the target by numeric id, by a nested account
    /// record, or both, since each field is written independently.
    /// </summary>
    private static void Write(dkprotocol.ViewDungeonRequest a, ProtoBuf.ProtoWriter b)
    {
        if (a.GetType() != typeof(dkprotocol.ViewDungeonRequest))
            ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(dkprotocol.ViewDungeonRequest), a.GetType());
        // The id is written only when player_idSpecified is set, so an id of 0 can still be sent
        // on purpose. With the flag clear, nothing goes out for field 1.
        if (a.player_idSpecified) {
            ulong playerId = a.player_id;
            ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.Variant, b);
            ProtoBuf.ProtoWriter.WriteUInt64(playerId, b);
        }
        // A null account record leaves out field 2. Otherwise the record is written as a
        // length-delimited nested message by the account record writer below.
        dkprotocol.ViewDungeonRequest.ThirdPartyAccountInfo accountInfo = a.account_info;
        if (accountInfo != null) {
            ProtoBuf.ProtoWriter.WriteFieldHeader(2, ProtoBuf.WireType.String, b);
            SubItemToken token = ProtoBuf.ProtoWriter.StartSubItem(accountInfo, b);
            dkserializer.Write(accountInfo, b);
            ProtoBuf.ProtoWriter.EndSubItem(token, b);
        }

        ProtoBuf.ProtoWriter.AppendExtensionData(a, b);
    }

    /// <summary>
    /// Reads a view request, setting player_id together with its presence flag and merging any
    /// nested account record into the one already on a.
    /// </summary>
    private static dkprotocol.ViewDungeonRequest Read(dkprotocol.ViewDungeonRequest a, ProtoBuf.ProtoReader b)
    {
        int field;
        while ((field = b.ReadFieldHeader()) > 0) {
            switch (field) {
                case 1:
                    if (a == null) {
                        a = new dkprotocol.ViewDungeonRequest();
                        ProtoBuf.ProtoReader.NoteObject(a, b);
                    }
                    a.player_id = b.ReadUInt64();
                    // Setting the flag keeps the round trip exact: an id read from the stream,
                    // even 0, is written again by Write.
                    a.player_idSpecified = true;
                    break;
                case 2:
                    if (a == null) {
                        a = new dkprotocol.ViewDungeonRequest();
                        ProtoBuf.ProtoReader.NoteObject(a, b);
                    }
                    // The current account record, possibly null, is passed in so the nested Read
                    // can merge into it or create a new one.
                    dkprotocol.ViewDungeonRequest.ThirdPartyAccountInfo accountInfo = a.account_info;
                    SubItemToken token2 = ProtoBuf.ProtoReader.StartSubItem(b);
                    dkprotocol.ViewDungeonRequest.ThirdPartyAccountInfo local2 = Read(accountInfo, b);
                    ProtoBuf.ProtoReader.EndSubItem(token2, b);
                    // The nested Read never returns null, so in practice this check always passes
                    // and the record is stored.
                    if (local2 != null)
                        a.account_info = local2;
                    break;
                default:
                    if (a == null) {
                        a = new dkprotocol.ViewDungeonRequest();
                        ProtoBuf.ProtoReader.NoteObject(a, b);
                    }
                    b.AppendExtensionData(a);
                    break;
            }
        }
        // An empty stream yields a request with the id flag clear and whatever account record the
        // constructor provides.
        if (a == null) {
            a = new dkprotocol.ViewDungeonRequest();
            ProtoBuf.ProtoReader.NoteObject(a, b);
        }
        return a;
    }

    /// <summary>
    /// Writes the account record: the id string as field 1 when non-null, then the account kind as
    /// varint field 2 every time.
    /// </summary>
    private static void Write(dkprotocol.ViewDungeonRequest.ThirdPartyAccountInfo a, ProtoBuf.ProtoWriter b)
    {
        if (a.GetType() != typeof(dkprotocol.ViewDungeonRequest.ThirdPartyAccountInfo))
            ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(dkprotocol.ViewDungeonRequest.ThirdPartyAccountInfo), a.GetType());
        string accountId = a.account_id;
        if (accountId != null) {
            ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.String, b);
            ProtoBuf.ProtoWriter.WriteString(accountId, b);
        }
        // Kind codes run from 1 to 3 with no code 0, so a kind whose value is not one of the three
        // listed throws.
        dkprotocol.ViewDungeonRequest.ThirdPartyAccountType type3 = a.type;
        ProtoBuf.ProtoWriter.WriteFieldHeader(2, ProtoBuf.WireType.Variant, b);
        switch (type3) {
            case dkprotocol.ViewDungeonRequest.ThirdPartyAccountType.FACEBOOK:
                ProtoBuf.ProtoWriter.WriteInt32(1, b);
                break;
            case dkprotocol.ViewDungeonRequest.ThirdPartyAccountType.TWITTER:
                ProtoBuf.ProtoWriter.WriteInt32(2, b);
                break;
            case dkprotocol.ViewDungeonRequest.ThirdPartyAccountType.NOT_FACEBOOK_OR_TWITTER:
                ProtoBuf.ProtoWriter.WriteInt32(3, b);
                break;
            default:
                ProtoBuf.ProtoWriter.ThrowEnumException(b, type3);
                break;
        }

        // Unknown fields kept from a previous read of this record go out after the two known
        // fields.
        ProtoBuf.ProtoWriter.AppendExtensionData(a, b);
    }

    /// <summary>
    /// Reads an account record. A kind code outside 1 to 3 throws and leaves the kind already on
    /// the object unchanged.
    /// </summary>
    private static dkprotocol.ViewDungeonRequest.ThirdPartyAccountInfo Read(dkprotocol.ViewDungeonRequest.ThirdPartyAccountInfo a, ProtoBuf.ProtoReader b)
    {
        // Declared outside the loop, but every path that reaches the assignment below has just set
        // it from a matching code.
        dkprotocol.ViewDungeonRequest.ThirdPartyAccountType type3 = default(dkprotocol.ViewDungeonRequest.ThirdPartyAccountType);
        int field;
        while ((field = b.ReadFieldHeader()) > 0) {
            switch (field) {
                case 1:
                    if (a == null) {
                        a = new dkprotocol.ViewDungeonRequest.ThirdPartyAccountInfo();
                        ProtoBuf.ProtoReader.NoteObject(a, b);
                    }
                    // A null read keeps the existing account id, and any other string replaces it.
                    string str = b.ReadString();
                    if (str != null)
                        a.account_id = str;
                    break;
                case 2:
                    if (a == null) {
                        a = new dkprotocol.ViewDungeonRequest.ThirdPartyAccountInfo();
                        ProtoBuf.ProtoReader.NoteObject(a, b);
                    }
                    dkprotocol.ViewDungeonRequest.ThirdPartyAccountInfo local2 = a;
                    // Example: code 2 selects the second account kind, while a record whose field
                    // 2 carries 0 throws.
                    int num = b.ReadInt32();
                    switch (num) {
                        case 1:
                            type3 = dkprotocol.ViewDungeonRequest.ThirdPartyAccountType.FACEBOOK;
                            break;
                        case 2:
                            type3 = dkprotocol.ViewDungeonRequest.ThirdPartyAccountType.TWITTER;
                            break;
                        case 3:
                            type3 = dkprotocol.ViewDungeonRequest.ThirdPartyAccountType.NOT_FACEBOOK_OR_TWITTER;
                            break;
                        default:
                            b.ThrowEnumException(typeof(dkprotocol.ViewDungeonRequest.ThirdPartyAccountType), num);
                            break;
                    }
                    local2.type = type3;
                    break;
                default:
                    // Unrecognized fields inside the nested record are kept on the record itself,
                    // not on the enclosing request.
                    if (a == null) {
                        a = new dkprotocol.ViewDungeonRequest.ThirdPartyAccountInfo();
                        ProtoBuf.ProtoReader.NoteObject(a, b);
                    }
                    b.AppendExtensionData(a);
                    break;
            }
        }
        // A zero-length nested record still produces an instance, which is why the request
        // reader's non-null check always passes.
        if (a == null) {
            a = new dkprotocol.ViewDungeonRequest.ThirdPartyAccountInfo();
            ProtoBuf.ProtoReader.NoteObject(a, b);
        }
        return a;
    }

    /// <summary>
    /// Standalone writer for the account kind, using the same 1 to 3 table as the record writer, so
    /// the two must change together.
    /// </summary>
    private static void Write(dkprotocol.ViewDungeonRequest.ThirdPartyAccountType a, ProtoBuf.ProtoWriter b)
    {
        ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.Variant, b);
        switch (a) {
            case dkprotocol.ViewDungeonRequest.ThirdPartyAccountType.FACEBOOK:
                ProtoBuf.ProtoWriter.WriteInt32(1, b);
                break;
            case dkprotocol.ViewDungeonRequest.ThirdPartyAccountType.TWITTER:
                ProtoBuf.ProtoWriter.WriteInt32(2, b);
                break;
            case dkprotocol.ViewDungeonRequest.ThirdPartyAccountType.NOT_FACEBOOK_OR_TWITTER:
                ProtoBuf.ProtoWriter.WriteInt32(3, b);
                break;
            // An out-of-table kind throws after the field 1 header has already been written.
            default:
                ProtoBuf.ProtoWriter.ThrowEnumException(b, a);
                break;
        }
    }
}
