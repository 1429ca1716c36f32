/*
 * Holds one object's configuration as a Protocol Buffers message with thirteen scalar fields, plus
 * helpers built on demand that are never serialized. Parsing goes through Parser, which creates an
 * empty instance and fills it with MergeFrom(CodedInputStream). WriteTo and CalculateSize walk the
 * same fields in field-number order and skip any field at its default. On top of the wire data,
 * upgradeDesc and upgradeTips fall back to Desc and Tips, FullUrl and FullShowUrl resolve and
 * cache a path, and Inst fetches and caches a runtime object from a data handler chosen by Type.
 * Clone does not copy those caches, Equals does not compare them, and MergeFrom does not clear
 * them.
 */
using System.Diagnostics;
using Google.Protobuf;
using Google.Protobuf.Reflection;

public sealed class ObjectConfig : Google.Protobuf.IMessage<ObjectConfig>, IMessage, System.IEquatable<ObjectConfig>, IDeepCloneable<ObjectConfig> {
    /// <summary>
    /// Shared factory behind Parser, so each parse starts from a fresh empty instance before fields
    /// are merged in.
    /// </summary>
    private static readonly MessageParser<ObjectConfig> _parser = new MessageParser<ObjectConfig>(() => new ObjectConfig());
    /// <summary>
    /// Keeps tags this class does not recognise, so reading and then rewriting a message preserves
    /// them. It stays null until such a tag is seen.
    /// </summary>
    private UnknownFieldSet _unknownFields;

    /// <summary>
    /// Field numbers 1 to 13 fix the wire tags used in WriteTo and MergeFrom. All of them fit in a
    /// single tag byte, which CalculateSize relies on by adding 1 per present field.
    /// </summary>
    public const int KeyFieldNumber = 1;
    public const int TypeFieldNumber = 2;
    public const int FidFieldNumber = 3;
    public const int SalableFieldNumber = 4;
    public const int RewardIdFieldNumber = 5;
    public const int TitleFieldNumber = 6;
    public const int DescFieldNumber = 7;
    public const int TipsFieldNumber = 8;
    public const int ContentFieldNumber = 9;
    public const int UpgradeDescFieldNumber = 10;
    public const int UpgradeTipsFieldNumber = 11;
    public const int UrlFieldNumber = 12;
    public const int ShowUrlFieldNumber = 13;

    /// <summary>
    /// String fields start empty rather than null, and every string setter rejects null, so the
    /// Length checks below never meet a null.
    /// </summary>
    private string key_ = "";
    private string type_ = "";
    private int fid_;
    private bool salable_;
    private int rewardId_;
    private string title_ = "";
    private string desc_ = "";
    private string tips_ = "";
    private string content_ = "";
    private string upgradeDesc_ = "";
    private string upgradeTips_ = "";
    private string url_ = "";
    private string showUrl_ = "";

    /// <summary>
    /// Text for the upgrade view: UpgradeDesc when it has content, otherwise Desc. For example,
    /// UpgradeDesc empty and Desc "Fast" yields "Fast".
    /// </summary>
    public string upgradeDesc {
        get {
            if (!string.IsNullOrEmpty(this.UpgradeDesc)) return this.UpgradeDesc;
            return this.Desc;
        }
    } 

    /// <summary>
    /// Same fallback as upgradeDesc, using UpgradeTips first and Tips second.
    /// </summary>
    public string upgradeTips {
        get {
            if (!string.IsNullOrEmpty(this.UpgradeTips)) return this.UpgradeTips;
            return this.Tips;
        }
    } 
    /// <summary>
    /// Cached result of FullUrl; null or empty means it has not been resolved yet.
    /// </summary>
    string _fullUrl = null;
    public string FullUrl {
        get {
            // The path is resolved only when Url is non-empty and no earlier result is stored.
            // After that the stored value is returned even if Url changes, and CleanCache leaves
            // it in place. An empty result is retried on the next read.
            if (string.IsNullOrEmpty(this._fullUrl) && !string.IsNullOrEmpty(this.Url)) {
                // An ordinal prefix match on CacheUtils.URL_PREFIX sends the value through
                // FairyGUI's package URL normalisation. Anything else is treated as a file path
                // and expanded by FileUtils.
                if (this.Url.StartsWith(CacheUtils.URL_PREFIX, System.StringComparison.Ordinal)) {
                    this._fullUrl = FairyGUI.UIPackage.NormalizeURL(this.Url);
                } else {
                    this._fullUrl = SingletonData<FileUtils>.Instance.GetFullPath(this.Url);
                }
            }
            return this._fullUrl;
        }
    }
    /// <summary>
    /// Cached result of FullShowUrl, kept separately from the FullUrl cache.
    /// </summary>
    string _fullShowUrl = null;
    public string FullShowUrl {
        get {
            // Same lazy resolution as FullUrl, applied to ShowUrl and stored in its own field.
            if (string.IsNullOrEmpty(this._fullShowUrl) && !string.IsNullOrEmpty(this.ShowUrl)) {
                if (this.ShowUrl.StartsWith(CacheUtils.URL_PREFIX, System.StringComparison.Ordinal)) {
                    this._fullShowUrl = FairyGUI.UIPackage.NormalizeURL(this.ShowUrl);
                } else {
                    this._fullShowUrl = SingletonData<FileUtils>.Instance.GetFullPath(this.ShowUrl);
                }
            }
            return this._fullShowUrl;
        }
    }

    /// <summary>
    /// Runtime object for this config. ReloadInstance fills it on the first read of Inst, and
    /// CleanCache drops it.
    /// </summary>
    IObject _inst = null;
    public IObject Inst {
        get {
            // Only a null cache triggers a lookup, so a Type with no matching handler causes a
            // fresh attempt, still returning null, on every read.
            if (this._inst == null) {
                this.ReloadInstance();
            }
            return this._inst;
        }
    }
    /// <summary>
    /// Inst viewed as IObjectCount. It is null when Inst is null or does not implement that
    /// interface.
    /// </summary>
    public IObjectCount numerableInst {
        get {
            return this.Inst as IObjectCount;
        }
    }
    /// <summary>
    /// Picks the data handler by exact Type string and asks it for the entry whose id is Fid.
    /// "resource" goes to ResourceDataHandler and "weaponChip" to WeaponChipDataHandler; any other
    /// Type leaves _inst unchanged.
    /// </summary>
    void ReloadInstance() {
        if (Type == "resource") {
            this._inst = DataHandler<ResourceDataHandler>.Instance.GetCacheData(this.Fid);
        } else if (Type == "weaponChip") {
            this._inst = DataHandler<WeaponChipDataHandler>.Instance.getWeaponChipData(this.Fid);
        }
    }
    /// <summary>
    /// Forces the next Inst read to fetch again. The FullUrl and FullShowUrl caches are not
    /// affected.
    /// </summary>
    public void CleanCache() {
        this._inst = null;
    }

    [DebuggerNonUserCode]
    public static MessageParser<ObjectConfig> Parser {
        get { return _parser; }
    }

    [DebuggerNonUserCode]
    public static MessageDescriptor Descriptor {
        // Index 1 in the generated file descriptor; ObjectKeyCount uses index 0 of the same file.
        get { return ObjectConfigReflection.Descriptor.MessageTypes[1]; }
    }

    [DebuggerNonUserCode]
    MessageDescriptor IMessage.Descriptor {
        get { return Descriptor; }
    }

    [DebuggerNonUserCode]
    public ObjectConfig() {
    }

    [DebuggerNonUserCode]
    public ObjectConfig(ObjectConfig other) : this() {
        // Copies the wire data and a clone of the unknown fields field by field. The _inst,
        // _fullUrl and _fullShowUrl caches are not copied, so the clone rebuilds them lazily.
        this.key_ = other.key_;
        this.type_ = other.type_;
        this.fid_ = other.fid_;
        this.salable_ = other.salable_;
        this.rewardId_ = other.rewardId_;
        this.title_ = other.title_;
        this.desc_ = other.desc_;
        this.tips_ = other.tips_;
        this.content_ = other.content_;
        this.upgradeDesc_ = other.upgradeDesc_;
        this.upgradeTips_ = other.upgradeTips_;
        this.url_ = other.url_;
        this.showUrl_ = other.showUrl_;
        this._unknownFields = UnknownFieldSet.Clone(other._unknownFields);
    }

    [DebuggerNonUserCode]
    public ObjectConfig Clone() {
        return new ObjectConfig(this);
    }

    [DebuggerNonUserCode]
    public string Key {
        get { return this.key_; }
        // ProtoPreconditions.CheckNotNull throws ArgumentNullException on null, which keeps the
        // empty-not-null rule for this and every other string field.
        set { this.key_ = ProtoPreconditions.CheckNotNull(value, "value"); }
    }

    [DebuggerNonUserCode]
    public string Type {
        get { return this.type_; }
        set { this.type_ = ProtoPreconditions.CheckNotNull(value, "value"); }
    }

    [DebuggerNonUserCode]
    public int Fid {
        get { return this.fid_; }
        set { this.fid_ = value; }
    }

    [DebuggerNonUserCode]
    public bool Salable {
        get { return this.salable_; }
        set { this.salable_ = value; }
    }

    [DebuggerNonUserCode]
    public int RewardId {
        get { return this.rewardId_; }
        set { this.rewardId_ = value; }
    }

    [DebuggerNonUserCode]
    public string Title {
        get { return this.title_; }
        set { this.title_ = ProtoPreconditions.CheckNotNull(value, "value"); }
    }

    [DebuggerNonUserCode]
    public string Desc {
        get { return this.desc_; }
        set { this.desc_ = ProtoPreconditions.CheckNotNull(value, "value"); }
    }

    [DebuggerNonUserCode]
    public string Tips {
        get { return this.tips_; }
        set { this.tips_ = ProtoPreconditions.CheckNotNull(value, "value"); }
    }

    [DebuggerNonUserCode]
    public string Content {
        get { return this.content_; }
        set { this.content_ = ProtoPreconditions.CheckNotNull(value, "value"); }
    }

    [DebuggerNonUserCode]
    public string UpgradeDesc {
        get { return this.upgradeDesc_; }
        set { this.upgradeDesc_ = ProtoPreconditions.CheckNotNull(value, "value"); }
    }

    [DebuggerNonUserCode]
    public string UpgradeTips {
        get { return this.upgradeTips_; }
        set { this.upgradeTips_ = ProtoPreconditions.CheckNotNull(value, "value"); }
    }

    [DebuggerNonUserCode]
    public string Url {
        get { return this.url_; }
        set { this.url_ = ProtoPreconditions.CheckNotNull(value, "value"); }
    }

    [DebuggerNonUserCode]
    public string ShowUrl {
        get { return this.showUrl_; }
        set { this.showUrl_ = ProtoPreconditions.CheckNotNull(value, "value"); }
    }

    [DebuggerNonUserCode]
    public override bool Equals(object other) {
        return Equals(other as ObjectConfig);
    }

    [DebuggerNonUserCode]
    public bool Equals(ObjectConfig other) {
        // Compares every wire field and the unknown fields; cached values such as Inst and FullUrl
        // play no part.
        if (ReferenceEquals(other, null)) return false;
        if (ReferenceEquals(other, this)) return true;
        if (Key != other.Key) return false;
        if (Type != other.Type) return false;
        if (Fid != other.Fid) return false;
        if (Salable != other.Salable) return false;
        if (RewardId != other.RewardId) return false;
        if (Title != other.Title) return false;
        if (Desc != other.Desc) return false;
        if (Tips != other.Tips) return false;
        if (Content != other.Content) return false;
        if (UpgradeDesc != other.UpgradeDesc) return false;
        if (UpgradeTips != other.UpgradeTips) return false;
        if (Url != other.Url) return false;
        if (ShowUrl != other.ShowUrl) return false;
        return Equals(this._unknownFields, other._unknownFields);
    }

    [DebuggerNonUserCode]
    public override int GetHashCode() {
        // Fields at their default are skipped, matching WriteTo, so two instances that are equal
        // by value produce the same hash.
        int hash = 1;
        if (Key.Length != 0) hash ^= Key.GetHashCode();
        if (Type.Length != 0) hash ^= Type.GetHashCode();
        if (Fid != 0) hash ^= Fid.GetHashCode();
        if (Salable) hash ^= Salable.GetHashCode();
        if (RewardId != 0) hash ^= RewardId.GetHashCode();
        if (Title.Length != 0) hash ^= Title.GetHashCode();
        if (Desc.Length != 0) hash ^= Desc.GetHashCode();
        if (Tips.Length != 0) hash ^= Tips.GetHashCode();
        if (Content.Length != 0) hash ^= Content.GetHashCode();
        if (UpgradeDesc.Length != 0) hash ^= UpgradeDesc.GetHashCode();
        if (UpgradeTips.Length != 0) hash ^= UpgradeTips.GetHashCode();
        if (Url.Length != 0) hash ^= Url.GetHashCode();
        if (ShowUrl.Length != 0) hash ^= ShowUrl.GetHashCode();
        if (this._unknownFields != null) hash ^= this._unknownFields.GetHashCode();
        return hash;
    }

    [DebuggerNonUserCode]
    public override string ToString() {
        return JsonFormatter.ToDiagnosticString(this);
    }

    [DebuggerNonUserCode]
    public void WriteTo(CodedOutputStream output) {
        // Proto3-style output writes a field only when it is not at its default. Each raw tag is
        // the field number shifted left three bits plus the wire type. For example, Key is 10 =
        // 1*8 + 2 (length-delimited) and Fid is 24 = 3*8 + 0 (varint).
        if (Key.Length != 0) {
            output.WriteRawTag(10);
            output.WriteString(Key);
        }
        if (Type.Length != 0) {
            output.WriteRawTag(18);
            output.WriteString(Type);
        }
        if (Fid != 0) {
            output.WriteRawTag(24);
            output.WriteInt32(Fid);
        }
        if (Salable) {
            output.WriteRawTag(32);
            output.WriteBool(Salable);
        }
        if (RewardId != 0) {
            output.WriteRawTag(40);
            output.WriteInt32(RewardId);
        }
        if (Title.Length != 0) {
            output.WriteRawTag(50);
            output.WriteString(Title);
        }
        if (Desc.Length != 0) {
            output.WriteRawTag(58);
            output.WriteString(Desc);
        }
        if (Tips.Length != 0) {
            output.WriteRawTag(66);
            output.WriteString(Tips);
        }
        if (Content.Length != 0) {
            output.WriteRawTag(74);
            output.WriteString(Content);
        }
        if (UpgradeDesc.Length != 0) {
            output.WriteRawTag(82);
            output.WriteString(UpgradeDesc);
        }
        if (UpgradeTips.Length != 0) {
            output.WriteRawTag(90);
            output.WriteString(UpgradeTips);
        }
        if (Url.Length != 0) {
            output.WriteRawTag(98);
            output.WriteString(Url);
        }
        if (ShowUrl.Length != 0) {
            output.WriteRawTag(106);
            output.WriteString(ShowUrl);
        }
        // Unknown fields are written last, after the known fields in number order.
        if (this._unknownFields != null) {
            this._unknownFields.WriteTo(output);
        }
    }

    [DebuggerNonUserCode]
    public int CalculateSize() {
        // Must mirror WriteTo exactly: each present field costs one tag byte plus its encoded
        // value.
        int size = 0;
        if (Key.Length != 0) size += 1 + CodedOutputStream.ComputeStringSize(Key);
        if (Type.Length != 0) size += 1 + CodedOutputStream.ComputeStringSize(Type);
        if (Fid != 0) size += 1 + CodedOutputStream.ComputeInt32Size(Fid);
        // A true bool encodes as a one-byte varint, so tag plus value is 2 bytes.
        if (Salable) size += 1 + 1;
        if (RewardId != 0) size += 1 + CodedOutputStream.ComputeInt32Size(RewardId);
        if (Title.Length != 0) size += 1 + CodedOutputStream.ComputeStringSize(Title);
        if (Desc.Length != 0) size += 1 + CodedOutputStream.ComputeStringSize(Desc);
        if (Tips.Length != 0) size += 1 + CodedOutputStream.ComputeStringSize(Tips);
        if (Content.Length != 0) size += 1 + CodedOutputStream.ComputeStringSize(Content);
        if (UpgradeDesc.Length != 0) size += 1 + CodedOutputStream.ComputeStringSize(UpgradeDesc);
        if (UpgradeTips.Length != 0) size += 1 + CodedOutputStream.ComputeStringSize(UpgradeTips);
        if (Url.Length != 0) size += 1 + CodedOutputStream.ComputeStringSize(Url);
        if (ShowUrl.Length != 0) size += 1 + CodedOutputStream.ComputeStringSize(ShowUrl);
        if (this._unknownFields != null) size += this._unknownFields.CalculateSize();
        return size;
    }

    [DebuggerNonUserCode]
    public void MergeFrom(ObjectConfig other) {
        // Only non-default values from other overwrite this instance, so a merge cannot reset a
        // field to empty, zero or false.
        if (other == null) return;
        if (other.Key.Length != 0) Key = other.Key;
        if (other.Type.Length != 0) Type = other.Type;
        if (other.Fid != 0) Fid = other.Fid;
        if (other.Salable) Salable = other.Salable;
        if (other.RewardId != 0) RewardId = other.RewardId;
        if (other.Title.Length != 0) Title = other.Title;
        if (other.Desc.Length != 0) Desc = other.Desc;
        if (other.Tips.Length != 0) Tips = other.Tips;
        if (other.Content.Length != 0) Content = other.Content;
        if (other.UpgradeDesc.Length != 0) UpgradeDesc = other.UpgradeDesc;
        if (other.UpgradeTips.Length != 0) UpgradeTips = other.UpgradeTips;
        if (other.Url.Length != 0) Url = other.Url;
        if (other.ShowUrl.Length != 0) ShowUrl = other.ShowUrl;
        this._unknownFields = UnknownFieldSet.MergeFrom(this._unknownFields, other._unknownFields);
    }

    [DebuggerNonUserCode]
    public void MergeFrom(CodedInputStream input) {
        uint tag;
        // ReadTag returns 0 at the end of input, which ends the loop. A tag that appears twice
        // simply overwrites the earlier value.
        while ((tag = input.ReadTag()) != 0) {
            switch (tag) {
                case 10:
                    Key = input.ReadString();
                    break;
                case 18:
                    Type = input.ReadString();
                    break;
                case 24:
                    Fid = input.ReadInt32();
                    break;
                case 32:
                    Salable = input.ReadBool();
                    break;
                case 40:
                    RewardId = input.ReadInt32();
                    break;
                case 50:
                    Title = input.ReadString();
                    break;
                case 58:
                    Desc = input.ReadString();
                    break;
                case 66:
                    Tips = input.ReadString();
                    break;
                case 74:
                    Content = input.ReadString();
                    break;
                case 82:
                    UpgradeDesc = input.ReadString();
                    break;
                case 90:
                    UpgradeTips = input.ReadString();
                    break;
                case 98:
                    Url = input.ReadString();
                    break;
                case 106:
                    ShowUrl = input.ReadString();
                    break;
                default:
                    // Unrecognised tags are stored rather than dropped, so WriteTo emits them
                    // again.
                    this._unknownFields = UnknownFieldSet.MergeFieldFrom(this._unknownFields, input);
                    break;
            }
        }
    }
}
