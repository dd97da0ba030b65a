/*
 * Holds the client's persisted settings as one XML-serializable object. It covers service
 * endpoints and tokens, licensing and version state, feature switches, and the text, Fgc/Bgc,
 * visibility and URL of each element shown on the link prompts, in Bad, Unk, Unwinding and
 * Attachment groups. The constructor fills in defaults, and XmlSerializer then overwrites only the
 * elements present in the XML, so a partial settings file still yields a fully populated object.
 * ToXmlString and FromXmlString are the two ends of that round trip, and Clone chains them to make
 * an independent copy. The prompt choice is held in a private int and exposed through an
 * enum-typed wrapper property.
 */
using QuadaVia.SecondChance.Arsenal.Logging;
using System;
using System.ComponentModel.Design;
using System.IO;
using System.Xml;
using System.Xml.Serialization;

namespace QuadaVia.SecondChance.Arsenal.Configuration
{
    /// <summary>
    /// XmlRoot fixes the root element name separately from the class name, and FromXmlString
    /// accepts only documents whose root carries that name. XmlSerializer also needs the public
    /// parameterless constructor and public read/write properties that follow.
    /// </summary>
    [Serializable()]
    [XmlRoot("IXDANIXConfig")]
    public class IXDANIXConfig
    {
        /// <summary>
        /// XmlSerializer calls this constructor before reading any element, so each value set here
        /// is the fallback for an element missing from the XML. Properties not assigned here
        /// (DownloadUrl, ClientProxyUrl, PromptOnInternalHosts, PromptForPhishingTests) start as
        /// null or false instead.
        /// </summary>
        public IXDANIXConfig()
        {
            ByPass = false;
            LicenseKey = string.Empty;
            EndPointId = 0;
            // IsVerified and IsNewVersionAvailable start false, and nothing in this class changes
            // them after construction; only callers flip them.
            IsVerified = false;
            IsNewVersionAvailable = false;
            // ProductVersion is a plain string, so "0.0.0" is neither parsed nor compared anywhere
            // in this class.
            ProductVersion = "0.0.0";
            SystemUser = string.Empty;
            OsFriendlyName = string.Empty;
            Channel = string.Empty;
            CTE = false;
            // The API and update hosts are stored with no scheme, and each port is kept as a
            // separate string, "5000", so callers must join host and port themselves. Both pairs
            // share the same defaults but can be changed independently.
            ApiBaseURL = "client.service.example";
            ApiPort = "5000";
            // The token and expiry fields are kept as raw strings; this class never parses the
            // expiry values or checks them against the clock.
            AuthToken = "";
            AuthTokenExpiresAt = "";
            AuthRefreshToken = "";
            AuthTokenRefreshExpiresAt = "";
            UpdateBaseURL = "client.service.example";
            UpdatePort = "5000";
            AutoUpdate = true;

            // Each displayed element has five settings in the same order: Text, Fgc, Bgc, Visible
            // and Url. In the Bad group, colours and URLs default to empty strings, and every
            // element starts visible except the remember check box and the info link.
            BadMessageBannerText = "Second Chance Warning";
            BadMessageBannerFgc = "";
            BadMessageBannerBgc = "";
            BadMessageBannerVisible = true;
            BadMessageBannerUrl = "";

            BadMessagePromptText = "This is a known bad URL, are you REALLY sure want to proceed with opening the link below?";
            BadMessagePromptFgc = "";
            BadMessagePromptBgc = "";
            BadMessagePromptVisible = true;
            BadMessagePromptUrl = "";

            BadPunycodeText = "This is a dangerous link pretending to be to:";
            BadPunycodeFgc = "";
            BadPunycodeBgc = "";
            BadPunycodeVisible = true;
            BadPunycodeUrl = "";

            BadReversePunycodeText = "This is a dangerous link actually going to:";
            BadReversePunycodeFgc = "";
            BadReversePunycodeBgc = "";
            BadReversePunycodeVisible = true;
            BadReversePunycodeUrl = "";

            BadRememberCheckBoxText = "Remember";
            BadRememberCheckBoxFgc = "";
            BadRememberCheckBoxBgc = "";
            BadRememberCheckBoxVisible = false;
            BadRememberCheckBoxUrl = "";

            BadInfoLinkText = "";
            BadInfoLinkFgc = "";
            BadInfoLinkBgc = "";
            BadInfoLinkVisible = false;
            BadInfoLinkUrl = "";

            // The allow buttons use ForeColor and BackColor where every other element uses Fgc and
            // Bgc. Their XML element names follow the property names, so a hand-edited settings
            // file must spell them that way in both groups.
            BadAllowButtonText = "Yes";
            BadAllowButtonForeColor = "";
            BadAllowButtonBackColor = "";
            BadAllowButtonVisible = true;
            BadAllowButtonUrl = "";

            BadTurnBackTimeButtonText = "No";
            BadTurnBackTimeButtonFgc = "";
            BadTurnBackTimeButtonBgc = "";
            BadTurnBackTimeButtonVisible = true;
            BadTurnBackTimeButtonUrl = "";

            // The Unk group mirrors the Bad group element for element, with the same visibility
            // defaults; only some of the texts differ.
            UnkMessageBannerText = "Second Chance Alert";
            UnkMessageBannerFgc = "";
            UnkMessageBannerBgc = "";
            UnkMessageBannerVisible = true;
            UnkMessageBannerUrl = "";

            UnkMessagePromptText = "Do you want to proceed with opening the link below?";
            UnkMessagePromptFgc = "";
            UnkMessagePromptBgc = "";
            UnkMessagePromptVisible = true;
            UnkMessagePromptUrl = "";

            UnkPunycodeText = "This is a potentially dangerous link pretending to be to:";
            UnkPunycodeFgc = "";
            UnkPunycodeBgc = "";
            UnkPunycodeVisible = true;
            UnkPunycodeUrl = "";

            UnkReversePunycodeText = "This is a potentially dangerous link actually going to:";
            UnkReversePunycodeFgc = "";
            UnkReversePunycodeBgc = "";
            UnkReversePunycodeVisible = true;
            UnkReversePunycodeUrl = "";

            UnkRememberCheckBoxText = "Remember";
            UnkRememberCheckBoxFgc = "";
            UnkRememberCheckBoxBgc = "";
            UnkRememberCheckBoxVisible = false;
            UnkRememberCheckBoxUrl = "";

            UnkInfoLinkText = "";
            UnkInfoLinkFgc = "";
            UnkInfoLinkBgc = "";
            UnkInfoLinkVisible = false;
            UnkInfoLinkUrl = "";

            UnkAllowButtonText = "Yes";
            UnkAllowButtonForeColor = "";
            UnkAllowButtonBackColor = "";
            UnkAllowButtonVisible = true;
            UnkAllowButtonUrl = "";

            UnkTurnBackTimeButtonText = "No";
            UnkTurnBackTimeButtonFgc = "";
            UnkTurnBackTimeButtonBgc = "";
            UnkTurnBackTimeButtonVisible = true;
            UnkTurnBackTimeButtonUrl = "";

            // Unwinding and Attachment each have a single prompt element rather than a full group,
            // with the same five settings and visible by default.
            UnwindingPromptText = "We've decoded this link for you. It actually takes you to:";
            UnwindingPromptFgc = "";
            UnwindingPromptBgc = "";
            UnwindingPromptVisible = true;
            UnwindingPromptUrl = "";

            AttachmentPromptText = "This attachment was downloaded from your email. The link you clicked will take you to:";
            AttachmentPromptFgc = "";
            AttachmentPromptBgc = "";
            AttachmentPromptVisible = true;
            AttachmentPromptUrl = "";

            // Of the four feature switches, only Anonymize starts off; UseOrion, UnwrapRewriters
            // and UnwrapShorteners start on.
            Anonymize = false;
            UseOrion = true;
            UnwrapRewriters = true;
            UnwrapShorteners = true;
            SettingsEtag = string.Empty;
            // This writes the private int directly. When read through ShowPromptOptionEnum, the
            // value 2 is cast to ShowPromptOptionsEnum with no range check.
            ShowPromptOption = 2;
        }

        [XmlElement("Channel", DataType = "string")]
        public string Channel { get; set; }

        /// <summary>
        /// DataType "boolean" maps to xs:boolean. The serializer writes true or false and reads
        /// true, false, 1 or 0; any other text makes deserialization fail.
        /// </summary>
        [XmlElement("ByPass", DataType = "boolean")]
        public bool ByPass { get; set; }

        [XmlElement("CTE", DataType = "boolean")]
        public bool CTE { get; set; }


        [XmlElement("OsFriendlyName", DataType = "string")]
        public string OsFriendlyName { get; set; }

        [XmlElement("ApiBaseURL", DataType = "string")]
        public string ApiBaseURL { get; set; }

        [XmlElement("ApiPort", DataType = "string")]
        public string ApiPort { get; set; }

        /// <summary>
        /// This is initialized inline rather than in the constructor, so both a new instance and an
        /// XML document lacking this element carry a default LoggerConfig. When the element is
        /// present, the serializer builds a fresh LoggerConfig from it through that type's own XML
        /// mapping and assigns it here.
        /// </summary>
        [XmlElement("LoggerConfig", Type = typeof(LoggerConfig))]
        public LoggerConfig LoggerConfig { get; set; } = new LoggerConfig();

        [XmlElement("AutoUpdate", DataType = "boolean")]
        public bool AutoUpdate { get; set; }

        [XmlElement("AuthToken", DataType = "string")]
        public string AuthToken { get; set; }

        [XmlElement("AuthTokenExpiresAt", DataType = "string")]
        public string AuthTokenExpiresAt { get; set; }

        [XmlElement("AuthRefreshToken", DataType = "string")]
        public string AuthRefreshToken { get; set; }

        [XmlElement("AuthTokenRefreshExpiresAt", DataType = "string")]
        public string AuthTokenRefreshExpiresAt { get; set; }

        [XmlElement("UpdateBaseURL", DataType = "string")]
        public string UpdateBaseURL { get; set; }

        [XmlElement("UpdatePort", DataType = "string")]
        public string UpdatePort { get; set; }

        [XmlElement("BadMessageBannerText", DataType = "string")]
        public string BadMessageBannerText { get; set; }

        [XmlElement("BadMessageBannerFgc", DataType = "string")]
        public string BadMessageBannerFgc { get; set; }

        [XmlElement("BadMessageBannerBgc", DataType = "string")]
        public string BadMessageBannerBgc { get; set; }

        [XmlElement("BadMessageBannerVisible", DataType = "boolean")]
        public bool BadMessageBannerVisible { get; set; }

        [XmlElement("BadMessageBannerUrl", DataType = "string")]
        public string BadMessageBannerUrl { get; set; }

        [XmlElement("BadMessagePromptText", DataType = "string")]
        public string BadMessagePromptText { get; set; }

        [XmlElement("BadMessagePromptFgc", DataType = "string")]
        public string BadMessagePromptFgc { get; set; }

        [XmlElement("BadMessagePromptBgc", DataType = "string")]
        public string BadMessagePromptBgc { get; set; }

        [XmlElement("BadMessagePromptVisible", DataType = "boolean")]
        public bool BadMessagePromptVisible { get; set; }

        [XmlElement("BadMessagePromptUrl", DataType = "string")]
        public string BadMessagePromptUrl { get; set; }

        [XmlElement("BadPunycodeText", DataType = "string")]
        public string BadPunycodeText { get; set; }

        [XmlElement("BadPunycodeFgc", DataType = "string")]
        public string BadPunycodeFgc { get; set; }

        [XmlElement("BadPunycodeBgc", DataType = "string")]
        public string BadPunycodeBgc { get; set; }

        [XmlElement("BadPunycodeVisible", DataType = "boolean")]
        public bool BadPunycodeVisible { get; set; }

        [XmlElement("BadPunycodeUrl", DataType = "string")]
        public string BadPunycodeUrl { get; set; }

        [XmlElement("BadReversePunycodeText", DataType = "string")]
        public string BadReversePunycodeText { get; set; }

        [XmlElement("BadReversePunycodeFgc", DataType = "string")]
        public string BadReversePunycodeFgc { get; set; }

        [XmlElement("BadReversePunycodeBgc", DataType = "string")]
        public string BadReversePunycodeBgc { get; set; }

        [XmlElement("BadReversePunycodeVisible", DataType = "boolean")]
        public bool BadReversePunycodeVisible { get; set; }

        [XmlElement("BadReversePunycodeUrl", DataType = "string")]
        public string BadReversePunycodeUrl { get; set; }

        [XmlElement("BadRememberCheckBoxText", DataType = "string")]
        public string BadRememberCheckBoxText { get; set; }

        [XmlElement("BadRememberCheckBoxFgc", DataType = "string")]
        public string BadRememberCheckBoxFgc { get; set; }

        [XmlElement("BadRememberCheckBoxBgc", DataType = "string")]
        public string BadRememberCheckBoxBgc { get; set; }

        [XmlElement("BadRememberCheckBoxVisible", DataType = "boolean")]
        public bool BadRememberCheckBoxVisible { get; set; }

        [XmlElement("BadRememberCheckBoxUrl", DataType = "string")]
        public string BadRememberCheckBoxUrl { get; set; }

        [XmlElement("BadInfoLinkText", DataType = "string")]
        public string BadInfoLinkText { get; set; }

        [XmlElement("BadInfoLinkFgc", DataType = "string")]
        public string BadInfoLinkFgc { get; set; }

        [XmlElement("BadInfoLinkBgc", DataType = "string")]
        public string BadInfoLinkBgc { get; set; }

        [XmlElement("BadInfoLinkVisible", DataType = "boolean")]
        public bool BadInfoLinkVisible { get; set; }

        [XmlElement("BadInfoLinkUrl", DataType = "string")]
        public string BadInfoLinkUrl { get; set; }

        [XmlElement("BadAllowButtonText", DataType = "string")]
        public string BadAllowButtonText { get; set; }

        [XmlElement("BadAllowButtonForeColor", DataType = "string")]
        public string BadAllowButtonForeColor { get; set; }

        [XmlElement("BadAllowButtonBackColor", DataType = "string")]
        public string BadAllowButtonBackColor { get; set; }

        [XmlElement("BadAllowButtonVisible", DataType = "boolean")]
        public bool BadAllowButtonVisible { get; set; }

        [XmlElement("BadAllowButtonUrl", DataType = "string")]
        public string BadAllowButtonUrl { get; set; }

        [XmlElement("BadTurnBackTimeButtonText", DataType = "string")]
        public string BadTurnBackTimeButtonText { get; set; }

        [XmlElement("BadTurnBackTimeButtonFgc", DataType = "string")]
        public string BadTurnBackTimeButtonFgc { get; set; }

        [XmlElement("BadTurnBackTimeButtonBgc", DataType = "string")]
        public string BadTurnBackTimeButtonBgc { get; set; }

        [XmlElement("BadTurnBackTimeButtonVisible", DataType = "boolean")]
        public bool BadTurnBackTimeButtonVisible { get; set; }

        [XmlElement("BadTurnBackTimeButtonUrl", DataType = "string")]
        public string BadTurnBackTimeButtonUrl { get; set; }


        [XmlElement("UnkMessageBannerText", DataType = "string")]
        public string UnkMessageBannerText { get; set; }

        [XmlElement("UnkMessageBannerFgc", DataType = "string")]
        public string UnkMessageBannerFgc { get; set; }

        [XmlElement("UnkMessageBannerBgc", DataType = "string")]
        public string UnkMessageBannerBgc { get; set; }

        [XmlElement("UnkMessageBannerVisible", DataType = "boolean")]
        public bool UnkMessageBannerVisible { get; set; }

        [XmlElement("UnkMessageBannerUrl", DataType = "string")]
        public string UnkMessageBannerUrl { get; set; }

        [XmlElement("UnkMessagePromptText", DataType = "string")]
        public string UnkMessagePromptText { get; set; }

        [XmlElement("UnkMessagePromptFgc", DataType = "string")]
        public string UnkMessagePromptFgc { get; set; }

        [XmlElement("UnkMessagePromptBgc", DataType = "string")]
        public string UnkMessagePromptBgc { get; set; }

        [XmlElement("UnkMessagePromptVisible", DataType = "boolean")]
        public bool UnkMessagePromptVisible { get; set; }

        [XmlElement("UnkMessagePromptUrl", DataType = "string")]
        public string UnkMessagePromptUrl { get; set; }

        [XmlElement("UnkPunycodeText", DataType = "string")]
        public string UnkPunycodeText { get; set; }

        [XmlElement("UnkPunycodeFgc", DataType = "string")]
        public string UnkPunycodeFgc { get; set; }

        [XmlElement("UnkPunycodeBgc", DataType = "string")]
        public string UnkPunycodeBgc { get; set; }

        [XmlElement("UnkPunycodeVisible", DataType = "boolean")]
        public bool UnkPunycodeVisible { get; set; }

        [XmlElement("UnkPunycodeUrl", DataType = "string")]
        public string UnkPunycodeUrl { get; set; }

        [XmlElement("UnkReversePunycodeText", DataType = "string")]
        public string UnkReversePunycodeText { get; set; }

        [XmlElement("UnkReversePunycodeFgc", DataType = "string")]
        public string UnkReversePunycodeFgc { get; set; }

        [XmlElement("UnkReversePunycodeBgc", DataType = "string")]
        public string UnkReversePunycodeBgc { get; set; }

        [XmlElement("UnkReversePunycodeVisible", DataType = "boolean")]
        public bool UnkReversePunycodeVisible { get; set; }

        [XmlElement("UnkReversePunycodeUrl", DataType = "string")]
        public string UnkReversePunycodeUrl { get; set; }

        [XmlElement("UnkRememberCheckBoxText", DataType = "string")]
        public string UnkRememberCheckBoxText { get; set; }

        [XmlElement("UnkRememberCheckBoxFgc", DataType = "string")]
        public string UnkRememberCheckBoxFgc { get; set; }

        [XmlElement("UnkRememberCheckBoxBgc", DataType = "string")]
        public string UnkRememberCheckBoxBgc { get; set; }

        [XmlElement("UnkRememberCheckBoxVisible", DataType = "boolean")]
        public bool UnkRememberCheckBoxVisible { get; set; }

        [XmlElement("UnkRememberCheckBoxUrl", DataType = "string")]
        public string UnkRememberCheckBoxUrl { get; set; }

        [XmlElement("UnkInfoLinkText", DataType = "string")]
        public string UnkInfoLinkText { get; set; }

        [XmlElement("UnkInfoLinkFgc", DataType = "string")]
        public string UnkInfoLinkFgc { get; set; }

        [XmlElement("UnkInfoLinkBgc", DataType = "string")]
        public string UnkInfoLinkBgc { get; set; }

        [XmlElement("UnkInfoLinkVisible", DataType = "boolean")]
        public bool UnkInfoLinkVisible { get; set; }

        [XmlElement("UnkInfoLinkUrl", DataType = "string")]
        public string UnkInfoLinkUrl { get; set; }

        [XmlElement("UnkAllowButtonText", DataType = "string")]
        public string UnkAllowButtonText { get; set; }

        [XmlElement("UnkAllowButtonForeColor", DataType = "string")]
        public string UnkAllowButtonForeColor { get; set; }

        [XmlElement("UnkAllowButtonBackColor", DataType = "string")]
        public string UnkAllowButtonBackColor { get; set; }

        [XmlElement("UnkAllowButtonVisible", DataType = "boolean")]
        public bool UnkAllowButtonVisible { get; set; }

        [XmlElement("UnkAllowButtonUrl", DataType = "string")]
        public string UnkAllowButtonUrl { get; set; }

        [XmlElement("UnkTurnBackTimeButtonText", DataType = "string")]
        public string UnkTurnBackTimeButtonText { get; set; }

        [XmlElement("UnkTurnBackTimeButtonFgc", DataType = "string")]
        public string UnkTurnBackTimeButtonFgc { get; set; }

        [XmlElement("UnkTurnBackTimeButtonBgc", DataType = "string")]
        public string UnkTurnBackTimeButtonBgc { get; set; }

        [XmlElement("UnkTurnBackTimeButtonVisible", DataType = "boolean")]
        public bool UnkTurnBackTimeButtonVisible { get; set; }

        [XmlElement("UnkTurnBackTimeButtonUrl", DataType = "string")]
        public string UnkTurnBackTimeButtonUrl { get; set; }

        [XmlElement("UnwindingPromptText", DataType = "string")]
        public string UnwindingPromptText { get; set; }

        [XmlElement("UnwindingPromptFgc", DataType = "string")]
        public string UnwindingPromptFgc { get; set; }

        [XmlElement("UnwindingPromptBgc", DataType = "string")]
        public string UnwindingPromptBgc { get; set; }

        [XmlElement("UnwindingPromptVisible", DataType = "boolean")]
        public bool UnwindingPromptVisible { get; set; }

        [XmlElement("UnwindingPromptUrl", DataType = "string")]
        public string UnwindingPromptUrl { get; set; }

        [XmlElement("AttachmentPromptText", DataType = "string")]
        public string AttachmentPromptText { get; set; }

        [XmlElement("AttachmentPromptFgc", DataType = "string")]
        public string AttachmentPromptFgc { get; set; }

        [XmlElement("AttachmentPromptBgc", DataType = "string")]
        public string AttachmentPromptBgc { get; set; }

        [XmlElement("AttachmentPromptVisible", DataType = "boolean")]
        public bool AttachmentPromptVisible { get; set; }

        [XmlElement("AttachmentPromptUrl", DataType = "string")]
        public string AttachmentPromptUrl { get; set; }

        /// <summary>
        /// The etag is stored as an opaque string; this class never sets it beyond the empty
        /// default and never compares it.
        /// </summary>
        [XmlElement("SettingsEtag", DataType = "string")]
        public string SettingsEtag { get; set; }

        [XmlElement("ShowPromptOption", DataType = "integer")]
        private int ShowPromptOption { get; set; }

        /// <summary>
        /// The XML element name differs from the property name. Settings files and any code reading
        /// the raw XML must use PromptForInternalUrls, while C# code uses PromptOnInternalHosts.
        /// Because the constructor does not set it, it is false whenever the element is absent.
        /// </summary>
        [XmlElement("PromptForInternalUrls", DataType = "boolean")]
        public bool PromptOnInternalHosts { get; set; }

        /// <summary>
        /// As with the property above, the element name and the property name differ, so the XML
        /// spelling must be used in settings files. It also defaults to false when the element is
        /// absent.
        /// </summary>
        [XmlElement("PromptForKB4PhishingUrls", DataType = "boolean")]
        public bool PromptForPhishingTests { get; set; }

        [XmlElement("UnwrapRewriters", DataType = "boolean")]
        public bool UnwrapRewriters { get; set; }

        [XmlElement("UnwrapShorteners", DataType = "boolean")]
        public bool UnwrapShorteners { get; set; }

        [XmlElement("Anonymize", DataType = "boolean")]
        public bool Anonymize { get; set; }

        [XmlElement("UseOrion", DataType = "boolean")]
        public bool UseOrion { get; set; }

        /// <summary>
        /// The constructor leaves DownloadUrl and ClientProxyUrl null. XmlSerializer omits elements
        /// for null strings, so these appear in the XML only after something assigns them.
        /// </summary>
        [XmlElement("DownloadUrl", DataType = "string")]
        public string DownloadUrl { get; set; }

        [XmlElement("ClientProxyUrl", DataType = "string")]
        public string ClientProxyUrl { get; set; }

        [XmlElement("LicenseKey", DataType = "string")]
        public string LicenseKey { get; set; }

        /// <summary>
        /// DataType "unsignedInt" maps to xs:unsignedInt. Text that is negative, above 4294967295
        /// or not a number makes FromXmlString throw InvalidOperationException.
        /// </summary>
        [XmlElement("EndPointId", DataType = "unsignedInt")]
        public uint EndPointId { get; set; }

        [XmlElement("IsVerified", DataType = "boolean")]
        public bool IsVerified { get; set; }

        [XmlElement("IsNewVersionAvailable", DataType = "boolean")]
        public bool IsNewVersionAvailable { get; set; }

        [XmlElement("ProductVersion", DataType = "string")]
        public string ProductVersion { get; set; }

        [XmlElement("SystemUser", DataType = "string")]
        public string SystemUser { get; set; }

        /// <summary>
        /// Copies the object by serializing it to XML and parsing the result back, so the copy gets
        /// its own LoggerConfig and shares no references with the source. Only members the
        /// serializer writes survive the trip, and any exception from either step reaches the
        /// caller.
        /// </summary>
        public IXDANIXConfig Clone()
        {
            return IXDANIXConfig.FromXmlString(this.ToXmlString());
        }
        /// <summary>
        /// This property has no XmlElement attribute but does have a public getter and setter, so
        /// XmlSerializer writes it under the element name ShowPromptOptionEnum, using the enum
        /// member's name. That is how the private ShowPromptOption value, which XmlSerializer does
        /// not map, reaches the XML and comes back through the setter. A value with no matching
        /// enum member cannot be written as a name.
        /// </summary>
        public ShowPromptOptionsEnum ShowPromptOptionEnum
        {
            get
            {
                // Plain casts in both directions do no range check. For example, if no member has
                // the value 7, a stored 7 comes back as (ShowPromptOptionsEnum)7 rather than as an
                // error.
                return (ShowPromptOptionsEnum)ShowPromptOption;
            }
            set
            {
                ShowPromptOption = (int)value;
            }
        }
        /// <summary>
        /// Returns the full XML document for this object, including the XML declaration.
        /// StringWriter reports UTF-16, so the declaration says encoding="utf-16", and whoever
        /// writes the text to disk chooses the byte encoding independently of that declaration.
        /// </summary>
        public string ToXmlString()
        {
            //Remove Pesky XML Namespaces
            var ns = new XmlSerializerNamespaces();
            // Mapping the empty prefix to the empty namespace stops the serializer from adding its
            // default xmlns:xsi and xmlns:xsd declarations, which leaves the root as a bare
            // IXDANIXConfig element.
            ns.Add("", "");
            string result;
            using (var stringWriter = new StringWriter())
            {
                // XmlSerializer built from just a Type reuses the serialization assembly that .NET
                // generates and caches for that type, so creating one per call does not regenerate
                // that code each time.
                var xmlSerializer = new XmlSerializer(typeof(IXDANIXConfig));
                xmlSerializer.Serialize(stringWriter, this, ns);
                // The text is read after Serialize returns and inside the using block, so it is
                // complete before the writer is disposed.
                result = stringWriter.ToString();
            }
            return result;
        }

        /// <summary>
        /// The input must be a complete document with a IXDANIXConfig root. A null string makes
        /// StringReader throw ArgumentNullException. Malformed XML or a wrong root raises
        /// InvalidOperationException.
        /// </summary>
        public static IXDANIXConfig FromXmlString(string xmlStr)
        {
            IXDANIXConfig result;
            // Deserialization starts from the parameterless constructor's defaults. Elements
            // absent from xmlStr therefore keep those values, and unknown elements are skipped
            // rather than rejected.
            using (var stringReader = new StringReader(xmlStr))
            {
                // As in ToXmlString, this type-only constructor lets .NET reuse its cached
                // serialization code for IXDANIXConfig.
                var xmlSerializer = new XmlSerializer(typeof(IXDANIXConfig));
                // For any document that deserializes at all, the serializer has built an
                // IXDANIXConfig from the matching root, so this cast does not fail.
                result = (IXDANIXConfig)xmlSerializer.Deserialize(stringReader);
            }
            return result;
        }
    }
}
