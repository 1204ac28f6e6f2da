using System;
using System.Runtime.InteropServices;

namespace Dalbetec.Net.MAPI
{
    /// <summary>
    /// The MAPI types a Recipient is described with.
    /// </summary>
    public class MapiMailMessage
    {
        /// <summary>
        /// The MAPI recipient classes: MAPI_TO, MAPI_CC, MAPI_BCC.
        /// </summary>
        public enum RecipientType
        {
            To = 1,
            CC = 2,
            BCC = 3
        }

        internal class MAPIHelperInterop
        {
            /// <summary>
            /// The MapiRecipDesc structure of MAPISendMail.
            /// </summary>
            [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
            public struct MapiRecipDesc
            {
                public int Reserved;
                public int RecipientClass;
                public string Name;
                public string Address;
                public int eIDSize;
                public IntPtr EntryID;
            }
        }
    }
}
