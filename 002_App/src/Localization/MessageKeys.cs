// The keys of the four text tables of Localization.MessageCatalog (and of LanguageInfo's four
// lookups), with the members the catalog fills, in the order it adds them.

public enum ErrorCode
{
    Kean,
    Compatibility,
    Kean2poland,
    Kean2english,
}

public enum LookupKey
{
    Actions,
    AI,
    Armor,
    Global,
    Targets,
    Triggers,
    TriggersBtn,
    Type,
    ExitButton,
    ExitMessage,
    Choices,
    ApplyButton,
    ResetButton,
    ExitMessageButton,
    CancelButton,
}

public enum InfoCode
{
    OapImperial,
    OapMarianSlavesofDamnation,
    OapIndependent,
    OapProvincial,
    OapCriminal,
    OapSancorp,
    OapAllied,
    OapLipalus,
    OapPurifiers,
    OapSRM,
    OapUnknown,
    OapCentauroAurora,
    OapConfederacy,
    OapConvention,
    OapStarlanceTSC,
    OapExpeditionary,
}

namespace Enumerations
{
    /// <summary>
    /// InformationEditWarning is the key SollaBexLauncher.CheckEditorOptions asks for; the catalog
    /// fills no text for it, so that lookup throws KeyNotFoundException like any other missing key.
    /// </summary>
    public enum WarningCode
    {
        Action,
        Armor,
        Character,
        Nation,
        Bow,
        Natural,
        Substitute,
        Acacia,
        All,
        Boar,
        Unit,
        InformationEditWarning,
    }
}
