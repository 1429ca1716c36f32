/*
 * Protobuf message for an adventure pool: an id, a list of ints named Sequence, and a list of
 * StageAdventureConfig entries, plus a helper that finds an entry by id. The generated members
 * follow the dialogue message's pattern. Clone copies both lists, and Equals and GetHashCode cover
 * every field and the unknown fields. WriteTo and CalculateSize skip a zero id, and merging
 * appends both lists. The stream reader accepts the int list in packed and unpacked form.
 */
using Google.Protobuf;
using Google.Protobuf.Collections;
using Google.Protobuf.Reflection;
using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
#pragma warning disable 1591, 0612, 3021
#region Messages
public sealed class StageAdventurePoolConfig : pb::IMessage<StageAdventurePoolConfig>
{
    private static readonly pb::MessageParser<StageAdventurePoolConfig> _parser = new pb::MessageParser<StageAdventurePoolConfig>(() => new StageAdventurePoolConfig());
    private pb::UnknownFieldSet _unknownFields;

    /// <summary>
    /// Linear scan over Adventure. With duplicate ids the first match wins, and an unknown id
    /// returns null, which callers must check.
    /// </summary>
    public StageAdventureConfig getAdventureConfig(int adventureId)
    {
        foreach (var adventureConfig in Adventure)
        {
            if (adventureConfig.Id == adventureId)
            {
                return adventureConfig;
            }
        }

        return null;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public static pb::MessageParser<StageAdventurePoolConfig> Parser { get { return _parser; } }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public static pbr::MessageDescriptor Descriptor {
        // Index 2 is this message's position in the generated file descriptor.
        get { return StageAdventureReflection.Descriptor.MessageTypes[2]; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    pbr::MessageDescriptor pb::IMessage.Descriptor {
        get { return Descriptor; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public StageAdventurePoolConfig() {
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public StageAdventurePoolConfig(StageAdventurePoolConfig other) : this() {
        id_ = other.id_;
        // Both lists are cloned, so changing the copy's lists leaves the original's unchanged.
        sequence_ = other.sequence_.Clone();
        adventure_ = other.adventure_.Clone();
        _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public StageAdventurePoolConfig Clone() {
        return new StageAdventurePoolConfig(this);
    }

    /// <summary>Field number for the "id" field.</summary>
    public const int IdFieldNumber = 1;
    private int id_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public int Id {
        get { return id_; }
        set {
            id_ = value;
        }
    }

    /// <summary>Field number for the "sequence" field.</summary>
    public const int SequenceFieldNumber = 2;
    private static readonly pb::FieldCodec<int> _repeated_sequence_codec
        = pb::FieldCodec.ForInt32(18);
    private readonly pbc::RepeatedField<int> sequence_ = new pbc::RepeatedField<int>();
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public pbc::RepeatedField<int> Sequence {
        get { return sequence_; }
    }

    /// <summary>Field number for the "adventure" field.</summary>
    public const int AdventureFieldNumber = 3;
    private static readonly pb::FieldCodec<StageAdventureConfig> _repeated_adventure_codec
        = pb::FieldCodec.ForMessage(26, StageAdventureConfig.Parser);
    private readonly pbc::RepeatedField<StageAdventureConfig> adventure_ = new pbc::RepeatedField<StageAdventureConfig>();
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public pbc::RepeatedField<StageAdventureConfig> Adventure {
        get { return adventure_; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public override bool Equals(object other) {
        return Equals(other as StageAdventurePoolConfig);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public bool Equals(StageAdventurePoolConfig other) {
        if (ReferenceEquals(other, null)) {
            return false;
        }
        if (ReferenceEquals(other, this)) {
            return true;
        }
        if (Id != other.Id) return false;
        if(!sequence_.Equals(other.sequence_)) return false;
        if(!adventure_.Equals(other.adventure_)) return false;
        return Equals(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public override int GetHashCode() {
        int hash = 1;
        // A zero id adds nothing to the hash, just as it is left out of the output.
        if (Id != 0) hash ^= Id.GetHashCode();
        hash ^= sequence_.GetHashCode();
        hash ^= adventure_.GetHashCode();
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
        if (Id != 0) {
            // Tag 8 is field 1 with the varint wire type.
            output.WriteRawTag(8);
            output.WriteInt32(Id);
        }
        sequence_.WriteTo(output, _repeated_sequence_codec);
        adventure_.WriteTo(output, _repeated_adventure_codec);
        if (_unknownFields != null) {
            _unknownFields.WriteTo(output);
        }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public int CalculateSize() {
        int size = 0;
        if (Id != 0) {
            size += 1 + pb::CodedOutputStream.ComputeInt32Size(Id);
        }
        size += sequence_.CalculateSize(_repeated_sequence_codec);
        size += adventure_.CalculateSize(_repeated_adventure_codec);
        if (_unknownFields != null) {
            size += _unknownFields.CalculateSize();
        }
        return size;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public void MergeFrom(StageAdventurePoolConfig other) {
        if (other == null) {
            return;
        }
        if (other.Id != 0) {
            Id = other.Id;
        }
        // Lists are appended rather than replaced, so merging the same pool twice doubles Sequence
        // and Adventure.
        sequence_.Add(other.sequence_);
        adventure_.Add(other.adventure_);
        _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public void MergeFrom(pb::CodedInputStream input) {
        uint tag;
        while ((tag = input.ReadTag()) != 0) {
        switch(tag) {
        default:
            // Unrecognised tags are stored in _unknownFields, and WriteTo writes them back.
            _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, input);
            break;
        case 8: {
            Id = input.ReadInt32();
            break;
        }
        // Tag 18 is the packed form and 16 (field 2, varint) the unpacked one; AddEntriesFrom
        // reads either, so both encodings parse to the same list.
        case 18:
        case 16: {
            sequence_.AddEntriesFrom(input, _repeated_sequence_codec);
            break;
        }
        case 26: {
            adventure_.AddEntriesFrom(input, _repeated_adventure_codec);
            break;
        }
        }
        }
    }
}
#endregion
