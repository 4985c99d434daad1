/*
 * Serializes several protocol message types to and from the protobuf wire format with
 * protobuf-net's low-level ProtoReader and ProtoWriter. Each Write checks that the object is
 * exactly the declared type, writes its fields in field-number order, and finally appends any
 * stored extension data. Each Read loops over field headers and dispatches on the field number. It
 * creates the target object only when it meets the first field, and it keeps unrecognised fields
 * as extension data. Nested messages are framed with a StartSubItem/EndSubItem token pair around a
 * call to the matching overload. Enums map to fixed wire integers, and any other value throws.
 */
using dkprotocol;
using ProtoBuf;
using ProtoBuf.Meta;
using System;
using System.Collections.Generic;

public sealed partial class dkserializer : TypeModel {
		/// <summary>
		/// Fields 1 and 2 are nested Coordinates messages. The current position is passed into the
		/// nested Read, so incoming data merges into an existing Coordinates rather than replacing
		/// it, and the property is only overwritten when the nested Read returns a non-null object.
		/// </summary>
		private static SwapBuildings Read(SwapBuildings obj, ProtoReader source){
			int num;
			// ReadFieldHeader returns 0 once the current message or sub-item has no more fields,
			// so this loop ends at the message boundary and not at the end of the whole stream.
			while ((num = source.ReadFieldHeader()) > 0)
			{
				SubItemToken token;
				if (num != 1)
				{
					if (num != 2)
					{
						// The object is created lazily on the first field seen, and NoteObject
						// records it with the reader. Every branch repeats this null check because
						// any field may arrive first.
						if (obj == null)
						{
							SwapBuildings obj2 = new SwapBuildings();
							ProtoReader.NoteObject(obj2, source);
							obj = obj2;
						}
						// An unrecognised field number is not skipped. Its raw bytes are stored on
						// the object so that a later Write can emit them again through
						// AppendExtensionData.
						source.AppendExtensionData(obj);
					}
					else
					{
						if (obj == null)
						{
							SwapBuildings obj3 = new SwapBuildings();
							ProtoReader.NoteObject(obj3, source);
							obj = obj3;
						}
						SwapBuildings swapBuildings = obj;
						Coordinates coordinates = obj.second_position;
						// StartSubItem reads the length prefix and limits the reader to the nested
						// message. The token must be handed back to EndSubItem after the nested
						// Read, or the reader would not be positioned after the sub-message.
						token = ProtoReader.StartSubItem(source);
						Coordinates coordinates2 = dkserializer.Read(coordinates, source);
						ProtoReader.EndSubItem(token, source);
						if (coordinates2 != null)
						{
							swapBuildings.second_position = coordinates2;
						}
					}
				}
				else
				{
					if (obj == null)
					{
						SwapBuildings obj4 = new SwapBuildings();
						ProtoReader.NoteObject(obj4, source);
						obj = obj4;
					}
					SwapBuildings swapBuildings2 = obj;
					Coordinates coordinates3 = obj.first_position;
					token = ProtoReader.StartSubItem(source);
					Coordinates coordinates4 = dkserializer.Read(coordinates3, source);
					ProtoReader.EndSubItem(token, source);
					if (coordinates4 != null)
					{
						swapBuildings2.first_position = coordinates4;
					}
				}
			}
			// A message with no fields at all still yields a fresh object, so callers never get
			// null back from this Read.
			if (obj == null)
			{
				SwapBuildings obj5 = new SwapBuildings();
				ProtoReader.NoteObject(obj5, source);
				obj = obj5;
			}
			return obj;
		}
		/// <summary>
		/// The dummy flag is always written as field 1, even when false. This differs from
		/// TournamentStatusRequest, which writes its flag only when dummySpecified is set.
		/// </summary>
		private static void Write(TestYourDungeon obj, ProtoWriter dest){
			// The exact-type test means a subclass instance throws instead of being written with
			// only the base fields.
			if (obj.GetType() != typeof(TestYourDungeon))
			{
				TypeModel.ThrowUnexpectedSubtype(typeof(TestYourDungeon), obj.GetType());
			}
			bool value = obj.dummy;
			ProtoWriter.WriteFieldHeader(1, WireType.Variant, dest);
			ProtoWriter.WriteBoolean(value, dest);
			ProtoWriter.AppendExtensionData(obj, dest);
		}
		private static TestYourDungeon Read(TestYourDungeon obj, ProtoReader source){
			int num;
			while ((num = source.ReadFieldHeader()) > 0)
			{
				if (num != 1)
				{
					if (obj == null)
					{
						TestYourDungeon obj2 = new TestYourDungeon();
						ProtoReader.NoteObject(obj2, source);
						obj = obj2;
					}
					source.AppendExtensionData(obj);
				}
				else
				{
					if (obj == null)
					{
						TestYourDungeon obj3 = new TestYourDungeon();
						ProtoReader.NoteObject(obj3, source);
						obj = obj3;
					}
					// If field 1 appears more than once in the stream, each read overwrites the
					// previous value, so the last occurrence wins.
					obj.dummy = source.ReadBoolean();
				}
			}
			if (obj == null)
			{
				TestYourDungeon obj4 = new TestYourDungeon();
				ProtoReader.NoteObject(obj4, source);
				obj = obj4;
			}
			return obj;
		}
		private static void Write(TournamentEntry obj, ProtoWriter dest){
			if (obj.GetType() != typeof(TournamentEntry))
			{
				TypeModel.ThrowUnexpectedSubtype(typeof(TournamentEntry), obj.GetType());
			}
			// All scalar fields are written unconditionally, even when zero. Only guild_name is
			// skipped when null. For example, a new entry with no name set writes fields 1 and 3
			// through 10 but omits field 2.
			ulong value = obj.guild_id;
			ProtoWriter.WriteFieldHeader(1, WireType.Variant, dest);
			ProtoWriter.WriteUInt64(value, dest);
			if (obj.guild_name != null)
			{
				string value2 = obj.guild_name;
				ProtoWriter.WriteFieldHeader(2, WireType.String, dest);
				ProtoWriter.WriteString(value2, dest);
			}
			uint value3 = obj.guild_icon;
			ProtoWriter.WriteFieldHeader(3, WireType.Variant, dest);
			ProtoWriter.WriteUInt32(value3, dest);
			uint value4 = obj.guild_member_count;
			ProtoWriter.WriteFieldHeader(4, WireType.Variant, dest);
			ProtoWriter.WriteUInt32(value4, dest);
			uint value5 = obj.tournament_score;
			ProtoWriter.WriteFieldHeader(5, WireType.Variant, dest);
			ProtoWriter.WriteUInt32(value5, dest);
			uint value6 = obj.tournament_wins;
			ProtoWriter.WriteFieldHeader(6, WireType.Variant, dest);
			ProtoWriter.WriteUInt32(value6, dest);
			uint value7 = obj.final_standing;
			ProtoWriter.WriteFieldHeader(7, WireType.Variant, dest);
			ProtoWriter.WriteUInt32(value7, dest);
			uint value8 = obj.gem_payout_amount;
			ProtoWriter.WriteFieldHeader(8, WireType.Variant, dest);
			ProtoWriter.WriteUInt32(value8, dest);
			uint value9 = obj.dreadstone_payout_amount;
			ProtoWriter.WriteFieldHeader(9, WireType.Variant, dest);
			ProtoWriter.WriteUInt32(value9, dest);
			bool value10 = obj.lucky_break_reward_winner;
			ProtoWriter.WriteFieldHeader(10, WireType.Variant, dest);
			ProtoWriter.WriteBoolean(value10, dest);
			ProtoWriter.AppendExtensionData(obj, dest);
		}
		/// <summary>
		/// The nested if chain accepts the ten known fields in any order and any number of times.
		/// Fields 1 and 3 to 9 are plain varints, and field 10 is a boolean.
		/// </summary>
		private static TournamentEntry Read(TournamentEntry obj, ProtoReader source){
			int num;
			while ((num = source.ReadFieldHeader()) > 0)
			{
				if (num != 1)
				{
					if (num != 2)
					{
						if (num != 3)
						{
							if (num != 4)
							{
								if (num != 5)
								{
									if (num != 6)
									{
										if (num != 7)
										{
											if (num != 8)
											{
												if (num != 9)
												{
													if (num != 10)
													{
														if (obj == null)
														{
															TournamentEntry obj2 = new TournamentEntry();
															ProtoReader.NoteObject(obj2, source);
															obj = obj2;
														}
														source.AppendExtensionData(obj);
													}
													else
													{
														if (obj == null)
														{
															TournamentEntry obj3 = new TournamentEntry();
															ProtoReader.NoteObject(obj3, source);
															obj = obj3;
														}
														obj.lucky_break_reward_winner = source.ReadBoolean();
													}
												}
												else
												{
													if (obj == null)
													{
														TournamentEntry obj4 = new TournamentEntry();
														ProtoReader.NoteObject(obj4, source);
														obj = obj4;
													}
													obj.dreadstone_payout_amount = source.ReadUInt32();
												}
											}
											else
											{
												if (obj == null)
												{
													TournamentEntry obj5 = new TournamentEntry();
													ProtoReader.NoteObject(obj5, source);
													obj = obj5;
												}
												obj.gem_payout_amount = source.ReadUInt32();
											}
										}
										else
										{
											if (obj == null)
											{
												TournamentEntry obj6 = new TournamentEntry();
												ProtoReader.NoteObject(obj6, source);
												obj = obj6;
											}
											obj.final_standing = source.ReadUInt32();
										}
									}
									else
									{
										if (obj == null)
										{
											TournamentEntry obj7 = new TournamentEntry();
											ProtoReader.NoteObject(obj7, source);
											obj = obj7;
										}
										obj.tournament_wins = source.ReadUInt32();
									}
								}
								else
								{
									if (obj == null)
									{
										TournamentEntry obj8 = new TournamentEntry();
										ProtoReader.NoteObject(obj8, source);
										obj = obj8;
									}
									obj.tournament_score = source.ReadUInt32();
								}
							}
							else
							{
								if (obj == null)
								{
									TournamentEntry obj9 = new TournamentEntry();
									ProtoReader.NoteObject(obj9, source);
									obj = obj9;
								}
								obj.guild_member_count = source.ReadUInt32();
							}
						}
						else
						{
							if (obj == null)
							{
								TournamentEntry obj10 = new TournamentEntry();
								ProtoReader.NoteObject(obj10, source);
								obj = obj10;
							}
							obj.guild_icon = source.ReadUInt32();
						}
					}
					else
					{
						if (obj == null)
						{
							TournamentEntry obj11 = new TournamentEntry();
							ProtoReader.NoteObject(obj11, source);
							obj = obj11;
						}
						TournamentEntry entry = obj;
						string text = source.ReadString();
						// The existing name is replaced only when a string was actually read, so a
						// null result leaves the current value in place.
						if (text != null)
						{
							entry.guild_name = text;
						}
					}
				}
				else
				{
					if (obj == null)
					{
						TournamentEntry obj12 = new TournamentEntry();
						ProtoReader.NoteObject(obj12, source);
						obj = obj12;
					}
					obj.guild_id = source.ReadUInt64();
				}
			}
			if (obj == null)
			{
				TournamentEntry obj13 = new TournamentEntry();
				ProtoReader.NoteObject(obj13, source);
				obj = obj13;
			}
			return obj;
		}
		/// <summary>
		/// Only rank_start is always written. rank_end, gems and dreadstones are written only when
		/// their Specified flags are true. For example, rank_start 1 with gems 100 and
		/// gemsSpecified true writes fields 1 and 3 and nothing else.
		/// </summary>
		private static void Write(TournamentPayout obj, ProtoWriter dest){
			if (obj.GetType() != typeof(TournamentPayout))
			{
				TypeModel.ThrowUnexpectedSubtype(typeof(TournamentPayout), obj.GetType());
			}
			uint value = obj.rank_start;
			ProtoWriter.WriteFieldHeader(1, WireType.Variant, dest);
			ProtoWriter.WriteUInt32(value, dest);
			if (obj.rank_endSpecified)
			{
				uint value2 = obj.rank_end;
				ProtoWriter.WriteFieldHeader(2, WireType.Variant, dest);
				ProtoWriter.WriteUInt32(value2, dest);
			}
			if (obj.gemsSpecified)
			{
				uint value3 = obj.gems;
				ProtoWriter.WriteFieldHeader(3, WireType.Variant, dest);
				ProtoWriter.WriteUInt32(value3, dest);
			}
			if (obj.dreadstonesSpecified)
			{
				uint value4 = obj.dreadstones;
				ProtoWriter.WriteFieldHeader(4, WireType.Variant, dest);
				ProtoWriter.WriteUInt32(value4, dest);
			}
			ProtoWriter.AppendExtensionData(obj, dest);
		}
		private static TournamentPayout Read(TournamentPayout obj, ProtoReader source){
			int num;
			while ((num = source.ReadFieldHeader()) > 0)
			{
				if (num != 1)
				{
					if (num != 2)
					{
						if (num != 3)
						{
							if (num != 4)
							{
								if (obj == null)
								{
									TournamentPayout obj2 = new TournamentPayout();
									ProtoReader.NoteObject(obj2, source);
									obj = obj2;
								}
								source.AppendExtensionData(obj);
							}
							else
							{
								if (obj == null)
								{
									TournamentPayout obj3 = new TournamentPayout();
									ProtoReader.NoteObject(obj3, source);
									obj = obj3;
								}
								obj.dreadstones = source.ReadUInt32();
								// Setting the Specified flag alongside the value records that the
								// field was present. A payout that is read and then written again
								// therefore emits the same optional fields, even when a value is
								// zero.
								obj.dreadstonesSpecified = true;
							}
						}
						else
						{
							if (obj == null)
							{
								TournamentPayout obj4 = new TournamentPayout();
								ProtoReader.NoteObject(obj4, source);
								obj = obj4;
							}
							obj.gems = source.ReadUInt32();
							obj.gemsSpecified = true;
						}
					}
					else
					{
						if (obj == null)
						{
							TournamentPayout obj5 = new TournamentPayout();
							ProtoReader.NoteObject(obj5, source);
							obj = obj5;
						}
						obj.rank_end = source.ReadUInt32();
						obj.rank_endSpecified = true;
					}
				}
				else
				{
					if (obj == null)
					{
						TournamentPayout obj6 = new TournamentPayout();
						ProtoReader.NoteObject(obj6, source);
						obj = obj6;
					}
					obj.rank_start = source.ReadUInt32();
				}
			}
			if (obj == null)
			{
				TournamentPayout obj7 = new TournamentPayout();
				ProtoReader.NoteObject(obj7, source);
				obj = obj7;
			}
			return obj;
		}
		private static void Write(TournamentResults obj, ProtoWriter dest){
			if (obj.GetType() != typeof(TournamentResults))
			{
				TypeModel.ThrowUnexpectedSubtype(typeof(TournamentResults), obj.GetType());
			}
			uint value = obj.tournament_id;
			ProtoWriter.WriteFieldHeader(1, WireType.Variant, dest);
			ProtoWriter.WriteUInt32(value, dest);
			uint value2 = obj.bracket_id;
			ProtoWriter.WriteFieldHeader(2, WireType.Variant, dest);
			ProtoWriter.WriteUInt32(value2, dest);
			// Each bracket element is written as its own length-delimited field 3, a non-packed
			// repeated field. A null list and an empty list both produce no field 3 at all.
			List<TournamentEntry> bracket = obj.bracket;
			if (bracket != null)
			{
				List<TournamentEntry> list = bracket;
				for (int i = 0; i < list.Count; i++)
				{
					TournamentEntry pbObject = list[i];
					ProtoWriter.WriteFieldHeader(3, WireType.String, dest);
					SubItemToken token = ProtoWriter.StartSubItem(pbObject, dest);
					dkserializer.Write(pbObject, dest);
					ProtoWriter.EndSubItem(token, dest);
				}
			}
			ProtoWriter.AppendExtensionData(obj, dest);
		}
		private static TournamentResults Read(TournamentResults obj, ProtoReader source){
			int num;
			while ((num = source.ReadFieldHeader()) > 0)
			{
				if (num != 1)
				{
					if (num != 2)
					{
						if (num != 3)
						{
							if (obj == null)
							{
								TournamentResults obj2 = new TournamentResults();
								ProtoReader.NoteObject(obj2, source);
								obj = obj2;
							}
							source.AppendExtensionData(obj);
						}
						else
						{
							if (obj == null)
							{
								TournamentResults obj3 = new TournamentResults();
								ProtoReader.NoteObject(obj3, source);
								obj = obj3;
							}
							// New entries are appended to whatever list the object already holds,
							// so merging into an existing object adds to its bracket instead of
							// replacing it.
							List<TournamentEntry> bracket = obj.bracket;
							if (bracket == null)
							{
								bracket = new List<TournamentEntry>();
							}
							// The do/while reads a run of consecutive field-3 elements in one
							// pass. TryReadFieldHeader consumes the next header only if it matches
							// this field number. For example, three adjacent field-3 entries are
							// all read here, while a field 3 that appears after field 1 re-enters
							// this branch later.
							int fieldNumber = source.FieldNumber;
							do
							{
								SubItemToken token = ProtoReader.StartSubItem(source);
								// Passing null makes each element a new TournamentEntry instead of
								// merging into an earlier one.
								TournamentEntry item = dkserializer.Read((TournamentEntry)null, source);
								ProtoReader.EndSubItem(token, source);
								bracket.Add(item);
							}
							while (source.TryReadFieldHeader(fieldNumber));
						}
					}
					else
					{
						if (obj == null)
						{
							TournamentResults obj4 = new TournamentResults();
							ProtoReader.NoteObject(obj4, source);
							obj = obj4;
						}
						obj.bracket_id = source.ReadUInt32();
					}
				}
				else
				{
					if (obj == null)
					{
						TournamentResults obj5 = new TournamentResults();
						ProtoReader.NoteObject(obj5, source);
						obj = obj5;
					}
					obj.tournament_id = source.ReadUInt32();
				}
			}
			if (obj == null)
			{
				TournamentResults obj6 = new TournamentResults();
				ProtoReader.NoteObject(obj6, source);
				obj = obj6;
			}
			return obj;
		}
		/// <summary>
		/// The enum is wrapped as field 1, with QUALIFYING through NONE mapped to 1 through 5. Any
		/// other value, including an undefined cast integer, is rejected through
		/// ThrowEnumException.
		/// </summary>
		private static void Write(TournamentState obj, ProtoWriter dest){
			ProtoWriter.WriteFieldHeader(1, WireType.Variant, dest);
			if (obj == TournamentState.TOURNAMENT_QUALIFYING)
			{
				ProtoWriter.WriteInt32(1, dest);
			}
			else if (obj == TournamentState.TOURNAMENT_QUALIFIED)
			{
				ProtoWriter.WriteInt32(2, dest);
			}
			else if (obj == TournamentState.TOURNAMENT_ACTIVE)
			{
				ProtoWriter.WriteInt32(3, dest);
			}
			else if (obj == TournamentState.TOURNAMENT_CLOSED)
			{
				ProtoWriter.WriteInt32(4, dest);
			}
			else if (obj == TournamentState.TOURNAMENT_NONE)
			{
				ProtoWriter.WriteInt32(5, dest);
			}
			else
			{
				ProtoWriter.ThrowEnumException(dest, obj);
			}
		}
		private static TournamentState Read(TournamentState obj, ProtoReader source){
			// No field header is read here: the caller must already have positioned the reader at
			// the varint value. Wire values 1 to 5 map back to the same five states, and any other
			// number goes to ThrowEnumException.
			int num = source.ReadInt32();
			// The default value is only a placeholder, because every accepted number assigns a
			// state below.
			TournamentState result = default(TournamentState);
			if (num != 1)
			{
				if (num != 2)
				{
					if (num != 3)
					{
						if (num != 4)
						{
							if (num != 5)
							{
								source.ThrowEnumException(typeof(TournamentState), num);
							}
							else
							{
								result = TournamentState.TOURNAMENT_NONE;
							}
						}
						else
						{
							result = TournamentState.TOURNAMENT_CLOSED;
						}
					}
					else
					{
						result = TournamentState.TOURNAMENT_ACTIVE;
					}
				}
				else
				{
					result = TournamentState.TOURNAMENT_QUALIFIED;
				}
			}
			else
			{
				result = TournamentState.TOURNAMENT_QUALIFYING;
			}
			return result;
		}
		private static void Write(TournamentStatusRequest obj, ProtoWriter dest){
			if (obj.GetType() != typeof(TournamentStatusRequest))
			{
				TypeModel.ThrowUnexpectedSubtype(typeof(TournamentStatusRequest), obj.GetType());
			}
			if (obj.dummySpecified)
			{
				bool value = obj.dummy;
				ProtoWriter.WriteFieldHeader(1, WireType.Variant, dest);
				ProtoWriter.WriteBoolean(value, dest);
			}
			ProtoWriter.AppendExtensionData(obj, dest);
		}
		/// <summary>
		/// The switch has the same effect as the if chains above: field 1 sets dummy and marks it
		/// present, and any other field number is kept as extension data.
		/// </summary>
		private static TournamentStatusRequest Read(TournamentStatusRequest obj, ProtoReader source){
			int num;
			while ((num = source.ReadFieldHeader()) > 0)
			{
				switch (num)
				{
				case 1:
					if (obj == null)
					{
						TournamentStatusRequest obj2 = new TournamentStatusRequest();
						ProtoReader.NoteObject(obj2, source);
						obj = obj2;
					}
					obj.dummy = source.ReadBoolean();
					obj.dummySpecified = true;
					break;
				default:
					if (obj == null)
					{
						TournamentStatusRequest obj3 = new TournamentStatusRequest();
						ProtoReader.NoteObject(obj3, source);
						obj = obj3;
					}
					source.AppendExtensionData(obj);
					break;
				}
			}
			if (obj == null)
			{
				TournamentStatusRequest obj4 = new TournamentStatusRequest();
				ProtoReader.NoteObject(obj4, source);
				obj = obj4;
			}
			return obj;
		}
		private static void Write(TournamentStatusResponse obj, ProtoWriter dest){
			if (obj.GetType() != typeof(TournamentStatusResponse))
			{
				TypeModel.ThrowUnexpectedSubtype(typeof(TournamentStatusResponse), obj.GetType());
			}
			// response_status is always written as field 1, with SUCCESS as 1 and
			// NO_ACTIVE_TOURNAMENT as 2. Any other value throws before the remaining fields are
			// written.
			TournamentStatusResponse.ResponseStatus response_status = obj.response_status;
			ProtoWriter.WriteFieldHeader(1, WireType.Variant, dest);
			TournamentStatusResponse.ResponseStatus responseStatus = response_status;
			if (responseStatus == TournamentStatusResponse.ResponseStatus.SUCCESS)
			{
				ProtoWriter.WriteInt32(1, dest);
			}
			else if (responseStatus == TournamentStatusResponse.ResponseStatus.NO_ACTIVE_TOURNAMENT)
			{
				ProtoWriter.WriteInt32(2, dest);
			}
			else
			{
				ProtoWriter.ThrowEnumException(dest, responseStatus);
			}
			// From here on, each scalar field is written only when its Specified flag is set, so a
			// response with only a status set encodes as a single field.
			if (obj.tournament_idSpecified)
			{
				uint value = obj.tournament_id;
				ProtoWriter.WriteFieldHeader(2, WireType.Variant, dest);
				ProtoWriter.WriteUInt32(value, dest);
			}
			// Field 3 uses the same 1 to 5 state mapping as the standalone TournamentState writer,
			// written inline after the field header.
			if (obj.stateSpecified)
			{
				TournamentState state = obj.state;
				ProtoWriter.WriteFieldHeader(3, WireType.Variant, dest);
				TournamentState tournamentState = state;
				if (tournamentState == TournamentState.TOURNAMENT_QUALIFYING)
				{
					ProtoWriter.WriteInt32(1, dest);
				}
				else if (tournamentState == TournamentState.TOURNAMENT_QUALIFIED)
				{
					ProtoWriter.WriteInt32(2, dest);
				}
				else if (tournamentState == TournamentState.TOURNAMENT_ACTIVE)
				{
					ProtoWriter.WriteInt32(3, dest);
				}
				else if (tournamentState == TournamentState.TOURNAMENT_CLOSED)
				{
					ProtoWriter.WriteInt32(4, dest);
				}
				else if (tournamentState == TournamentState.TOURNAMENT_NONE)
				{
					ProtoWriter.WriteInt32(5, dest);
				}
				else
				{
					ProtoWriter.ThrowEnumException(dest, tournamentState);
				}
			}
			if (obj.start_timeSpecified)
			{
				// The times are written as signed int64 varints. A negative value is therefore
				// encoded in the full ten-byte varint form.
				long value2 = obj.start_time;
				ProtoWriter.WriteFieldHeader(4, WireType.Variant, dest);
				ProtoWriter.WriteInt64(value2, dest);
			}
			if (obj.end_timeSpecified)
			{
				long value3 = obj.end_time;
				ProtoWriter.WriteFieldHeader(5, WireType.Variant, dest);
				ProtoWriter.WriteInt64(value3, dest);
			}
			if (obj.tournament_pointsSpecified)
			{
				uint value4 = obj.tournament_points;
				ProtoWriter.WriteFieldHeader(6, WireType.Variant, dest);
				ProtoWriter.WriteUInt32(value4, dest);
			}
			if (obj.bracket_idSpecified)
			{
				uint value5 = obj.bracket_id;
				ProtoWriter.WriteFieldHeader(7, WireType.Variant, dest);
				ProtoWriter.WriteUInt32(value5, dest);
			}
			if (obj.qualifer_thresholdSpecified)
			{
				uint value6 = obj.qualifer_threshold;
				ProtoWriter.WriteFieldHeader(8, WireType.Variant, dest);
				ProtoWriter.WriteUInt32(value6, dest);
			}
			if (obj.qualifer_seats_availableSpecified)
			{
				uint value7 = obj.qualifer_seats_available;
				ProtoWriter.WriteFieldHeader(9, WireType.Variant, dest);
				ProtoWriter.WriteUInt32(value7, dest);
			}
			if (obj.bracket_sizeSpecified)
			{
				uint value8 = obj.bracket_size;
				ProtoWriter.WriteFieldHeader(10, WireType.Variant, dest);
				ProtoWriter.WriteUInt32(value8, dest);
			}
			if (obj.elite_bracket_sizeSpecified)
			{
				uint value9 = obj.elite_bracket_size;
				ProtoWriter.WriteFieldHeader(11, WireType.Variant, dest);
				ProtoWriter.WriteUInt32(value9, dest);
			}
			if (obj.elite_auto_qualify_countSpecified)
			{
				uint value10 = obj.elite_auto_qualify_count;
				ProtoWriter.WriteFieldHeader(12, WireType.Variant, dest);
				ProtoWriter.WriteUInt32(value10, dest);
			}
			// payout and elite_payout are repeated TournamentPayout fields 13 and 14. Each element
			// is framed as its own sub-item, and a null list writes nothing.
			List<TournamentPayout> payout = obj.payout;
			if (payout != null)
			{
				List<TournamentPayout> list = payout;
				for (int i = 0; i < list.Count; i++)
				{
					TournamentPayout pbObject = list[i];
					ProtoWriter.WriteFieldHeader(13, WireType.String, dest);
					SubItemToken token = ProtoWriter.StartSubItem(pbObject, dest);
					dkserializer.Write(pbObject, dest);
					ProtoWriter.EndSubItem(token, dest);
				}
			}
			List<TournamentPayout> elite_payout = obj.elite_payout;
			if (elite_payout != null)
			{
				List<TournamentPayout> list2 = elite_payout;
				for (int j = 0; j < list2.Count; j++)
				{
					TournamentPayout pbObject2 = list2[j];
					ProtoWriter.WriteFieldHeader(14, WireType.String, dest);
					SubItemToken token2 = ProtoWriter.StartSubItem(pbObject2, dest);
					dkserializer.Write(pbObject2, dest);
					ProtoWriter.EndSubItem(token2, dest);
				}
			}
			// lucky_break_payout is a single optional sub-message. It is omitted when null instead
			// of being written as an empty message.
			TournamentPayout lucky_break_payout = obj.lucky_break_payout;
			if (lucky_break_payout != null)
			{
				ProtoWriter.WriteFieldHeader(15, WireType.String, dest);
				SubItemToken token3 = ProtoWriter.StartSubItem(lucky_break_payout, dest);
				dkserializer.Write(lucky_break_payout, dest);
				ProtoWriter.EndSubItem(token3, dest);
			}
			// last_season_winners reuses the TournamentEntry writer for each element as repeated
			// field 16, in list order.
			List<TournamentEntry> last_season_winners = obj.last_season_winners;
			if (last_season_winners != null)
			{
				List<TournamentEntry> list3 = last_season_winners;
				for (int k = 0; k < list3.Count; k++)
				{
					TournamentEntry pbObject3 = list3[k];
					ProtoWriter.WriteFieldHeader(16, WireType.String, dest);
					SubItemToken token4 = ProtoWriter.StartSubItem(pbObject3, dest);
					dkserializer.Write(pbObject3, dest);
					ProtoWriter.EndSubItem(token4, dest);
				}
			}
			// Extension data captured by an earlier Read is appended after all known fields, so
			// unknown fields survive a read and write cycle.
			ProtoWriter.AppendExtensionData(obj, dest);
		}
}
