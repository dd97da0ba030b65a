/*
 * Holds one reply carrying a nested URLInfo, two Disposition values, a Settings message, a
 * settings etag and a url, and turns it to and from the protobuf binary wire format. WriteTo and
 * CalculateSize visit the same fields and skip any field left at its default (null message, zero
 * enum, empty string), so such a field costs no bytes. The two must agree byte for byte, because
 * embedding a message writes a length prefix taken from CalculateSize before WriteTo writes the
 * body. Parsing goes through Parser into MergeFrom(CodedInputStream), which dispatches on wire
 * tags. URLInfo is a flat message of six strings built on the same pattern.
 */
#pragma warning disable 1591, 0612, 3021
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace QuadaVia.SecondChance.Rpc {

  /// <summary>
  /// The reply for any lookup request. This contains all of the results relevant to this request;
  /// </summary>
  public sealed class DispositionReply : pb::IMessage<DispositionReply> {
    /// <summary>
    /// One shared parser for all callers: for each parse it builds an empty DispositionReply and
    /// fills it through MergeFrom(CodedInputStream).
    /// </summary>
    private static readonly pb::MessageParser<DispositionReply> _parser = new pb::MessageParser<DispositionReply>(() => new DispositionReply());
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public static pb::MessageParser<DispositionReply> Parser { get { return _parser; } }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public static pbr::MessageDescriptor Descriptor {
      // Looks up the descriptor by position 26 in the message list of
      // SecondchanceReflection.Descriptor. The index must match this message's place in that list,
      // or reflection and the JSON text from ToString would use another message's field layout.
      get { return global::QuadaVia.SecondChance.Rpc.SecondchanceReflection.Descriptor.MessageTypes[26]; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public DispositionReply() {
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public DispositionReply(DispositionReply other) : this() {
      // UrlInfo and Settings are deep-copied through Clone, so changing the copy's sub-messages
      // leaves the source untouched; a null sub-message stays null. Enums are values and .NET
      // strings are immutable, so plain assignment already gives an independent copy of those
      // fields.
      UrlInfo = other.urlInfo_ != null ? other.UrlInfo.Clone() : null;
      adminDisposition_ = other.adminDisposition_;
      kb4Disposition_ = other.kb4Disposition_;
      Settings = other.settings_ != null ? other.Settings.Clone() : null;
      settingsEtag_ = other.settingsEtag_;
      url_ = other.url_;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public DispositionReply Clone() {
      return new DispositionReply(this);
    }

    /// <summary>Field number for the "url_info" field.</summary>
    public const int UrlInfoFieldNumber = 1;
    /// <summary>
    /// Null means the url_info field is absent. WriteTo, CalculateSize and GetHashCode test this
    /// field and not the property, and they include it only when it is non-null.
    /// </summary>
    private global::QuadaVia.SecondChance.Rpc.DispositionReply.Types.URLInfo urlInfo_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public global::QuadaVia.SecondChance.Rpc.DispositionReply.Types.URLInfo UrlInfo {
      get { return urlInfo_; }
      set {
        urlInfo_ = value;
      }
    }

    /// <summary>Field number for the "admin_disposition" field.</summary>
    public const int AdminDispositionFieldNumber = 2;
    /// <summary>
    /// Zero is the unset default for this enum field. A zero value is never written, never counted
    /// in the size and never mixed into the hash.
    /// </summary>
    private global::QuadaVia.SecondChance.Rpc.Disposition adminDisposition_ = 0;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public global::QuadaVia.SecondChance.Rpc.Disposition AdminDisposition {
      get { return adminDisposition_; }
      set {
        adminDisposition_ = value;
      }
    }

    /// <summary>Field number for the "kb4_disposition" field.</summary>
    public const int Kb4DispositionFieldNumber = 3;
    private global::QuadaVia.SecondChance.Rpc.Disposition kb4Disposition_ = 0;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public global::QuadaVia.SecondChance.Rpc.Disposition Kb4Disposition {
      get { return kb4Disposition_; }
      set {
        kb4Disposition_ = value;
      }
    }

    /// <summary>Field number for the "settings" field.</summary>
    public const int SettingsFieldNumber = 4;
    private global::QuadaVia.SecondChance.Rpc.Settings settings_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public global::QuadaVia.SecondChance.Rpc.Settings Settings {
      get { return settings_; }
      set {
        settings_ = value;
      }
    }

    /// <summary>Field number for the "settings_etag" field.</summary>
    public const int SettingsEtagFieldNumber = 5;
    /// <summary>
    /// Strings start as "" and the setter rejects null, so every Length check in WriteTo,
    /// CalculateSize, GetHashCode and MergeFrom can read Length without testing for null first.
    /// </summary>
    private string settingsEtag_ = "";
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public string SettingsEtag {
      get { return settingsEtag_; }
      set {
        // CheckNotNull throws ArgumentNullException when value is null, so assigning null leaves
        // the old value in place and raises an exception.
        settingsEtag_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }

    /// <summary>Field number for the "url" field.</summary>
    public const int UrlFieldNumber = 6;
    private string url_ = "";
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public string Url {
      get { return url_; }
      set {
        url_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public override bool Equals(object other) {
      // "as" yields null for an object of any other type, and the typed overload then returns
      // false.
      return Equals(other as DispositionReply);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public bool Equals(DispositionReply other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      // object.Equals returns true when both sides are null, and otherwise calls the sub-message's
      // own Equals. This makes the comparison deep and field by field, not by reference.
      if (!object.Equals(UrlInfo, other.UrlInfo)) return false;
      if (AdminDisposition != other.AdminDisposition) return false;
      if (Kb4Disposition != other.Kb4Disposition) return false;
      if (!object.Equals(Settings, other.Settings)) return false;
      if (SettingsEtag != other.SettingsEtag) return false;
      if (Url != other.Url) return false;
      return true;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public override int GetHashCode() {
      // Starts at 1 and XORs in the hash of each non-default field only. A default field therefore
      // changes nothing, which keeps the hash consistent with Equals for messages that differ only
      // in unset fields.
      int hash = 1;
      if (urlInfo_ != null) hash ^= UrlInfo.GetHashCode();
      if (AdminDisposition != 0) hash ^= AdminDisposition.GetHashCode();
      if (Kb4Disposition != 0) hash ^= Kb4Disposition.GetHashCode();
      if (settings_ != null) hash ^= Settings.GetHashCode();
      if (SettingsEtag.Length != 0) hash ^= SettingsEtag.GetHashCode();
      if (Url.Length != 0) hash ^= Url.GetHashCode();
      return hash;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public override string ToString() {
      // Returns the message as JSON text built from the descriptor, for logs and debugging, not
      // for the wire.
      return pb::JsonFormatter.ToDiagnosticString(this);
    }

    /// <summary>
    /// Fields are written in field-number order. A field at its default writes nothing, so an
    /// all-default reply serialises to zero bytes.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public void WriteTo(pb::CodedOutputStream output) {
      if (urlInfo_ != null) {
        // Each raw tag is (field number << 3) | wire type. Here 10 = (1 << 3) | 2, where wire type
        // 2 is length-delimited; WriteMessage then writes the nested size and body.
        output.WriteRawTag(10);
        output.WriteMessage(UrlInfo);
      }
      if (AdminDisposition != 0) {
        // 16 = (2 << 3) | 0, where wire type 0 is varint. The enum goes out as its int value; 24
        // below is (3 << 3) | 0 for field 3.
        output.WriteRawTag(16);
        output.WriteEnum((int) AdminDisposition);
      }
      if (Kb4Disposition != 0) {
        output.WriteRawTag(24);
        output.WriteEnum((int) Kb4Disposition);
      }
      if (settings_ != null) {
        // 34 = (4 << 3) | 2, 42 = (5 << 3) | 2 and 50 = (6 << 3) | 2. Strings are length-delimited
        // like messages and are written as UTF-8.
        output.WriteRawTag(34);
        output.WriteMessage(Settings);
      }
      if (SettingsEtag.Length != 0) {
        output.WriteRawTag(42);
        output.WriteString(SettingsEtag);
      }
      if (Url.Length != 0) {
        output.WriteRawTag(50);
        output.WriteString(Url);
      }
    }

    /// <summary>
    /// Must mirror WriteTo field for field. Every tag here is below 128, so each present field adds
    /// 1 tag byte plus its payload size. Example: with only Url set to "abc", the result is 1 + (1
    /// length byte + 3) = 5.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public int CalculateSize() {
      int size = 0;
      if (urlInfo_ != null) {
        // ComputeMessageSize counts the varint length prefix plus the nested message's own
        // CalculateSize.
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(UrlInfo);
      }
      if (AdminDisposition != 0) {
        // ComputeEnumSize is the varint size of the int value, so 1 takes one byte. Negative
        // values are sign-extended and take ten bytes.
        size += 1 + pb::CodedOutputStream.ComputeEnumSize((int) AdminDisposition);
      }
      if (Kb4Disposition != 0) {
        size += 1 + pb::CodedOutputStream.ComputeEnumSize((int) Kb4Disposition);
      }
      if (settings_ != null) {
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(Settings);
      }
      if (SettingsEtag.Length != 0) {
        size += 1 + pb::CodedOutputStream.ComputeStringSize(SettingsEtag);
      }
      if (Url.Length != 0) {
        size += 1 + pb::CodedOutputStream.ComputeStringSize(Url);
      }
      return size;
    }

    /// <summary>
    /// Sub-messages present in other are merged field by field into this message's own instances.
    /// Scalars are copied only when other's value is non-default, so a zero enum or empty string in
    /// other never clears a value set here. A null other changes nothing.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public void MergeFrom(DispositionReply other) {
      if (other == null) {
        return;
      }
      if (other.urlInfo_ != null) {
        if (urlInfo_ == null) {
          // Creating an empty target first means other's URLInfo instance is never shared; its
          // values are copied into this message's own object.
          urlInfo_ = new global::QuadaVia.SecondChance.Rpc.DispositionReply.Types.URLInfo();
        }
        UrlInfo.MergeFrom(other.UrlInfo);
      }
      if (other.AdminDisposition != 0) {
        AdminDisposition = other.AdminDisposition;
      }
      if (other.Kb4Disposition != 0) {
        Kb4Disposition = other.Kb4Disposition;
      }
      if (other.settings_ != null) {
        if (settings_ == null) {
          settings_ = new global::QuadaVia.SecondChance.Rpc.Settings();
        }
        Settings.MergeFrom(other.Settings);
      }
      if (other.SettingsEtag.Length != 0) {
        SettingsEtag = other.SettingsEtag;
      }
      if (other.Url.Length != 0) {
        Url = other.Url;
      }
    }

    /// <summary>
    /// Reads tags until ReadTag returns 0, which happens at the end of the input or of the
    /// enclosing length-limited message. Tags not listed are skipped and dropped, so WriteTo never
    /// writes them back out. When a field appears more than once, the last scalar wins.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public void MergeFrom(pb::CodedInputStream input) {
      uint tag;
      while ((tag = input.ReadTag()) != 0) {
      switch(tag) {
          default:
            input.SkipLastField();
            break;
          case 10: {
            // An existing instance is reused, so a second url_info occurrence merges into the
            // first instead of replacing it.
            if (urlInfo_ == null) {
              urlInfo_ = new global::QuadaVia.SecondChance.Rpc.DispositionReply.Types.URLInfo();
            }
            input.ReadMessage(urlInfo_);
            break;
          }
          case 16: {
            // Writes the backing field straight from ReadEnum. The cast keeps any int, including
            // numbers that Disposition does not name.
            adminDisposition_ = (global::QuadaVia.SecondChance.Rpc.Disposition) input.ReadEnum();
            break;
          }
          case 24: {
            kb4Disposition_ = (global::QuadaVia.SecondChance.Rpc.Disposition) input.ReadEnum();
            break;
          }
          case 34: {
            if (settings_ == null) {
              settings_ = new global::QuadaVia.SecondChance.Rpc.Settings();
            }
            input.ReadMessage(settings_);
            break;
          }
          case 42: {
            // Goes through the setter, so the not-null check runs on the decoded string.
            SettingsEtag = input.ReadString();
            break;
          }
          case 50: {
            Url = input.ReadString();
            break;
          }
        }
      }
    }

    #region Nested types
    /// <summary>Container for nested types declared in the DispositionReply message type.</summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public static class Types {
      /// <summary>
      /// This should not have to be passed on every single disposition request.
      /// </summary>
      public sealed class URLInfo : pb::IMessage<URLInfo> {
        /// <summary>
        /// Shared parser for URLInfo. DispositionReply's MergeFrom does not use it, because it
        /// reads into an instance of its own through ReadMessage.
        /// </summary>
        private static readonly pb::MessageParser<URLInfo> _parser = new pb::MessageParser<URLInfo>(() => new URLInfo());
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        public static pb::MessageParser<URLInfo> Parser { get { return _parser; } }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        public static pbr::MessageDescriptor Descriptor {
          // This descriptor is entry 0 among the nested types of DispositionReply's descriptor, so
          // it depends on that parent lookup being right.
          get { return global::QuadaVia.SecondChance.Rpc.DispositionReply.Descriptor.NestedTypes[0]; }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        pbr::MessageDescriptor pb::IMessage.Descriptor {
          get { return Descriptor; }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        public URLInfo() {
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        public URLInfo(URLInfo other) : this() {
          // All six fields are immutable strings, so plain assignment gives a fully independent
          // copy.
          scheme_ = other.scheme_;
          host_ = other.host_;
          path_ = other.path_;
          query_ = other.query_;
          md5_ = other.md5_;
          sha256_ = other.sha256_;
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        public URLInfo Clone() {
          return new URLInfo(this);
        }

        /// <summary>Field number for the "scheme" field.</summary>
        public const int SchemeFieldNumber = 1;
        private string scheme_ = "";
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        public string Scheme {
          get { return scheme_; }
          set {
            scheme_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
          }
        }

        /// <summary>Field number for the "host" field.</summary>
        public const int HostFieldNumber = 2;
        private string host_ = "";
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        public string Host {
          get { return host_; }
          set {
            host_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
          }
        }

        /// <summary>Field number for the "path" field.</summary>
        public const int PathFieldNumber = 3;
        private string path_ = "";
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        public string Path {
          get { return path_; }
          set {
            path_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
          }
        }

        /// <summary>Field number for the "query" field.</summary>
        public const int QueryFieldNumber = 4;
        private string query_ = "";
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        public string Query {
          get { return query_; }
          set {
            query_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
          }
        }

        /// <summary>Field number for the "md5" field.</summary>
        public const int Md5FieldNumber = 5;
        private string md5_ = "";
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        public string Md5 {
          get { return md5_; }
          set {
            md5_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
          }
        }

        /// <summary>Field number for the "sha256" field.</summary>
        public const int Sha256FieldNumber = 6;
        private string sha256_ = "";
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        public string Sha256 {
          get { return sha256_; }
          set {
            sha256_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
          }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        public override bool Equals(object other) {
          return Equals(other as URLInfo);
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        public bool Equals(URLInfo other) {
          if (ReferenceEquals(other, null)) {
            return false;
          }
          if (ReferenceEquals(other, this)) {
            return true;
          }
          // String != compares ordinally and is case-sensitive, so a Scheme of "HTTP" and one of
          // "http" make the messages unequal.
          if (Scheme != other.Scheme) return false;
          if (Host != other.Host) return false;
          if (Path != other.Path) return false;
          if (Query != other.Query) return false;
          if (Md5 != other.Md5) return false;
          if (Sha256 != other.Sha256) return false;
          return true;
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        public override int GetHashCode() {
          // Same scheme as the outer hash: start at 1 and XOR only the non-empty strings.
          int hash = 1;
          if (Scheme.Length != 0) hash ^= Scheme.GetHashCode();
          if (Host.Length != 0) hash ^= Host.GetHashCode();
          if (Path.Length != 0) hash ^= Path.GetHashCode();
          if (Query.Length != 0) hash ^= Query.GetHashCode();
          if (Md5.Length != 0) hash ^= Md5.GetHashCode();
          if (Sha256.Length != 0) hash ^= Sha256.GetHashCode();
          return hash;
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        public override string ToString() {
          return pb::JsonFormatter.ToDiagnosticString(this);
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        public void WriteTo(pb::CodedOutputStream output) {
          // All six fields are strings with wire type 2, so the tags step by 8: 10 = (1 << 3) | 2,
          // 18 = (2 << 3) | 2, and so on up to 50 for field 6.
          if (Scheme.Length != 0) {
            output.WriteRawTag(10);
            output.WriteString(Scheme);
          }
          if (Host.Length != 0) {
            output.WriteRawTag(18);
            output.WriteString(Host);
          }
          if (Path.Length != 0) {
            output.WriteRawTag(26);
            output.WriteString(Path);
          }
          if (Query.Length != 0) {
            output.WriteRawTag(34);
            output.WriteString(Query);
          }
          if (Md5.Length != 0) {
            output.WriteRawTag(42);
            output.WriteString(Md5);
          }
          if (Sha256.Length != 0) {
            output.WriteRawTag(50);
            output.WriteString(Sha256);
          }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        public int CalculateSize() {
          int size = 0;
          // ComputeStringSize counts the UTF-8 byte length plus its varint prefix. A Host of "a.b"
          // adds 1 + 1 + 3 = 5, and non-ASCII characters count more than one byte each.
          if (Scheme.Length != 0) {
            size += 1 + pb::CodedOutputStream.ComputeStringSize(Scheme);
          }
          if (Host.Length != 0) {
            size += 1 + pb::CodedOutputStream.ComputeStringSize(Host);
          }
          if (Path.Length != 0) {
            size += 1 + pb::CodedOutputStream.ComputeStringSize(Path);
          }
          if (Query.Length != 0) {
            size += 1 + pb::CodedOutputStream.ComputeStringSize(Query);
          }
          if (Md5.Length != 0) {
            size += 1 + pb::CodedOutputStream.ComputeStringSize(Md5);
          }
          if (Sha256.Length != 0) {
            size += 1 + pb::CodedOutputStream.ComputeStringSize(Sha256);
          }
          return size;
        }

        /// <summary>
        /// Only non-empty strings from other overwrite, so a merge can fill or replace a field here
        /// but can never clear one.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        public void MergeFrom(URLInfo other) {
          if (other == null) {
            return;
          }
          if (other.Scheme.Length != 0) {
            Scheme = other.Scheme;
          }
          if (other.Host.Length != 0) {
            Host = other.Host;
          }
          if (other.Path.Length != 0) {
            Path = other.Path;
          }
          if (other.Query.Length != 0) {
            Query = other.Query;
          }
          if (other.Md5.Length != 0) {
            Md5 = other.Md5;
          }
          if (other.Sha256.Length != 0) {
            Sha256 = other.Sha256;
          }
        }

        /// <summary>
        /// Tags 10 to 50 match the ones WriteTo emits. Any other tag, including a known field
        /// number sent with a different wire type, falls to the default branch and is skipped.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        public void MergeFrom(pb::CodedInputStream input) {
          uint tag;
          while ((tag = input.ReadTag()) != 0) {
          switch(tag) {
              default:
                input.SkipLastField();
                break;
              case 10: {
                Scheme = input.ReadString();
                break;
              }
              case 18: {
                Host = input.ReadString();
                break;
              }
              case 26: {
                Path = input.ReadString();
                break;
              }
              case 34: {
                Query = input.ReadString();
                break;
              }
              case 42: {
                Md5 = input.ReadString();
                break;
              }
              case 50: {
                Sha256 = input.ReadString();
                break;
              }
            }
          }
        }

      }

    }
    #endregion

  }

}
#endregion Designer generated code
