/*
 * Reads and writes three protobuf messages and their enums with protobuf-net's ProtoReader and
 * ProtoWriter, as members of a shared TypeModel class. Each message Read loops over field headers
 * until the reader reports none left. On the first field it creates the instance if the caller
 * passed null, and it stores any field number it does not handle as extension data; the message
 * Write methods emit that data last, so unknown fields survive a read and write. Each enum has its
 * own Write and Read that accept only the listed numeric values and throw on any other. The
 * message Read and Write bodies repeat those same value checks inline rather than calling the enum
 * methods.
 */
using System;
using ProtoBuf;
using ProtoBuf.Meta;

public sealed partial class dkserializer : ProtoBuf.Meta.TypeModel
{
    /// <summary>
    /// Decodes a ClientDropped from the reader and returns it, creating one when obj is null. When
    /// obj is non-null, fields found in the stream overwrite that instance and fields not found
    /// keep their earlier values. A scalar field that appears twice ends with the later value,
    /// because each case just assigns. The result is never null: an empty message still returns a
    /// new instance from the check after the loop.
    /// </summary>
    private static dkprotocol.ClientDropped Read(dkprotocol.ClientDropped obj, ProtoBuf.ProtoReader source)
    {
        int fieldNumber = 0;
        // ReadFieldHeader returns the next field number, or 0 once the message has no more fields,
        // which ends the loop. For example, a header byte of 0x20 is field 4 with wire type 0
        // (0x20 >> 3 = 4) and is handled by case 4.
        while ((fieldNumber = source.ReadFieldHeader()) > 0)
        {
            switch (fieldNumber)
            {
                case 1:
                    {
                        // The instance is created on the first field seen, not before the loop.
                        // Every case repeats this check because the first field in the stream can
                        // have any number.
                        if (obj == null)
                        {
                            dkprotocol.ClientDropped created = new dkprotocol.ClientDropped();
                            // The new object is registered with the reader before any field is
                            // assigned, so the reader's object tracking records it before its
                            // fields are filled.
                            ProtoBuf.ProtoReader.NoteObject((object)created, source);
                            obj = created;
                        }
                        dkprotocol.ClientDropped target = obj;
                        // Field 1 is read as a plain Int32 and mapped case by case, so only the
                        // values 0 through 8 become a DropReason. For example, a raw 3 sets
                        // drop_reason to (DropReason)3, and a raw 9 goes to the default branch.
                        int rawValue = source.ReadInt32();
                        switch (rawValue)
                        {
                            case 0:
                                {
                                    target.drop_reason = (dkprotocol.ClientDropped.DropReason)(0);
                                    break;
                                }
                            case 1:
                                {
                                    target.drop_reason = (dkprotocol.ClientDropped.DropReason)(1);
                                    break;
                                }
                            case 2:
                                {
                                    target.drop_reason = (dkprotocol.ClientDropped.DropReason)(2);
                                    break;
                                }
                            case 3:
                                {
                                    target.drop_reason = (dkprotocol.ClientDropped.DropReason)(3);
                                    break;
                                }
                            case 4:
                                {
                                    target.drop_reason = (dkprotocol.ClientDropped.DropReason)(4);
                                    break;
                                }
                            case 5:
                                {
                                    target.drop_reason = (dkprotocol.ClientDropped.DropReason)(5);
                                    break;
                                }
                            case 6:
                                {
                                    target.drop_reason = (dkprotocol.ClientDropped.DropReason)(6);
                                    break;
                                }
                            case 7:
                                {
                                    target.drop_reason = (dkprotocol.ClientDropped.DropReason)(7);
                                    break;
                                }
                            case 8:
                                {
                                    target.drop_reason = (dkprotocol.ClientDropped.DropReason)(8);
                                    break;
                                }
                            default:
                                {
                                    // Any number outside 0..8 makes the reader throw, so the
                                    // message is not returned with a DropReason the enum does not
                                    // list. A new enum member must be added here, in the
                                    // standalone Write and Read below, and in any writer of this
                                    // message.
                                    source.ThrowEnumException(typeof(dkprotocol.ClientDropped.DropReason), rawValue);
                                    break;
                                }
                        }
                        break;
                    }
                case 2:
                    {
                        if (obj == null)
                        {
                            dkprotocol.ClientDropped created = new dkprotocol.ClientDropped();
                            ProtoBuf.ProtoReader.NoteObject((object)created, source);
                            obj = created;
                        }
                        dkprotocol.ClientDropped target = obj;
                        string text = source.ReadString();
                        // When ReadString yields null, the current explanation is left as it was.
                        // The Specified flag below is still set in both branches.
                        if(text == null) {
                        }
                        else {
                            target.explanation = text;
                        }
                        // The Specified flag records that field 2 appeared in the stream,
                        // separately from whether the string value changed.
                        obj.explanationSpecified = true;
                        break;
                    }
                case 3:
                    {
                        if (obj == null)
                        {
                            dkprotocol.ClientDropped created = new dkprotocol.ClientDropped();
                            ProtoBuf.ProtoReader.NoteObject((object)created, source);
                            obj = created;
                        }
                        // The header's wire type decides how ReadUInt64 decodes this value. The
                        // Specified flag then marks account_id as present.
                        ulong accountId = source.ReadUInt64();
                        obj.account_id = accountId;
                        obj.account_idSpecified = true;
                        break;
                    }
                case 4:
                    {
                        if (obj == null)
                        {
                            dkprotocol.ClientDropped created = new dkprotocol.ClientDropped();
                            ProtoBuf.ProtoReader.NoteObject((object)created, source);
                            obj = created;
                        }
                        // The value is read as a signed 64-bit number, so negative values are kept
                        // as they are. Its Specified flag is set the same way as for field 3.
                        long suspensionEndTime = source.ReadInt64();
                        obj.suspension_end_time = suspensionEndTime;
                        obj.suspension_end_timeSpecified = true;
                        break;
                    }
                // Any field number other than 1 to 4 is not skipped. It is appended to the
                // object's extension storage, so it can be read back or written out again.
                default:
                    {
                        if (obj == null)
                        {
                            dkprotocol.ClientDropped created = new dkprotocol.ClientDropped();
                            ProtoBuf.ProtoReader.NoteObject((object)created, source);
                            obj = created;
                        }
                        source.AppendExtensionData(obj);
                        break;
                    }
            }
        }
        // Reached when the stream had no fields at all and no instance was passed in. This
        // guarantees a non-null result, and the new object is still registered with the reader.
        if (obj == null)
        {
            dkprotocol.ClientDropped created = new dkprotocol.ClientDropped();
            ProtoBuf.ProtoReader.NoteObject((object)created, source);
            obj = created;
        }
        return obj;
    }
    /// <summary>
    /// Writes a DropReason on its own as field 1 with varint wire type. For example, (DropReason)5
    /// becomes the header byte 0x08 followed by the byte 0x05.
    /// </summary>
    private static void Write(dkprotocol.ClientDropped.DropReason obj, ProtoBuf.ProtoWriter dest)
    {
        // The header is written before the value is checked. If the value is out of range, the
        // writer throws after the header has already been emitted.
        ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.Variant, dest);
        switch (obj)
        {
            case (dkprotocol.ClientDropped.DropReason)(0):
                {
                    ProtoBuf.ProtoWriter.WriteInt32(0, dest);
                    break;
                }
            case (dkprotocol.ClientDropped.DropReason)(1):
                {
                    ProtoBuf.ProtoWriter.WriteInt32(1, dest);
                    break;
                }
            case (dkprotocol.ClientDropped.DropReason)(2):
                {
                    ProtoBuf.ProtoWriter.WriteInt32(2, dest);
                    break;
                }
            case (dkprotocol.ClientDropped.DropReason)(3):
                {
                    ProtoBuf.ProtoWriter.WriteInt32(3, dest);
                    break;
                }
            case (dkprotocol.ClientDropped.DropReason)(4):
                {
                    ProtoBuf.ProtoWriter.WriteInt32(4, dest);
                    break;
                }
            case (dkprotocol.ClientDropped.DropReason)(5):
                {
                    ProtoBuf.ProtoWriter.WriteInt32(5, dest);
                    break;
                }
            case (dkprotocol.ClientDropped.DropReason)(6):
                {
                    ProtoBuf.ProtoWriter.WriteInt32(6, dest);
                    break;
                }
            case (dkprotocol.ClientDropped.DropReason)(7):
                {
                    ProtoBuf.ProtoWriter.WriteInt32(7, dest);
                    break;
                }
            case (dkprotocol.ClientDropped.DropReason)(8):
                {
                    ProtoBuf.ProtoWriter.WriteInt32(8, dest);
                    break;
                }
            default:
                {
                    // Values outside 0..8 are not written as raw numbers. The writer throws
                    // instead, matching the range the Read methods accept.
                    ProtoBuf.ProtoWriter.ThrowEnumException(dest, (object)obj);
                    break;
                }
        }
    }
    /// <summary>
    /// Decodes a single DropReason from the current field. It does not read a field header, so the
    /// caller must already have positioned the reader on the value. The obj argument plays no part
    /// in the result.
    /// </summary>
    private static dkprotocol.ClientDropped.DropReason Read(dkprotocol.ClientDropped.DropReason obj, ProtoBuf.ProtoReader source)
    {
        // The default value is only a placeholder. Every in-range case overwrites it, and
        // out-of-range input throws before the return is reached.
        dkprotocol.ClientDropped.DropReason result = default(dkprotocol.ClientDropped.DropReason);
        int rawValue = source.ReadInt32();
        switch (rawValue)
        {
            case 0:
                {
                    result = (dkprotocol.ClientDropped.DropReason)(0);
                    break;
                }
            case 1:
                {
                    result = (dkprotocol.ClientDropped.DropReason)(1);
                    break;
                }
            case 2:
                {
                    result = (dkprotocol.ClientDropped.DropReason)(2);
                    break;
                }
            case 3:
                {
                    result = (dkprotocol.ClientDropped.DropReason)(3);
                    break;
                }
            case 4:
                {
                    result = (dkprotocol.ClientDropped.DropReason)(4);
                    break;
                }
            case 5:
                {
                    result = (dkprotocol.ClientDropped.DropReason)(5);
                    break;
                }
            case 6:
                {
                    result = (dkprotocol.ClientDropped.DropReason)(6);
                    break;
                }
            case 7:
                {
                    result = (dkprotocol.ClientDropped.DropReason)(7);
                    break;
                }
            case 8:
                {
                    result = (dkprotocol.ClientDropped.DropReason)(8);
                    break;
                }
            default:
                {
                    // A raw value such as 9 or -1 throws here, with the enum type and the
                    // offending number passed to the reader.
                    source.ThrowEnumException(typeof(dkprotocol.ClientDropped.DropReason), rawValue);
                    break;
                }
        }
        return result;
    }
    /// <summary>
    /// Encodes a ClientEvent. action_type is always written as field 1, with no Specified check,
    /// and any stored extension fields follow it.
    /// </summary>
    private static void Write(dkprotocol.ClientEvent obj, ProtoBuf.ProtoWriter dest)
    {
        // Only an exact ClientEvent is accepted. An instance of a derived type is rejected rather
        // than being written with only the base fields.
        if ((object)(obj.GetType()) != (object)(typeof(dkprotocol.ClientEvent)))
        {
            ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(dkprotocol.ClientEvent), obj.GetType());
        }
        dkprotocol.ClientEvent.ActionType actionType = obj.action_type;
        // This field is written even when action_type is 0, so a decoder always sees field 1. With
        // value 1 the bytes are 0x08 0x01.
        ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.Variant, dest);
        switch (actionType)
        {
            case (dkprotocol.ClientEvent.ActionType)(0):
                {
                    ProtoBuf.ProtoWriter.WriteInt32(0, dest);
                    break;
                }
            case (dkprotocol.ClientEvent.ActionType)(1):
                {
                    ProtoBuf.ProtoWriter.WriteInt32(1, dest);
                    break;
                }
            default:
                {
                    ProtoBuf.ProtoWriter.ThrowEnumException(dest, (object)actionType);
                    break;
                }
        }
        // Extension data captured by Read's default branch is written back after the known fields,
        // so a message with unknown fields round-trips.
        ProtoBuf.ProtoWriter.AppendExtensionData((ProtoBuf.IExtensible)obj, dest);
    }
    /// <summary>
    /// Decodes a ClientEvent, merging into obj when it is given and creating one otherwise. Only
    /// field 1 is interpreted; every other field number goes to extension storage. The result is
    /// never null.
    /// </summary>
    private static dkprotocol.ClientEvent Read(dkprotocol.ClientEvent obj, ProtoBuf.ProtoReader source)
    {
        int fieldNumber = 0;
        while ((fieldNumber = source.ReadFieldHeader()) > 0)
        {
            switch (fieldNumber)
            {
                case 1:
                    {
                        if (obj == null)
                        {
                            dkprotocol.ClientEvent created = new dkprotocol.ClientEvent();
                            ProtoBuf.ProtoReader.NoteObject((object)created, source);
                            obj = created;
                        }
                        dkprotocol.ClientEvent target = obj;
                        int rawValue = source.ReadInt32();
                        // Only 0 and 1 are mapped. Any other raw number throws instead of storing
                        // an unlisted ActionType.
                        switch (rawValue)
                        {
                            case 0:
                                {
                                    target.action_type = (dkprotocol.ClientEvent.ActionType)(0);
                                    break;
                                }
                            case 1:
                                {
                                    target.action_type = (dkprotocol.ClientEvent.ActionType)(1);
                                    break;
                                }
                            default:
                                {
                                    source.ThrowEnumException(typeof(dkprotocol.ClientEvent.ActionType), rawValue);
                                    break;
                                }
                        }
                        break;
                    }
                default:
                    {
                        if (obj == null)
                        {
                            dkprotocol.ClientEvent created = new dkprotocol.ClientEvent();
                            ProtoBuf.ProtoReader.NoteObject((object)created, source);
                            obj = created;
                        }
                        // Fields other than 1 are kept as extension data, which Write appends
                        // after action_type.
                        source.AppendExtensionData(obj);
                        break;
                    }
            }
        }
        // When the stream is empty and no object was passed, a fresh ClientEvent is still created,
        // registered with the reader and returned.
        if (obj == null)
        {
            dkprotocol.ClientEvent created = new dkprotocol.ClientEvent();
            ProtoBuf.ProtoReader.NoteObject((object)created, source);
            obj = created;
        }
        return obj;
    }
    /// <summary>
    /// Writes an ActionType alone under field 1 as a varint. Values other than 0 and 1 throw after
    /// the header has been written.
    /// </summary>
    private static void Write(dkprotocol.ClientEvent.ActionType obj, ProtoBuf.ProtoWriter dest)
    {
        ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.Variant, dest);
        switch (obj)
        {
            case (dkprotocol.ClientEvent.ActionType)(0):
                {
                    ProtoBuf.ProtoWriter.WriteInt32(0, dest);
                    break;
                }
            case (dkprotocol.ClientEvent.ActionType)(1):
                {
                    ProtoBuf.ProtoWriter.WriteInt32(1, dest);
                    break;
                }
            default:
                {
                    ProtoBuf.ProtoWriter.ThrowEnumException(dest, (object)obj);
                    break;
                }
        }
    }
    /// <summary>
    /// Reads an ActionType value directly from the current position, without reading a header. It
    /// accepts only 0 and 1 and throws on anything else. The obj argument plays no part in the
    /// result.
    /// </summary>
    private static dkprotocol.ClientEvent.ActionType Read(dkprotocol.ClientEvent.ActionType obj, ProtoBuf.ProtoReader source)
    {
        dkprotocol.ClientEvent.ActionType result = default(dkprotocol.ClientEvent.ActionType);
        int rawValue = source.ReadInt32();
        switch (rawValue)
        {
            case 0:
                {
                    result = (dkprotocol.ClientEvent.ActionType)(0);
                    break;
                }
            case 1:
                {
                    result = (dkprotocol.ClientEvent.ActionType)(1);
                    break;
                }
            default:
                {
                    source.ThrowEnumException(typeof(dkprotocol.ClientEvent.ActionType), rawValue);
                    break;
                }
        }
        return result;
    }
    /// <summary>
    /// Encodes a ClientLogin in field order 1 to 8, then appends extension data. Fields 1 and 2
    /// depend only on being non-null, field 3 is always written, and fields 4 to 8 need their
    /// Specified flag set and a non-null value.
    /// </summary>
    private static void Write(dkprotocol.ClientLogin obj, ProtoBuf.ProtoWriter dest)
    {
        // An exact-type check, as for the other messages: derived instances are rejected before
        // anything is written.
        if ((object)(obj.GetType()) != (object)(typeof(dkprotocol.ClientLogin)))
        {
            ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(dkprotocol.ClientLogin), obj.GetType());
        }
        string deviceId = obj.device_id;
        // device_id has no Specified flag. It is written whenever it is non-null and skipped when
        // it is null. For a value "abc" the bytes are 0x0A 0x03 followed by the three characters
        // encoded as UTF-8.
        if(deviceId != null) {
            ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.String, dest);
            ProtoBuf.ProtoWriter.WriteString(deviceId, dest);
        }
        string clientVersion = obj.client_version;
        // client_version follows the same rule as device_id and goes out as field 2, with header
        // byte 0x12.
        if(clientVersion != null) {
            ProtoBuf.ProtoWriter.WriteFieldHeader(2, ProtoBuf.WireType.String, dest);
            ProtoBuf.ProtoWriter.WriteString(clientVersion, dest);
        }
        dkprotocol.ClientLogin.LoginMethod loginMethod = obj.login_method;
        // login_method is always written as field 3, with header byte 0x18, even when it is 0. Its
        // value must be one of 0 to 4, or the writer throws.
        ProtoBuf.ProtoWriter.WriteFieldHeader(3, ProtoBuf.WireType.Variant, dest);
        switch (loginMethod)
        {
            case (dkprotocol.ClientLogin.LoginMethod)(0):
                {
                    ProtoBuf.ProtoWriter.WriteInt32(0, dest);
                    break;
                }
            case (dkprotocol.ClientLogin.LoginMethod)(1):
                {
                    ProtoBuf.ProtoWriter.WriteInt32(1, dest);
                    break;
                }
            case (dkprotocol.ClientLogin.LoginMethod)(2):
                {
                    ProtoBuf.ProtoWriter.WriteInt32(2, dest);
                    break;
                }
            case (dkprotocol.ClientLogin.LoginMethod)(3):
                {
                    ProtoBuf.ProtoWriter.WriteInt32(3, dest);
                    break;
                }
            case (dkprotocol.ClientLogin.LoginMethod)(4):
                {
                    ProtoBuf.ProtoWriter.WriteInt32(4, dest);
                    break;
                }
            default:
                {
                    // A login_method outside 0..4 throws here. At that point fields 1 and 2 and
                    // the field 3 header have already gone to the writer.
                    ProtoBuf.ProtoWriter.ThrowEnumException(dest, (object)loginMethod);
                    break;
                }
        }
        // Both conditions must hold. A Specified flag set with a null gamecenter_id writes
        // nothing, and a non-null value with the flag cleared is also skipped.
        if (obj.gamecenter_idSpecified)
        {
            string gamecenterId = obj.gamecenter_id;
            if(gamecenterId != null) {
                ProtoBuf.ProtoWriter.WriteFieldHeader(4, ProtoBuf.WireType.String, dest);
                ProtoBuf.ProtoWriter.WriteString(gamecenterId, dest);
            }
        }
        // Field 5 follows the same two-condition rule, with header byte 0x2A.
        if (obj.googleplay_idSpecified)
        {
            string googleplayId = obj.googleplay_id;
            if(googleplayId != null) {
                ProtoBuf.ProtoWriter.WriteFieldHeader(5, ProtoBuf.WireType.String, dest);
                ProtoBuf.ProtoWriter.WriteString(googleplayId, dest);
            }
        }
        // Field 6 follows the same rule, with header byte 0x32.
        if (obj.new_device_idSpecified)
        {
            string newDeviceId = obj.new_device_id;
            if(newDeviceId != null) {
                ProtoBuf.ProtoWriter.WriteFieldHeader(6, ProtoBuf.WireType.String, dest);
                ProtoBuf.ProtoWriter.WriteString(newDeviceId, dest);
            }
        }
        // Field 7 follows the same rule, with header byte 0x3A.
        if (obj.amazongamecircle_idSpecified)
        {
            string amazonGameCircleId = obj.amazongamecircle_id;
            if(amazonGameCircleId != null) {
                ProtoBuf.ProtoWriter.WriteFieldHeader(7, ProtoBuf.WireType.String, dest);
                ProtoBuf.ProtoWriter.WriteString(amazonGameCircleId, dest);
            }
        }
        // Field 8 follows the same rule, with header byte 0x42.
        if (obj.gamecenter_usernameSpecified)
        {
            string gamecenterUsername = obj.gamecenter_username;
            if(gamecenterUsername != null) {
                ProtoBuf.ProtoWriter.WriteFieldHeader(8, ProtoBuf.WireType.String, dest);
                ProtoBuf.ProtoWriter.WriteString(gamecenterUsername, dest);
            }
        }
        // Unknown fields captured during a read are emitted last, after field 8.
        ProtoBuf.ProtoWriter.AppendExtensionData((ProtoBuf.IExtensible)obj, dest);
    }
    /// <summary>
    /// Decodes a ClientLogin, creating it on the first field if obj is null and returning a
    /// non-null instance in every case. Fields 1 and 2 set only the string value. Fields 4 to 8
    /// also set their Specified flags, so a read then write keeps them present.
    /// </summary>
    private static dkprotocol.ClientLogin Read(dkprotocol.ClientLogin obj, ProtoBuf.ProtoReader source)
    {
        int fieldNumber = 0;
        while ((fieldNumber = source.ReadFieldHeader()) > 0)
        {
            switch (fieldNumber)
            {
                case 1:
                    {
                        if (obj == null)
                        {
                            dkprotocol.ClientLogin created = new dkprotocol.ClientLogin();
                            ProtoBuf.ProtoReader.NoteObject((object)created, source);
                            obj = created;
                        }
                        dkprotocol.ClientLogin target = obj;
                        string text = source.ReadString();
                        // A null result from ReadString leaves device_id unchanged. Field 1 has no
                        // Specified flag to set.
                        if(text == null) {
                        }
                        else {
                            target.device_id = text;
                        }
                        break;
                    }
                case 2:
                    {
                        if (obj == null)
                        {
                            dkprotocol.ClientLogin created = new dkprotocol.ClientLogin();
                            ProtoBuf.ProtoReader.NoteObject((object)created, source);
                            obj = created;
                        }
                        dkprotocol.ClientLogin target = obj;
                        string text = source.ReadString();
                        // client_version is handled the same way as device_id: assigned only when
                        // non-null, with no presence flag.
                        if(text == null) {
                        }
                        else {
                            target.client_version = text;
                        }
                        break;
                    }
                case 3:
                    {
                        if (obj == null)
                        {
                            dkprotocol.ClientLogin created = new dkprotocol.ClientLogin();
                            ProtoBuf.ProtoReader.NoteObject((object)created, source);
                            obj = created;
                        }
                        dkprotocol.ClientLogin target = obj;
                        int rawValue = source.ReadInt32();
                        // login_method accepts the raw values 0 to 4. For example, a raw 2 stores
                        // (LoginMethod)2, and a raw 5 throws in the default branch.
                        switch (rawValue)
                        {
                            case 0:
                                {
                                    target.login_method = (dkprotocol.ClientLogin.LoginMethod)(0);
                                    break;
                                }
                            case 1:
                                {
                                    target.login_method = (dkprotocol.ClientLogin.LoginMethod)(1);
                                    break;
                                }
                            case 2:
                                {
                                    target.login_method = (dkprotocol.ClientLogin.LoginMethod)(2);
                                    break;
                                }
                            case 3:
                                {
                                    target.login_method = (dkprotocol.ClientLogin.LoginMethod)(3);
                                    break;
                                }
                            case 4:
                                {
                                    target.login_method = (dkprotocol.ClientLogin.LoginMethod)(4);
                                    break;
                                }
                            default:
                                {
                                    source.ThrowEnumException(typeof(dkprotocol.ClientLogin.LoginMethod), rawValue);
                                    break;
                                }
                        }
                        break;
                    }
                case 4:
                    {
                        if (obj == null)
                        {
                            dkprotocol.ClientLogin created = new dkprotocol.ClientLogin();
                            ProtoBuf.ProtoReader.NoteObject((object)created, source);
                            obj = created;
                        }
                        dkprotocol.ClientLogin target = obj;
                        string text = source.ReadString();
                        if(text == null) {
                        }
                        else {
                            target.gamecenter_id = text;
                        }
                        // The flag is set even when the string was null. Write still skips the
                        // field while the value is null, because it checks both.
                        obj.gamecenter_idSpecified = true;
                        break;
                    }
                case 5:
                    {
                        if (obj == null)
                        {
                            dkprotocol.ClientLogin created = new dkprotocol.ClientLogin();
                            ProtoBuf.ProtoReader.NoteObject((object)created, source);
                            obj = created;
                        }
                        dkprotocol.ClientLogin target = obj;
                        string text = source.ReadString();
                        if(text == null) {
                        }
                        else {
                            target.googleplay_id = text;
                        }
                        // Same pattern for field 5: the value is assigned only if non-null, and
                        // presence is recorded regardless.
                        obj.googleplay_idSpecified = true;
                        break;
                    }
                case 6:
                    {
                        if (obj == null)
                        {
                            dkprotocol.ClientLogin created = new dkprotocol.ClientLogin();
                            ProtoBuf.ProtoReader.NoteObject((object)created, source);
                            obj = created;
                        }
                        dkprotocol.ClientLogin target = obj;
                        string text = source.ReadString();
                        if(text == null) {
                        }
                        else {
                            target.new_device_id = text;
                        }
                        // Same pattern for field 6.
                        obj.new_device_idSpecified = true;
                        break;
                    }
                case 7:
                    {
                        if (obj == null)
                        {
                            dkprotocol.ClientLogin created = new dkprotocol.ClientLogin();
                            ProtoBuf.ProtoReader.NoteObject((object)created, source);
                            obj = created;
                        }
                        dkprotocol.ClientLogin target = obj;
                        string text = source.ReadString();
                        if(text == null) {
                        }
                        else {
                            target.amazongamecircle_id = text;
                        }
                        // Same pattern for field 7.
                        obj.amazongamecircle_idSpecified = true;
                        break;
                    }
                case 8:
                    {
                        if (obj == null)
                        {
                            dkprotocol.ClientLogin created = new dkprotocol.ClientLogin();
                            ProtoBuf.ProtoReader.NoteObject((object)created, source);
                            obj = created;
                        }
                        dkprotocol.ClientLogin target = obj;
                        string text = source.ReadString();
                        if(text == null) {
                        }
                        else {
                            target.gamecenter_username = text;
                        }
                        // Same pattern for field 8.
                        obj.gamecenter_usernameSpecified = true;
                        break;
                    }
                default:
                    {
                        if (obj == null)
                        {
                            dkprotocol.ClientLogin created = new dkprotocol.ClientLogin();
                            ProtoBuf.ProtoReader.NoteObject((object)created, source);
                            obj = created;
                        }
                        // Any field number outside 1 to 8 is kept as extension data, so Write can
                        // emit it again.
                        source.AppendExtensionData(obj);
                        break;
                    }
            }
        }
        // This covers an empty stream with a null obj. In that case login_method, device_id and
        // the other fields keep whatever values a new ClientLogin starts with.
        if (obj == null)
        {
            dkprotocol.ClientLogin created = new dkprotocol.ClientLogin();
            ProtoBuf.ProtoReader.NoteObject((object)created, source);
            obj = created;
        }
        return obj;
    }
    /// <summary>
    /// Writes a LoginMethod on its own as field 1, varint. For example, (LoginMethod)4 becomes the
    /// bytes 0x08 0x04, and values outside 0..4 throw.
    /// </summary>
    private static void Write(dkprotocol.ClientLogin.LoginMethod obj, ProtoBuf.ProtoWriter dest)
    {
        ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.Variant, dest);
        switch (obj)
        {
            case (dkprotocol.ClientLogin.LoginMethod)(0):
                {
                    ProtoBuf.ProtoWriter.WriteInt32(0, dest);
                    break;
                }
            case (dkprotocol.ClientLogin.LoginMethod)(1):
                {
                    ProtoBuf.ProtoWriter.WriteInt32(1, dest);
                    break;
                }
            case (dkprotocol.ClientLogin.LoginMethod)(2):
                {
                    ProtoBuf.ProtoWriter.WriteInt32(2, dest);
                    break;
                }
            case (dkprotocol.ClientLogin.LoginMethod)(3):
                {
                    ProtoBuf.ProtoWriter.WriteInt32(3, dest);
                    break;
                }
            case (dkprotocol.ClientLogin.LoginMethod)(4):
                {
                    ProtoBuf.ProtoWriter.WriteInt32(4, dest);
                    break;
                }
            default:
                {
                    ProtoBuf.ProtoWriter.ThrowEnumException(dest, (object)obj);
                    break;
                }
        }
    }
    /// <summary>
    /// Reads a LoginMethod value directly, without a header, and accepts only 0 through 4. The
    /// placeholder default is returned only through one of the matching cases. The obj argument
    /// plays no part in the result.
    /// </summary>
    private static dkprotocol.ClientLogin.LoginMethod Read(dkprotocol.ClientLogin.LoginMethod obj, ProtoBuf.ProtoReader source)
    {
        dkprotocol.ClientLogin.LoginMethod result = default(dkprotocol.ClientLogin.LoginMethod);
        int rawValue = source.ReadInt32();
        switch (rawValue)
        {
            case 0:
                {
                    result = (dkprotocol.ClientLogin.LoginMethod)(0);
                    break;
                }
            case 1:
                {
                    result = (dkprotocol.ClientLogin.LoginMethod)(1);
                    break;
                }
            case 2:
                {
                    result = (dkprotocol.ClientLogin.LoginMethod)(2);
                    break;
                }
            case 3:
                {
                    result = (dkprotocol.ClientLogin.LoginMethod)(3);
                    break;
                }
            case 4:
                {
                    result = (dkprotocol.ClientLogin.LoginMethod)(4);
                    break;
                }
            default:
                {
                    source.ThrowEnumException(typeof(dkprotocol.ClientLogin.LoginMethod), rawValue);
                    break;
                }
        }
        return result;
    }
    /// <summary>
    /// Encodes a ClientLoginResult. login_result is always written as field 1. Fields 2 to 5 are
    /// written only when their Specified flag is set, and field 3 also needs a non-null string.
    /// Extension data goes last.
    /// </summary>
    private static void Write(dkprotocol.ClientLoginResult obj, ProtoBuf.ProtoWriter dest)
    {
        // Only the exact ClientLoginResult type is accepted for writing. A derived instance throws
        // before any bytes are produced.
        if ((object)(obj.GetType()) != (object)(typeof(dkprotocol.ClientLoginResult)))
        {
            ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(dkprotocol.ClientLoginResult), obj.GetType());
        }
        dkprotocol.ClientLoginResult.LoginResult loginResult = obj.login_result;
        // Field 1 uses header byte 0x08. For example, login_result 13 is written as 0x08 0x0D, and
        // 14 or above throws in the default branch.
        ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.Variant, dest);
        switch (loginResult)
        {
            case (dkprotocol.ClientLoginResult.LoginResult)(0):
                {
                    ProtoBuf.ProtoWriter.WriteInt32(0, dest);
                    break;
                }
            case (dkprotocol.ClientLoginResult.LoginResult)(1):
                {
                    ProtoBuf.ProtoWriter.WriteInt32(1, dest);
                    break;
                }
            case (dkprotocol.ClientLoginResult.LoginResult)(2):
                {
                    ProtoBuf.ProtoWriter.WriteInt32(2, dest);
                    break;
                }
            case (dkprotocol.ClientLoginResult.LoginResult)(3):
                {
                    ProtoBuf.ProtoWriter.WriteInt32(3, dest);
                    break;
                }
            case (dkprotocol.ClientLoginResult.LoginResult)(4):
                {
                    ProtoBuf.ProtoWriter.WriteInt32(4, dest);
                    break;
                }
            case (dkprotocol.ClientLoginResult.LoginResult)(5):
                {
                    ProtoBuf.ProtoWriter.WriteInt32(5, dest);
                    break;
                }
            case (dkprotocol.ClientLoginResult.LoginResult)(6):
                {
                    ProtoBuf.ProtoWriter.WriteInt32(6, dest);
                    break;
                }
            case (dkprotocol.ClientLoginResult.LoginResult)(7):
                {
                    ProtoBuf.ProtoWriter.WriteInt32(7, dest);
                    break;
                }
            case (dkprotocol.ClientLoginResult.LoginResult)(8):
                {
                    ProtoBuf.ProtoWriter.WriteInt32(8, dest);
                    break;
                }
            case (dkprotocol.ClientLoginResult.LoginResult)(9):
                {
                    ProtoBuf.ProtoWriter.WriteInt32(9, dest);
                    break;
                }
            case (dkprotocol.ClientLoginResult.LoginResult)(10):
                {
                    ProtoBuf.ProtoWriter.WriteInt32(10, dest);
                    break;
                }
            case (dkprotocol.ClientLoginResult.LoginResult)(11):
                {
                    ProtoBuf.ProtoWriter.WriteInt32(11, dest);
                    break;
                }
            case (dkprotocol.ClientLoginResult.LoginResult)(12):
                {
                    ProtoBuf.ProtoWriter.WriteInt32(12, dest);
                    break;
                }
            case (dkprotocol.ClientLoginResult.LoginResult)(13):
                {
                    ProtoBuf.ProtoWriter.WriteInt32(13, dest);
                    break;
                }
            default:
                {
                    // Any login_result outside 0..13 throws here, with the header byte already
                    // written.
                    ProtoBuf.ProtoWriter.ThrowEnumException(dest, (object)loginResult);
                    break;
                }
        }
        // uep_token is written with Fixed64 wire type, as header 0x11 followed by exactly 8 bytes
        // in little-endian order, whatever its size. It is gated only on its flag, so a token of 0
        // is still written when the flag is set.
        if (obj.uep_tokenSpecified)
        {
            ulong token = obj.uep_token;
            ProtoBuf.ProtoWriter.WriteFieldHeader(2, ProtoBuf.WireType.Fixed64, dest);
            ProtoBuf.ProtoWriter.WriteUInt64(token, dest);
        }
        if (obj.uep_host_addressSpecified)
        {
            string hostAddress = obj.uep_host_address;
            // Field 3 needs both its Specified flag and a non-null uep_host_address. Otherwise
            // nothing is emitted for it.
            if(hostAddress != null) {
                ProtoBuf.ProtoWriter.WriteFieldHeader(3, ProtoBuf.WireType.String, dest);
                ProtoBuf.ProtoWriter.WriteString(hostAddress, dest);
            }
        }
        if (obj.uep_host_portSpecified)
        {
            uint hostPort = obj.uep_host_port;
            // uep_host_port uses varint encoding after header byte 0x20. For example, 7777
            // (0x1E61) is written as 0xE1 0x3C: first the low seven bits 0x61 with the
            // continuation bit set, then 7777 >> 7 = 60.
            ProtoBuf.ProtoWriter.WriteFieldHeader(4, ProtoBuf.WireType.Variant, dest);
            ProtoBuf.ProtoWriter.WriteUInt32(hostPort, dest);
        }
        if (obj.account_idSpecified)
        {
            ulong accountId = obj.account_id;
            // account_id is Fixed64 like the token, with header byte 0x29 followed by 8 bytes, and
            // is written whenever its flag is set.
            ProtoBuf.ProtoWriter.WriteFieldHeader(5, ProtoBuf.WireType.Fixed64, dest);
            ProtoBuf.ProtoWriter.WriteUInt64(accountId, dest);
        }
        // Extension fields captured during Read are appended after field 5.
        ProtoBuf.ProtoWriter.AppendExtensionData((ProtoBuf.IExtensible)obj, dest);
    }
    /// <summary>
    /// Decodes a ClientLoginResult, merging into obj when one is given. For each of fields 2 to 5
    /// it stores the value and sets the matching Specified flag, so Write emits those fields again.
    /// The result is never null.
    /// </summary>
    private static dkprotocol.ClientLoginResult Read(dkprotocol.ClientLoginResult obj, ProtoBuf.ProtoReader source)
    {
        int fieldNumber = 0;
        while ((fieldNumber = source.ReadFieldHeader()) > 0)
        {
            switch (fieldNumber)
            {
                case 1:
                    {
                        if (obj == null)
                        {
                            dkprotocol.ClientLoginResult created = new dkprotocol.ClientLoginResult();
                            ProtoBuf.ProtoReader.NoteObject((object)created, source);
                            obj = created;
                        }
                        dkprotocol.ClientLoginResult target = obj;
                        // login_result is read as an Int32 and accepted only in the range 0 to 13.
                        // For example, a raw 7 stores (LoginResult)7.
                        int rawValue = source.ReadInt32();
                        switch (rawValue)
                        {
                            case 0:
                                {
                                    target.login_result = (dkprotocol.ClientLoginResult.LoginResult)(0);
                                    break;
                                }
                            case 1:
                                {
                                    target.login_result = (dkprotocol.ClientLoginResult.LoginResult)(1);
                                    break;
                                }
                            case 2:
                                {
                                    target.login_result = (dkprotocol.ClientLoginResult.LoginResult)(2);
                                    break;
                                }
                            case 3:
                                {
                                    target.login_result = (dkprotocol.ClientLoginResult.LoginResult)(3);
                                    break;
                                }
                            case 4:
                                {
                                    target.login_result = (dkprotocol.ClientLoginResult.LoginResult)(4);
                                    break;
                                }
                            case 5:
                                {
                                    target.login_result = (dkprotocol.ClientLoginResult.LoginResult)(5);
                                    break;
                                }
                            case 6:
                                {
                                    target.login_result = (dkprotocol.ClientLoginResult.LoginResult)(6);
                                    break;
                                }
                            case 7:
                                {
                                    target.login_result = (dkprotocol.ClientLoginResult.LoginResult)(7);
                                    break;
                                }
                            case 8:
                                {
                                    target.login_result = (dkprotocol.ClientLoginResult.LoginResult)(8);
                                    break;
                                }
                            case 9:
                                {
                                    target.login_result = (dkprotocol.ClientLoginResult.LoginResult)(9);
                                    break;
                                }
                            case 10:
                                {
                                    target.login_result = (dkprotocol.ClientLoginResult.LoginResult)(10);
                                    break;
                                }
                            case 11:
                                {
                                    target.login_result = (dkprotocol.ClientLoginResult.LoginResult)(11);
                                    break;
                                }
                            case 12:
                                {
                                    target.login_result = (dkprotocol.ClientLoginResult.LoginResult)(12);
                                    break;
                                }
                            case 13:
                                {
                                    target.login_result = (dkprotocol.ClientLoginResult.LoginResult)(13);
                                    break;
                                }
                            default:
                                {
                                    // A raw login_result outside 0..13 throws, and no partially
                                    // built object is returned to the caller.
                                    source.ThrowEnumException(typeof(dkprotocol.ClientLoginResult.LoginResult), rawValue);
                                    break;
                                }
                        }
                        break;
                    }
                case 2:
                    {
                        if (obj == null)
                        {
                            dkprotocol.ClientLoginResult created = new dkprotocol.ClientLoginResult();
                            ProtoBuf.ProtoReader.NoteObject((object)created, source);
                            obj = created;
                        }
                        // Write sends this field as Fixed64. ReadUInt64 decodes according to the
                        // wire type in the header just read, so the 8-byte form is accepted here.
                        ulong token = source.ReadUInt64();
                        obj.uep_token = token;
                        obj.uep_tokenSpecified = true;
                        break;
                    }
                case 3:
                    {
                        if (obj == null)
                        {
                            dkprotocol.ClientLoginResult created = new dkprotocol.ClientLoginResult();
                            ProtoBuf.ProtoReader.NoteObject((object)created, source);
                            obj = created;
                        }
                        dkprotocol.ClientLoginResult target = obj;
                        string text = source.ReadString();
                        // A null string keeps the old uep_host_address. The presence flag below is
                        // set in either case.
                        if(text == null) {
                        }
                        else {
                            target.uep_host_address = text;
                        }
                        obj.uep_host_addressSpecified = true;
                        break;
                    }
                case 4:
                    {
                        if (obj == null)
                        {
                            dkprotocol.ClientLoginResult created = new dkprotocol.ClientLoginResult();
                            ProtoBuf.ProtoReader.NoteObject((object)created, source);
                            obj = created;
                        }
                        // Port is read as an unsigned 32-bit value, matching the varint form Write
                        // uses, and then marked present.
                        uint hostPort = source.ReadUInt32();
                        obj.uep_host_port = hostPort;
                        obj.uep_host_portSpecified = true;
                        break;
                    }
                case 5:
                    {
                        if (obj == null)
                        {
                            dkprotocol.ClientLoginResult created = new dkprotocol.ClientLoginResult();
                            ProtoBuf.ProtoReader.NoteObject((object)created, source);
                            obj = created;
                        }
                        // account_id is decoded in the same way as uep_token and marked present.
                        ulong accountId = source.ReadUInt64();
                        obj.account_id = accountId;
                        obj.account_idSpecified = true;
                        break;
                    }
                default:
                    {
                        if (obj == null)
                        {
                            dkprotocol.ClientLoginResult created = new dkprotocol.ClientLoginResult();
                            ProtoBuf.ProtoReader.NoteObject((object)created, source);
                            obj = created;
                        }
                        // Unrecognised field numbers are kept on the object as extension data
                        // rather than dropped.
                        source.AppendExtensionData(obj);
                        break;
                    }
            }
        }
        // An empty message with no instance passed in still produces a registered
        // ClientLoginResult, so callers never receive null.
        if (obj == null)
        {
            dkprotocol.ClientLoginResult created = new dkprotocol.ClientLoginResult();
            ProtoBuf.ProtoReader.NoteObject((object)created, source);
            obj = created;
        }
        // Returns the same instance that was passed in, or the one created during this call.
        return obj;
    }
}
