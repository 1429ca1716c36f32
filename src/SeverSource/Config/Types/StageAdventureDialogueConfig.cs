/*
 * Protobuf message for one dialogue: a title, a description, a reward id, a right flag and a
 * nested list of dialogues of the same type. The copy constructor clones the nested list and the
 * unknown fields, and Equals and GetHashCode cover every field plus the unknown fields. WriteTo
 * and CalculateSize both skip default values (empty string, 0, false) and must stay in step.
 * Merging from another message overwrites scalars only when they are non-default and appends list
 * entries. Merging from a stream keeps unrecognised tags in _unknownFields, so they are written
 * back out.
 */
using Google.Protobuf;
using Google.Protobuf.Reflection;
using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;

#pragma warning disable 1591, 0612, 3021
#region Messages
public sealed partial class StageAdventureDialogueConfig : pb::IMessage<StageAdventureDialogueConfig>
{
	private static readonly pb::MessageParser<StageAdventureDialogueConfig> _parser = new pb::MessageParser<StageAdventureDialogueConfig>(() => new StageAdventureDialogueConfig());
	private pb::UnknownFieldSet _unknownFields;

	[global::System.Diagnostics.DebuggerNonUserCodeAttribute]
	public static pb::MessageParser<StageAdventureDialogueConfig> Parser { get { return _parser; } }

	[global::System.Diagnostics.DebuggerNonUserCodeAttribute]
	public static pbr::MessageDescriptor Descriptor {
		// Index 0 is this message's position in the generated file descriptor; reordering the
		// messages there changes which descriptor is returned.
		get { return StageAdventureReflection.Descriptor.MessageTypes[0]; }
	}

	[global::System.Diagnostics.DebuggerNonUserCodeAttribute]
	pbr::MessageDescriptor pb::IMessage.Descriptor {
		get { return Descriptor; }
	}

	[global::System.Diagnostics.DebuggerNonUserCodeAttribute]
	public StageAdventureDialogueConfig() {
	}

	[global::System.Diagnostics.DebuggerNonUserCodeAttribute]
	public StageAdventureDialogueConfig(StageAdventureDialogueConfig other) : this() {
		title_ = other.title_;
		desc_ = other.desc_;
		rewardId_ = other.rewardId_;
		right_ = other.right_;
		dialogueList_ = other.dialogueList_.Clone();
		// The cached reward list, bet templates and dice values from the other part of the class
		// are not copied, so a clone starts with them unset and fills them again on use.
		_unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
	}

	[global::System.Diagnostics.DebuggerNonUserCodeAttribute]
	public StageAdventureDialogueConfig Clone() {
		return new StageAdventureDialogueConfig(this);
	}

	/// <summary>Field number for the "title" field.</summary>
	public const int TitleFieldNumber = 1;
	private string title_ = "";
	[global::System.Diagnostics.DebuggerNonUserCodeAttribute]
	public string Title {
		get { return title_; }
		set {
			// Null is rejected; the empty string is the default, and WriteTo and MergeFrom treat
			// it as unset.
			title_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
		}
	}

	/// <summary>Field number for the "desc" field.</summary>
	public const int DescFieldNumber = 2;
	private string desc_ = "";
	[global::System.Diagnostics.DebuggerNonUserCodeAttribute]
	public string Desc {
		get { return desc_; }
		set {
			desc_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
		}
	}

	/// <summary>Field number for the "rewardId" field.</summary>
	public const int RewardIdFieldNumber = 3;
	private int rewardId_;
	[global::System.Diagnostics.DebuggerNonUserCodeAttribute]
	public int RewardId {
		get { return rewardId_; }
		set {
			rewardId_ = value;
		}
	}

	/// <summary>Field number for the "right" field.</summary>
	public const int RightFieldNumber = 4;
	private bool right_;
	[global::System.Diagnostics.DebuggerNonUserCodeAttribute]
	public bool Right {
		get { return right_; }
		set {
			right_ = value;
		}
	}

	/// <summary>Field number for the "dialogueList" field.</summary>
	public const int DialogueListFieldNumber = 5;
	private static readonly pb::FieldCodec<StageAdventureDialogueConfig> _repeated_dialogueList_codec
		= pb::FieldCodec.ForMessage(42, Parser);
	private readonly pbc::RepeatedField<StageAdventureDialogueConfig> dialogueList_ = new pbc::RepeatedField<StageAdventureDialogueConfig>();
	[global::System.Diagnostics.DebuggerNonUserCodeAttribute]
	public pbc::RepeatedField<StageAdventureDialogueConfig> DialogueList {
		get { return dialogueList_; }
	}

	[global::System.Diagnostics.DebuggerNonUserCodeAttribute]
	public override bool Equals(object other) {
		return Equals(other as StageAdventureDialogueConfig);
	}

	[global::System.Diagnostics.DebuggerNonUserCodeAttribute]
	public bool Equals(StageAdventureDialogueConfig other) {
		if (ReferenceEquals(other, null)) {
			return false;
		}
		if (ReferenceEquals(other, this)) {
			return true;
		}
		if (Title != other.Title) return false;
		if (Desc != other.Desc) return false;
		if (RewardId != other.RewardId) return false;
		if (Right != other.Right) return false;
		// RepeatedField compares element by element in order, so nested dialogues are compared
		// recursively.
		if(!dialogueList_.Equals(other.dialogueList_)) return false;
		return Equals(_unknownFields, other._unknownFields);
	}

	[global::System.Diagnostics.DebuggerNonUserCodeAttribute]
	public override int GetHashCode() {
		int hash = 1;
		// Default values add nothing, so a field at its default and an unset field hash alike.
		if (Title.Length != 0) hash ^= Title.GetHashCode();
		if (Desc.Length != 0) hash ^= Desc.GetHashCode();
		if (RewardId != 0) hash ^= RewardId.GetHashCode();
		if (Right != false) hash ^= Right.GetHashCode();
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
		if (Title.Length != 0) {
			// Tag 10 is field 1 with wire type 2. Tags 18, 24 and 32 below follow the same (field
			// << 3 | wire type) rule, with type 0 for the varint int and bool.
			output.WriteRawTag(10);
			output.WriteString(Title);
		}
		if (Desc.Length != 0) {
			output.WriteRawTag(18);
			output.WriteString(Desc);
		}
		if (RewardId != 0) {
			output.WriteRawTag(24);
			output.WriteInt32(RewardId);
		}
		if (Right != false) {
			output.WriteRawTag(32);
			output.WriteBool(Right);
		}
		dialogueList_.WriteTo(output, _repeated_dialogueList_codec);
		if (_unknownFields != null) {
			_unknownFields.WriteTo(output);
		}
	}

	[global::System.Diagnostics.DebuggerNonUserCodeAttribute]
	public int CalculateSize() {
		int size = 0;
		if (Title.Length != 0) {
			size += 1 + pb::CodedOutputStream.ComputeStringSize(Title);
		}
		if (Desc.Length != 0) {
			size += 1 + pb::CodedOutputStream.ComputeStringSize(Desc);
		}
		if (RewardId != 0) {
			size += 1 + pb::CodedOutputStream.ComputeInt32Size(RewardId);
		}
		if (Right != false) {
			// One byte for tag 32 and one for the bool varint.
			size += 1 + 1;
		}
		size += dialogueList_.CalculateSize(_repeated_dialogueList_codec);
		if (_unknownFields != null) {
			size += _unknownFields.CalculateSize();
		}
		return size;
	}

	[global::System.Diagnostics.DebuggerNonUserCodeAttribute]
	public void MergeFrom(StageAdventureDialogueConfig other) {
		if (other == null) {
			return;
		}
		if (other.Title.Length != 0) {
			Title = other.Title;
		}
		if (other.Desc.Length != 0) {
			Desc = other.Desc;
		}
		if (other.RewardId != 0) {
			RewardId = other.RewardId;
		}
		if (other.Right != false) {
			Right = other.Right;
		}
		// Nested dialogues are appended, not replaced, so merging the same message twice
		// duplicates them.
		dialogueList_.Add(other.dialogueList_);
		_unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
	}

	[global::System.Diagnostics.DebuggerNonUserCodeAttribute]
	public void MergeFrom(pb::CodedInputStream input) {
		uint tag;
		// ReadTag returns 0 at the end of input, which ends the loop.
		while ((tag = input.ReadTag()) != 0) {
		switch(tag) {
		default:
			// Unknown tags are kept rather than dropped, so re-serializing preserves them.
			_unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, input);
			break;
		case 10: {
			Title = input.ReadString();
			break;
		}
		case 18: {
			Desc = input.ReadString();
			break;
		}
		case 24: {
			RewardId = input.ReadInt32();
			break;
		}
		case 32: {
			Right = input.ReadBool();
			break;
		}
		case 42: {
			dialogueList_.AddEntriesFrom(input, _repeated_dialogueList_codec);
			break;
		}
		}
		}
	}
}
#endregion
