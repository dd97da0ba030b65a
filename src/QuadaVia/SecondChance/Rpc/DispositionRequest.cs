/*
 * Holds a request made of a URL, a settings etag and three flags (UseOrion, UnwrapShorteners,
 * UnwrapRewriters), and moves it to and from the protobuf wire format. All five fields are
 * scalars, so copying, comparing and hashing are plain field operations with no nested messages.
 * WriteTo and CalculateSize go in field-number order and leave out any field at its default (empty
 * string or false). MergeFrom(CodedInputStream) reads the same tags back through the property
 * setters.
 */
#pragma warning disable 1591, 0612, 3021
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace QuadaVia.SecondChance.Rpc {
  public sealed class DispositionRequest : pb::IMessage<DispositionRequest> {
    private static readonly pb::MessageParser<DispositionRequest> _parser = new pb::MessageParser<DispositionRequest>(() => new DispositionRequest());
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public static pb::MessageParser<DispositionRequest> Parser { get { return _parser; } }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public static pbr::MessageDescriptor Descriptor {
      // Index 25 must match this message's position in the MessageTypes list of the
      // SecondchanceReflection descriptor, one after CheckReply's 24.
      get { return global::QuadaVia.SecondChance.Rpc.SecondchanceReflection.Descriptor.MessageTypes[25]; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public DispositionRequest() {
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public DispositionRequest(DispositionRequest other) : this() {
      // Every field is a string or a bool, so copying the private fields gives an independent
      // copy; the setters are bypassed because the source values already passed their checks.
      url_ = other.url_;
      settingsEtag_ = other.settingsEtag_;
      useOrion_ = other.useOrion_;
      unwrapShorteners_ = other.unwrapShorteners_;
      unwrapRewriters_ = other.unwrapRewriters_;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public DispositionRequest Clone() {
      return new DispositionRequest(this);
    }

    /// <summary>Field number for the "url" field.</summary>
    public const int UrlFieldNumber = 1;
    private string url_ = "";
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public string Url {
      get { return url_; }
      set {
        // CheckNotNull throws ArgumentNullException on null, which keeps Url non-null so its
        // Length can be read anywhere without a check; an empty Url is allowed and simply isn't
        // written.
        url_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }

    /// <summary>Field number for the "settings_etag" field.</summary>
    public const int SettingsEtagFieldNumber = 2;
    private string settingsEtag_ = "";
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public string SettingsEtag {
      get { return settingsEtag_; }
      set {
        settingsEtag_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }

    /// <summary>Field number for the "useOrion" field.</summary>
    public const int UseOrionFieldNumber = 3;
    private bool useOrion_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public bool UseOrion {
      get { return useOrion_; }
      set {
        useOrion_ = value;
      }
    }

    /// <summary>Field number for the "unwrapShorteners" field.</summary>
    public const int UnwrapShortenersFieldNumber = 4;
    private bool unwrapShorteners_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public bool UnwrapShorteners {
      get { return unwrapShorteners_; }
      set {
        unwrapShorteners_ = value;
      }
    }

    /// <summary>Field number for the "unwrapRewriters" field.</summary>
    public const int UnwrapRewritersFieldNumber = 5;
    private bool unwrapRewriters_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public bool UnwrapRewriters {
      get { return unwrapRewriters_; }
      set {
        unwrapRewriters_ = value;
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public override bool Equals(object other) {
      return Equals(other as DispositionRequest);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public bool Equals(DispositionRequest other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      if (Url != other.Url) return false;
      if (SettingsEtag != other.SettingsEtag) return false;
      if (UseOrion != other.UseOrion) return false;
      if (UnwrapShorteners != other.UnwrapShorteners) return false;
      if (UnwrapRewriters != other.UnwrapRewriters) return false;
      return true;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public override int GetHashCode() {
      int hash = 1;
      // Starts from a seed of 1 and XORs in the hash of each non-default field; false flags add
      // nothing, so a request with an empty Url, an empty etag and all flags false hashes to 1.
      if (Url.Length != 0) hash ^= Url.GetHashCode();
      if (SettingsEtag.Length != 0) hash ^= SettingsEtag.GetHashCode();
      if (UseOrion != false) hash ^= UseOrion.GetHashCode();
      if (UnwrapShorteners != false) hash ^= UnwrapShorteners.GetHashCode();
      if (UnwrapRewriters != false) hash ^= UnwrapRewriters.GetHashCode();
      return hash;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public override string ToString() {
      return pb::JsonFormatter.ToDiagnosticString(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public void WriteTo(pb::CodedOutputStream output) {
      if (Url.Length != 0) {
        // Tag 10 = (1 << 3) | 2, i.e. field 1, length-delimited. The bool tags 24, 32 and 40 are
        // fields 3, 4 and 5 with wire type 0, e.g. (4 << 3) | 0 = 32.
        output.WriteRawTag(10);
        output.WriteString(Url);
      }
      if (SettingsEtag.Length != 0) {
        output.WriteRawTag(18);
        output.WriteString(SettingsEtag);
      }
      // Only true is written; a false flag is absent on the wire and reads back as false.
      if (UseOrion != false) {
        output.WriteRawTag(24);
        output.WriteBool(UseOrion);
      }
      if (UnwrapShorteners != false) {
        output.WriteRawTag(32);
        output.WriteBool(UnwrapShorteners);
      }
      if (UnwrapRewriters != false) {
        output.WriteRawTag(40);
        output.WriteBool(UnwrapRewriters);
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public int CalculateSize() {
      int size = 0;
      if (Url.Length != 0) {
        // Adds one tag byte plus the string's length prefix and its UTF-8 bytes; e.g. a 20-byte
        // URL adds 1 + 1 + 20 = 22.
        size += 1 + pb::CodedOutputStream.ComputeStringSize(Url);
      }
      if (SettingsEtag.Length != 0) {
        size += 1 + pb::CodedOutputStream.ComputeStringSize(SettingsEtag);
      }
      if (UseOrion != false) {
        // A set bool costs one tag byte plus one varint byte holding 1.
        size += 1 + 1;
      }
      if (UnwrapShorteners != false) {
        size += 1 + 1;
      }
      if (UnwrapRewriters != false) {
        size += 1 + 1;
      }
      return size;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public void MergeFrom(DispositionRequest other) {
      if (other == null) {
        return;
      }
      if (other.Url.Length != 0) {
        Url = other.Url;
      }
      if (other.SettingsEtag.Length != 0) {
        SettingsEtag = other.SettingsEtag;
      }
      // Flags only move from false to true here, because a false in other can't clear a true flag
      // in this request; an empty Url or etag likewise leaves the current value in place.
      if (other.UseOrion != false) {
        UseOrion = other.UseOrion;
      }
      if (other.UnwrapShorteners != false) {
        UnwrapShorteners = other.UnwrapShorteners;
      }
      if (other.UnwrapRewriters != false) {
        UnwrapRewriters = other.UnwrapRewriters;
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public void MergeFrom(pb::CodedInputStream input) {
      uint tag;
      // The loop ends when ReadTag returns 0 at the end of the input. Unlisted tags are skipped
      // and not kept, so unknown fields are lost when a message is read and then written again.
      while ((tag = input.ReadTag()) != 0) {
      switch(tag) {
          default:
            input.SkipLastField();
            break;
          case 10: {
            // If the same field appears more than once, each read overwrites the previous one, so
            // the last occurrence wins.
            Url = input.ReadString();
            break;
          }
          case 18: {
            SettingsEtag = input.ReadString();
            break;
          }
          case 24: {
            UseOrion = input.ReadBool();
            break;
          }
          case 32: {
            UnwrapShorteners = input.ReadBool();
            break;
          }
          case 40: {
            UnwrapRewriters = input.ReadBool();
            break;
          }
        }
      }
    }

  }

}

#endregion Designer generated code
