/*
 * Holds one language's fixed texts as a LanguageInfo. The constructor initializes Diagnostics2,
 * then fills four dictionaries, keyed by ErrorCode, LookupKey, WarningCode and InfoCode, with
 * strings fetched from Localization3.StringTable by number. The tables are filled only in the
 * constructor and are reached afterwards only through four getters, each a plain indexer lookup.
 * GetErrorMessage is the lookup that LocalizedException performs on the LanguageInfo it takes from
 * the viewer settings.
 */
using Diagnostics2;
using Enumerations;
using Text.Rendering;
using System;
using System.Collections.Generic;

namespace Localization
{
    public partial class MessageCatalog : LanguageInfo
    {
        /// <summary>
        /// Four entries, one for each ErrorCode added in the constructor; any other ErrorCode has
        /// no text here.
        /// </summary>
        private readonly Dictionary<ErrorCode, string> errorMessages;
        /// <summary>
        /// Fifteen entries keyed by LookupKey.
        /// </summary>
        private readonly Dictionary<LookupKey, string> hintMessages;
        /// <summary>
        /// Eleven entries keyed by WarningCode.
        /// </summary>
        private readonly Dictionary<WarningCode, string> warningMessages;
        /// <summary>
        /// Sixteen entries keyed by InfoCode.
        /// </summary>
        private readonly Dictionary<InfoCode, string> infoMessages;

        public string Name
        {
            get
            {
                // Fetched from the string table on every read rather than cached, so each access
                // repeats the lookup.
                return Localization3.StringTable.GetFormatName(197030);
            }
        }

        public MessageCatalog()
        {
            // Bootstrapper initialization runs before any StringTable lookup below, and
            // PrepareInstance has an empty body, so its call has no effect.
            ResetState();
            PrepareInstance(this);
            errorMessages = new Dictionary<ErrorCode, string>();
            // Dictionary.Add throws ArgumentException on a duplicate key, so listing the same code
            // twice makes construction fail instead of overwriting the earlier text.
            errorMessages.Add(ErrorCode.Kean, Localization3.StringTable.GetFormatName(197048));
            errorMessages.Add(ErrorCode.Compatibility, Localization3.StringTable.GetFormatName(197154));
            errorMessages.Add(ErrorCode.Kean2poland, Localization3.StringTable.GetFormatName(197240));
            errorMessages.Add(ErrorCode.Kean2english, Localization3.StringTable.GetFormatName(197338));
            // Every GetFormatName call runs during construction, so a failing lookup for any
            // single entry aborts the whole catalog, not just that one message.
            hintMessages = new Dictionary<LookupKey, string>();
            hintMessages.Add(LookupKey.Actions, Localization3.StringTable.GetFormatName(197392));
            hintMessages.Add(LookupKey.AI, Localization3.StringTable.GetFormatName(197416));
            hintMessages.Add(LookupKey.Armor, Localization3.StringTable.GetFormatName(197446));
            hintMessages.Add(LookupKey.Global, Localization3.StringTable.GetFormatName(197476));
            hintMessages.Add(LookupKey.Targets, Localization3.StringTable.GetFormatName(197498));
            hintMessages.Add(LookupKey.Triggers, Localization3.StringTable.GetFormatName(197522));
            hintMessages.Add(LookupKey.TriggersBtn, Localization3.StringTable.GetFormatName(197536));
            hintMessages.Add(LookupKey.Type, Localization3.StringTable.GetFormatName(197554));
            hintMessages.Add(LookupKey.ExitButton, Localization3.StringTable.GetFormatName(197564));
            hintMessages.Add(LookupKey.ExitMessage, Localization3.StringTable.GetFormatName(197586));
            hintMessages.Add(LookupKey.Choices, Localization3.StringTable.GetFormatName(197632));
            hintMessages.Add(LookupKey.ApplyButton, Localization3.StringTable.GetFormatName(197660));
            hintMessages.Add(LookupKey.ResetButton, Localization3.StringTable.GetFormatName(197676));
            hintMessages.Add(LookupKey.ExitMessageButton, Localization3.StringTable.GetFormatName(197708));
            hintMessages.Add(LookupKey.CancelButton, Localization3.StringTable.GetFormatName(197760));
            warningMessages = new Dictionary<WarningCode, string>();
            warningMessages.Add(WarningCode.Action, Localization3.StringTable.GetFormatName(197836));
            warningMessages.Add(WarningCode.Armor, Localization3.StringTable.GetFormatName(197980));
            warningMessages.Add(WarningCode.Character, Localization3.StringTable.GetFormatName(198084));
            warningMessages.Add(WarningCode.Nation, Localization3.StringTable.GetFormatName(198146));
            warningMessages.Add(WarningCode.Bow, Localization3.StringTable.GetFormatName(198228));
            warningMessages.Add(WarningCode.Natural, Localization3.StringTable.GetFormatName(198346));
            warningMessages.Add(WarningCode.Substitute, Localization3.StringTable.GetFormatName(198420));
            warningMessages.Add(WarningCode.Acacia, Localization3.StringTable.GetFormatName(198514));
            warningMessages.Add(WarningCode.All, Localization3.StringTable.GetFormatName(198594));
            warningMessages.Add(WarningCode.Boar, Localization3.StringTable.GetFormatName(198688));
            warningMessages.Add(WarningCode.Unit, Localization3.StringTable.GetFormatName(198794));
            infoMessages = new Dictionary<InfoCode, string>();
            infoMessages.Add(InfoCode.OapImperial, Localization3.StringTable.GetFormatName(198980));
            infoMessages.Add(InfoCode.OapMarianSlavesofDamnation, Localization3.StringTable.GetFormatName(199004));
            infoMessages.Add(InfoCode.OapIndependent, Localization3.StringTable.GetFormatName(199022));
            infoMessages.Add(InfoCode.OapProvincial, Localization3.StringTable.GetFormatName(199066));
            infoMessages.Add(InfoCode.OapCriminal, Localization3.StringTable.GetFormatName(199094));
            infoMessages.Add(InfoCode.OapSancorp, Localization3.StringTable.GetFormatName(199120));
            infoMessages.Add(InfoCode.OapAllied, Localization3.StringTable.GetFormatName(199144));
            infoMessages.Add(InfoCode.OapLipalus, Localization3.StringTable.GetFormatName(199186));
            infoMessages.Add(InfoCode.OapPurifiers, Localization3.StringTable.GetFormatName(199228));
            infoMessages.Add(InfoCode.OapSRM, Localization3.StringTable.GetFormatName(199250));
            infoMessages.Add(InfoCode.OapUnknown, Localization3.StringTable.GetFormatName(199296));
            infoMessages.Add(InfoCode.OapCentauroAurora, Localization3.StringTable.GetFormatName(199320));
            infoMessages.Add(InfoCode.OapConfederacy, Localization3.StringTable.GetFormatName(199350));
            infoMessages.Add(InfoCode.OapConvention, Localization3.StringTable.GetFormatName(199378));
            infoMessages.Add(InfoCode.OapStarlanceTSC, Localization3.StringTable.GetFormatName(199408));
            infoMessages.Add(InfoCode.OapExpeditionary, Localization3.StringTable.GetFormatName(199456));
        }

        public string GetErrorMessage(ErrorCode a)
        {
            // Indexer lookup: a code missing from the table throws KeyNotFoundException rather
            // than returning null or a default text.
            return errorMessages[a];
        }

        public string GetHintMessage(LookupKey a)
        {
            // Throws KeyNotFoundException for any LookupKey outside the fifteen added.
            return hintMessages[a];
        }

        public string GetWarningMessage(WarningCode a)
        {
            // Throws KeyNotFoundException for any WarningCode outside the eleven added.
            return warningMessages[a];
        }

        public string GetInfoMessage(InfoCode a)
        {
            // Throws KeyNotFoundException for any InfoCode outside the sixteen added.
            return infoMessages[a];
        }

        internal static void ResetState()
        {
            // Calls the same Bootstrapper.Initialize that PathSettings and LocalizedException use.
            Bootstrapper.Initialize();
        }
        /// <summary>
        /// Empty body, so calls to it do nothing.
        /// </summary>
        internal static void PrepareInstance(object a) { }
    }
}
