/*
 * Builds an exception from an ErrorCode. The constructor initializes Diagnostics2, takes the
 * language of the viewer settings store, and passes that language's error text for the code to
 * ApplyMessage.
 */
using System;
using System.Security.Permissions;
using Diagnostics2;
using Indexing;
using Localization2;
using SollaBex2;
using Text.Rendering;

namespace Diagnostics
{
    public partial class LocalizedException : Exception
    {
        public LocalizedException(ErrorCode a)
        {
            TraceOrigin();
            // A missing or non-ViewerSettings store entry becomes null under as, and GetLanguage
            // then throws on the cast result.
            ApplyMessage(this, LookupMessage(GetLanguage(SollaBexLauncher.GetStoresByKind()[ResourceIndex.Viewer] as ViewerSettings), a));
        }

        internal static void TraceOrigin()
        {
            Bootstrapper.Initialize();
        }

        internal static object GetLanguage(object a)
        {
            return ((ViewerSettings)a).Language;
        }

        internal static object LookupMessage(object a, ErrorCode b)
        {
            return ((LanguageInfo)a).GetErrorMessage(b);
        }
    }
}
