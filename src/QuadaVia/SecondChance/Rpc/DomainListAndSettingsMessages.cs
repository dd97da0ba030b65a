#pragma warning disable CS1591, CS0612, CS3021
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace QuadaVia.SecondChance.Rpc {

  #region Messages
  /// <summary>
  /// Request for list of domains and if check is active.
  /// </summary>
  public sealed class GetDomainsListRequest : pb::IMessage<GetDomainsListRequest> {
    /// <summary>
    /// Shared parser; its factory creates a fresh empty message for each parse, so parsed instances
    /// never share state.
    /// </summary>
    private static readonly pb::MessageParser<GetDomainsListRequest> _parser = new pb::MessageParser<GetDomainsListRequest>(() => new GetDomainsListRequest());
    public static pb::MessageParser<GetDomainsListRequest> Parser { get { return _parser; } }

    public static pbr::MessageDescriptor Descriptor {
      // Index 8 into the file descriptor's message types; it must match this message's position in
      // the schema, or reflection and JSON formatting will describe the wrong type.
      get { return global::QuadaVia.SecondChance.Rpc.SecondchanceReflection.Descriptor.MessageTypes[8]; }
    }

    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    public GetDomainsListRequest() {
    }

    /// <summary>
    /// Copies the three numbers directly and clones the nested Filter, so editing the copy's filter
    /// leaves the source alone; a null filter stays null.
    /// </summary>
    public GetDomainsListRequest(GetDomainsListRequest other) : this() {
      accountid_ = other.accountid_;
      perpage_ = other.perpage_;
      page_ = other.page_;
      Filter = other.filter_ != null ? other.Filter.Clone() : null;
    }

    public GetDomainsListRequest Clone() {
      return new GetDomainsListRequest(this);
    }

    /// <summary>Field number for the "accountid" field.</summary>
    public const int AccountidFieldNumber = 1;
    /// <summary>
    /// Zero is the default: it is neither written nor hashed, so an explicit 0 cannot be told apart
    /// from an unset id.
    /// </summary>
    private uint accountid_;
    public uint Accountid {
      get { return accountid_; }
      set {
        accountid_ = value;
      }
    }

    /// <summary>Field number for the "perpage" field.</summary>
    public const int PerpageFieldNumber = 2;
    private uint perpage_;
    public uint Perpage {
      get { return perpage_; }
      set {
        perpage_ = value;
      }
    }

    /// <summary>Field number for the "page" field.</summary>
    public const int PageFieldNumber = 3;
    private uint page_;
    public uint Page {
      get { return page_; }
      set {
        page_ = value;
      }
    }

    /// <summary>Field number for the "filter" field.</summary>
    public const int FilterFieldNumber = 4;
    /// <summary>
    /// Null means no filter; the field then drops out of hashing and the encoded bytes, and Equals
    /// treats two null filters as equal.
    /// </summary>
    private global::QuadaVia.SecondChance.Rpc.Filter filter_;
    public global::QuadaVia.SecondChance.Rpc.Filter Filter {
      get { return filter_; }
      set {
        filter_ = value;
      }
    }

    public override bool Equals(object other) {
      return Equals(other as GetDomainsListRequest);
    }

    public bool Equals(GetDomainsListRequest other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      if (Accountid != other.Accountid) return false;
      if (Perpage != other.Perpage) return false;
      if (Page != other.Page) return false;
      // object.Equals handles null on either side: two nulls match, one null fails, otherwise
      // Filter.Equals compares status and pattern.
      if (!object.Equals(Filter, other.Filter)) return false;
      return true;
    }

    public override int GetHashCode() {
      // Starts at 1 and XORs in only non-default fields, so messages equal under Equals hash
      // alike. Because of the XOR, equal values cancel: Perpage 5 and Page 5 together add 5^5 = 0.
      int hash = 1;
      if (Accountid != 0) hash ^= Accountid.GetHashCode();
      if (Perpage != 0) hash ^= Perpage.GetHashCode();
      if (Page != 0) hash ^= Page.GetHashCode();
      if (filter_ != null) hash ^= Filter.GetHashCode();
      return hash;
    }

    public override string ToString() {
      return pb::JsonFormatter.ToDiagnosticString(this);
    }

    /// <summary>
    /// Fields are written in number order. Each raw tag is the field number shifted left three
    /// bits, ORed with the wire type. So 8, 16 and 24 are fields 1 to 3 as varints, and 34 is field
    /// 4 (32) with wire type 2, a length-prefixed message.
    /// </summary>
    public void WriteTo(pb::CodedOutputStream output) {
      if (Accountid != 0) {
        output.WriteRawTag(8);
        output.WriteUInt32(Accountid);
      }
      if (Perpage != 0) {
        output.WriteRawTag(16);
        output.WriteUInt32(Perpage);
      }
      if (Page != 0) {
        output.WriteRawTag(24);
        output.WriteUInt32(Page);
      }
      if (filter_ != null) {
        output.WriteRawTag(34);
        output.WriteMessage(Filter);
      }
    }

    /// <summary>
    /// Must count exactly the bytes WriteTo emits, since a parent message's length prefix comes
    /// from it. Every tag here fits in one byte, hence the 1 +. Example: Accountid 300 needs a
    /// two-byte varint, so it adds 3.
    /// </summary>
    public int CalculateSize() {
      int size = 0;
      if (Accountid != 0) {
        size += 1 + pb::CodedOutputStream.ComputeUInt32Size(Accountid);
      }
      if (Perpage != 0) {
        size += 1 + pb::CodedOutputStream.ComputeUInt32Size(Perpage);
      }
      if (Page != 0) {
        size += 1 + pb::CodedOutputStream.ComputeUInt32Size(Page);
      }
      if (filter_ != null) {
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(Filter);
      }
      return size;
    }

    /// <summary>
    /// Copies only fields that are non-default in other, so a zero there never clears a value here.
    /// A present filter is merged field by field into the existing Filter, or into a new one,
    /// rather than replacing it.
    /// </summary>
    public void MergeFrom(GetDomainsListRequest other) {
      if (other == null) {
        return;
      }
      if (other.Accountid != 0) {
        Accountid = other.Accountid;
      }
      if (other.Perpage != 0) {
        Perpage = other.Perpage;
      }
      if (other.Page != 0) {
        Page = other.Page;
      }
      if (other.filter_ != null) {
        if (filter_ == null) {
          filter_ = new global::QuadaVia.SecondChance.Rpc.Filter();
        }
        Filter.MergeFrom(other.Filter);
      }
    }

    public void MergeFrom(pb::CodedInputStream input) {
      uint tag;
      // ReadTag returns 0 at end of input, which ends the loop; tags not listed are skipped rather
      // than failing the parse.
      while ((tag = input.ReadTag()) != 0) {
        switch(tag) {
          default:
            input.SkipLastField();
            break;
          case 8: {
            Accountid = input.ReadUInt32();
            break;
          }
          case 16: {
            Perpage = input.ReadUInt32();
            break;
          }
          case 24: {
            Page = input.ReadUInt32();
            break;
          }
          // A repeated field 4 merges into the same Filter instead of replacing it, whereas
          // repeated scalar fields simply keep the last value read.
          case 34: {
            if (filter_ == null) {
              filter_ = new global::QuadaVia.SecondChance.Rpc.Filter();
            }
            input.ReadMessage(filter_);
            break;
          }
        }
      }
    }

  }

  /// <summary>
  /// Narrows a domain listing by a PromptStatus and a pattern string; both default to empty (0 and
  /// ""), and default values are left out of the encoding.
  /// </summary>
  public sealed class Filter : pb::IMessage<Filter> {
    private static readonly pb::MessageParser<Filter> _parser = new pb::MessageParser<Filter>(() => new Filter());
    public static pb::MessageParser<Filter> Parser { get { return _parser; } }

    public static pbr::MessageDescriptor Descriptor {
      get { return global::QuadaVia.SecondChance.Rpc.SecondchanceReflection.Descriptor.MessageTypes[9]; }
    }

    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    public Filter() {
    }

    public Filter(Filter other) : this() {
      status_ = other.status_;
      pattern_ = other.pattern_;
    }

    public Filter Clone() {
      return new Filter(this);
    }

    /// <summary>Field number for the "status" field.</summary>
    public const int StatusFieldNumber = 1;
    /// <summary>
    /// 0 is the enum's default value, so a status of 0 is never written and reads back as unset.
    /// </summary>
    private global::QuadaVia.SecondChance.Rpc.PromptStatus status_ = 0;
    public global::QuadaVia.SecondChance.Rpc.PromptStatus Status {
      get { return status_; }
      set {
        status_ = value;
      }
    }

    /// <summary>Field number for the "pattern" field.</summary>
    public const int PatternFieldNumber = 2;
    /// <summary>
    /// Starts as "" and the setter rejects null, so Pattern is never null; the Length checks in
    /// hashing, writing and merging rely on this.
    /// </summary>
    private string pattern_ = "";
    public string Pattern {
      get { return pattern_; }
      set {
        pattern_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }

    public override bool Equals(object other) {
      return Equals(other as Filter);
    }

    public bool Equals(Filter other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      if (Status != other.Status) return false;
      if (Pattern != other.Pattern) return false;
      return true;
    }

    public override int GetHashCode() {
      int hash = 1;
      if (Status != 0) hash ^= Status.GetHashCode();
      // An empty pattern is left out, so a default Filter hashes to 1, the same as a new
      // GetDomainsListRequest with nothing set.
      if (Pattern.Length != 0) hash ^= Pattern.GetHashCode();
      return hash;
    }

    public override string ToString() {
      return pb::JsonFormatter.ToDiagnosticString(this);
    }

    public void WriteTo(pb::CodedOutputStream output) {
      if (Status != 0) {
        output.WriteRawTag(8);
        output.WriteEnum((int) Status);
      }
      if (Pattern.Length != 0) {
        // 18 is field 2 with wire type 2, written as a length prefix followed by the UTF-8 bytes.
        output.WriteRawTag(18);
        output.WriteString(Pattern);
      }
    }

    public int CalculateSize() {
      int size = 0;
      if (Status != 0) {
        size += 1 + pb::CodedOutputStream.ComputeEnumSize((int) Status);
      }
      if (Pattern.Length != 0) {
        size += 1 + pb::CodedOutputStream.ComputeStringSize(Pattern);
      }
      return size;
    }

    public void MergeFrom(Filter other) {
      if (other == null) {
        return;
      }
      if (other.Status != 0) {
        Status = other.Status;
      }
      if (other.Pattern.Length != 0) {
        Pattern = other.Pattern;
      }
    }

    public void MergeFrom(pb::CodedInputStream input) {
      uint tag;
      while ((tag = input.ReadTag()) != 0) {
        switch(tag) {
          default:
            input.SkipLastField();
            break;
          case 8: {
            // Casts and stores straight into the field, so a number with no named enum value is
            // kept as that number rather than rejected.
            status_ = (global::QuadaVia.SecondChance.Rpc.PromptStatus) input.ReadEnum();
            break;
          }
          case 18: {
            Pattern = input.ReadString();
            break;
          }
        }
      }
    }

  }

  /// <summary>
  /// Pairs a domain string with a PromptStatus. The string property is named Domain_ because C#
  /// forbids a member sharing its enclosing type's name.
  /// </summary>
  public sealed class Domain : pb::IMessage<Domain> {
    private static readonly pb::MessageParser<Domain> _parser = new pb::MessageParser<Domain>(() => new Domain());
    public static pb::MessageParser<Domain> Parser { get { return _parser; } }

    public static pbr::MessageDescriptor Descriptor {
      get { return global::QuadaVia.SecondChance.Rpc.SecondchanceReflection.Descriptor.MessageTypes[10]; }
    }

    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    public Domain() {
    }

    public Domain(Domain other) : this() {
      domain_ = other.domain_;
      status_ = other.status_;
    }

    public Domain Clone() {
      return new Domain(this);
    }

    /// <summary>Field number for the "domain" field.</summary>
    public const int Domain_FieldNumber = 1;
    /// <summary>
    /// Never null: it starts as "" and the setter rejects null, which the Length checks below
    /// depend on.
    /// </summary>
    private string domain_ = "";
    public string Domain_ {
      get { return domain_; }
      set {
        domain_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }

    /// <summary>Field number for the "status" field.</summary>
    public const int StatusFieldNumber = 2;
    private global::QuadaVia.SecondChance.Rpc.PromptStatus status_ = 0;
    public global::QuadaVia.SecondChance.Rpc.PromptStatus Status {
      get { return status_; }
      set {
        status_ = value;
      }
    }

    public override bool Equals(object other) {
      return Equals(other as Domain);
    }

    public bool Equals(Domain other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      if (Domain_ != other.Domain_) return false;
      if (Status != other.Status) return false;
      return true;
    }

    public override int GetHashCode() {
      int hash = 1;
      // Only non-default fields are hashed; a default Domain hashes to 1.
      if (Domain_.Length != 0) hash ^= Domain_.GetHashCode();
      if (Status != 0) hash ^= Status.GetHashCode();
      return hash;
    }

    public override string ToString() {
      return pb::JsonFormatter.ToDiagnosticString(this);
    }

    public void WriteTo(pb::CodedOutputStream output) {
      if (Domain_.Length != 0) {
        // 10 is field 1 with wire type 2 (a length-prefixed string), and 16 below is field 2 as a
        // varint.
        output.WriteRawTag(10);
        output.WriteString(Domain_);
      }
      if (Status != 0) {
        output.WriteRawTag(16);
        output.WriteEnum((int) Status);
      }
    }

    public int CalculateSize() {
      int size = 0;
      if (Domain_.Length != 0) {
        size += 1 + pb::CodedOutputStream.ComputeStringSize(Domain_);
      }
      if (Status != 0) {
        size += 1 + pb::CodedOutputStream.ComputeEnumSize((int) Status);
      }
      return size;
    }

    public void MergeFrom(Domain other) {
      if (other == null) {
        return;
      }
      // An empty domain or zero status in other leaves this message's value unchanged.
      if (other.Domain_.Length != 0) {
        Domain_ = other.Domain_;
      }
      if (other.Status != 0) {
        Status = other.Status;
      }
    }

    public void MergeFrom(pb::CodedInputStream input) {
      uint tag;
      while ((tag = input.ReadTag()) != 0) {
        switch(tag) {
          default:
            input.SkipLastField();
            break;
          case 10: {
            Domain_ = input.ReadString();
            break;
          }
          case 16: {
            // As in Filter, the raw enum number is stored without checking it against the named
            // values.
            status_ = (global::QuadaVia.SecondChance.Rpc.PromptStatus) input.ReadEnum();
            break;
          }
        }
      }
    }

  }

  /// <summary>
  /// Holds a single repeated Domain field; DomainListResponse nests it as its field 1.
  /// </summary>
  public sealed class DomainList : pb::IMessage<DomainList> {
    private static readonly pb::MessageParser<DomainList> _parser = new pb::MessageParser<DomainList>(() => new DomainList());
    public static pb::MessageParser<DomainList> Parser { get { return _parser; } }

    public static pbr::MessageDescriptor Descriptor {
      get { return global::QuadaVia.SecondChance.Rpc.SecondchanceReflection.Descriptor.MessageTypes[11]; }
    }

    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    public DomainList() {
    }

    /// <summary>
    /// Clones the repeated field, so adding or removing entries in the copy does not change the
    /// source list.
    /// </summary>
    public DomainList(DomainList other) : this() {
      domains_ = other.domains_.Clone();
    }

    public DomainList Clone() {
      return new DomainList(this);
    }

    /// <summary>Field number for the "domains" field.</summary>
    public const int DomainsFieldNumber = 1;
    /// <summary>
    /// Codec for field 1 with tag 10 (wire type 2): each Domain is written as its own tagged,
    /// length-prefixed record and read back through Domain.Parser.
    /// </summary>
    private static readonly pb::FieldCodec<global::QuadaVia.SecondChance.Rpc.Domain> _repeated_domains_codec
        = pb::FieldCodec.ForMessage(10, global::QuadaVia.SecondChance.Rpc.Domain.Parser);
    /// <summary>
    /// Readonly and never null; callers change the list's contents through Domains and cannot
    /// replace the list itself.
    /// </summary>
    private readonly pbc::RepeatedField<global::QuadaVia.SecondChance.Rpc.Domain> domains_ = new pbc::RepeatedField<global::QuadaVia.SecondChance.Rpc.Domain>();
    public pbc::RepeatedField<global::QuadaVia.SecondChance.Rpc.Domain> Domains {
      get { return domains_; }
    }

    public override bool Equals(object other) {
      return Equals(other as DomainList);
    }

    public bool Equals(DomainList other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      // RepeatedField equality compares count and elements in order, so the same domains in a
      // different order are not equal.
      if(!domains_.Equals(other.domains_)) return false;
      return true;
    }

    public override int GetHashCode() {
      int hash = 1;
      hash ^= domains_.GetHashCode();
      return hash;
    }

    public override string ToString() {
      return pb::JsonFormatter.ToDiagnosticString(this);
    }

    public void WriteTo(pb::CodedOutputStream output) {
      // An empty list writes nothing. Three domains write three separate tag-10 records.
      domains_.WriteTo(output, _repeated_domains_codec);
    }

    public int CalculateSize() {
      int size = 0;
      size += domains_.CalculateSize(_repeated_domains_codec);
      return size;
    }

    public void MergeFrom(DomainList other) {
      if (other == null) {
        return;
      }
      // Appends other's entries after the current ones; duplicates are kept and nothing is
      // replaced or removed.
      domains_.Add(other.domains_);
    }

    public void MergeFrom(pb::CodedInputStream input) {
      uint tag;
      while ((tag = input.ReadTag()) != 0) {
        switch(tag) {
          default:
            input.SkipLastField();
            break;
          case 10: {
            // Each tag-10 occurrence appends one parsed Domain, so entries spread through the
            // stream accumulate in arrival order.
            domains_.AddEntriesFrom(input, _repeated_domains_codec);
            break;
          }
        }
      }
    }

  }

  /// <summary>
  /// Response of list of domains, current page and total pages.
  /// </summary>
  public sealed class DomainListResponse : pb::IMessage<DomainListResponse> {
    private static readonly pb::MessageParser<DomainListResponse> _parser = new pb::MessageParser<DomainListResponse>(() => new DomainListResponse());
    public static pb::MessageParser<DomainListResponse> Parser { get { return _parser; } }

    public static pbr::MessageDescriptor Descriptor {
      get { return global::QuadaVia.SecondChance.Rpc.SecondchanceReflection.Descriptor.MessageTypes[12]; }
    }

    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    public DomainListResponse() {
    }

    public DomainListResponse(DomainListResponse other) : this() {
      // Clones the nested DomainList, which in turn clones its repeated field; a null list stays
      // null.
      Domains = other.domains_ != null ? other.Domains.Clone() : null;
      page_ = other.page_;
      totalpages_ = other.totalpages_;
    }

    public DomainListResponse Clone() {
      return new DomainListResponse(this);
    }

    /// <summary>Field number for the "domains" field.</summary>
    public const int DomainsFieldNumber = 1;
    /// <summary>
    /// Null means no list was set. That differs from an empty DomainList, which is still written as
    /// field 1 with zero length.
    /// </summary>
    private global::QuadaVia.SecondChance.Rpc.DomainList domains_;
    public global::QuadaVia.SecondChance.Rpc.DomainList Domains {
      get { return domains_; }
      set {
        domains_ = value;
      }
    }

    /// <summary>Field number for the "page" field.</summary>
    public const int PageFieldNumber = 2;
    /// <summary>
    /// Page and Totalpages are plain counters; 0 for either is omitted from the encoding like any
    /// default.
    /// </summary>
    private uint page_;
    public uint Page {
      get { return page_; }
      set {
        page_ = value;
      }
    }

    /// <summary>Field number for the "totalpages" field.</summary>
    public const int TotalpagesFieldNumber = 3;
    private uint totalpages_;
    public uint Totalpages {
      get { return totalpages_; }
      set {
        totalpages_ = value;
      }
    }

    public override bool Equals(object other) {
      return Equals(other as DomainListResponse);
    }

    public bool Equals(DomainListResponse other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      // Compares the nested lists by value through DomainList.Equals, with null handling as in
      // GetDomainsListRequest.
      if (!object.Equals(Domains, other.Domains)) return false;
      if (Page != other.Page) return false;
      if (Totalpages != other.Totalpages) return false;
      return true;
    }

    public override int GetHashCode() {
      int hash = 1;
      if (domains_ != null) hash ^= Domains.GetHashCode();
      if (Page != 0) hash ^= Page.GetHashCode();
      if (Totalpages != 0) hash ^= Totalpages.GetHashCode();
      return hash;
    }

    public override string ToString() {
      return pb::JsonFormatter.ToDiagnosticString(this);
    }

    public void WriteTo(pb::CodedOutputStream output) {
      if (domains_ != null) {
        output.WriteRawTag(10);
        output.WriteMessage(Domains);
      }
      if (Page != 0) {
        output.WriteRawTag(16);
        output.WriteUInt32(Page);
      }
      if (Totalpages != 0) {
        output.WriteRawTag(24);
        output.WriteUInt32(Totalpages);
      }
    }

    public int CalculateSize() {
      int size = 0;
      if (domains_ != null) {
        // A non-null but empty DomainList still costs 2 bytes: the tag plus a zero length prefix.
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(Domains);
      }
      if (Page != 0) {
        size += 1 + pb::CodedOutputStream.ComputeUInt32Size(Page);
      }
      if (Totalpages != 0) {
        size += 1 + pb::CodedOutputStream.ComputeUInt32Size(Totalpages);
      }
      return size;
    }

    public void MergeFrom(DomainListResponse other) {
      if (other == null) {
        return;
      }
      // Merging appends other's domains to the existing list rather than replacing it, since
      // DomainList.MergeFrom adds entries.
      if (other.domains_ != null) {
        if (domains_ == null) {
          domains_ = new global::QuadaVia.SecondChance.Rpc.DomainList();
        }
        Domains.MergeFrom(other.Domains);
      }
      if (other.Page != 0) {
        Page = other.Page;
      }
      if (other.Totalpages != 0) {
        Totalpages = other.Totalpages;
      }
    }

    public void MergeFrom(pb::CodedInputStream input) {
      uint tag;
      while ((tag = input.ReadTag()) != 0) {
        switch(tag) {
          default:
            input.SkipLastField();
            break;
          case 10: {
            // Several field-1 records in one stream all read into the same DomainList, so their
            // domains concatenate.
            if (domains_ == null) {
              domains_ = new global::QuadaVia.SecondChance.Rpc.DomainList();
            }
            input.ReadMessage(domains_);
            break;
          }
          case 16: {
            Page = input.ReadUInt32();
            break;
          }
          case 24: {
            Totalpages = input.ReadUInt32();
            break;
          }
        }
      }
    }

  }

  /// <summary>
  /// Carries only an account id. With Accountid 0 it encodes to zero bytes and parses back equal to
  /// a new instance.
  /// </summary>
  public sealed class GetSettingsRequest : pb::IMessage<GetSettingsRequest> {
    private static readonly pb::MessageParser<GetSettingsRequest> _parser = new pb::MessageParser<GetSettingsRequest>(() => new GetSettingsRequest());
    public static pb::MessageParser<GetSettingsRequest> Parser { get { return _parser; } }

    public static pbr::MessageDescriptor Descriptor {
      get { return global::QuadaVia.SecondChance.Rpc.SecondchanceReflection.Descriptor.MessageTypes[13]; }
    }

    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    public GetSettingsRequest() {
    }

    public GetSettingsRequest(GetSettingsRequest other) : this() {
      accountid_ = other.accountid_;
    }

    public GetSettingsRequest Clone() {
      return new GetSettingsRequest(this);
    }

    /// <summary>Field number for the "accountid" field.</summary>
    public const int AccountidFieldNumber = 1;
    private uint accountid_;
    public uint Accountid {
      get { return accountid_; }
      set {
        accountid_ = value;
      }
    }

    public override bool Equals(object other) {
      return Equals(other as GetSettingsRequest);
    }

    public bool Equals(GetSettingsRequest other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      if (Accountid != other.Accountid) return false;
      return true;
    }

    public override int GetHashCode() {
      int hash = 1;
      // A default request hashes to 1; any non-zero id is XORed in.
      if (Accountid != 0) hash ^= Accountid.GetHashCode();
      return hash;
    }

    public override string ToString() {
      return pb::JsonFormatter.ToDiagnosticString(this);
    }

    public void WriteTo(pb::CodedOutputStream output) {
      if (Accountid != 0) {
        output.WriteRawTag(8);
        output.WriteUInt32(Accountid);
      }
    }

    public int CalculateSize() {
      int size = 0;
      if (Accountid != 0) {
        size += 1 + pb::CodedOutputStream.ComputeUInt32Size(Accountid);
      }
      return size;
    }

    public void MergeFrom(GetSettingsRequest other) {
      if (other == null) {
        return;
      }
      if (other.Accountid != 0) {
        Accountid = other.Accountid;
      }
    }

    public void MergeFrom(pb::CodedInputStream input) {
      uint tag;
      while ((tag = input.ReadTag()) != 0) {
        switch(tag) {
          default:
            input.SkipLastField();
            break;
          case 8: {
            // If field 1 appears more than once, the last value read wins.
            Accountid = input.ReadUInt32();
            break;
          }
        }
      }
    }

  }

  #endregion

}

#endregion Designer generated code
