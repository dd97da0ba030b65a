/*
 * Holds one request carrying a url, a shown url, three Disposition values, an ActionTaken value, a
 * User sub-message and two flags, and converts it to and from the protobuf wire format with the
 * same skip-defaults rules as DispositionReply. shown_url has field number 9 but is declared
 * second. WriteTo emits fields in number order, so ShownUrl comes last with tag 74, while
 * CalculateSize, Equals and MergeFrom handle it second. That mismatch is harmless only because
 * sums and comparisons do not depend on order. Bool flags are written only when true.
 */
#pragma warning disable 1591, 0612, 3021
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace QuadaVia.SecondChance.Rpc {

  public sealed class PostActionRequest : pb::IMessage<PostActionRequest> {
    /// <summary>
    /// Shared parser that creates an empty request and fills it through
    /// MergeFrom(CodedInputStream).
    /// </summary>
    private static readonly pb::MessageParser<PostActionRequest> _parser = new pb::MessageParser<PostActionRequest>(() => new PostActionRequest());
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public static pb::MessageParser<PostActionRequest> Parser { get { return _parser; } }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public static pbr::MessageDescriptor Descriptor {
      // Position 27 in SecondchanceReflection's message list, the entry right after
      // DispositionReply's 26; it must match this message's place there.
      get { return global::QuadaVia.SecondChance.Rpc.SecondchanceReflection.Descriptor.MessageTypes[27]; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public PostActionRequest() {
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public PostActionRequest(PostActionRequest other) : this() {
      url_ = other.url_;
      shownUrl_ = other.shownUrl_;
      adminDisposition_ = other.adminDisposition_;
      kb4Disposition_ = other.kb4Disposition_;
      userDisposition_ = other.userDisposition_;
      actionTaken_ = other.actionTaken_;
      // User is the only sub-message, so it is the only field cloned deeply. All other fields are
      // values or immutable strings.
      User = other.user_ != null ? other.User.Clone() : null;
      internalHost_ = other.internalHost_;
      observerMode_ = other.observerMode_;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public PostActionRequest Clone() {
      return new PostActionRequest(this);
    }

    /// <summary>Field number for the "url" field.</summary>
    public const int UrlFieldNumber = 1;
    private string url_ = "";
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public string Url {
      get { return url_; }
      set {
        url_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }

    /// <summary>Field number for the "shown_url" field.</summary>
    public const int ShownUrlFieldNumber = 9;
    /// <summary>
    /// The wire layout is set by field number 9, not by where the field is declared, so moving this
    /// declaration changes nothing on the wire.
    /// </summary>
    private string shownUrl_ = "";
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public string ShownUrl {
      get { return shownUrl_; }
      set {
        shownUrl_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }

    /// <summary>Field number for the "admin_disposition" field.</summary>
    public const int AdminDispositionFieldNumber = 2;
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

    /// <summary>Field number for the "user_disposition" field.</summary>
    public const int UserDispositionFieldNumber = 4;
    private global::QuadaVia.SecondChance.Rpc.Disposition userDisposition_ = 0;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public global::QuadaVia.SecondChance.Rpc.Disposition UserDisposition {
      get { return userDisposition_; }
      set {
        userDisposition_ = value;
      }
    }

    /// <summary>Field number for the "action_taken" field.</summary>
    public const int ActionTakenFieldNumber = 5;
    /// <summary>
    /// Defaults to 0, the None member, which counts as unset and is never written.
    /// </summary>
    private global::QuadaVia.SecondChance.Rpc.PostActionRequest.Types.ActionTaken actionTaken_ = 0;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public global::QuadaVia.SecondChance.Rpc.PostActionRequest.Types.ActionTaken ActionTaken {
      get { return actionTaken_; }
      set {
        actionTaken_ = value;
      }
    }

    /// <summary>Field number for the "user" field.</summary>
    public const int UserFieldNumber = 6;
    private global::QuadaVia.SecondChance.Rpc.User user_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public global::QuadaVia.SecondChance.Rpc.User User {
      get { return user_; }
      set {
        user_ = value;
      }
    }

    /// <summary>Field number for the "internal_host" field.</summary>
    public const int InternalHostFieldNumber = 7;
    /// <summary>
    /// A bool defaults to false, and false is treated as unset: it is skipped when writing, sizing
    /// and hashing.
    /// </summary>
    private bool internalHost_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public bool InternalHost {
      get { return internalHost_; }
      set {
        internalHost_ = value;
      }
    }

    /// <summary>Field number for the "observer_mode" field.</summary>
    public const int ObserverModeFieldNumber = 8;
    private bool observerMode_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public bool ObserverMode {
      get { return observerMode_; }
      set {
        observerMode_ = value;
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public override bool Equals(object other) {
      return Equals(other as PostActionRequest);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public bool Equals(PostActionRequest other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      // Compares all nine fields. User is compared deeply through object.Equals, and everything
      // else by value.
      if (Url != other.Url) return false;
      if (ShownUrl != other.ShownUrl) return false;
      if (AdminDisposition != other.AdminDisposition) return false;
      if (Kb4Disposition != other.Kb4Disposition) return false;
      if (UserDisposition != other.UserDisposition) return false;
      if (ActionTaken != other.ActionTaken) return false;
      if (!object.Equals(User, other.User)) return false;
      if (InternalHost != other.InternalHost) return false;
      if (ObserverMode != other.ObserverMode) return false;
      return true;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public override int GetHashCode() {
      // Each non-default field XORs in its hash. A true flag contributes true.GetHashCode(), while
      // false contributes nothing.
      int hash = 1;
      if (Url.Length != 0) hash ^= Url.GetHashCode();
      if (ShownUrl.Length != 0) hash ^= ShownUrl.GetHashCode();
      if (AdminDisposition != 0) hash ^= AdminDisposition.GetHashCode();
      if (Kb4Disposition != 0) hash ^= Kb4Disposition.GetHashCode();
      if (UserDisposition != 0) hash ^= UserDisposition.GetHashCode();
      if (ActionTaken != 0) hash ^= ActionTaken.GetHashCode();
      if (user_ != null) hash ^= User.GetHashCode();
      if (InternalHost != false) hash ^= InternalHost.GetHashCode();
      if (ObserverMode != false) hash ^= ObserverMode.GetHashCode();
      return hash;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public override string ToString() {
      return pb::JsonFormatter.ToDiagnosticString(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public void WriteTo(pb::CodedOutputStream output) {
      if (Url.Length != 0) {
        // 10 = (1 << 3) | 2 for the url. The four enum fields that follow use varint tags 16, 24,
        // 32 and 40, for field numbers 2 to 5.
        output.WriteRawTag(10);
        output.WriteString(Url);
      }
      if (AdminDisposition != 0) {
        output.WriteRawTag(16);
        output.WriteEnum((int) AdminDisposition);
      }
      if (Kb4Disposition != 0) {
        output.WriteRawTag(24);
        output.WriteEnum((int) Kb4Disposition);
      }
      if (UserDisposition != 0) {
        output.WriteRawTag(32);
        output.WriteEnum((int) UserDisposition);
      }
      if (ActionTaken != 0) {
        output.WriteRawTag(40);
        output.WriteEnum((int) ActionTaken);
      }
      if (user_ != null) {
        // 50 = (6 << 3) | 2 for the length-delimited User. 56 = (7 << 3) | 0 and 64 = (8 << 3) | 0
        // are the two varint bools.
        output.WriteRawTag(50);
        output.WriteMessage(User);
      }
      if (InternalHost != false) {
        output.WriteRawTag(56);
        output.WriteBool(InternalHost);
      }
      if (ObserverMode != false) {
        output.WriteRawTag(64);
        output.WriteBool(ObserverMode);
      }
      if (ShownUrl.Length != 0) {
        // 74 = (9 << 3) | 2. It is written last because field 9 is the highest number; the parser
        // accepts fields in any order.
        output.WriteRawTag(74);
        output.WriteString(ShownUrl);
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public int CalculateSize() {
      // Adds the same fields as WriteTo, in declaration order instead of number order. The total
      // is the same either way.
      int size = 0;
      if (Url.Length != 0) {
        size += 1 + pb::CodedOutputStream.ComputeStringSize(Url);
      }
      if (ShownUrl.Length != 0) {
        size += 1 + pb::CodedOutputStream.ComputeStringSize(ShownUrl);
      }
      if (AdminDisposition != 0) {
        size += 1 + pb::CodedOutputStream.ComputeEnumSize((int) AdminDisposition);
      }
      if (Kb4Disposition != 0) {
        size += 1 + pb::CodedOutputStream.ComputeEnumSize((int) Kb4Disposition);
      }
      if (UserDisposition != 0) {
        size += 1 + pb::CodedOutputStream.ComputeEnumSize((int) UserDisposition);
      }
      if (ActionTaken != 0) {
        size += 1 + pb::CodedOutputStream.ComputeEnumSize((int) ActionTaken);
      }
      if (user_ != null) {
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(User);
      }
      if (InternalHost != false) {
        // One tag byte plus one byte for the value true, so setting both flags adds 4 bytes.
        size += 1 + 1;
      }
      if (ObserverMode != false) {
        size += 1 + 1;
      }
      return size;
    }

    /// <summary>
    /// Non-default values in other overwrite this message's values, and User is merged into an
    /// instance of this message's own. A false flag or zero enum in other never resets a value
    /// already set here. A null other changes nothing.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public void MergeFrom(PostActionRequest other) {
      if (other == null) {
        return;
      }
      if (other.Url.Length != 0) {
        Url = other.Url;
      }
      if (other.ShownUrl.Length != 0) {
        ShownUrl = other.ShownUrl;
      }
      if (other.AdminDisposition != 0) {
        AdminDisposition = other.AdminDisposition;
      }
      if (other.Kb4Disposition != 0) {
        Kb4Disposition = other.Kb4Disposition;
      }
      if (other.UserDisposition != 0) {
        UserDisposition = other.UserDisposition;
      }
      if (other.ActionTaken != 0) {
        ActionTaken = other.ActionTaken;
      }
      if (other.user_ != null) {
        if (user_ == null) {
          user_ = new global::QuadaVia.SecondChance.Rpc.User();
        }
        User.MergeFrom(other.User);
      }
      if (other.InternalHost != false) {
        InternalHost = other.InternalHost;
      }
      if (other.ObserverMode != false) {
        ObserverMode = other.ObserverMode;
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public void MergeFrom(pb::CodedInputStream input) {
      uint tag;
      // Reads until ReadTag returns 0. Tags not listed are skipped and lost, and ShownUrl is
      // accepted wherever tag 74 appears in the stream.
      while ((tag = input.ReadTag()) != 0) {
      switch(tag) {
          default:
            input.SkipLastField();
            break;
          case 10: {
            Url = input.ReadString();
            break;
          }
          case 16: {
            adminDisposition_ = (global::QuadaVia.SecondChance.Rpc.Disposition) input.ReadEnum();
            break;
          }
          case 24: {
            kb4Disposition_ = (global::QuadaVia.SecondChance.Rpc.Disposition) input.ReadEnum();
            break;
          }
          case 32: {
            userDisposition_ = (global::QuadaVia.SecondChance.Rpc.Disposition) input.ReadEnum();
            break;
          }
          case 40: {
            // The cast has no range check. A number with no name in ActionTaken, such as 4 or 5,
            // is kept and sent back unchanged.
            actionTaken_ = (global::QuadaVia.SecondChance.Rpc.PostActionRequest.Types.ActionTaken) input.ReadEnum();
            break;
          }
          case 50: {
            // Reuses an existing User, so repeated occurrences of field 6 merge into one object.
            if (user_ == null) {
              user_ = new global::QuadaVia.SecondChance.Rpc.User();
            }
            input.ReadMessage(user_);
            break;
          }
          case 56: {
            // A later occurrence of the flag overwrites an earlier one, so the last value in the
            // stream wins.
            InternalHost = input.ReadBool();
            break;
          }
          case 64: {
            ObserverMode = input.ReadBool();
            break;
          }
          case 74: {
            ShownUrl = input.ReadString();
            break;
          }
        }
      }
    }

    #region Nested types
    /// <summary>Container for nested types declared in the PostActionRequest message type.</summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public static class Types {
      /// <summary>
      /// Zero doubles as the unset default. 4 and 5 have no name.
      /// </summary>
      public enum ActionTaken {
        /// <summary>
        /// The OriginalName attributes give the names used by reflection and JSON text, so
        /// TempallowUser shows as TEMPALLOW_USER. The numbers are the wire values; changing one
        /// would change what every existing peer reads.
        /// </summary>
        [pbr::OriginalName("NONE")] None = 0,
        [pbr::OriginalName("ERROR_CONTACT")] ErrorContact = 1,
        [pbr::OriginalName("TEMPALLOW_USER")] TempallowUser = 2,
        [pbr::OriginalName("BLOCK_USER")] BlockUser = 3,
        [pbr::OriginalName("CONTINUED")] Continued = 6,
        [pbr::OriginalName("ABORTED")] Aborted = 7,
        [pbr::OriginalName("CONTINUED_NO_PROMPT")] ContinuedNoPrompt = 8,
        [pbr::OriginalName("ABORTED_NO_PROMPT")] AbortedNoPrompt = 9,
      }

    }
    #endregion

  }

}

#endregion Designer generated code
