using System;
using System.Management;

using QuadaVia.SecondChance.Rpc;
using QuadaVia.SecondChance.TrayComm;

namespace QuadaVia.SecondChance.CommLink
{
    /**
* <summary>
* Defines why a prompt is warranted for this URL
* </summary>
*/
    public enum PromptTypeEnum
    {
        /// <summary>
        /// Unicode and Reverse show UnwrappedURL as a punycode mapping. Unwrapped and Attachment
        /// show an explanatory line above the URL instead.
        /// </summary>
        Unicode,
        Reverse,
        Unwrapped,
        Attachment,
        None
    };

    /**
* <summary>
* Defines where a prompt originated
* </summary>
*/
    public enum PromptClientEnum
    {
        /// <summary>
        /// Untagged is the default value of a new GenericPromptData.
        /// </summary>
        Untagged,
        TrayComm,
        SecondTask,
        TrialWindow,
        RemoteEmail,
        RemoteMgmt
    };


    /**
* <summary>
* Defines a structure to hold data used to construct a Prompt Window when a URL requires one.
* </summary>
*/
    public struct GenericPromptData
    {
        String urlValue;
        String unwrappedURL;
        public SecondChanceOutlookSuspendEntry SuspensionInfo;
        /// <summary>
        /// BrowserMacroPopup reads Url and Settings from this and requires it to be non-null.
        /// </summary>
        public DispositionReply DispositionReply;
        PromptTypeEnum type;

        /// <summary>
        /// The process and tab ids default to 0 when they are not set.
        /// </summary>
        int processId;
        int parentProcessId;

        /// <summary>
        /// Provides the URL that was originally seen when the prompt was initiated. If a punycode or translation isn't specified,
        /// then this URL should be displayed to the user.
        /// </summary>
        public String OriginalURL { get { return urlValue; } set { urlValue = value; } }

        /// <summary>
        /// <para>If this string isn't empty, it contains a 'mapped' or 'unwrapped' URL.
        /// An unwrapped URL is a URL destination behind a redirect-jump that the user should be alert to.
        /// A mapped URL would be a Unicode or 'Punycode' translation of the URL, mapping the individual characters
        /// to the punycode string representation.</para>
        /// <para>If this string doesn't have text in it, then OriginalURL contains the displayable URL value.</para>
        /// </summary>
        public string UnwrappedURL { get { return unwrappedURL; } set { unwrappedURL = value; } }

        public PromptTypeEnum PromptType { get { return this.type; } set { type = value; } }

        public int ProcessId { get { return processId; } set { processId = value; } }
        public int ParentProcessId { get { return parentProcessId; } set { parentProcessId = value; } }
        PromptClientEnum client;
        public PromptClientEnum PromptClient { get { return this.client; } set { client = value; } }

        int tabIdValue;
        int parentTabIdValue;
        public int tabId { get { return this.tabIdValue; } set { tabIdValue = value; } }
        public int parentTabID { get { return parentTabIdValue; } set { parentTabIdValue = value; } }


    }
}
