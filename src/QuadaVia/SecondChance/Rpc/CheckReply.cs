/*
 * Holds a reply with an endpoint ID, a message text, a nested Settings message, a settings etag
 * and a nested AuthToken, and moves it to and from the protobuf wire format. WriteTo and
 * CalculateSize walk the five fields in field-number order. Each skips any field at its default
 * (0, empty string or null), so a default field costs no bytes. MergeFrom(CodedInputStream) reads
 * the same tags back into the private fields. Clone, Equals and GetHashCode cover the same five
 * fields, and each nested message is cloned, compared or hashed through its own methods.
 */
#pragma warning disable 1591, 0612, 3021
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace QuadaVia.SecondChance.Rpc {
  public sealed class CheckReply : pb::IMessage<CheckReply> {
    /// <summary>
    /// One shared parser whose factory creates an empty CheckReply for each parse;
    /// MergeFrom(CodedInputStream) then fills it.
    /// </summary>
    private static readonly pb::MessageParser<CheckReply> _parser = new pb::MessageParser<CheckReply>(() => new CheckReply());
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public static pb::MessageParser<CheckReply> Parser { get { return _parser; } }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public static pbr::MessageDescriptor Descriptor {
      // Index 24 is this message's position in the MessageTypes list of the SecondchanceReflection
      // descriptor; it must match that list, or reflection and diagnostic formatting will see
      // another message's fields.
      get { return global::QuadaVia.SecondChance.Rpc.SecondchanceReflection.Descriptor.MessageTypes[24]; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public CheckReply() {
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public CheckReply(CheckReply other) : this() {
      endpointID_ = other.endpointID_;
      message_ = other.message_;
      // Settings and AuthToken are cloned so the copy and the source don't share mutable nested
      // messages; strings can be shared because they are immutable, and a null nested field stays
      // null.
      Settings = other.settings_ != null ? other.Settings.Clone() : null;
      settingsEtag_ = other.settingsEtag_;
      AuthToken = other.authToken_ != null ? other.AuthToken.Clone() : null;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public CheckReply Clone() {
      return new CheckReply(this);
    }

    /// <summary>Field number for the "endpointID" field.</summary>
    public const int EndpointIDFieldNumber = 1;
    private uint endpointID_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public uint EndpointID {
      get { return endpointID_; }
      set {
        endpointID_ = value;
      }
    }

    /// <summary>Field number for the "message" field.</summary>
    public const int MessageFieldNumber = 2;
    private string message_ = "";
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public string Message {
      get { return message_; }
      set {
        // A null value throws ArgumentNullException, so Message is never null, which is why
        // WriteTo, CalculateSize and GetHashCode read Message.Length without a null check.
        message_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }

    /// <summary>Field number for the "settings" field.</summary>
    public const int SettingsFieldNumber = 3;
    private global::QuadaVia.SecondChance.Rpc.Settings settings_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public global::QuadaVia.SecondChance.Rpc.Settings Settings {
      get { return settings_; }
      set {
        settings_ = value;
      }
    }

    /// <summary>Field number for the "settings_etag" field.</summary>
    public const int SettingsEtagFieldNumber = 4;
    private string settingsEtag_ = "";
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public string SettingsEtag {
      get { return settingsEtag_; }
      set {
        settingsEtag_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }

    /// <summary>Field number for the "auth_token" field.</summary>
    public const int AuthTokenFieldNumber = 5;
    private global::QuadaVia.SecondChance.Rpc.AuthToken authToken_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public global::QuadaVia.SecondChance.Rpc.AuthToken AuthToken {
      get { return authToken_; }
      set {
        authToken_ = value;
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public override bool Equals(object other) {
      return Equals(other as CheckReply);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public bool Equals(CheckReply other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      if (EndpointID != other.EndpointID) return false;
      if (Message != other.Message) return false;
      // object.Equals treats two nulls as equal and otherwise calls Settings.Equals, so nested
      // messages compare by content rather than by reference.
      if (!object.Equals(Settings, other.Settings)) return false;
      if (SettingsEtag != other.SettingsEtag) return false;
      if (!object.Equals(AuthToken, other.AuthToken)) return false;
      return true;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public override int GetHashCode() {
      // Each non-default field XORs its hash into a seed of 1 and default fields are left out, so
      // a reply with every field at its default hashes to 1.
      int hash = 1;
      if (EndpointID != 0) hash ^= EndpointID.GetHashCode();
      if (Message.Length != 0) hash ^= Message.GetHashCode();
      if (settings_ != null) hash ^= Settings.GetHashCode();
      if (SettingsEtag.Length != 0) hash ^= SettingsEtag.GetHashCode();
      if (authToken_ != null) hash ^= AuthToken.GetHashCode();
      return hash;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public override string ToString() {
      return pb::JsonFormatter.ToDiagnosticString(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public void WriteTo(pb::CodedOutputStream output) {
      if (EndpointID != 0) {
        // Tag 8 is field 1 with wire type 0 (varint): (1 << 3) | 0. Likewise 18, 26, 34 and 42
        // below are fields 2 to 5 with wire type 2 (length-delimited), e.g. (3 << 3) | 2 = 26.
        output.WriteRawTag(8);
        output.WriteUInt32(EndpointID);
      }
      if (Message.Length != 0) {
        output.WriteRawTag(18);
        output.WriteString(Message);
      }
      if (settings_ != null) {
        output.WriteRawTag(26);
        output.WriteMessage(Settings);
      }
      if (SettingsEtag.Length != 0) {
        output.WriteRawTag(34);
        output.WriteString(SettingsEtag);
      }
      if (authToken_ != null) {
        output.WriteRawTag(42);
        output.WriteMessage(AuthToken);
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public int CalculateSize() {
      int size = 0;
      if (EndpointID != 0) {
        // The 1 is the one-byte tag, which is enough for field numbers below 16; e.g. EndpointID
        // 300 needs a two-byte varint, so this adds 3. The total must match what WriteTo writes,
        // because an enclosing message uses it as the length prefix.
        size += 1 + pb::CodedOutputStream.ComputeUInt32Size(EndpointID);
      }
      if (Message.Length != 0) {
        size += 1 + pb::CodedOutputStream.ComputeStringSize(Message);
      }
      if (settings_ != null) {
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(Settings);
      }
      if (SettingsEtag.Length != 0) {
        size += 1 + pb::CodedOutputStream.ComputeStringSize(SettingsEtag);
      }
      if (authToken_ != null) {
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(AuthToken);
      }
      return size;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public void MergeFrom(CheckReply other) {
      if (other == null) {
        return;
      }
      // Only non-default values overwrite, so a merge can't reset a field to 0 or an empty string.
      // Nested messages below are merged field by field rather than replaced, and an empty one is
      // created first when this side has none.
      if (other.EndpointID != 0) {
        EndpointID = other.EndpointID;
      }
      if (other.Message.Length != 0) {
        Message = other.Message;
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
      if (other.authToken_ != null) {
        if (authToken_ == null) {
          authToken_ = new global::QuadaVia.SecondChance.Rpc.AuthToken();
        }
        AuthToken.MergeFrom(other.AuthToken);
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public void MergeFrom(pb::CodedInputStream input) {
      uint tag;
      // ReadTag returns 0 at the end of the input, which ends the loop; any tag not listed,
      // including a known field sent with another wire type, is skipped and not kept.
      while ((tag = input.ReadTag()) != 0) {
      switch(tag) {
          default:
            input.SkipLastField();
            break;
          case 8: {
            EndpointID = input.ReadUInt32();
            break;
          }
          case 18: {
            Message = input.ReadString();
            break;
          }
          case 26: {
            // Reading into an existing Settings merges into it, so if field 3 appears twice the
            // two occurrences combine instead of the later one replacing the first.
            if (settings_ == null) {
              settings_ = new global::QuadaVia.SecondChance.Rpc.Settings();
            }
            input.ReadMessage(settings_);
            break;
          }
          case 34: {
            SettingsEtag = input.ReadString();
            break;
          }
          case 42: {
            if (authToken_ == null) {
              authToken_ = new global::QuadaVia.SecondChance.Rpc.AuthToken();
            }
            input.ReadMessage(authToken_);
            break;
          }
        }
      }
    }

  }

}

#endregion Designer generated code
