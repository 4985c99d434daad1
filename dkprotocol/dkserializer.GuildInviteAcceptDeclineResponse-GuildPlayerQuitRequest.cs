/*
 * Protocol-buffer serializers for three guild messages, their enums, and a quit request, written
 * as static Write/Read pairs on one serializer model. A message Write rejects subclasses and
 * writes each field as a header plus its value. Enum values are range-checked before they are
 * written as varints, and any stored extension data is appended last. A message Read loops over
 * field headers, creates the message when it first needs one and registers it with NoteObject,
 * stores known fields, and keeps unknown field numbers as extension data. The standalone enum
 * Write/Read pairs apply the same ranges to a bare enum value.
 */
using System;
using ProtoBuf;
using ProtoBuf.Meta;

public sealed partial class dkserializer : ProtoBuf.Meta.TypeModel
{
    private static void Write(dkprotocol.GuildInviteAcceptDeclineResponse a, ProtoBuf.ProtoWriter b)
    {
        // The exact runtime type must match, so a subclass instance throws rather than being
        // written with its extra data silently dropped.
        if (((object)a).GetType()!=typeof(dkprotocol.GuildInviteAcceptDeclineResponse)) TypeModel.ThrowUnexpectedSubtype(typeof(dkprotocol.GuildInviteAcceptDeclineResponse), ((object)a).GetType());
        // Status is written unconditionally, so field 1 appears even for the default value. For
        // example, status 0 encodes as the header followed by varint 0.
        ProtoWriter.WriteFieldHeader(1,WireType.Variant,b);
        dkprotocol.GuildInviteAcceptDeclineResponse.ResponseStatus c=a.status;
        int v=(int)c;
        // Only 0 through 8 are accepted. A value such as 9 or -1 goes to ThrowEnumException, so no
        // out-of-range number reaches the stream.
        if(v>=0&&v<=8)
        {
            ProtoWriter.WriteInt32(v,b);
        }
        else ProtoWriter.ThrowEnumException(b,c);
    
        // Appending after the known fields round-trips any unknown fields that an earlier Read
        // kept on this object.
        ProtoWriter.AppendExtensionData((IExtensible)a,b);
    }

    /// <summary>
    /// The argument may be null, and a new instance may be created inside, so callers must use the
    /// returned object rather than the one passed in.
    /// </summary>
    private static dkprotocol.GuildInviteAcceptDeclineResponse Read(dkprotocol.GuildInviteAcceptDeclineResponse a, ProtoBuf.ProtoReader b)
    {
        // If field 1 arrives more than once, each occurrence overwrites status, so the last value
        // wins.
        dkprotocol.GuildInviteAcceptDeclineResponse.ResponseStatus d = default(dkprotocol.GuildInviteAcceptDeclineResponse.ResponseStatus);
        int num;
        // ReadFieldHeader returns zero or less when the message ends, which ends the loop.
        while((num=b.ReadFieldHeader())>0)
        {
            if(num!=1)
            {
                // The object is created before AppendExtensionData because the unknown field needs
                // an instance to be stored on.
                if(a==null) ProtoReader.NoteObject(a=new dkprotocol.GuildInviteAcceptDeclineResponse(),b);
            
                b.AppendExtensionData((IExtensible)a);
                continue;
            }
            if(a==null) ProtoReader.NoteObject(a=new dkprotocol.GuildInviteAcceptDeclineResponse(),b);
        

            int num1=b.ReadInt32();
            // This is the same 0 to 8 range as Write, so a value the writer would reject also
            // throws on read.
            if(num1>=0&&num1<=8)
            {
                d=(dkprotocol.GuildInviteAcceptDeclineResponse.ResponseStatus)num1;
            }
            else b.ThrowEnumException(typeof(dkprotocol.GuildInviteAcceptDeclineResponse.ResponseStatus),num1);
            a.status=d;
        }
        // A message with no fields still yields a non-null instance, with status left at its
        // default.
        if(a==null) ProtoReader.NoteObject(a=new dkprotocol.GuildInviteAcceptDeclineResponse(),b);
    
        return a;
    }

    /// <summary>
    /// The bare enum is framed as field 1 with varint wire type, matching the wrapper message's
    /// layout.
    /// </summary>
    private static void Write(dkprotocol.GuildInviteAcceptDeclineResponse.ResponseStatus a, ProtoBuf.ProtoWriter b)
    {
        ProtoWriter.WriteFieldHeader(1,WireType.Variant,b);
        dkprotocol.GuildInviteAcceptDeclineResponse.ResponseStatus c=a;
        int v=(int)c;
        if(v>=0&&v<=8)
        {
            ProtoWriter.WriteInt32(v,b);
        }
        else ProtoWriter.ThrowEnumException(b,c);
    
    }

    /// <summary>
    /// The incoming value a is not used, because the result comes entirely from the reader.
    /// </summary>
    private static dkprotocol.GuildInviteAcceptDeclineResponse.ResponseStatus Read(dkprotocol.GuildInviteAcceptDeclineResponse.ResponseStatus a, ProtoBuf.ProtoReader b)
    {
        dkprotocol.GuildInviteAcceptDeclineResponse.ResponseStatus d=default(dkprotocol.GuildInviteAcceptDeclineResponse.ResponseStatus);
        int num1=b.ReadInt32();
        if(num1>=0&&num1<=8)
        {
            d=(dkprotocol.GuildInviteAcceptDeclineResponse.ResponseStatus)num1;
        }
        else b.ThrowEnumException(typeof(dkprotocol.GuildInviteAcceptDeclineResponse.ResponseStatus),num1);
        return d;
    }

    private static void Write(dkprotocol.GuildInviteRequest a, ProtoBuf.ProtoWriter b)
    {
        if (((object)a).GetType()!=typeof(dkprotocol.GuildInviteRequest)) TypeModel.ThrowUnexpectedSubtype(typeof(dkprotocol.GuildInviteRequest), ((object)a).GetType());
        ProtoWriter.WriteFieldHeader(1,WireType.Variant,b);
        dkprotocol.GuildInviteRequest.ThirdParty c=a.type;
        int v=(int)c;
        // ThirdParty accepts only 0 through 2, and anything else throws before being written.
        if(v>=0&&v<=2)
        {
            ProtoWriter.WriteInt32(v,b);
        }
        else ProtoWriter.ThrowEnumException(b,c);
    
        // Field 2 is optional, so a null id writes nothing for it. An empty string is not null and
        // is still written.
        string e=a.id;
        if(e!=null)
        {
            ProtoWriter.WriteFieldHeader(2,WireType.String,b);
            ProtoWriter.WriteString(e,b);
        }
        ProtoWriter.AppendExtensionData((IExtensible)a,b);
    }

    private static dkprotocol.GuildInviteRequest Read(dkprotocol.GuildInviteRequest a, ProtoBuf.ProtoReader b)
    {
        dkprotocol.GuildInviteRequest.ThirdParty d = default(dkprotocol.GuildInviteRequest.ThirdParty);
        int num;
        while((num=b.ReadFieldHeader())>0)
        {
            if(num!=1)
            {
                // Field 1 falls through to the enum handling below, field 2 is read here, and
                // every other number becomes extension data.
                if(num!=2)
                {
                    if(a==null) ProtoReader.NoteObject(a=new dkprotocol.GuildInviteRequest(),b);
                
                    b.AppendExtensionData((IExtensible)a);
                    continue;
                }
                if(a==null) ProtoReader.NoteObject(a=new dkprotocol.GuildInviteRequest(),b);
            
                dkprotocol.GuildInviteRequest f=a;
                string s=b.ReadString();
                // If ReadString gives null, the existing id is kept instead of being cleared.
                if(s!=null)
                {
                    f.id=s;
                    continue;
                }
                else continue;
            }
            if(a==null) ProtoReader.NoteObject(a=new dkprotocol.GuildInviteRequest(),b);
        

            int num1=b.ReadInt32();
            // The accepted range is 0 to 2, the same as the writer.
            if(num1>=0&&num1<=2)
            {
                d=(dkprotocol.GuildInviteRequest.ThirdParty)num1;
            }
            else b.ThrowEnumException(typeof(dkprotocol.GuildInviteRequest.ThirdParty),num1);
            // Assigned inside the loop, so repeated field 1 entries overwrite type and the last
            // one wins.
            a.type=d;
        }
        if(a==null) ProtoReader.NoteObject(a=new dkprotocol.GuildInviteRequest(),b);
    
        return a;
    }

    private static void Write(dkprotocol.GuildInviteRequest.ThirdParty a, ProtoBuf.ProtoWriter b)
    {
        ProtoWriter.WriteFieldHeader(1,WireType.Variant,b);
        dkprotocol.GuildInviteRequest.ThirdParty c=a;
        int v=(int)c;
        if(v>=0&&v<=2)
        {
            ProtoWriter.WriteInt32(v,b);
        }
        else ProtoWriter.ThrowEnumException(b,c);
    
    }

    private static dkprotocol.GuildInviteRequest.ThirdParty Read(dkprotocol.GuildInviteRequest.ThirdParty a, ProtoBuf.ProtoReader b)
    {
        dkprotocol.GuildInviteRequest.ThirdParty d=default(dkprotocol.GuildInviteRequest.ThirdParty);
        int num1=b.ReadInt32();
        if(num1>=0&&num1<=2)
        {
            d=(dkprotocol.GuildInviteRequest.ThirdParty)num1;
        }
        else b.ThrowEnumException(typeof(dkprotocol.GuildInviteRequest.ThirdParty),num1);
        return d;
    }

    private static void Write(dkprotocol.GuildInviteResponse a, ProtoBuf.ProtoWriter b)
    {
        if (((object)a).GetType()!=typeof(dkprotocol.GuildInviteResponse)) TypeModel.ThrowUnexpectedSubtype(typeof(dkprotocol.GuildInviteResponse), ((object)a).GetType());
        ProtoWriter.WriteFieldHeader(1,WireType.Variant,b);
        dkprotocol.GuildInviteResponse.ResponseStatus c=a.status;
        int v=(int)c;
        // This status enum has the wider range of 0 through 14, for example 14 is written and 15
        // throws.
        if(v>=0&&v<=14)
        {
            ProtoWriter.WriteInt32(v,b);
        }
        else ProtoWriter.ThrowEnumException(b,c);
        ProtoWriter.AppendExtensionData((IExtensible)a,b);
    }

    private static dkprotocol.GuildInviteResponse Read(dkprotocol.GuildInviteResponse a, ProtoBuf.ProtoReader b)
    {
        dkprotocol.GuildInviteResponse.ResponseStatus d = default(dkprotocol.GuildInviteResponse.ResponseStatus);
        int num;
        while((num=b.ReadFieldHeader())>0)
        {
            if(num!=1)
            {
                if(a==null) ProtoReader.NoteObject(a=new dkprotocol.GuildInviteResponse(),b);
            
                b.AppendExtensionData((IExtensible)a);
                continue;
            }
            if(a==null) ProtoReader.NoteObject(a=new dkprotocol.GuildInviteResponse(),b);
        

            int num1=b.ReadInt32();
            // The range mirrors Write, so the 0 to 14 bound is enforced on both directions.
            if(num1>=0&&num1<=14)
            {
                d=(dkprotocol.GuildInviteResponse.ResponseStatus)num1;
            }
            else b.ThrowEnumException(typeof(dkprotocol.GuildInviteResponse.ResponseStatus),num1);
            a.status=d;
        }
        if(a==null) ProtoReader.NoteObject(a=new dkprotocol.GuildInviteResponse(),b);
    
        return a;
    }

    private static void Write(dkprotocol.GuildInviteResponse.ResponseStatus a, ProtoBuf.ProtoWriter b)
    {
        ProtoWriter.WriteFieldHeader(1,WireType.Variant,b);
        dkprotocol.GuildInviteResponse.ResponseStatus c=a;
        int v=(int)c;
        if(v>=0&&v<=14)
        {
            ProtoWriter.WriteInt32(v,b);
        }
        else ProtoWriter.ThrowEnumException(b,c);

    }

    /// <summary>
    /// The argument a is ignored here as well, and only the decoded varint determines the result.
    /// </summary>
    private static dkprotocol.GuildInviteResponse.ResponseStatus Read(dkprotocol.GuildInviteResponse.ResponseStatus a, ProtoBuf.ProtoReader b)
    {
        dkprotocol.GuildInviteResponse.ResponseStatus d=default(dkprotocol.GuildInviteResponse.ResponseStatus);
        int num1=b.ReadInt32();
        if(num1>=0&&num1<=14)
        {
            d=(dkprotocol.GuildInviteResponse.ResponseStatus)num1;
        }
        else b.ThrowEnumException(typeof(dkprotocol.GuildInviteResponse.ResponseStatus),num1);
        return d;
    }

    private static void Write(dkprotocol.GuildPlayerQuitRequest a, ProtoBuf.ProtoWriter b)
    {
        if(((object)a).GetType()!=typeof(dkprotocol.GuildPlayerQuitRequest)) TypeModel.ThrowUnexpectedSubtype(typeof(dkprotocol.GuildPlayerQuitRequest),((object)a).GetType());
        // The dummySpecified flag, not the dummy value, decides whether field 1 is written. When
        // the flag is false nothing is emitted, even if dummy is true.
        if(a.dummySpecified)
        {
            bool c=a.dummy;
            ProtoWriter.WriteFieldHeader(1,WireType.Variant,b);
            ProtoWriter.WriteBoolean(c,b);
        }
        ProtoWriter.AppendExtensionData((IExtensible)a,b);
    }

    private static dkprotocol.GuildPlayerQuitRequest Read(dkprotocol.GuildPlayerQuitRequest a, ProtoBuf.ProtoReader b)
    {
        int num;
        while((num=b.ReadFieldHeader())>0)
        {
            if(num!=1)
            {
                if(a==null) ProtoReader.NoteObject(a=new dkprotocol.GuildPlayerQuitRequest(),b);
            
                b.AppendExtensionData((IExtensible)a);
                continue;
            }
            if(a==null) ProtoReader.NoteObject(a=new dkprotocol.GuildPlayerQuitRequest(),b);
        
            // Setting dummySpecified after reading means a message that arrived with field 1, even
            // as false, writes that field again when re-serialized.
            a.dummy=b.ReadBoolean();
            a.dummySpecified=true;
        }
        // With no fields, dummySpecified keeps its initial value, so a later Write emits field 1
        // only if that value is true.
        if(a==null) ProtoReader.NoteObject(a=new dkprotocol.GuildPlayerQuitRequest(),b);
    
        return a;
    }

}
