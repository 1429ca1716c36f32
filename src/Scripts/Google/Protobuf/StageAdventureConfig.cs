/*
 * Defines two protobuf messages for stage adventure settings. The first is an adventure entry with
 * an id, description, weight, bet flag and a list of dialogues. The second is a root that maps
 * integer keys to adventure pool configs. Each message writes itself through WriteTo and
 * CalculateSize and reads itself back through MergeFrom, keeping unrecognised tags in an
 * unknown-field set so they survive a round trip. On top of the generated members, an adventure
 * entry can reroll its content with reloadContent: when Bet is set it gives opposite bet outcomes
 * to its first two dialogues and shuffles them, then it rerolls every reward in every dialogue,
 * and the root offers getConfig to look up a pool by key.
 */
#pragma warning disable 1591, 0612, 3021
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
#region Messages
[global::System.Diagnostics.DebuggerDisplayAttribute("{ToString(),nq}")]
public sealed class StageAdventureConfig : pb::IMessage<StageAdventureConfig>
{
  /// <summary>
  /// Shared parser that builds each message through the parameterless constructor and then merges
  /// wire data into it.
  /// </summary>
  private static readonly pb::MessageParser<StageAdventureConfig> _parser = new pb::MessageParser<StageAdventureConfig>(() => new StageAdventureConfig());
  /// <summary>
  /// Codec for the dialogue list; 42 is field 5 with the length-delimited wire type (5 &lt;&lt; 3 |
  /// 2), so each dialogue is written as its own tagged, length-prefixed message.
  /// </summary>
  private static readonly pb::FieldCodec<global::StageAdventureDialogueConfig> _repeated_dialogueList_codec
      = pb::FieldCodec.ForMessage(42, global::StageAdventureDialogueConfig.Parser);
  /// <summary>
  /// Holds fields read with tags this class doesn't handle; stays null until one is met, and is
  /// written back after the known fields.
  /// </summary>
  private pb::UnknownFieldSet _unknownFields;

  /// <summary>
  /// Plain field outside the schema: it isn't written, read, compared, hashed or copied by the
  /// clone constructor.
  /// </summary>
  public int adventureRewardIndex;

  public void reloadContent()
  {
    // The bet branch indexes DialogueList[0] and [1] directly, so a bet entry needs at least two
    // dialogues or the indexer throws.
    if (Bet)
    {
      // flag is true only when the random value is above zero; the first dialogue gets flag and
      // the second its opposite, so exactly one of the two receives true.
      bool flag = global::FloatConvert.toCCRandomMINUS11(1f) > 0f;
      DialogueList[0].reloadBetContent(flag);
      DialogueList[1].reloadBetContent(!flag);
      // Runs after both dialogues are assigned, so whatever order Shuffle produces, each dialogue
      // keeps the outcome it was given.
      global::ListConvert.Shuffle((global::System.Collections.Generic.IList<global::StageAdventureDialogueConfig>)DialogueList);
    }
    // Rewards are rerolled whether or not Bet is set.
    this.reloadReward(DialogueList);
  }

  /// <summary>
  /// Calls reloadRandomReward on each reward of each dialogue in list order; an empty list or a
  /// dialogue without rewards does nothing.
  /// </summary>
  private void reloadReward(pbc::RepeatedField<global::StageAdventureDialogueConfig> dialogueList)
  {
    foreach (StageAdventureDialogueConfig dialogue in dialogueList)
    {
      foreach (StageAdventureRewardConfig reward in dialogue.rewardList)
      {
        reward.reloadRandomReward();
      }
    }
  }

  public static pb::MessageParser<StageAdventureConfig> Parser { get { return _parser; } }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public static pbr::MessageDescriptor Descriptor {
    // Index 1 is the second message type declared in the StageAdventureReflection file descriptor,
    // so it depends on that declaration order.
    get { return global::StageAdventureReflection.Descriptor.MessageTypes[1]; }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  pbr::MessageDescriptor pb::IMessage.Descriptor {
    get { return Descriptor; }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public StageAdventureConfig() {
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public StageAdventureConfig(StageAdventureConfig other) : this() {
    id_ = other.id_;
    desc_ = other.desc_;
    weight_ = other.weight_;
    bet_ = other.bet_;
    // The list is cloned rather than shared, so adding or removing dialogues on the copy leaves
    // the original list unchanged.
    dialogueList_ = other.dialogueList_.Clone();
    _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public StageAdventureConfig Clone() {
    return new StageAdventureConfig(this);
  }

  /// <summary>Field number for the "Id" field.</summary>
  public const int IdFieldNumber = 1;
  private int id_;
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public int Id {
    get { return id_; }
    set {
      id_ = value;
    }
  }

  /// <summary>Field number for the "Desc" field.</summary>
  public const int DescFieldNumber = 2;
  private string desc_ = "";
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public string Desc {
    get { return desc_; }
    set {
      // Null is rejected with an ArgumentNullException; the empty string stands for an unset
      // description.
      desc_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
    }
  }

  /// <summary>Field number for the "Weight" field.</summary>
  public const int WeightFieldNumber = 3;
  private int weight_;
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public int Weight {
    get { return weight_; }
    set {
      weight_ = value;
    }
  }

  /// <summary>Field number for the "Bet" field.</summary>
  public const int BetFieldNumber = 4;
  private bool bet_;
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public bool Bet {
    get { return bet_; }
    set {
      bet_ = value;
    }
  }

  /// <summary>Field number for the "DialogueList" field.</summary>
  public const int DialogueListFieldNumber = 5;
  /// <summary>
  /// Readonly: callers change the contents through DialogueList, and both MergeFrom overloads
  /// append to this same instance.
  /// </summary>
  private readonly pbc::RepeatedField<global::StageAdventureDialogueConfig> dialogueList_ = new pbc::RepeatedField<global::StageAdventureDialogueConfig>();
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public pbc::RepeatedField<global::StageAdventureDialogueConfig> DialogueList {
    get { return dialogueList_; }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public override bool Equals(object other) {
    return Equals(other as StageAdventureConfig);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public bool Equals(StageAdventureConfig other) {
    if (ReferenceEquals(other, null)) {
      return false;
    }
    if (ReferenceEquals(other, this)) {
      return true;
    }
    if (Id != other.Id) return false;
    if (Desc != other.Desc) return false;
    if (Weight != other.Weight) return false;
    if (Bet != other.Bet) return false;
    // RepeatedField equality compares elements in order, so the same dialogues in a different
    // order are unequal.
    if(!dialogueList_.Equals(other.dialogueList_)) return false;
    return Equals(_unknownFields, other._unknownFields);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public override int GetHashCode() {
    // Fields at their default (0, empty string, false) are skipped, so an unset field and one set
    // to its default hash alike.
    int hash = 1;
    if (Id != 0) hash ^= Id.GetHashCode();
    if (Desc.Length != 0) hash ^= Desc.GetHashCode();
    if (Weight != 0) hash ^= Weight.GetHashCode();
    if (Bet != false) hash ^= Bet.GetHashCode();
    hash ^= dialogueList_.GetHashCode();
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
    // A scalar equal to its default is not written. Each tag packs field number and wire type: 8
    // is field 1 varint, 18 is field 2 length-delimited, 24 is field 3 varint and 32 is field 4
    // varint.
    if (Id != 0) {
      output.WriteRawTag(8);
      output.WriteInt32(Id);
    }
    if (Desc.Length != 0) {
      output.WriteRawTag(18);
      output.WriteString(Desc);
    }
    if (Weight != 0) {
      output.WriteRawTag(24);
      output.WriteInt32(Weight);
    }
    if (Bet != false) {
      output.WriteRawTag(32);
      output.WriteBool(Bet);
    }
    dialogueList_.WriteTo(output, _repeated_dialogueList_codec);
    if (_unknownFields != null) {
      _unknownFields.WriteTo(output);
    }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public int CalculateSize() {
    int size = 0;
    if (Id != 0) {
      // One tag byte plus the varint size: Id = 5 adds 1 + 1 = 2 bytes, while a negative Id takes
      // 1 + 10 = 11 bytes because negative int32 values are sign-extended to ten bytes.
      size += 1 + pb::CodedOutputStream.ComputeInt32Size(Id);
    }
    if (Desc.Length != 0) {
      size += 1 + pb::CodedOutputStream.ComputeStringSize(Desc);
    }
    if (Weight != 0) {
      size += 1 + pb::CodedOutputStream.ComputeInt32Size(Weight);
    }
    if (Bet != false) {
      // One tag byte plus one byte for the bool.
      size += 1 + 1;
    }
    // Must mirror WriteTo exactly, because the library uses this size as the length prefix when
    // the message is nested.
    size += dialogueList_.CalculateSize(_repeated_dialogueList_codec);
    if (_unknownFields != null) {
      size += _unknownFields.CalculateSize();
    }
    return size;
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public void MergeFrom(StageAdventureConfig other) {
    if (other == null) {
      return;
    }
    // Only non-default scalars overwrite, so a merge can never reset a field back to 0, empty or
    // false.
    if (other.Id != 0) {
      Id = other.Id;
    }
    if (other.Desc.Length != 0) {
      Desc = other.Desc;
    }
    if (other.Weight != 0) {
      Weight = other.Weight;
    }
    if (other.Bet != false) {
      Bet = other.Bet;
    }
    // Dialogues are appended, not replaced, so merging the same source twice leaves each of its
    // dialogues in the list twice.
    dialogueList_.Add(other.dialogueList_);
    _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public void MergeFrom(pb::CodedInputStream input) {
    uint tag;
    // ReadTag returns 0 at the end of input, ending the loop; unrecognised tags fall to default
    // and are kept in _unknownFields.
    while ((tag = input.ReadTag()) != 0) {
      switch(tag) {
        default:
          _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, input);
          break;
        case 8: {
          Id = input.ReadInt32();
          break;
        }
        case 18: {
          Desc = input.ReadString();
          break;
        }
        case 24: {
          Weight = input.ReadInt32();
          break;
        }
        case 32: {
          Bet = input.ReadBool();
          break;
        }
        case 42: {
          // Each occurrence of tag 42 appends one more dialogue, so dialogues spread across the
          // stream are gathered in order.
          dialogueList_.AddEntriesFrom(input, _repeated_dialogueList_codec);
          break;
        }
      }
    }
  }
}

/// <summary>
/// 冒险配置根节点
/// </summary>
[global::System.Diagnostics.DebuggerDisplayAttribute("{ToString(),nq}")]
public sealed class StageAdventureConfigRoot : pb::IMessage<StageAdventureConfigRoot>
{
  private static readonly pb::MessageParser<StageAdventureConfigRoot> _parser = new pb::MessageParser<StageAdventureConfigRoot>(() => new StageAdventureConfigRoot());
  /// <summary>
  /// Each map entry is field 1 with tag 10 (field 1, length-delimited); inside an entry the key
  /// uses tag 8 and the pool message uses tag 18.
  /// </summary>
  private static readonly pbc::MapField<int, global::StageAdventurePoolConfig>.Codec _map_config_codec
      = new pbc::MapField<int, global::StageAdventurePoolConfig>.Codec(pb::FieldCodec.ForInt32(8), pb::FieldCodec.ForMessage(18, global::StageAdventurePoolConfig.Parser), 10);
  private pb::UnknownFieldSet _unknownFields;

  public StageAdventurePoolConfig getConfig(int id)
  {
    // Looks the key up in Config through MapFieldConvert.objectValue, passing null as the default
    // value.
    return MapFieldConvert.objectValue(Config, id, default(global::StageAdventurePoolConfig));
  }

  public static pb::MessageParser<StageAdventureConfigRoot> Parser { get { return _parser; } }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public static pbr::MessageDescriptor Descriptor {
    // Index 3 is the fourth message type in the reflection descriptor's declaration order.
    get { return global::StageAdventureReflection.Descriptor.MessageTypes[3]; }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  pbr::MessageDescriptor pb::IMessage.Descriptor {
    get { return Descriptor; }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public StageAdventureConfigRoot() {
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public StageAdventureConfigRoot(StageAdventureConfigRoot other) : this() {
    // Copies the map itself, so later key changes on either root don't reach the other.
    config_ = other.config_.Clone();
    _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public StageAdventureConfigRoot Clone() {
    return new StageAdventureConfigRoot(this);
  }

  /// <summary>Field number for the "Config" field.</summary>
  public const int ConfigFieldNumber = 1;
  private readonly pbc::MapField<int, global::StageAdventurePoolConfig> config_ = new pbc::MapField<int, global::StageAdventurePoolConfig>();
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public pbc::MapField<int, global::StageAdventurePoolConfig> Config {
    get { return config_; }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public override bool Equals(object other) {
    return Equals(other as StageAdventureConfigRoot);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public bool Equals(StageAdventureConfigRoot other) {
    if (ReferenceEquals(other, null)) {
      return false;
    }
    if (ReferenceEquals(other, this)) {
      return true;
    }
    if (!Config.Equals(other.Config)) return false;
    return Equals(_unknownFields, other._unknownFields);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public override int GetHashCode() {
    int hash = 1;
    hash ^= Config.GetHashCode();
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
    config_.WriteTo(output, _map_config_codec);
    if (_unknownFields != null) {
      _unknownFields.WriteTo(output);
    }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public int CalculateSize() {
    int size = 0;
    size += config_.CalculateSize(_map_config_codec);
    if (_unknownFields != null) {
      size += _unknownFields.CalculateSize();
    }
    return size;
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public void MergeFrom(StageAdventureConfigRoot other) {
    if (other == null) {
      return;
    }
    // Copies every entry of the other root's map into this one through MapField.Add.
    config_.Add(other.config_);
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
        // Each tag 10 carries one key and pool entry; for a key seen more than once, the later
        // entry replaces the earlier one.
        case 10: {
          config_.AddEntriesFrom(input, _map_config_codec);
          break;
        }
      }
    }
  }
}

#endregion

#endregion Designer generated code
