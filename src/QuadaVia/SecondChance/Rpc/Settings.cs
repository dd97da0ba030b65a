/*
 * Holds one settings record as a Google.Protobuf message: eighteen optional nested display
 * components, a prompt-mode enum, an optional proxy endpoint and six boolean flags, each with its
 * own field number. Bytes enter through Parser, which creates an empty instance and fills it in
 * MergeFrom(CodedInputStream). The wire tag read there picks the field, and nested Component and
 * ClientProxy messages are created on first use. Output goes the opposite way: CalculateSize and
 * WriteTo walk the same fields and skip nulls, false, zero and empty strings, so a default value
 * never reaches the wire. Clone, MergeFrom(Settings), Equals and GetHashCode treat the nested
 * messages as values, copying or comparing them field by field.
 */
#pragma warning disable 1591, 0612, 3021
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace QuadaVia.SecondChance.Rpc {

  /// <summary>
  /// Message type whose component fields are null until assigned or parsed, so a caller reading a
  /// component must check for null before using its members.
  /// </summary>
  public sealed class Settings : pb::IMessage<Settings> {
    /// <summary>
    /// One parser shared by all callers; its factory makes a blank Settings, and parsing merges the
    /// input into it, so a parsed instance holds defaults for every field the input leaves out.
    /// </summary>
    private static readonly pb::MessageParser<Settings> _parser = new pb::MessageParser<Settings>(() => new Settings());

    /// <summary>
    /// Field numbers are the identifiers on the wire. The tag for a field is (number &lt;&lt; 3) |
    /// wire type, so field 1 with the length-delimited type 2 gives 10, which is the value used in
    /// WriteTo and in the read switch. Changing a number here without changing those tags breaks
    /// compatibility with existing data.
    /// </summary>
    public const int BadMessageBannerTextFieldNumber = 1;
    /// <summary>
    /// Null means the component is absent; WriteTo, CalculateSize and GetHashCode all test this
    /// field rather than the property.
    /// </summary>
    private global::QuadaVia.SecondChance.Rpc.Settings.Types.Component badMessageBannerText_;

    public const int BadMessagePromptTextFieldNumber = 2;
    private global::QuadaVia.SecondChance.Rpc.Settings.Types.Component badMessagePromptText_;

    public const int BadPunycodeTextFieldNumber = 3;
    private global::QuadaVia.SecondChance.Rpc.Settings.Types.Component badPunycodeText_;

    public const int BadReversePunycodeTextFieldNumber = 4;
    private global::QuadaVia.SecondChance.Rpc.Settings.Types.Component badReversePunycodeText_;

    public const int BadRememberCheckBoxFieldNumber = 5;
    private global::QuadaVia.SecondChance.Rpc.Settings.Types.Component badRememberCheckBox_;

    public const int BadInfoLinkFieldNumber = 6;
    private global::QuadaVia.SecondChance.Rpc.Settings.Types.Component badInfoLink_;

    public const int BadAllowButtonFieldNumber = 7;
    private global::QuadaVia.SecondChance.Rpc.Settings.Types.Component badAllowButton_;

    public const int BadTurnBackTimeButtonFieldNumber = 8;
    private global::QuadaVia.SecondChance.Rpc.Settings.Types.Component badTurnBackTimeButton_;

    /// <summary>
    /// Numbers 9 to 16 form a second group of eight components in the same order as the group
    /// numbered 1 to 8.
    /// </summary>
    public const int UnkMessageBannerTextFieldNumber = 9;
    private global::QuadaVia.SecondChance.Rpc.Settings.Types.Component unkMessageBannerText_;

    public const int UnkMessagePromptTextFieldNumber = 10;
    private global::QuadaVia.SecondChance.Rpc.Settings.Types.Component unkMessagePromptText_;

    public const int UnkPunycodeTextFieldNumber = 11;
    private global::QuadaVia.SecondChance.Rpc.Settings.Types.Component unkPunycodeText_;

    public const int UnkReversePunycodeTextFieldNumber = 12;
    private global::QuadaVia.SecondChance.Rpc.Settings.Types.Component unkReversePunycodeText_;

    public const int UnkRememberCheckBoxFieldNumber = 13;
    private global::QuadaVia.SecondChance.Rpc.Settings.Types.Component unkRememberCheckBox_;

    public const int UnkInfoLinkFieldNumber = 14;
    private global::QuadaVia.SecondChance.Rpc.Settings.Types.Component unkInfoLink_;

    public const int UnkAllowButtonFieldNumber = 15;
    private global::QuadaVia.SecondChance.Rpc.Settings.Types.Component unkAllowButton_;

    public const int UnkTurnBackTimeButtonFieldNumber = 16;
    private global::QuadaVia.SecondChance.Rpc.Settings.Types.Component unkTurnBackTimeButton_;

    /// <summary>
    /// Field numbers 25 and 26 are declared here but sit numerically after the flags, so WriteTo
    /// emits them last, after field 24.
    /// </summary>
    public const int UnwindingPromptTextFieldNumber = 25;
    private global::QuadaVia.SecondChance.Rpc.Settings.Types.Component unwindingPromptText_;

    public const int AttachmentPromptTextFieldNumber = 26;
    private global::QuadaVia.SecondChance.Rpc.Settings.Types.Component attachmentPromptText_;

    /// <summary>
    /// The enum is stored as its numeric value, and 0 (None) is the default, which WriteTo and
    /// CalculateSize treat as unset and leave out.
    /// </summary>
    public const int ShowPromptOptionsFieldNumber = 17;
    private global::QuadaVia.SecondChance.Rpc.Settings.Types.ShowPromptOption showPromptOptions_ = 0;

    public const int ClientProxyFieldNumber = 18;
    /// <summary>
    /// Null until a proxy is assigned or parsed; an empty ClientProxy still differs from null and
    /// is still written.
    /// </summary>
    private global::QuadaVia.SecondChance.Rpc.Settings.Types.ClientProxy clientProxy_;

    /// <summary>
    /// The six flags default to false, and false is never serialized, so a reader cannot tell an
    /// explicit false from an absent field.
    /// </summary>
    public const int AnonymizeFieldNumber = 19;
    private bool anonymize_;

    public const int PromptOnInternalHostsFieldNumber = 20;
    private bool promptOnInternalHosts_;

    public const int PromptForPhishingTestsFieldNumber = 21;
    private bool promptForPhishingTests_;

    public const int UseOrionFieldNumber = 22;
    private bool useOrion_;

    public const int UnwrapShortenersFieldNumber = 23;
    private bool unwrapShorteners_;

    public const int UnwrapRewritersFieldNumber = 24;
    private bool unwrapRewriters_;

    /// <summary>
    /// Entry point for parsing, for example Settings.Parser.ParseFrom(bytes), which returns a new
    /// instance filled by MergeFrom(CodedInputStream).
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public static pb::MessageParser<Settings> Parser { get { return _parser; } }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public static pbr::MessageDescriptor Descriptor {
      // Looks the type up by position 17 in the reflection descriptor of SecondchanceReflection,
      // so that index has to match this message's place in that descriptor.
      get { return global::QuadaVia.SecondChance.Rpc.SecondchanceReflection.Descriptor.MessageTypes[17]; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public Settings() {
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public Settings(Settings other) : this() {
      // The null check reads the backing field so that a null component stays null in the copy
      // instead of calling Clone on nothing.
      BadMessageBannerText = other.badMessageBannerText_ != null ? other.BadMessageBannerText.Clone() : null;
      BadMessagePromptText = other.badMessagePromptText_ != null ? other.BadMessagePromptText.Clone() : null;
      BadPunycodeText = other.badPunycodeText_ != null ? other.BadPunycodeText.Clone() : null;
      BadReversePunycodeText = other.badReversePunycodeText_ != null ? other.BadReversePunycodeText.Clone() : null;
      BadRememberCheckBox = other.badRememberCheckBox_ != null ? other.BadRememberCheckBox.Clone() : null;
      BadInfoLink = other.badInfoLink_ != null ? other.BadInfoLink.Clone() : null;
      BadAllowButton = other.badAllowButton_ != null ? other.BadAllowButton.Clone() : null;
      BadTurnBackTimeButton = other.badTurnBackTimeButton_ != null ? other.BadTurnBackTimeButton.Clone() : null;
      UnkMessageBannerText = other.unkMessageBannerText_ != null ? other.UnkMessageBannerText.Clone() : null;
      UnkMessagePromptText = other.unkMessagePromptText_ != null ? other.UnkMessagePromptText.Clone() : null;
      UnkPunycodeText = other.unkPunycodeText_ != null ? other.UnkPunycodeText.Clone() : null;
      UnkReversePunycodeText = other.unkReversePunycodeText_ != null ? other.UnkReversePunycodeText.Clone() : null;
      UnkRememberCheckBox = other.unkRememberCheckBox_ != null ? other.UnkRememberCheckBox.Clone() : null;
      UnkInfoLink = other.unkInfoLink_ != null ? other.UnkInfoLink.Clone() : null;
      UnkAllowButton = other.unkAllowButton_ != null ? other.UnkAllowButton.Clone() : null;
      UnkTurnBackTimeButton = other.unkTurnBackTimeButton_ != null ? other.UnkTurnBackTimeButton.Clone() : null;
      UnwindingPromptText = other.unwindingPromptText_ != null ? other.UnwindingPromptText.Clone() : null;
      AttachmentPromptText = other.attachmentPromptText_ != null ? other.AttachmentPromptText.Clone() : null;
      // Enum and flags are value types, so plain assignment copies them.
      showPromptOptions_ = other.showPromptOptions_;
      ClientProxy = other.clientProxy_ != null ? other.ClientProxy.Clone() : null;
      anonymize_ = other.anonymize_;
      promptOnInternalHosts_ = other.promptOnInternalHosts_;
      promptForPhishingTests_ = other.promptForPhishingTests_;
      useOrion_ = other.useOrion_;
      unwrapShorteners_ = other.unwrapShorteners_;
      unwrapRewriters_ = other.unwrapRewriters_;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public Settings Clone() {
      return new Settings(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public global::QuadaVia.SecondChance.Rpc.Settings.Types.Component BadMessageBannerText {
      get { return badMessageBannerText_; }
      set {
        badMessageBannerText_ = value;
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public global::QuadaVia.SecondChance.Rpc.Settings.Types.Component BadMessagePromptText {
      get { return badMessagePromptText_; }
      set {
        badMessagePromptText_ = value;
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public global::QuadaVia.SecondChance.Rpc.Settings.Types.Component BadPunycodeText {
      get { return badPunycodeText_; }
      set {
        badPunycodeText_ = value;
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public global::QuadaVia.SecondChance.Rpc.Settings.Types.Component BadReversePunycodeText {
      get { return badReversePunycodeText_; }
      set {
        badReversePunycodeText_ = value;
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public global::QuadaVia.SecondChance.Rpc.Settings.Types.Component BadRememberCheckBox {
      get { return badRememberCheckBox_; }
      set {
        badRememberCheckBox_ = value;
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public global::QuadaVia.SecondChance.Rpc.Settings.Types.Component BadInfoLink {
      get { return badInfoLink_; }
      set {
        badInfoLink_ = value;
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public global::QuadaVia.SecondChance.Rpc.Settings.Types.Component BadAllowButton {
      get { return badAllowButton_; }
      set {
        badAllowButton_ = value;
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public global::QuadaVia.SecondChance.Rpc.Settings.Types.Component BadTurnBackTimeButton {
      get { return badTurnBackTimeButton_; }
      set {
        badTurnBackTimeButton_ = value;
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public global::QuadaVia.SecondChance.Rpc.Settings.Types.Component UnkMessageBannerText {
      get { return unkMessageBannerText_; }
      set {
        unkMessageBannerText_ = value;
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public global::QuadaVia.SecondChance.Rpc.Settings.Types.Component UnkMessagePromptText {
      get { return unkMessagePromptText_; }
      set {
        unkMessagePromptText_ = value;
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public global::QuadaVia.SecondChance.Rpc.Settings.Types.Component UnkPunycodeText {
      get { return unkPunycodeText_; }
      set {
        unkPunycodeText_ = value;
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public global::QuadaVia.SecondChance.Rpc.Settings.Types.Component UnkReversePunycodeText {
      get { return unkReversePunycodeText_; }
      set {
        unkReversePunycodeText_ = value;
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public global::QuadaVia.SecondChance.Rpc.Settings.Types.Component UnkRememberCheckBox {
      get { return unkRememberCheckBox_; }
      set {
        unkRememberCheckBox_ = value;
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public global::QuadaVia.SecondChance.Rpc.Settings.Types.Component UnkInfoLink {
      get { return unkInfoLink_; }
      set {
        unkInfoLink_ = value;
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public global::QuadaVia.SecondChance.Rpc.Settings.Types.Component UnkAllowButton {
      get { return unkAllowButton_; }
      set {
        unkAllowButton_ = value;
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public global::QuadaVia.SecondChance.Rpc.Settings.Types.Component UnkTurnBackTimeButton {
      get { return unkTurnBackTimeButton_; }
      set {
        unkTurnBackTimeButton_ = value;
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public global::QuadaVia.SecondChance.Rpc.Settings.Types.Component UnwindingPromptText {
      get { return unwindingPromptText_; }
      set {
        unwindingPromptText_ = value;
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public global::QuadaVia.SecondChance.Rpc.Settings.Types.Component AttachmentPromptText {
      get { return attachmentPromptText_; }
      set {
        attachmentPromptText_ = value;
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public global::QuadaVia.SecondChance.Rpc.Settings.Types.ShowPromptOption ShowPromptOptions {
      get { return showPromptOptions_; }
      set {
        showPromptOptions_ = value;
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public global::QuadaVia.SecondChance.Rpc.Settings.Types.ClientProxy ClientProxy {
      get { return clientProxy_; }
      set {
        clientProxy_ = value;
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public bool Anonymize {
      get { return anonymize_; }
      set {
        anonymize_ = value;
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public bool PromptOnInternalHosts {
      get { return promptOnInternalHosts_; }
      set {
        promptOnInternalHosts_ = value;
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public bool PromptForPhishingTests {
      get { return promptForPhishingTests_; }
      set {
        promptForPhishingTests_ = value;
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public bool UseOrion {
      get { return useOrion_; }
      set {
        useOrion_ = value;
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public bool UnwrapShorteners {
      get { return unwrapShorteners_; }
      set {
        unwrapShorteners_ = value;
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public bool UnwrapRewriters {
      get { return unwrapRewriters_; }
      set {
        unwrapRewriters_ = value;
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public override bool Equals(object other) {
      return Equals(other as Settings);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public bool Equals(Settings other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      // object.Equals treats two nulls as equal, a null against a non-null as unequal, and
      // otherwise calls Component.Equals. So a null component and an empty Component compare as
      // different.
      if (!object.Equals(BadMessageBannerText, other.BadMessageBannerText)) return false;
      if (!object.Equals(BadMessagePromptText, other.BadMessagePromptText)) return false;
      if (!object.Equals(BadPunycodeText, other.BadPunycodeText)) return false;
      if (!object.Equals(BadReversePunycodeText, other.BadReversePunycodeText)) return false;
      if (!object.Equals(BadRememberCheckBox, other.BadRememberCheckBox)) return false;
      if (!object.Equals(BadInfoLink, other.BadInfoLink)) return false;
      if (!object.Equals(BadAllowButton, other.BadAllowButton)) return false;
      if (!object.Equals(BadTurnBackTimeButton, other.BadTurnBackTimeButton)) return false;
      if (!object.Equals(UnkMessageBannerText, other.UnkMessageBannerText)) return false;
      if (!object.Equals(UnkMessagePromptText, other.UnkMessagePromptText)) return false;
      if (!object.Equals(UnkPunycodeText, other.UnkPunycodeText)) return false;
      if (!object.Equals(UnkReversePunycodeText, other.UnkReversePunycodeText)) return false;
      if (!object.Equals(UnkRememberCheckBox, other.UnkRememberCheckBox)) return false;
      if (!object.Equals(UnkInfoLink, other.UnkInfoLink)) return false;
      if (!object.Equals(UnkAllowButton, other.UnkAllowButton)) return false;
      if (!object.Equals(UnkTurnBackTimeButton, other.UnkTurnBackTimeButton)) return false;
      if (!object.Equals(UnwindingPromptText, other.UnwindingPromptText)) return false;
      if (!object.Equals(AttachmentPromptText, other.AttachmentPromptText)) return false;
      // Compares the numeric enum values, so two unnamed values such as 7 and 7 are equal.
      if (ShowPromptOptions != other.ShowPromptOptions) return false;
      if (!object.Equals(ClientProxy, other.ClientProxy)) return false;
      if (Anonymize != other.Anonymize) return false;
      if (PromptOnInternalHosts != other.PromptOnInternalHosts) return false;
      if (PromptForPhishingTests != other.PromptForPhishingTests) return false;
      if (UseOrion != other.UseOrion) return false;
      if (UnwrapShorteners != other.UnwrapShorteners) return false;
      if (UnwrapRewriters != other.UnwrapRewriters) return false;
      return true;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public override int GetHashCode() {
      int hash = 1;
      if (badMessageBannerText_ != null) hash ^= BadMessageBannerText.GetHashCode();
      if (badMessagePromptText_ != null) hash ^= BadMessagePromptText.GetHashCode();
      if (badPunycodeText_ != null) hash ^= BadPunycodeText.GetHashCode();
      if (badReversePunycodeText_ != null) hash ^= BadReversePunycodeText.GetHashCode();
      if (badRememberCheckBox_ != null) hash ^= BadRememberCheckBox.GetHashCode();
      if (badInfoLink_ != null) hash ^= BadInfoLink.GetHashCode();
      if (badAllowButton_ != null) hash ^= BadAllowButton.GetHashCode();
      if (badTurnBackTimeButton_ != null) hash ^= BadTurnBackTimeButton.GetHashCode();
      if (unkMessageBannerText_ != null) hash ^= UnkMessageBannerText.GetHashCode();
      if (unkMessagePromptText_ != null) hash ^= UnkMessagePromptText.GetHashCode();
      if (unkPunycodeText_ != null) hash ^= UnkPunycodeText.GetHashCode();
      if (unkReversePunycodeText_ != null) hash ^= UnkReversePunycodeText.GetHashCode();
      if (unkRememberCheckBox_ != null) hash ^= UnkRememberCheckBox.GetHashCode();
      if (unkInfoLink_ != null) hash ^= UnkInfoLink.GetHashCode();
      if (unkAllowButton_ != null) hash ^= UnkAllowButton.GetHashCode();
      if (unkTurnBackTimeButton_ != null) hash ^= UnkTurnBackTimeButton.GetHashCode();
      if (unwindingPromptText_ != null) hash ^= UnwindingPromptText.GetHashCode();
      if (attachmentPromptText_ != null) hash ^= AttachmentPromptText.GetHashCode();
      // An enum's hash is its underlying integer, so ShowPromptOptions = AllLinks (3) alone gives
      // 1 ^ 3 = 2.
      if (ShowPromptOptions != 0) hash ^= ShowPromptOptions.GetHashCode();
      if (clientProxy_ != null) hash ^= ClientProxy.GetHashCode();
      // Each true flag XORs in 1, so two true flags cancel each other in the hash; only Equals
      // separates such messages.
      if (Anonymize != false) hash ^= Anonymize.GetHashCode();
      if (PromptOnInternalHosts != false) hash ^= PromptOnInternalHosts.GetHashCode();
      if (PromptForPhishingTests != false) hash ^= PromptForPhishingTests.GetHashCode();
      if (UseOrion != false) hash ^= UseOrion.GetHashCode();
      if (UnwrapShorteners != false) hash ^= UnwrapShorteners.GetHashCode();
      if (UnwrapRewriters != false) hash ^= UnwrapRewriters.GetHashCode();
      return hash;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public override string ToString() {
      // Produces JSON text of the set fields for logs and debugging, not the binary wire form.
      return pb::JsonFormatter.ToDiagnosticString(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public void WriteTo(pb::CodedOutputStream output) {
      if (badMessageBannerText_ != null) {
        // Tag 10 is field 1 with wire type 2, length-delimited, as for every component and the
        // proxy.
        output.WriteRawTag(10);
        output.WriteMessage(BadMessageBannerText);
      }
      if (badMessagePromptText_ != null) {
        output.WriteRawTag(18);
        output.WriteMessage(BadMessagePromptText);
      }
      if (badPunycodeText_ != null) {
        output.WriteRawTag(26);
        output.WriteMessage(BadPunycodeText);
      }
      if (badReversePunycodeText_ != null) {
        output.WriteRawTag(34);
        output.WriteMessage(BadReversePunycodeText);
      }
      if (badRememberCheckBox_ != null) {
        output.WriteRawTag(42);
        output.WriteMessage(BadRememberCheckBox);
      }
      if (badInfoLink_ != null) {
        output.WriteRawTag(50);
        output.WriteMessage(BadInfoLink);
      }
      if (badAllowButton_ != null) {
        output.WriteRawTag(58);
        output.WriteMessage(BadAllowButton);
      }
      if (badTurnBackTimeButton_ != null) {
        output.WriteRawTag(66);
        output.WriteMessage(BadTurnBackTimeButton);
      }
      if (unkMessageBannerText_ != null) {
        output.WriteRawTag(74);
        output.WriteMessage(UnkMessageBannerText);
      }
      if (unkMessagePromptText_ != null) {
        output.WriteRawTag(82);
        output.WriteMessage(UnkMessagePromptText);
      }
      if (unkPunycodeText_ != null) {
        output.WriteRawTag(90);
        output.WriteMessage(UnkPunycodeText);
      }
      if (unkReversePunycodeText_ != null) {
        output.WriteRawTag(98);
        output.WriteMessage(UnkReversePunycodeText);
      }
      if (unkRememberCheckBox_ != null) {
        output.WriteRawTag(106);
        output.WriteMessage(UnkRememberCheckBox);
      }
      if (unkInfoLink_ != null) {
        output.WriteRawTag(114);
        output.WriteMessage(UnkInfoLink);
      }
      if (unkAllowButton_ != null) {
        output.WriteRawTag(122);
        output.WriteMessage(UnkAllowButton);
      }
      if (unkTurnBackTimeButton_ != null) {
        // Field 16 gives tag (16 << 3) | 2 = 130, which does not fit in one varint byte. It is
        // written as the two bytes 130 and 1, and the 1 carries the bits above 127.
        output.WriteRawTag(130, 1);
        output.WriteMessage(UnkTurnBackTimeButton);
      }
      if (ShowPromptOptions != 0) {
        // Field 17 with varint wire type 0 gives 136, which takes two bytes like every tag for
        // field 16 and above.
        output.WriteRawTag(136, 1);
        output.WriteEnum((int) ShowPromptOptions);
      }
      if (clientProxy_ != null) {
        output.WriteRawTag(146, 1);
        output.WriteMessage(ClientProxy);
      }
      if (Anonymize != false) {
        // Field 19 with wire type 0 gives 152; the bool follows as a single varint byte.
        output.WriteRawTag(152, 1);
        output.WriteBool(Anonymize);
      }
      if (PromptOnInternalHosts != false) {
        output.WriteRawTag(160, 1);
        output.WriteBool(PromptOnInternalHosts);
      }
      if (PromptForPhishingTests != false) {
        output.WriteRawTag(168, 1);
        output.WriteBool(PromptForPhishingTests);
      }
      if (UseOrion != false) {
        output.WriteRawTag(176, 1);
        output.WriteBool(UseOrion);
      }
      if (UnwrapShorteners != false) {
        output.WriteRawTag(184, 1);
        output.WriteBool(UnwrapShorteners);
      }
      if (UnwrapRewriters != false) {
        output.WriteRawTag(192, 1);
        output.WriteBool(UnwrapRewriters);
      }
      if (unwindingPromptText_ != null) {
        // Field 25 with wire type 2 gives 202, encoded as the bytes 202 and 1; field 26 below
        // gives 210.
        output.WriteRawTag(202, 1);
        output.WriteMessage(UnwindingPromptText);
      }
      if (attachmentPromptText_ != null) {
        output.WriteRawTag(210, 1);
        output.WriteMessage(AttachmentPromptText);
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public int CalculateSize() {
      int size = 0;
      if (badMessageBannerText_ != null) {
        // The 1 is the one-byte tag; ComputeMessageSize includes both the varint length prefix and
        // the nested message's own CalculateSize.
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(BadMessageBannerText);
      }
      if (badMessagePromptText_ != null) {
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(BadMessagePromptText);
      }
      if (badPunycodeText_ != null) {
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(BadPunycodeText);
      }
      if (badReversePunycodeText_ != null) {
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(BadReversePunycodeText);
      }
      if (badRememberCheckBox_ != null) {
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(BadRememberCheckBox);
      }
      if (badInfoLink_ != null) {
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(BadInfoLink);
      }
      if (badAllowButton_ != null) {
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(BadAllowButton);
      }
      if (badTurnBackTimeButton_ != null) {
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(BadTurnBackTimeButton);
      }
      if (unkMessageBannerText_ != null) {
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(UnkMessageBannerText);
      }
      if (unkMessagePromptText_ != null) {
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(UnkMessagePromptText);
      }
      if (unkPunycodeText_ != null) {
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(UnkPunycodeText);
      }
      if (unkReversePunycodeText_ != null) {
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(UnkReversePunycodeText);
      }
      if (unkRememberCheckBox_ != null) {
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(UnkRememberCheckBox);
      }
      if (unkInfoLink_ != null) {
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(UnkInfoLink);
      }
      if (unkAllowButton_ != null) {
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(UnkAllowButton);
      }
      if (unkTurnBackTimeButton_ != null) {
        // Fields 16 and up use 2 tag bytes, as shown by the two-byte raw tags in WriteTo.
        size += 2 + pb::CodedOutputStream.ComputeMessageSize(UnkTurnBackTimeButton);
      }
      if (unwindingPromptText_ != null) {
        size += 2 + pb::CodedOutputStream.ComputeMessageSize(UnwindingPromptText);
      }
      if (attachmentPromptText_ != null) {
        size += 2 + pb::CodedOutputStream.ComputeMessageSize(AttachmentPromptText);
      }
      if (ShowPromptOptions != 0) {
        // ComputeEnumSize measures the varint of the stored integer; None is excluded by the check
        // above, so a set value costs 2 tag bytes plus at least 1.
        size += 2 + pb::CodedOutputStream.ComputeEnumSize((int) ShowPromptOptions);
      }
      if (clientProxy_ != null) {
        size += 2 + pb::CodedOutputStream.ComputeMessageSize(ClientProxy);
      }
      if (Anonymize != false) {
        // 2 bytes of tag plus 1 byte for the bool, so each true flag adds 3 bytes; for example
        // three true flags alone give a size of 9.
        size += 2 + 1;
      }
      if (PromptOnInternalHosts != false) {
        size += 2 + 1;
      }
      if (PromptForPhishingTests != false) {
        size += 2 + 1;
      }
      if (UseOrion != false) {
        size += 2 + 1;
      }
      if (UnwrapShorteners != false) {
        size += 2 + 1;
      }
      if (UnwrapRewriters != false) {
        size += 2 + 1;
      }
      return size;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public void MergeFrom(Settings other) {
      // Merging null is a no-op, not an error.
      if (other == null) {
        return;
      }
      if (other.badMessageBannerText_ != null) {
        // Creates an empty component on first use so the merge below has a target; the other
        // side's object is never stored here, so the two stay independent.
        if (badMessageBannerText_ == null) {
          badMessageBannerText_ = new global::QuadaVia.SecondChance.Rpc.Settings.Types.Component();
        }
        BadMessageBannerText.MergeFrom(other.BadMessageBannerText);
      }
      if (other.badMessagePromptText_ != null) {
        if (badMessagePromptText_ == null) {
          badMessagePromptText_ = new global::QuadaVia.SecondChance.Rpc.Settings.Types.Component();
        }
        BadMessagePromptText.MergeFrom(other.BadMessagePromptText);
      }
      if (other.badPunycodeText_ != null) {
        if (badPunycodeText_ == null) {
          badPunycodeText_ = new global::QuadaVia.SecondChance.Rpc.Settings.Types.Component();
        }
        BadPunycodeText.MergeFrom(other.BadPunycodeText);
      }
      if (other.badReversePunycodeText_ != null) {
        if (badReversePunycodeText_ == null) {
          badReversePunycodeText_ = new global::QuadaVia.SecondChance.Rpc.Settings.Types.Component();
        }
        BadReversePunycodeText.MergeFrom(other.BadReversePunycodeText);
      }
      if (other.badRememberCheckBox_ != null) {
        if (badRememberCheckBox_ == null) {
          badRememberCheckBox_ = new global::QuadaVia.SecondChance.Rpc.Settings.Types.Component();
        }
        BadRememberCheckBox.MergeFrom(other.BadRememberCheckBox);
      }
      if (other.badInfoLink_ != null) {
        if (badInfoLink_ == null) {
          badInfoLink_ = new global::QuadaVia.SecondChance.Rpc.Settings.Types.Component();
        }
        BadInfoLink.MergeFrom(other.BadInfoLink);
      }
      if (other.badAllowButton_ != null) {
        if (badAllowButton_ == null) {
          badAllowButton_ = new global::QuadaVia.SecondChance.Rpc.Settings.Types.Component();
        }
        BadAllowButton.MergeFrom(other.BadAllowButton);
      }
      if (other.badTurnBackTimeButton_ != null) {
        if (badTurnBackTimeButton_ == null) {
          badTurnBackTimeButton_ = new global::QuadaVia.SecondChance.Rpc.Settings.Types.Component();
        }
        BadTurnBackTimeButton.MergeFrom(other.BadTurnBackTimeButton);
      }
      if (other.unkMessageBannerText_ != null) {
        if (unkMessageBannerText_ == null) {
          unkMessageBannerText_ = new global::QuadaVia.SecondChance.Rpc.Settings.Types.Component();
        }
        UnkMessageBannerText.MergeFrom(other.UnkMessageBannerText);
      }
      if (other.unkMessagePromptText_ != null) {
        if (unkMessagePromptText_ == null) {
          unkMessagePromptText_ = new global::QuadaVia.SecondChance.Rpc.Settings.Types.Component();
        }
        UnkMessagePromptText.MergeFrom(other.UnkMessagePromptText);
      }
      if (other.unkPunycodeText_ != null) {
        if (unkPunycodeText_ == null) {
          unkPunycodeText_ = new global::QuadaVia.SecondChance.Rpc.Settings.Types.Component();
        }
        UnkPunycodeText.MergeFrom(other.UnkPunycodeText);
      }
      if (other.unkReversePunycodeText_ != null) {
        if (unkReversePunycodeText_ == null) {
          unkReversePunycodeText_ = new global::QuadaVia.SecondChance.Rpc.Settings.Types.Component();
        }
        UnkReversePunycodeText.MergeFrom(other.UnkReversePunycodeText);
      }
      if (other.unkRememberCheckBox_ != null) {
        if (unkRememberCheckBox_ == null) {
          unkRememberCheckBox_ = new global::QuadaVia.SecondChance.Rpc.Settings.Types.Component();
        }
        UnkRememberCheckBox.MergeFrom(other.UnkRememberCheckBox);
      }
      if (other.unkInfoLink_ != null) {
        if (unkInfoLink_ == null) {
          unkInfoLink_ = new global::QuadaVia.SecondChance.Rpc.Settings.Types.Component();
        }
        UnkInfoLink.MergeFrom(other.UnkInfoLink);
      }
      if (other.unkAllowButton_ != null) {
        if (unkAllowButton_ == null) {
          unkAllowButton_ = new global::QuadaVia.SecondChance.Rpc.Settings.Types.Component();
        }
        UnkAllowButton.MergeFrom(other.UnkAllowButton);
      }
      if (other.unkTurnBackTimeButton_ != null) {
        if (unkTurnBackTimeButton_ == null) {
          unkTurnBackTimeButton_ = new global::QuadaVia.SecondChance.Rpc.Settings.Types.Component();
        }
        UnkTurnBackTimeButton.MergeFrom(other.UnkTurnBackTimeButton);
      }
      if (other.unwindingPromptText_ != null) {
        if (unwindingPromptText_ == null) {
          unwindingPromptText_ = new global::QuadaVia.SecondChance.Rpc.Settings.Types.Component();
        }
        UnwindingPromptText.MergeFrom(other.UnwindingPromptText);
      }
      if (other.attachmentPromptText_ != null) {
        if (attachmentPromptText_ == null) {
          attachmentPromptText_ = new global::QuadaVia.SecondChance.Rpc.Settings.Types.Component();
        }
        AttachmentPromptText.MergeFrom(other.AttachmentPromptText);
      }
      // A merge can set the enum but never reset it: if other holds None (0), this instance keeps
      // its current value.
      if (other.ShowPromptOptions != 0) {
        ShowPromptOptions = other.ShowPromptOptions;
      }
      if (other.clientProxy_ != null) {
        if (clientProxy_ == null) {
          clientProxy_ = new global::QuadaVia.SecondChance.Rpc.Settings.Types.ClientProxy();
        }
        ClientProxy.MergeFrom(other.ClientProxy);
      }
      // Only true propagates. Merging from a message with Anonymize = false leaves a true here
      // unchanged, so a merge cannot clear a flag.
      if (other.Anonymize != false) {
        Anonymize = other.Anonymize;
      }
      if (other.PromptOnInternalHosts != false) {
        PromptOnInternalHosts = other.PromptOnInternalHosts;
      }
      if (other.PromptForPhishingTests != false) {
        PromptForPhishingTests = other.PromptForPhishingTests;
      }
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
      while ((tag = input.ReadTag()) != 0) {
        switch(tag) {
          default:
            // Tags for numbers this type does not know are skipped and not kept, so parsing and
            // re-writing drops them.
            input.SkipLastField();
            break;
          case 10: {
            // If the same component tag occurs more than once, ReadMessage merges each occurrence
            // into the one existing instance, so later occurrences override only the fields they
            // carry.
            if (badMessageBannerText_ == null) {
              badMessageBannerText_ = new global::QuadaVia.SecondChance.Rpc.Settings.Types.Component();
            }
            input.ReadMessage(badMessageBannerText_);
            break;
          }
          case 18: {
            if (badMessagePromptText_ == null) {
              badMessagePromptText_ = new global::QuadaVia.SecondChance.Rpc.Settings.Types.Component();
            }
            input.ReadMessage(badMessagePromptText_);
            break;
          }
          case 26: {
            if (badPunycodeText_ == null) {
              badPunycodeText_ = new global::QuadaVia.SecondChance.Rpc.Settings.Types.Component();
            }
            input.ReadMessage(badPunycodeText_);
            break;
          }
          case 34: {
            if (badReversePunycodeText_ == null) {
              badReversePunycodeText_ = new global::QuadaVia.SecondChance.Rpc.Settings.Types.Component();
            }
            input.ReadMessage(badReversePunycodeText_);
            break;
          }
          case 42: {
            if (badRememberCheckBox_ == null) {
              badRememberCheckBox_ = new global::QuadaVia.SecondChance.Rpc.Settings.Types.Component();
            }
            input.ReadMessage(badRememberCheckBox_);
            break;
          }
          case 50: {
            if (badInfoLink_ == null) {
              badInfoLink_ = new global::QuadaVia.SecondChance.Rpc.Settings.Types.Component();
            }
            input.ReadMessage(badInfoLink_);
            break;
          }
          case 58: {
            if (badAllowButton_ == null) {
              badAllowButton_ = new global::QuadaVia.SecondChance.Rpc.Settings.Types.Component();
            }
            input.ReadMessage(badAllowButton_);
            break;
          }
          case 66: {
            if (badTurnBackTimeButton_ == null) {
              badTurnBackTimeButton_ = new global::QuadaVia.SecondChance.Rpc.Settings.Types.Component();
            }
            input.ReadMessage(badTurnBackTimeButton_);
            break;
          }
          case 74: {
            if (unkMessageBannerText_ == null) {
              unkMessageBannerText_ = new global::QuadaVia.SecondChance.Rpc.Settings.Types.Component();
            }
            input.ReadMessage(unkMessageBannerText_);
            break;
          }
          case 82: {
            if (unkMessagePromptText_ == null) {
              unkMessagePromptText_ = new global::QuadaVia.SecondChance.Rpc.Settings.Types.Component();
            }
            input.ReadMessage(unkMessagePromptText_);
            break;
          }
          case 90: {
            if (unkPunycodeText_ == null) {
              unkPunycodeText_ = new global::QuadaVia.SecondChance.Rpc.Settings.Types.Component();
            }
            input.ReadMessage(unkPunycodeText_);
            break;
          }
          case 98: {
            if (unkReversePunycodeText_ == null) {
              unkReversePunycodeText_ = new global::QuadaVia.SecondChance.Rpc.Settings.Types.Component();
            }
            input.ReadMessage(unkReversePunycodeText_);
            break;
          }
          case 106: {
            if (unkRememberCheckBox_ == null) {
              unkRememberCheckBox_ = new global::QuadaVia.SecondChance.Rpc.Settings.Types.Component();
            }
            input.ReadMessage(unkRememberCheckBox_);
            break;
          }
          case 114: {
            if (unkInfoLink_ == null) {
              unkInfoLink_ = new global::QuadaVia.SecondChance.Rpc.Settings.Types.Component();
            }
            input.ReadMessage(unkInfoLink_);
            break;
          }
          case 122: {
            if (unkAllowButton_ == null) {
              unkAllowButton_ = new global::QuadaVia.SecondChance.Rpc.Settings.Types.Component();
            }
            input.ReadMessage(unkAllowButton_);
            break;
          }
          // 130 is the varint value of the two-byte tag for field 16, as ReadTag returns the
          // decoded number rather than raw bytes.
          case 130: {
            if (unkTurnBackTimeButton_ == null) {
              unkTurnBackTimeButton_ = new global::QuadaVia.SecondChance.Rpc.Settings.Types.Component();
            }
            input.ReadMessage(unkTurnBackTimeButton_);
            break;
          }
          case 136: {
            // The read integer is cast without range checks, so an unknown number such as 9 is
            // kept as an unnamed enum value and written back unchanged.
            showPromptOptions_ = (global::QuadaVia.SecondChance.Rpc.Settings.Types.ShowPromptOption) input.ReadEnum();
            break;
          }
          case 146: {
            if (clientProxy_ == null) {
              clientProxy_ = new global::QuadaVia.SecondChance.Rpc.Settings.Types.ClientProxy();
            }
            input.ReadMessage(clientProxy_);
            break;
          }
          case 152: {
            // Scalars are simply assigned, so when a flag appears twice the last occurrence wins.
            Anonymize = input.ReadBool();
            break;
          }
          case 160: {
            PromptOnInternalHosts = input.ReadBool();
            break;
          }
          case 168: {
            PromptForPhishingTests = input.ReadBool();
            break;
          }
          case 176: {
            UseOrion = input.ReadBool();
            break;
          }
          case 184: {
            UnwrapShorteners = input.ReadBool();
            break;
          }
          case 192: {
            UnwrapRewriters = input.ReadBool();
            break;
          }
          case 202: {
            // Tag 202 is field 25; it may arrive in any position in the input, since the switch
            // does not depend on order.
            if (unwindingPromptText_ == null) {
              unwindingPromptText_ = new global::QuadaVia.SecondChance.Rpc.Settings.Types.Component();
            }
            input.ReadMessage(unwindingPromptText_);
            break;
          }
          case 210: {
            if (attachmentPromptText_ == null) {
              attachmentPromptText_ = new global::QuadaVia.SecondChance.Rpc.Settings.Types.Component();
            }
            input.ReadMessage(attachmentPromptText_);
            break;
          }
        }
      }
    }

    #region Nested types
    /// <summary>Container for nested types declared in the Settings message type.</summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public static class Types {
      /// <summary>
      /// Nested message for one display element: three strings, a visibility flag and a URL string,
      /// all with empty or false defaults instead of null.
      /// </summary>
      public sealed class Component : pb::IMessage<Component> {
        private static readonly pb::MessageParser<Component> _parser = new pb::MessageParser<Component>(() => new Component());

        public const int TextFieldNumber = 1;
        /// <summary>
        /// Strings default to empty, and the setters reject null, so Text, ForegroundColor,
        /// BackgroundColor and Url are never null and the Length checks below are safe.
        /// </summary>
        private string text_ = "";

        public const int ForegroundColorFieldNumber = 2;
        private string foregroundColor_ = "";

        public const int BackgroundColorFieldNumber = 3;
        private string backgroundColor_ = "";

        public const int VisibleFieldNumber = 4;
        /// <summary>
        /// False by default; as with other flags, an explicit false is not written and cannot be
        /// told apart from absence after parsing.
        /// </summary>
        private bool visible_;

        public const int UrlFieldNumber = 5;
        private string url_ = "";

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        public static pb::MessageParser<Component> Parser { get { return _parser; } }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        public static pbr::MessageDescriptor Descriptor {
          // Found as nested type 0 of the Settings descriptor, so the order of nested types there
          // must match.
          get { return global::QuadaVia.SecondChance.Rpc.Settings.Descriptor.NestedTypes[0]; }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        pbr::MessageDescriptor pb::IMessage.Descriptor {
          get { return Descriptor; }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        public Component() {
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        public Component(Component other) : this() {
          text_ = other.text_;
          foregroundColor_ = other.foregroundColor_;
          backgroundColor_ = other.backgroundColor_;
          visible_ = other.visible_;
          url_ = other.url_;
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        public Component Clone() {
          return new Component(this);
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        public string Text {
          get { return text_; }
          set {
            // CheckNotNull throws ArgumentNullException for null; to clear a field, assign an
            // empty string instead.
            text_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
          }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        public string ForegroundColor {
          get { return foregroundColor_; }
          set {
            foregroundColor_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
          }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        public string BackgroundColor {
          get { return backgroundColor_; }
          set {
            backgroundColor_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
          }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        public bool Visible {
          get { return visible_; }
          set {
            visible_ = value;
          }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        public string Url {
          get { return url_; }
          set {
            url_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
          }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        public override bool Equals(object other) {
          // Any object that is not a Component becomes null here and so compares unequal.
          return Equals(other as Component);
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        public bool Equals(Component other) {
          if (ReferenceEquals(other, null)) {
            return false;
          }
          if (ReferenceEquals(other, this)) {
            return true;
          }
          // Uses string equality, which compares characters by ordinal value with case
          // sensitivity, so "Red" and "red" differ.
          if (Text != other.Text) return false;
          if (ForegroundColor != other.ForegroundColor) return false;
          if (BackgroundColor != other.BackgroundColor) return false;
          if (Visible != other.Visible) return false;
          if (Url != other.Url) return false;
          return true;
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        public override int GetHashCode() {
          int hash = 1;
          // Empty strings and false are skipped, so a default Component hashes to 1, matching what
          // its empty encoding would carry.
          if (Text.Length != 0) hash ^= Text.GetHashCode();
          if (ForegroundColor.Length != 0) hash ^= ForegroundColor.GetHashCode();
          if (BackgroundColor.Length != 0) hash ^= BackgroundColor.GetHashCode();
          if (Visible != false) hash ^= Visible.GetHashCode();
          if (Url.Length != 0) hash ^= Url.GetHashCode();
          return hash;
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        public override string ToString() {
          return pb::JsonFormatter.ToDiagnosticString(this);
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        public void WriteTo(pb::CodedOutputStream output) {
          if (Text.Length != 0) {
            output.WriteRawTag(10);
            output.WriteString(Text);
          }
          if (ForegroundColor.Length != 0) {
            output.WriteRawTag(18);
            output.WriteString(ForegroundColor);
          }
          if (BackgroundColor.Length != 0) {
            output.WriteRawTag(26);
            output.WriteString(BackgroundColor);
          }
          if (Visible != false) {
            // Field 4 with varint wire type 0 gives tag 32, and the bool follows as one byte.
            output.WriteRawTag(32);
            output.WriteBool(Visible);
          }
          if (Url.Length != 0) {
            output.WriteRawTag(42);
            output.WriteString(Url);
          }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        public int CalculateSize() {
          int size = 0;
          if (Text.Length != 0) {
            size += 1 + pb::CodedOutputStream.ComputeStringSize(Text);
          }
          if (ForegroundColor.Length != 0) {
            size += 1 + pb::CodedOutputStream.ComputeStringSize(ForegroundColor);
          }
          if (BackgroundColor.Length != 0) {
            size += 1 + pb::CodedOutputStream.ComputeStringSize(BackgroundColor);
          }
          if (Visible != false) {
            // One tag byte plus one value byte for a true Visible.
            size += 1 + 1;
          }
          if (Url.Length != 0) {
            size += 1 + pb::CodedOutputStream.ComputeStringSize(Url);
          }
          return size;
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        public void MergeFrom(Component other) {
          if (other == null) {
            return;
          }
          if (other.Text.Length != 0) {
            Text = other.Text;
          }
          if (other.ForegroundColor.Length != 0) {
            ForegroundColor = other.ForegroundColor;
          }
          if (other.BackgroundColor.Length != 0) {
            BackgroundColor = other.BackgroundColor;
          }
          if (other.Visible != false) {
            Visible = other.Visible;
          }
          if (other.Url.Length != 0) {
            Url = other.Url;
          }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        public void MergeFrom(pb::CodedInputStream input) {
          uint tag;
          while ((tag = input.ReadTag()) != 0) {
            switch(tag) {
              default:
                input.SkipLastField();
                break;
              case 10: {
                Text = input.ReadString();
                break;
              }
              case 18: {
                ForegroundColor = input.ReadString();
                break;
              }
              case 26: {
                BackgroundColor = input.ReadString();
                break;
              }
              case 32: {
                Visible = input.ReadBool();
                break;
              }
              case 42: {
                Url = input.ReadString();
                break;
              }
            }
          }
        }
      }

      /// <summary>
      /// Nested message with two string fields, both empty by default; an empty string counts as
      /// unset on the wire and in merges.
      /// </summary>
      public sealed class ClientProxy : pb::IMessage<ClientProxy> {
        private static readonly pb::MessageParser<ClientProxy> _parser = new pb::MessageParser<ClientProxy>(() => new ClientProxy());

        public const int UrlFieldNumber = 1;
        /// <summary>
        /// Url is independent of Port; nothing here combines the two strings.
        /// </summary>
        private string url_ = "";

        public const int PortFieldNumber = 2;
        /// <summary>
        /// The port is stored as text, not a number, so no range check happens in this type, and an
        /// empty string counts as unset.
        /// </summary>
        private string port_ = "";

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        public static pb::MessageParser<ClientProxy> Parser { get { return _parser; } }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        public static pbr::MessageDescriptor Descriptor {
          // Found as nested type 1 of the Settings descriptor, after Component.
          get { return global::QuadaVia.SecondChance.Rpc.Settings.Descriptor.NestedTypes[1]; }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        pbr::MessageDescriptor pb::IMessage.Descriptor {
          get { return Descriptor; }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        public ClientProxy() {
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        public ClientProxy(ClientProxy other) : this() {
          url_ = other.url_;
          port_ = other.port_;
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        public ClientProxy Clone() {
          return new ClientProxy(this);
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        public string Url {
          get { return url_; }
          set {
            // Rejects null with ArgumentNullException; use an empty string to clear.
            url_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
          }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        public string Port {
          get { return port_; }
          set {
            port_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
          }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        public override bool Equals(object other) {
          return Equals(other as ClientProxy);
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        public bool Equals(ClientProxy other) {
          if (ReferenceEquals(other, null)) {
            return false;
          }
          if (ReferenceEquals(other, this)) {
            return true;
          }
          // Both strings compared by ordinal value; "8080" and " 8080" are different ports here.
          if (Url != other.Url) return false;
          if (Port != other.Port) return false;
          return true;
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        public override int GetHashCode() {
          int hash = 1;
          // Empty strings are left out of the XOR, so an empty ClientProxy hashes to 1.
          if (Url.Length != 0) hash ^= Url.GetHashCode();
          if (Port.Length != 0) hash ^= Port.GetHashCode();
          return hash;
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        public override string ToString() {
          return pb::JsonFormatter.ToDiagnosticString(this);
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        public void WriteTo(pb::CodedOutputStream output) {
          // Tag 10 is field 1 and tag 18 is field 2, both length-delimited strings.
          if (Url.Length != 0) {
            output.WriteRawTag(10);
            output.WriteString(Url);
          }
          if (Port.Length != 0) {
            output.WriteRawTag(18);
            output.WriteString(Port);
          }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        public int CalculateSize() {
          // For example, Url = "h" and Port = "80" give (1 + 1 + 1) + (1 + 1 + 2) = 7 bytes.
          int size = 0;
          if (Url.Length != 0) {
            size += 1 + pb::CodedOutputStream.ComputeStringSize(Url);
          }
          if (Port.Length != 0) {
            size += 1 + pb::CodedOutputStream.ComputeStringSize(Port);
          }
          return size;
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        public void MergeFrom(ClientProxy other) {
          if (other == null) {
            return;
          }
          if (other.Url.Length != 0) {
            Url = other.Url;
          }
          if (other.Port.Length != 0) {
            Port = other.Port;
          }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        public void MergeFrom(pb::CodedInputStream input) {
          uint tag;
          while ((tag = input.ReadTag()) != 0) {
            switch(tag) {
              default:
                input.SkipLastField();
                break;
              case 10: {
                Url = input.ReadString();
                break;
              }
              case 18: {
                Port = input.ReadString();
                break;
              }
            }
          }
        }
      }

      /// <summary>
      /// Values for ShowPromptOptions; the attributes keep the names the descriptor and
      /// JsonFormatter use.
      /// </summary>
      public enum ShowPromptOption {
        /// <summary>
        /// Zero is the default: a message with None writes no field 17, and parsing input without
        /// it yields None.
        /// </summary>
        [pbr::OriginalName("NONE")] None = 0,
        [pbr::OriginalName("KNOWN_BAD_ONLY")] KnownBadOnly = 1,
        [pbr::OriginalName("KNOWN_BAD_AND_UNKNOWN")] KnownBadAndUnknown = 2,
        [pbr::OriginalName("ALL_LINKS")] AllLinks = 3,
        [pbr::OriginalName("OBSERVE_ONLY")] ObserveOnly = 4,
      }

    }
    #endregion

  }

}

#endregion Designer generated code
