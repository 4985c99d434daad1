/*
 * Converts guild achievement and guild army messages between objects and the protocol-buffer wire
 * format, using protobuf-net's ProtoReader and ProtoWriter. Each message type has a Write that
 * rejects subclasses, emits its known fields by number and then appends any stored extension data.
 * Its matching Read loops over field headers, creates the object on first need, registers it with
 * NoteObject, and keeps unknown fields as extension data. Repeated message fields hand each
 * element to that element type's own Read or Write, wrapped in sub-item calls. Enum fields pass
 * through explicit switches that accept only listed values, and optional scalars depend on
 * Specified flags that Write checks and Read sets.
 */
using System;


	public sealed partial class dkserializer : ProtoBuf.Meta.TypeModel {
		
		#pragma warning disable CS0612, CS0618 // Type or member is obsolete (in case we encounter such things)
		/// <summary>
		/// Fills a GuildAchievement from the current message or sub-message and returns it. It
		/// reads until ReadFieldHeader returns 0, which marks the end of the message or of the
		/// enclosing sub-item. When obj is null, as it is when a list reader calls this, the
		/// instance is created at the first field that arrives.
		/// </summary>
		static dkprotocol.GuildAchievement Read(dkprotocol.GuildAchievement obj, ProtoBuf.ProtoReader source)
		{
			int num;
			// Each header yields a field number. Fields 1 to 3 map to key, rank and value, and any
			// other number goes to the default branch, so an input with extra fields still parses.
			while((num = source.ReadFieldHeader()) > 0)
			{
				

				switch(num)
				{
					case 1:
						// The object is created and registered here rather than before the loop. A
						// message with no fields therefore reaches the fallback after the loop,
						// and every path still returns a non-null instance.
						if(obj==null) { obj = new dkprotocol.GuildAchievement(); ProtoBuf.ProtoReader.NoteObject(obj, source); }
						dkprotocol.GuildAchievement achievement = (dkprotocol.GuildAchievement)obj;
						string key = (string)source.ReadString();
						// A null string leaves key at whatever value the instance already held
						// instead of clearing it.
						if(key != null)
						{
							achievement.key = key;
						}
						continue;
					case 2:
						if(obj==null) { obj = new dkprotocol.GuildAchievement(); ProtoBuf.ProtoReader.NoteObject(obj, source); }
						((dkprotocol.GuildAchievement)obj).rank = (uint)source.ReadUInt32();
						continue;
					case 3:
						if(obj==null) { obj = new dkprotocol.GuildAchievement(); ProtoBuf.ProtoReader.NoteObject(obj, source); }
						((dkprotocol.GuildAchievement)obj).value = (uint)source.ReadUInt32();
						continue;
					// Fields this reader does not know are stored on the object as IExtensible
					// data, not dropped. The Write methods replay them through
					// AppendExtensionData, so they survive a read followed by a write.
					default:
						if(obj==null) { obj = new dkprotocol.GuildAchievement(); ProtoBuf.ProtoReader.NoteObject(obj, source); }
						source.AppendExtensionData((ProtoBuf.IExtensible)obj);							
						continue;
				}
			}
					
			// An empty message never enters the loop. This fallback returns a new default
			// instance, so callers never get null back.
			if(obj == null) { obj = new dkprotocol.GuildAchievement(); ProtoBuf.ProtoReader.NoteObject(obj, source); }
			return (dkprotocol.GuildAchievement)obj;
		}
		
		/// <summary>
		/// Serializes a GuildAchievementsRequest. obj must not be null, because GetType is called
		/// on it, and a derived type is rejected by the exact type comparison before any byte is
		/// written.
		/// </summary>
		static void Write(dkprotocol.GuildAchievementsRequest obj, ProtoBuf.ProtoWriter dest)
		{
			Type type;
			if((type = ((object)obj).GetType()) != typeof(dkprotocol.GuildAchievementsRequest))
			{
				ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(dkprotocol.GuildAchievementsRequest), type);
			}
			
			// Field 1 is written only when dummySpecified is set. An instance with the flag
			// cleared produces no field bytes and only its extension data, and reading that back
			// gives dummySpecified false.
			if(((dkprotocol.GuildAchievementsRequest)obj).dummySpecified)
			{
				bool dummy = (bool)((dkprotocol.GuildAchievementsRequest)obj).dummy;
				// With the standard header encoding, field 1 with the varint wire type is the
				// single byte 0x08, and it is followed by 1 or 0 for the boolean.
				ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.Variant, dest);
				ProtoBuf.ProtoWriter.WriteBoolean(dummy, dest);
			}
			// Extension data goes after the known fields so unknown fields captured by Read are
			// written back out.
			ProtoBuf.ProtoWriter.AppendExtensionData((ProtoBuf.IExtensible)obj, dest);
		}
		
		/// <summary>
		/// Mirror of the Write above. Setting dummySpecified next to dummy is what lets a later
		/// Write emit field 1 again, so a false value that was present on the wire is kept separate
		/// from one that was absent.
		/// </summary>
		static dkprotocol.GuildAchievementsRequest Read(dkprotocol.GuildAchievementsRequest obj, ProtoBuf.ProtoReader source)
		{
			int num;
			while((num = source.ReadFieldHeader()) > 0)
			{
				

				switch(num)
				{
					case 1:
						if(obj==null) { obj = new dkprotocol.GuildAchievementsRequest(); ProtoBuf.ProtoReader.NoteObject(obj, source); }
						((dkprotocol.GuildAchievementsRequest)obj).dummy = (bool)source.ReadBoolean();((dkprotocol.GuildAchievementsRequest)obj).dummySpecified = true;
						continue;
					default:
						if(obj==null) { obj = new dkprotocol.GuildAchievementsRequest(); ProtoBuf.ProtoReader.NoteObject(obj, source); }
						source.AppendExtensionData((ProtoBuf.IExtensible)obj);							
						continue;
				}
			}
					
			if(obj == null) { obj = new dkprotocol.GuildAchievementsRequest(); ProtoBuf.ProtoReader.NoteObject(obj, source); }
			return (dkprotocol.GuildAchievementsRequest)obj;
		}
		
		/// <summary>
		/// Serializes a GuildAchievementsResponse. status is written on every call, even at its
		/// default of 0, while achievements are written only when the list is non-null.
		/// </summary>
		static void Write(dkprotocol.GuildAchievementsResponse obj, ProtoBuf.ProtoWriter dest)
		{
			Type type;
			if((type = ((object)obj).GetType()) != typeof(dkprotocol.GuildAchievementsResponse))
			{
				ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(dkprotocol.GuildAchievementsResponse), type);
			}
			
			dkprotocol.GuildAchievementsResponse.ResponseStatus status = ((dkprotocol.GuildAchievementsResponse)obj).status;
			// The header goes out before the switch. A status outside 0 to 4 reaches
			// ThrowEnumException after the header has already been written to dest.
			ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.Variant, dest);
			switch(status)
			{
				case (global::dkprotocol.GuildAchievementsResponse.ResponseStatus)0:
					ProtoBuf.ProtoWriter.WriteInt32((int)0, dest);
					break;
				case (global::dkprotocol.GuildAchievementsResponse.ResponseStatus)1:
					ProtoBuf.ProtoWriter.WriteInt32((int)1, dest);
					break;
				case (global::dkprotocol.GuildAchievementsResponse.ResponseStatus)2:
					ProtoBuf.ProtoWriter.WriteInt32((int)2, dest);
					break;
				case (global::dkprotocol.GuildAchievementsResponse.ResponseStatus)3:
					ProtoBuf.ProtoWriter.WriteInt32((int)3, dest);
					break;
				case (global::dkprotocol.GuildAchievementsResponse.ResponseStatus)4:
					ProtoBuf.ProtoWriter.WriteInt32((int)4, dest);
					break;
				default:
					ProtoBuf.ProtoWriter.ThrowEnumException(dest, (object)status);
					break;
			}
			// A null list and an empty list both write nothing for field 2, so a reader cannot
			// tell them apart.
			if(((dkprotocol.GuildAchievementsResponse)obj).achievements != null)
			{
				System.Collections.Generic.List<global::dkprotocol.GuildAchievement> list = ((dkprotocol.GuildAchievementsResponse)obj).achievements;
				foreach (var item in list)
				{
					// Each element gets its own field-2 header with the length-delimited wire
					// type, byte 0x12. Two achievements produce two separate header-plus-length
					// blocks rather than one packed block.
					ProtoBuf.ProtoWriter.WriteFieldHeader(2, ProtoBuf.WireType.String, dest);
				    // StartSubItem returns a token that EndSubItem needs in order to close the
				    // length prefix of this element. The element's bytes come from the
				    // GuildAchievement overload of Write between those two calls.
				    var token = ProtoBuf.ProtoWriter.StartSubItem(item, dest);Write(item, dest);
				    ProtoBuf.ProtoWriter.EndSubItem(token, dest);
				}
			}
			ProtoBuf.ProtoWriter.AppendExtensionData((ProtoBuf.IExtensible)obj, dest);
		}
		
		/// <summary>
		/// Rebuilds a GuildAchievementsResponse field by field. Repeated field-2 entries are
		/// gathered in one pass of the do-while loop below.
		/// </summary>
		static dkprotocol.GuildAchievementsResponse Read(dkprotocol.GuildAchievementsResponse obj, ProtoBuf.ProtoReader source)
		{
			int num;
			while((num = source.ReadFieldHeader()) > 0)
			{
				// status is declared inside the loop, so it resets to the default on every header.
				// Only the field-1 branch assigns it to the object.
				dkprotocol.GuildAchievementsResponse.ResponseStatus status = default(dkprotocol.GuildAchievementsResponse.ResponseStatus);

				switch(num)
				{
					case 1:
						if(obj==null) { obj = new dkprotocol.GuildAchievementsResponse(); ProtoBuf.ProtoReader.NoteObject(obj, source); }
						dkprotocol.GuildAchievementsResponse response = (dkprotocol.GuildAchievementsResponse)obj;
						int statusValue = (int)source.ReadInt32();
						// The raw int is matched against the values 0 to 4. Any other number, say
						// 7, goes to ThrowEnumException with the type and value, and parsing ends
						// there instead of storing an unlisted enum value.
						switch(statusValue)
						{
							case 0:
								status = (global::dkprotocol.GuildAchievementsResponse.ResponseStatus)0;
								break;
							case 1:
								status = (global::dkprotocol.GuildAchievementsResponse.ResponseStatus)1;
								break;
							case 2:
								status = (global::dkprotocol.GuildAchievementsResponse.ResponseStatus)2;
								break;
							case 3:
								status = (global::dkprotocol.GuildAchievementsResponse.ResponseStatus)3;
								break;
							case 4:
								status = (global::dkprotocol.GuildAchievementsResponse.ResponseStatus)4;
								break;
							default:
								source.ThrowEnumException(typeof(dkprotocol.GuildAchievementsResponse.ResponseStatus), statusValue);
								break;
						}
						response.status = status;
						continue;
					case 2:
						if(obj==null) { obj = new dkprotocol.GuildAchievementsResponse(); ProtoBuf.ProtoReader.NoteObject(obj, source); }
						// The existing list, if any, is used as it is, so elements read here are
						// added after any items the instance already held.
						var list = ((dkprotocol.GuildAchievementsResponse)obj).achievements;
						if(list==null)
						{
							list = new System.Collections.Generic.List<dkprotocol.GuildAchievement>();
						}
						// The current field number is saved so that TryReadFieldHeader can keep
						// consuming headers only while they repeat this same number.
						int fieldNumber = source.FieldNumber;
						do
						{
							var items = list;
						    // Each element is a length-delimited sub-message. Between StartSubItem
						    // and EndSubItem, the nested Read sees the end of the sub-item as its
						    // own end of input and returns when it gets there.
						    var token = ProtoBuf.ProtoReader.StartSubItem(source);
							var item = Read((dkprotocol.GuildAchievement)null, source);
						    ProtoBuf.ProtoReader.EndSubItem(token, source);
						    items.Add(item);
						} while (source.TryReadFieldHeader(fieldNumber));
						continue;
					// Unknown field numbers are kept as extension data, the same way the other
					// readers in this class keep them.
					default:
						if(obj==null) { obj = new dkprotocol.GuildAchievementsResponse(); ProtoBuf.ProtoReader.NoteObject(obj, source); }
						source.AppendExtensionData((ProtoBuf.IExtensible)obj);							
						continue;
				}
			}
					
			if(obj == null) { obj = new dkprotocol.GuildAchievementsResponse(); ProtoBuf.ProtoReader.NoteObject(obj, source); }
			return (dkprotocol.GuildAchievementsResponse)obj;
		}
		
		/// <summary>
		/// Writes a GuildAchievementsResponse.ResponseStatus on its own, as field 1 with the varint
		/// wire type, using the same accepted range of 0 to 4 as the message writer.
		/// </summary>
		static void Write(dkprotocol.GuildAchievementsResponse.ResponseStatus obj, ProtoBuf.ProtoWriter dest)
		{
			ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.Variant, dest);
			// The switch works on the int form of the enum, so only the numbers 0 to 4 pass. Any
			// other cast value goes to ThrowEnumException.
			switch((int)obj)
			{
				case (int)0:
					ProtoBuf.ProtoWriter.WriteInt32((int)0, dest);
					break;
				case (int)1:
					ProtoBuf.ProtoWriter.WriteInt32((int)1, dest);
					break;
				case (int)2:
					ProtoBuf.ProtoWriter.WriteInt32((int)2, dest);
					break;
				case (int)3:
					ProtoBuf.ProtoWriter.WriteInt32((int)3, dest);
					break;
				case (int)4:
					ProtoBuf.ProtoWriter.WriteInt32((int)4, dest);
					break;
				default:
					ProtoBuf.ProtoWriter.ThrowEnumException(dest, (object)obj);
					break;
			}
		}
		
		/// <summary>
		/// Reads a single GuildAchievementsResponse.ResponseStatus varint. The obj argument is not
		/// used and serves only to select this overload.
		/// </summary>
		static dkprotocol.GuildAchievementsResponse.ResponseStatus Read(dkprotocol.GuildAchievementsResponse.ResponseStatus obj, ProtoBuf.ProtoReader source)
		{
			// The result starts at the default and is replaced only by a matching case. An
			// unlisted value is handled by ThrowEnumException.
			dkprotocol.GuildAchievementsResponse.ResponseStatus result = default(dkprotocol.GuildAchievementsResponse.ResponseStatus);
			int value = (int)source.ReadInt32();
			switch(value)
			{
				case 0:
					result = (global::dkprotocol.GuildAchievementsResponse.ResponseStatus)0;
					break;
				case 1:
					result = (global::dkprotocol.GuildAchievementsResponse.ResponseStatus)1;
					break;
				case 2:
					result = (global::dkprotocol.GuildAchievementsResponse.ResponseStatus)2;
					break;
				case 3:
					result = (global::dkprotocol.GuildAchievementsResponse.ResponseStatus)3;
					break;
				case 4:
					result = (global::dkprotocol.GuildAchievementsResponse.ResponseStatus)4;
					break;
				default:
					source.ThrowEnumException(typeof(dkprotocol.GuildAchievementsResponse.ResponseStatus), value);
					break;
			}
			return result;
		}
		
		/// <summary>
		/// Serializes GuildArmyTotalRequest with the same exact-type check as the other writers.
		/// Its only known field is the optional boolean in field 1.
		/// </summary>
		static void Write(dkprotocol.GuildArmyTotalRequest obj, ProtoBuf.ProtoWriter dest)
		{
			Type type;
			if((type = ((object)obj).GetType()) != typeof(dkprotocol.GuildArmyTotalRequest))
			{
				ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(dkprotocol.GuildArmyTotalRequest), type);
			}
			
			// Field 1 is written only when dummySpecified is set. Otherwise the output holds
			// nothing but extension data.
			if(((dkprotocol.GuildArmyTotalRequest)obj).dummySpecified)
			{
				bool dummy = (bool)((dkprotocol.GuildArmyTotalRequest)obj).dummy;
				ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.Variant, dest);
				ProtoBuf.ProtoWriter.WriteBoolean(dummy, dest);
			}
			ProtoBuf.ProtoWriter.AppendExtensionData((ProtoBuf.IExtensible)obj, dest);
		}
		
		/// <summary>
		/// Reads a GuildArmyTotalRequest. The field-1 branch sets dummySpecified together with
		/// dummy, so a following Write emits the field again.
		/// </summary>
		static dkprotocol.GuildArmyTotalRequest Read(dkprotocol.GuildArmyTotalRequest obj, ProtoBuf.ProtoReader source)
		{
			int num;
			while((num = source.ReadFieldHeader()) > 0)
			{
				

				switch(num)
				{
					case 1:
						if(obj==null) { obj = new dkprotocol.GuildArmyTotalRequest(); ProtoBuf.ProtoReader.NoteObject(obj, source); }
						((dkprotocol.GuildArmyTotalRequest)obj).dummy = (bool)source.ReadBoolean();((dkprotocol.GuildArmyTotalRequest)obj).dummySpecified = true;
						continue;
					default:
						if(obj==null) { obj = new dkprotocol.GuildArmyTotalRequest(); ProtoBuf.ProtoReader.NoteObject(obj, source); }
						source.AppendExtensionData((ProtoBuf.IExtensible)obj);							
						continue;
				}
			}
					
			if(obj == null) { obj = new dkprotocol.GuildArmyTotalRequest(); ProtoBuf.ProtoReader.NoteObject(obj, source); }
			return (dkprotocol.GuildArmyTotalRequest)obj;
		}
		
		/// <summary>
		/// Serializes GuildArmyTotalResponse in this order: status, the creature list, then the two
		/// optional cooldown values, and finally extension data.
		/// </summary>
		static void Write(dkprotocol.GuildArmyTotalResponse obj, ProtoBuf.ProtoWriter dest)
		{
			Type type;
			if((type = ((object)obj).GetType()) != typeof(dkprotocol.GuildArmyTotalResponse))
			{
				ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(dkprotocol.GuildArmyTotalResponse), type);
			}
			
			// status is always written, and only the values 0 to 4 are accepted.
			dkprotocol.GuildArmyTotalResponse.ResponseStatus status = ((dkprotocol.GuildArmyTotalResponse)obj).status;
			ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.Variant, dest);
			switch(status)
			{
				case (global::dkprotocol.GuildArmyTotalResponse.ResponseStatus)0:
					ProtoBuf.ProtoWriter.WriteInt32((int)0, dest);
					break;
				case (global::dkprotocol.GuildArmyTotalResponse.ResponseStatus)1:
					ProtoBuf.ProtoWriter.WriteInt32((int)1, dest);
					break;
				case (global::dkprotocol.GuildArmyTotalResponse.ResponseStatus)2:
					ProtoBuf.ProtoWriter.WriteInt32((int)2, dest);
					break;
				case (global::dkprotocol.GuildArmyTotalResponse.ResponseStatus)3:
					ProtoBuf.ProtoWriter.WriteInt32((int)3, dest);
					break;
				case (global::dkprotocol.GuildArmyTotalResponse.ResponseStatus)4:
					ProtoBuf.ProtoWriter.WriteInt32((int)4, dest);
					break;
				default:
					ProtoBuf.ProtoWriter.ThrowEnumException(dest, (object)status);
					break;
			}
			// Each GuildCreatureCount is written as its own length-delimited field-2 entry through
			// that type's Write overload. Nothing is written for field 2 when the list is null.
			if(((dkprotocol.GuildArmyTotalResponse)obj).creatures != null)
			{
				System.Collections.Generic.List<global::dkprotocol.GuildCreatureCount> list = ((dkprotocol.GuildArmyTotalResponse)obj).creatures;
				foreach (var item in list)
				{
					ProtoBuf.ProtoWriter.WriteFieldHeader(2, ProtoBuf.WireType.String, dest);
				    var token = ProtoBuf.ProtoWriter.StartSubItem(item, dest);Write(item, dest);
				    ProtoBuf.ProtoWriter.EndSubItem(token, dest);
				}
			}
			// The donate cooldown is written as field 3, header 0x18, only when its Specified flag
			// is set. A value of 0 with the flag set is still written.
			if(((dkprotocol.GuildArmyTotalResponse)obj).donate_cooldown_remaining_msSpecified)
			{
				ulong donateCooldown = (ulong)((dkprotocol.GuildArmyTotalResponse)obj).donate_cooldown_remaining_ms;
				ProtoBuf.ProtoWriter.WriteFieldHeader(3, ProtoBuf.WireType.Variant, dest);
				ProtoBuf.ProtoWriter.WriteUInt64(donateCooldown, dest);
			}
			// The withdrawal cooldown follows the same rule as field 4, header 0x20, and is
			// encoded as an unsigned 64-bit varint.
			if(((dkprotocol.GuildArmyTotalResponse)obj).withdrawal_cooldown_remaining_msSpecified)
			{
				ulong withdrawalCooldown = (ulong)((dkprotocol.GuildArmyTotalResponse)obj).withdrawal_cooldown_remaining_ms;
				ProtoBuf.ProtoWriter.WriteFieldHeader(4, ProtoBuf.WireType.Variant, dest);
				ProtoBuf.ProtoWriter.WriteUInt64(withdrawalCooldown, dest);
			}
			ProtoBuf.ProtoWriter.AppendExtensionData((ProtoBuf.IExtensible)obj, dest);
		}
		
		/// <summary>
		/// Reads GuildArmyTotalResponse. Fields 1 to 4 map to status, creatures and the two
		/// cooldowns, and any other field becomes extension data.
		/// </summary>
		static dkprotocol.GuildArmyTotalResponse Read(dkprotocol.GuildArmyTotalResponse obj, ProtoBuf.ProtoReader source)
		{
			int num;
			while((num = source.ReadFieldHeader()) > 0)
			{
				// The local status is reset on every header and is stored on the object only in
				// the field-1 branch.
				dkprotocol.GuildArmyTotalResponse.ResponseStatus status = default(dkprotocol.GuildArmyTotalResponse.ResponseStatus);

				switch(num)
				{
					case 1:
						if(obj==null) { obj = new dkprotocol.GuildArmyTotalResponse(); ProtoBuf.ProtoReader.NoteObject(obj, source); }
						dkprotocol.GuildArmyTotalResponse response = (dkprotocol.GuildArmyTotalResponse)obj;
						int statusValue = (int)source.ReadInt32();
						switch(statusValue)
						{
							case 0:
								status = (global::dkprotocol.GuildArmyTotalResponse.ResponseStatus)0;
								break;
							case 1:
								status = (global::dkprotocol.GuildArmyTotalResponse.ResponseStatus)1;
								break;
							case 2:
								status = (global::dkprotocol.GuildArmyTotalResponse.ResponseStatus)2;
								break;
							case 3:
								status = (global::dkprotocol.GuildArmyTotalResponse.ResponseStatus)3;
								break;
							case 4:
								status = (global::dkprotocol.GuildArmyTotalResponse.ResponseStatus)4;
								break;
							default:
								source.ThrowEnumException(typeof(dkprotocol.GuildArmyTotalResponse.ResponseStatus), statusValue);
								break;
						}
						response.status = status;
						continue;
					case 2:
						if(obj==null) { obj = new dkprotocol.GuildArmyTotalResponse(); ProtoBuf.ProtoReader.NoteObject(obj, source); }
						var list = ((dkprotocol.GuildArmyTotalResponse)obj).creatures;
						if(list==null)
						{
							list = new System.Collections.Generic.List<dkprotocol.GuildCreatureCount>();
						}
						// The do-while loop reads consecutive field-2 entries. Each pass wraps the
						// element Read for GuildCreatureCount in StartSubItem and EndSubItem.
						int fieldNumber = source.FieldNumber;
						do
						{
							var items = list;
						    var token = ProtoBuf.ProtoReader.StartSubItem(source);
							var item = Read((dkprotocol.GuildCreatureCount)null, source);
						    ProtoBuf.ProtoReader.EndSubItem(token, source);
						    items.Add(item);
						} while (source.TryReadFieldHeader(fieldNumber));
						continue;
					// Setting the Specified flag alongside the value makes a Write after this Read
					// emit field 3 again, even when the value read is 0.
					case 3:
						if(obj==null) { obj = new dkprotocol.GuildArmyTotalResponse(); ProtoBuf.ProtoReader.NoteObject(obj, source); }
						((dkprotocol.GuildArmyTotalResponse)obj).donate_cooldown_remaining_ms = (ulong)source.ReadUInt64();((dkprotocol.GuildArmyTotalResponse)obj).donate_cooldown_remaining_msSpecified = true;
						continue;
					// Field 4 follows the same pattern as field 3 and sets
					// withdrawal_cooldown_remaining_msSpecified.
					case 4:
						if(obj==null) { obj = new dkprotocol.GuildArmyTotalResponse(); ProtoBuf.ProtoReader.NoteObject(obj, source); }
						((dkprotocol.GuildArmyTotalResponse)obj).withdrawal_cooldown_remaining_ms = (ulong)source.ReadUInt64();((dkprotocol.GuildArmyTotalResponse)obj).withdrawal_cooldown_remaining_msSpecified = true;
						continue;
					default:
						if(obj==null) { obj = new dkprotocol.GuildArmyTotalResponse(); ProtoBuf.ProtoReader.NoteObject(obj, source); }
						source.AppendExtensionData((ProtoBuf.IExtensible)obj);							
						continue;
				}
			}
					
			if(obj == null) { obj = new dkprotocol.GuildArmyTotalResponse(); ProtoBuf.ProtoReader.NoteObject(obj, source); }
			return (dkprotocol.GuildArmyTotalResponse)obj;
		}
		
		/// <summary>
		/// Writes a GuildArmyTotalResponse.ResponseStatus alone as field 1, accepting 0 to 4 and
		/// sending any other value to ThrowEnumException.
		/// </summary>
		static void Write(dkprotocol.GuildArmyTotalResponse.ResponseStatus obj, ProtoBuf.ProtoWriter dest)
		{
			ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.Variant, dest);
			switch((int)obj)
			{
				case (int)0:
					ProtoBuf.ProtoWriter.WriteInt32((int)0, dest);
					break;
				case (int)1:
					ProtoBuf.ProtoWriter.WriteInt32((int)1, dest);
					break;
				case (int)2:
					ProtoBuf.ProtoWriter.WriteInt32((int)2, dest);
					break;
				case (int)3:
					ProtoBuf.ProtoWriter.WriteInt32((int)3, dest);
					break;
				case (int)4:
					ProtoBuf.ProtoWriter.WriteInt32((int)4, dest);
					break;
				default:
					ProtoBuf.ProtoWriter.ThrowEnumException(dest, (object)obj);
					break;
			}
		}
		
		/// <summary>
		/// Reads a GuildArmyTotalResponse.ResponseStatus varint and ignores the obj argument. A
		/// value outside 0 to 4 goes to ThrowEnumException.
		/// </summary>
		static dkprotocol.GuildArmyTotalResponse.ResponseStatus Read(dkprotocol.GuildArmyTotalResponse.ResponseStatus obj, ProtoBuf.ProtoReader source)
		{
			dkprotocol.GuildArmyTotalResponse.ResponseStatus result = default(dkprotocol.GuildArmyTotalResponse.ResponseStatus);
			int value = (int)source.ReadInt32();
			switch(value)
			{
				case 0:
					result = (global::dkprotocol.GuildArmyTotalResponse.ResponseStatus)0;
					break;
				case 1:
					result = (global::dkprotocol.GuildArmyTotalResponse.ResponseStatus)1;
					break;
				case 2:
					result = (global::dkprotocol.GuildArmyTotalResponse.ResponseStatus)2;
					break;
				case 3:
					result = (global::dkprotocol.GuildArmyTotalResponse.ResponseStatus)3;
					break;
				case 4:
					result = (global::dkprotocol.GuildArmyTotalResponse.ResponseStatus)4;
					break;
				default:
					source.ThrowEnumException(typeof(dkprotocol.GuildArmyTotalResponse.ResponseStatus), value);
					break;
			}
			return result;
		}
		
		/// <summary>
		/// Serializes GuildArmyTransactionRequest: the transaction type in field 1, which is always
		/// written, then the creature entries in field 2.
		/// </summary>
		static void Write(dkprotocol.GuildArmyTransactionRequest obj, ProtoBuf.ProtoWriter dest)
		{
			Type type;
			if((type = ((object)obj).GetType()) != typeof(dkprotocol.GuildArmyTransactionRequest))
			{
				ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(dkprotocol.GuildArmyTransactionRequest), type);
			}
			
			// GuildArmyTransactionType has only two accepted values here, 0 and 1.
			dkprotocol.GuildArmyTransactionRequest.GuildArmyTransactionType transactionType = ((dkprotocol.GuildArmyTransactionRequest)obj).transaction_type;
			ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.Variant, dest);
			switch(transactionType)
			{
				case (global::dkprotocol.GuildArmyTransactionRequest.GuildArmyTransactionType)0:
					ProtoBuf.ProtoWriter.WriteInt32((int)0, dest);
					break;
				case (global::dkprotocol.GuildArmyTransactionRequest.GuildArmyTransactionType)1:
					ProtoBuf.ProtoWriter.WriteInt32((int)1, dest);
					break;
				// A cast value such as 2 goes to ThrowEnumException after the field-1 header has
				// already been written to dest.
				default:
					ProtoBuf.ProtoWriter.ThrowEnumException(dest, (object)transactionType);
					break;
			}
			// The creatures use the same element encoding as in GuildArmyTotalResponse, one
			// length-delimited field-2 entry per GuildCreatureCount.
			if(((dkprotocol.GuildArmyTransactionRequest)obj).creatures != null)
			{
				System.Collections.Generic.List<global::dkprotocol.GuildCreatureCount> list = ((dkprotocol.GuildArmyTransactionRequest)obj).creatures;
				foreach (var item in list)
				{
					ProtoBuf.ProtoWriter.WriteFieldHeader(2, ProtoBuf.WireType.String, dest);
				    var token = ProtoBuf.ProtoWriter.StartSubItem(item, dest);Write(item, dest);
				    ProtoBuf.ProtoWriter.EndSubItem(token, dest);
				}
			}
			ProtoBuf.ProtoWriter.AppendExtensionData((ProtoBuf.IExtensible)obj, dest);
		}
		
		/// <summary>
		/// Reads GuildArmyTransactionRequest. An input without field 1 leaves transaction_type at
		/// whatever the new or passed-in instance already held.
		/// </summary>
		static dkprotocol.GuildArmyTransactionRequest Read(dkprotocol.GuildArmyTransactionRequest obj, ProtoBuf.ProtoReader source)
		{
			int num;
			while((num = source.ReadFieldHeader()) > 0)
			{
				// transactionType resets to the default on each header and is assigned to the
				// request only in the field-1 branch.
				dkprotocol.GuildArmyTransactionRequest.GuildArmyTransactionType transactionType = default(dkprotocol.GuildArmyTransactionRequest.GuildArmyTransactionType);

				switch(num)
				{
					case 1:
						if(obj==null) { obj = new dkprotocol.GuildArmyTransactionRequest(); ProtoBuf.ProtoReader.NoteObject(obj, source); }
						dkprotocol.GuildArmyTransactionRequest request = (dkprotocol.GuildArmyTransactionRequest)obj;
						int typeValue = (int)source.ReadInt32();
						switch(typeValue)
						{
							case 0:
								transactionType = (global::dkprotocol.GuildArmyTransactionRequest.GuildArmyTransactionType)0;
								break;
							case 1:
								transactionType = (global::dkprotocol.GuildArmyTransactionRequest.GuildArmyTransactionType)1;
								break;
							default:
								source.ThrowEnumException(typeof(dkprotocol.GuildArmyTransactionRequest.GuildArmyTransactionType), typeValue);
								break;
						}
						request.transaction_type = transactionType;
						continue;
					case 2:
						if(obj==null) { obj = new dkprotocol.GuildArmyTransactionRequest(); ProtoBuf.ProtoReader.NoteObject(obj, source); }
						var list = ((dkprotocol.GuildArmyTransactionRequest)obj).creatures;
						if(list==null)
						{
							list = new System.Collections.Generic.List<dkprotocol.GuildCreatureCount>();
						}
						// Consecutive field-2 entries are read in one do-while loop. Each element
						// is a GuildCreatureCount sub-message.
						int fieldNumber = source.FieldNumber;
						do
						{
							var items = list;
						    var token = ProtoBuf.ProtoReader.StartSubItem(source);
							var item = Read((dkprotocol.GuildCreatureCount)null, source);
						    ProtoBuf.ProtoReader.EndSubItem(token, source);
						    items.Add(item);
						} while (source.TryReadFieldHeader(fieldNumber));
						continue;
					default:
						if(obj==null) { obj = new dkprotocol.GuildArmyTransactionRequest(); ProtoBuf.ProtoReader.NoteObject(obj, source); }
						source.AppendExtensionData((ProtoBuf.IExtensible)obj);							
						continue;
				}
			}
					
			if(obj == null) { obj = new dkprotocol.GuildArmyTransactionRequest(); ProtoBuf.ProtoReader.NoteObject(obj, source); }
			return (dkprotocol.GuildArmyTransactionRequest)obj;
		}
		
		/// <summary>
		/// Writes GuildArmyTransactionType on its own as field 1 with the varint wire type. Values
		/// other than 0 and 1 go to ThrowEnumException.
		/// </summary>
		static void Write(dkprotocol.GuildArmyTransactionRequest.GuildArmyTransactionType obj, ProtoBuf.ProtoWriter dest)
		{
			ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.Variant, dest);
			switch((int)obj)
			{
				case (int)0:
					ProtoBuf.ProtoWriter.WriteInt32((int)0, dest);
					break;
				case (int)1:
					ProtoBuf.ProtoWriter.WriteInt32((int)1, dest);
					break;
				default:
					ProtoBuf.ProtoWriter.ThrowEnumException(dest, (object)obj);
					break;
			}
		}
		
		/// <summary>
		/// Reads GuildArmyTransactionType from a varint and ignores obj. For example, 1 maps to the
		/// second listed value, and 5 goes to ThrowEnumException.
		/// </summary>
		static dkprotocol.GuildArmyTransactionRequest.GuildArmyTransactionType Read(dkprotocol.GuildArmyTransactionRequest.GuildArmyTransactionType obj, ProtoBuf.ProtoReader source)
		{
			dkprotocol.GuildArmyTransactionRequest.GuildArmyTransactionType result = default(dkprotocol.GuildArmyTransactionRequest.GuildArmyTransactionType);
			int value = (int)source.ReadInt32();
			switch(value)
			{
				case 0:
					result = (global::dkprotocol.GuildArmyTransactionRequest.GuildArmyTransactionType)0;
					break;
				case 1:
					result = (global::dkprotocol.GuildArmyTransactionRequest.GuildArmyTransactionType)1;
					break;
				default:
					source.ThrowEnumException(typeof(dkprotocol.GuildArmyTransactionRequest.GuildArmyTransactionType), value);
					break;
			}
			return result;
		}
		
		#pragma warning restore CS0612, CS0618
	}
