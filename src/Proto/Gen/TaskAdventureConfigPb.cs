/*
 * Protocol Buffers message classes for adventure task config. TaskAdventureDialogueConfig holds
 * one dialogue option's title, result keyword, reward id and cost id, and TaskAdventurePoolConfig
 * holds a repeated list of TaskAdventureListConfig messages. Each class is parsed through its
 * static Parser, which creates an empty instance and fills it with MergeFrom(CodedInputStream). It
 * is serialized through WriteTo, and CalculateSize counts the bytes for exactly the fields WriteTo
 * writes. Fields at their default value (an empty string or zero) are neither written nor counted.
 * Fields with unrecognized tags are kept in _unknownFields, so they survive a parse-and-write
 * round trip, and Clone, Equals and GetHashCode cover them alongside the declared fields.
 */
#pragma warning disable 1591, 0612, 3021
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
#region Messages
public sealed class TaskAdventureDialogueConfig : pb::IMessage<TaskAdventureDialogueConfig> {
  /// <summary>
  /// Holds fields whose tags MergeFrom(CodedInputStream) does not handle. It stays null until such
  /// a field appears, which is why WriteTo, CalculateSize and GetHashCode test it for null first.
  /// </summary>
  private pb::UnknownFieldSet _unknownFields;

  /// <summary>Field number for the "Title" field.</summary>
  public const int TitleFieldNumber = 1;
  /// <summary>Field number for the "Result" field.</summary>
  public const int ResultFieldNumber = 2;
  /// <summary>Field number for the "RewardId" field.</summary>
  public const int RewardIdFieldNumber = 3;
  /// <summary>
  /// Backing field for RewardId. Zero is the proto3 default and is skipped by WriteTo,
  /// CalculateSize and MergeFrom(message).
  /// </summary>
  private int rewardId_;
  /// <summary>Field number for the "CostId" field.</summary>
  public const int CostIdFieldNumber = 4;
  private int costId_;

  /// <summary>
  /// Lowercase accessor used by the dialogue code. An empty Result, which is also what a message
  /// without field 2 parses to, reads as "over". For example, Result "" gives "over" and Result
  /// "next" gives "next".
  /// </summary>
  public string result {
    get { return !string.IsNullOrEmpty(Result) ? Result : "over";}
  }

  /// <summary>
  /// Shared parser whose factory builds a fresh empty message for every parse, so parsed messages
  /// never share field state.
  /// </summary>
  private static readonly pb::MessageParser<TaskAdventureDialogueConfig> _parser = new pb::MessageParser<TaskAdventureDialogueConfig>(() => new TaskAdventureDialogueConfig());
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public static pb::MessageParser<TaskAdventureDialogueConfig> Parser { get { return _parser; } }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public static pbr::MessageDescriptor Descriptor {
    // Index 0 is this message's position among the message types of the TaskAdventureReflection
    // file descriptor. It must stay in step with that descriptor, or reflection and JSON
    // formatting would describe a different message.
    get { return global::TaskAdventureReflection.Descriptor.MessageTypes[0]; }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  pbr::MessageDescriptor pb::IMessage.Descriptor {
    get { return Descriptor; }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public TaskAdventureDialogueConfig() {
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public TaskAdventureDialogueConfig(TaskAdventureDialogueConfig other) : this() {
    // Strings are immutable, so copying the references gives an independent copy. Only the
    // unknown-field set needs its own clone.
    title_ = other.title_;
    result_ = other.result_;
    rewardId_ = other.rewardId_;
    costId_ = other.costId_;
    _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public TaskAdventureDialogueConfig Clone() {
    return new TaskAdventureDialogueConfig(this);
  }

  private string title_ = "";
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public string Title {
    get { return title_; }
    set {
      // Proto3 strings may not be null. CheckNotNull throws ArgumentNullException, so Title can
      // always be dereferenced, and Equals, GetHashCode and WriteTo rely on that when they read
      // .Length.
      title_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
    }
  }

  private string result_ = "";
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public string Result {
    get { return result_; }
    set {
      result_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
    }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public int RewardId {
    get { return rewardId_; }
    set {
      rewardId_ = value;
    }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public int CostId {
    get { return costId_; }
    set {
      costId_ = value;
    }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public override bool Equals(object other) {
    return Equals(other as TaskAdventureDialogueConfig);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public bool Equals(TaskAdventureDialogueConfig other) {
    if (ReferenceEquals(other, null)) {
      return false;
    }
    if (ReferenceEquals(other, this)) {
      return true;
    }
    if (Title != other.Title) return false;
    if (Result != other.Result) return false;
    if (RewardId != other.RewardId) return false;
    if (CostId != other.CostId) return false;
    // Two messages with identical declared fields are still unequal if they carry different
    // unknown fields.
    return Equals(_unknownFields, other._unknownFields);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public override int GetHashCode() {
    // Each non-default field is XORed into a seed of 1. A message with every field at its default
    // therefore hashes to 1.
    int hash = 1;
    if (Title.Length != 0) hash ^= Title.GetHashCode();
    if (Result.Length != 0) hash ^= Result.GetHashCode();
    if (RewardId != 0) hash ^= RewardId.GetHashCode();
    if (CostId != 0) hash ^= CostId.GetHashCode();
    if (_unknownFields != null) {
      hash ^= _unknownFields.GetHashCode();
    }
    return hash;
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public override string ToString() {
    return pb::JsonFormatter.ToDiagnosticString(this);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public void WriteTo(pb::CodedOutputStream output) {
    if (Title.Length != 0) {
      // A tag is (field number << 3) | wire type. Title is field 1, length-delimited (type 2),
      // giving 8 + 2 = 10. RewardId below is field 3, varint (type 0), giving 24.
      output.WriteRawTag(10);
      output.WriteString(Title);
    }
    if (Result.Length != 0) {
      output.WriteRawTag(18);
      output.WriteString(Result);
    }
    if (RewardId != 0) {
      output.WriteRawTag(24);
      output.WriteInt32(RewardId);
    }
    if (CostId != 0) {
      output.WriteRawTag(32);
      output.WriteInt32(CostId);
    }
    // Unknown fields are written after the known ones, so data from undeclared fields is
    // re-emitted.
    if (_unknownFields != null) {
      _unknownFields.WriteTo(output);
    }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public int CalculateSize() {
    int size = 0;
    if (Title.Length != 0) {
      // The added 1 is the tag byte. Every field number here is below 16, so each tag fits in one
      // byte. ComputeStringSize already includes the length prefix.
      size += 1 + pb::CodedOutputStream.ComputeStringSize(Title);
    }
    if (Result.Length != 0) {
      size += 1 + pb::CodedOutputStream.ComputeStringSize(Result);
    }
    if (RewardId != 0) {
      size += 1 + pb::CodedOutputStream.ComputeInt32Size(RewardId);
    }
    if (CostId != 0) {
      size += 1 + pb::CodedOutputStream.ComputeInt32Size(CostId);
    }
    if (_unknownFields != null) {
      size += _unknownFields.CalculateSize();
    }
    return size;
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public void MergeFrom(TaskAdventureDialogueConfig other) {
    // Merging from null leaves this message unchanged instead of throwing.
    if (other == null) {
      return;
    }
    // Only non-default values overwrite. Merging a message whose RewardId is 0 therefore never
    // clears an existing RewardId: merging can set fields but cannot reset them.
    if (other.Title.Length != 0) {
      Title = other.Title;
    }
    if (other.Result.Length != 0) {
      Result = other.Result;
    }
    if (other.RewardId != 0) {
      RewardId = other.RewardId;
    }
    if (other.CostId != 0) {
      CostId = other.CostId;
    }
    _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public void MergeFrom(pb::CodedInputStream input) {
    uint tag;
    // ReadTag returns 0 at the end of the input, which ends the loop. Each case value is the same
    // tag WriteTo emits for that field.
    while ((tag = input.ReadTag()) != 0) {
    switch(tag) {
        default:
          // Unrecognized tags are stored rather than dropped, so WriteTo writes them back out.
          _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, input);
          break;
        case 10: {
          Title = input.ReadString();
          break;
        }
        case 18: {
          Result = input.ReadString();
          break;
        }
        case 24: {
          RewardId = input.ReadInt32();
          break;
        }
        case 32: {
          CostId = input.ReadInt32();
          break;
        }
      }
    }
  }
}

/// <summary>
/// Message with one repeated field, List, holding TaskAdventureListConfig entries encoded as field
/// 1.
/// </summary>
public sealed class TaskAdventurePoolConfig : pb::IMessage<TaskAdventurePoolConfig> {
  private pb::UnknownFieldSet _unknownFields;

  /// <summary>Field number for the "List" field.</summary>
  public const int ListFieldNumber = 1;
  /// <summary>
  /// Codec for field 1 (tag 10: field 1, length-delimited), parsing each element with
  /// TaskAdventureListConfig.Parser. WriteTo, CalculateSize and MergeFrom all use it, so the
  /// encoding stays consistent.
  /// </summary>
  private static readonly pb::FieldCodec<global::TaskAdventureListConfig> _repeated_list_codec
      = pb::FieldCodec.ForMessage(10, global::TaskAdventureListConfig.Parser);
  /// <summary>
  /// Readonly, and replaced only in the copy constructor. Callers change the contents through List,
  /// which has no setter.
  /// </summary>
  private readonly pbc::RepeatedField<global::TaskAdventureListConfig> list_ = new pbc::RepeatedField<global::TaskAdventureListConfig>();
  public TaskAdventureConfig getAdventureConfig(int adventureId) {
    return null;
  }

  private static readonly pb::MessageParser<TaskAdventurePoolConfig> _parser = new pb::MessageParser<TaskAdventurePoolConfig>(() => new TaskAdventurePoolConfig());
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public static pb::MessageParser<TaskAdventurePoolConfig> Parser { get { return _parser; } }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public static pbr::MessageDescriptor Descriptor {
    // Index 3 is this message's position among the TaskAdventureReflection message types and must
    // match that descriptor.
    get { return global::TaskAdventureReflection.Descriptor.MessageTypes[3]; }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  pbr::MessageDescriptor pb::IMessage.Descriptor {
    get { return Descriptor; }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public TaskAdventurePoolConfig() {
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public TaskAdventurePoolConfig(TaskAdventurePoolConfig other) : this() {
    list_ = other.list_.Clone();
    _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public TaskAdventurePoolConfig Clone() {
    return new TaskAdventurePoolConfig(this);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public pbc::RepeatedField<global::TaskAdventureListConfig> List {
    get { return list_; }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public override bool Equals(object other) {
    return Equals(other as TaskAdventurePoolConfig);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public bool Equals(TaskAdventurePoolConfig other) {
    if (ReferenceEquals(other, null)) {
      return false;
    }
    if (ReferenceEquals(other, this)) {
      return true;
    }
    // RepeatedField equality compares elements in order, so the same entries in a different order
    // are unequal.
    if(!list_.Equals(other.list_)) return false;
    return Equals(_unknownFields, other._unknownFields);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public override int GetHashCode() {
    int hash = 1;
    hash ^= list_.GetHashCode();
    if (_unknownFields != null) {
      hash ^= _unknownFields.GetHashCode();
    }
    return hash;
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public override string ToString() {
    return pb::JsonFormatter.ToDiagnosticString(this);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public void WriteTo(pb::CodedOutputStream output) {
    // Each element becomes its own tag-10 record, and an empty list writes nothing.
    list_.WriteTo(output, _repeated_list_codec);
    if (_unknownFields != null) {
      _unknownFields.WriteTo(output);
    }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public int CalculateSize() {
    int size = 0;
    size += list_.CalculateSize(_repeated_list_codec);
    if (_unknownFields != null) {
      size += _unknownFields.CalculateSize();
    }
    return size;
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public void MergeFrom(TaskAdventurePoolConfig other) {
    if (other == null) {
      return;
    }
    // Appends instead of replacing. Merging a pool of 2 entries into one of 3 gives 5, with
    // duplicates kept.
    list_.Add(other.list_);
    _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public void MergeFrom(pb::CodedInputStream input) {
    uint tag;
    while ((tag = input.ReadTag()) != 0) {
    switch(tag) {
        default:
          _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, input);
          break;
        case 10: {
          // Each tag-10 record read appends one element, so records spread across the stream
          // accumulate.
          list_.AddEntriesFrom(input, _repeated_list_codec);
          break;
        }
      }
    }
  }
}

#endregion


#endregion Designer generated code
