/*
 * Defines CooldownData, which reads a cooldown value and flag from a dictionary, and
 * ObjectKeyCount, a Protocol Buffers message pairing a string key with a double count.
 * ObjectKeyCount can be built from a dictionary, from a key and a count, or by parsing. Its
 * ObjectConfig property resolves the key through ObjectDataHandler on each read. Serialization
 * writes the key as field 1 and the count as field 2, a fixed 64-bit double, and skips defaults.
 */
using System.Collections.Generic;
using System.Diagnostics;
using Google.Protobuf;
using Google.Protobuf.Collections;
using Google.Protobuf.Reflection;
using System.Linq;

public class CooldownData {
    public int cooldown { get; set; }
    public bool cooldowning { get; set; }
    /// <summary>
    /// Both values are overwritten from data on each call.
    /// </summary>
    public void ReloadData(Dictionary<string, object> data) {
        this.cooldown = data.intValue("cooldown");
        this.cooldowning = data.boolValue("cooldowning");
    }
}
public sealed class ObjectKeyCount : IMessage<ObjectKeyCount>, IMessage, System.IEquatable<ObjectKeyCount>, IDeepCloneable<ObjectKeyCount> {
    private static readonly MessageParser<ObjectKeyCount> _parser = new MessageParser<ObjectKeyCount>(() => new ObjectKeyCount());
    private UnknownFieldSet _unknownFields;

    public const int KeyFieldNumber = 1;
    public const int CountFieldNumber = 2;

    private string key_ = "";
    private double count_;

    /// <summary>
    /// The cast truncates toward zero, so 2.9 gives 2 and -1.5 gives -1.
    /// </summary>
    public int IntCount {
        get { return (int) Count; }
    }
    /// <summary>
    /// Does not chain to the parameterless constructor, but the field initialisers still set key to
    /// empty before the setters run. The Key setter throws if the dictionary yields null.
    /// </summary>
    public ObjectKeyCount(Dictionary<string, object> dict) {
        Key = dict.stringValue("key");
        Count = dict.doubleValue("count");
    }

    public ObjectKeyCount(string key, double count) {
        Key = key;
        Count = count;
    }

    /// <summary>
    /// Reuses this instance for a new key and count without touching the unknown fields.
    /// </summary>
    public void RealodData(string key, double count) {
        Key = key;
        Count = count;
    }

    /// <summary>
    /// Looked up again on every read; nothing is cached.
    /// </summary>
    public ObjectConfig ObjectConfig {
        get {
            return ConfigHandler<ObjectDataHandler>.Instance.GetObjectConfig(Key);
        }
    }

    [DebuggerNonUserCode]
    public static MessageParser<ObjectKeyCount> Parser {
        get { return _parser; }
    }

    [DebuggerNonUserCode]
    public static MessageDescriptor Descriptor {
        // Index 0 of the shared descriptor file.
        get { return ObjectConfigReflection.Descriptor.MessageTypes[0]; }
    }

    [DebuggerNonUserCode]
    MessageDescriptor IMessage.Descriptor {
        get { return Descriptor; }
    }

    [DebuggerNonUserCode]
    public ObjectKeyCount() {
    }

    [DebuggerNonUserCode]
    public ObjectKeyCount(ObjectKeyCount other) : this() {
        // Copies the key, the count and a clone of the unknown fields.
        this.key_ = other.key_;
        this.count_ = other.count_;
        this._unknownFields = UnknownFieldSet.Clone(other._unknownFields);
    }

    [DebuggerNonUserCode]
    public ObjectKeyCount Clone() {
        return new ObjectKeyCount(this);
    }

    [DebuggerNonUserCode]
    public string Key {
        get { return this.key_; }
        set { this.key_ = ProtoPreconditions.CheckNotNull(value, "value"); }
    }

    [DebuggerNonUserCode]
    public double Count {
        get { return this.count_; }
        set { this.count_ = value; }
    }

    [DebuggerNonUserCode]
    public override bool Equals(object other) {
        return Equals(other as ObjectKeyCount);
    }

    [DebuggerNonUserCode]
    public bool Equals(ObjectKeyCount other) {
        if (ReferenceEquals(other, null)) return false;
        if (ReferenceEquals(other, this)) return true;
        if (Key != other.Key) return false;
        // Bitwise comparison, so NaN equals NaN while 0.0 and -0.0 differ.
        if (!ProtobufEqualityComparers.BitwiseDoubleEqualityComparer.Equals(Count, other.Count)) return false;
        return Equals(this._unknownFields, other._unknownFields);
    }

    [DebuggerNonUserCode]
    public override int GetHashCode() {
        int hash = 1;
        if (Key.Length != 0) hash ^= Key.GetHashCode();
        // A zero count is skipped, as in WriteTo.
        if (Count != 0D) hash ^= ProtobufEqualityComparers.BitwiseDoubleEqualityComparer.GetHashCode(Count);
        if (this._unknownFields != null) hash ^= this._unknownFields.GetHashCode();
        return hash;
    }

    [DebuggerNonUserCode]
    public override string ToString() {
        return JsonFormatter.ToDiagnosticString(this);
    }

    [DebuggerNonUserCode]
    public void WriteTo(CodedOutputStream output) {
        if (Key.Length != 0) {
            output.WriteRawTag(10);
            output.WriteString(Key);
        }
        if (Count != 0D) {
            // Tag 17 = field 2 * 8 + wire type 1 (fixed 64-bit), so the value always takes exactly
            // 8 bytes, matching the 1 + 8 in CalculateSize.
            output.WriteRawTag(17);
            output.WriteDouble(Count);
        }
        if (this._unknownFields != null) {
            this._unknownFields.WriteTo(output);
        }
    }

    [DebuggerNonUserCode]
    public int CalculateSize() {
        int size = 0;
        if (Key.Length != 0) size += 1 + CodedOutputStream.ComputeStringSize(Key);
        if (Count != 0D) size += 1 + 8;
        if (this._unknownFields != null) size += this._unknownFields.CalculateSize();
        return size;
    }

    [DebuggerNonUserCode]
    public void MergeFrom(ObjectKeyCount other) {
        if (other == null) return;
        if (other.Key.Length != 0) Key = other.Key;
        // A zero count in other leaves this count unchanged.
        if (other.Count != 0D) Count = other.Count;
        this._unknownFields = UnknownFieldSet.MergeFrom(this._unknownFields, other._unknownFields);
    }

    [DebuggerNonUserCode]
    public void MergeFrom(CodedInputStream input) {
        uint tag;
        // Reads until ReadTag returns 0 at the end of input; unrecognised tags are kept in
        // _unknownFields.
        while ((tag = input.ReadTag()) != 0) {
            switch (tag) {
                case 10:
                    Key = input.ReadString();
                    break;
                case 17:
                    Count = input.ReadDouble();
                    break;
                default:
                    this._unknownFields = UnknownFieldSet.MergeFieldFrom(this._unknownFields, input);
                    break;
            }
        }
    }
}
