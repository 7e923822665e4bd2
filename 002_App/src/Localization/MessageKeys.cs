// The keys of the four text tables of Localization.MessageCatalog (and of LanguageInfo's four
// lookups), with the members the catalog fills, in the order it adds them.

public enum ErrorCode
{
    Kean,
    Compatibility,
    Kean2poland,
    Kean2english,

    // The map-list panel's read error (PageEditor.LoadDocument). The catalog fills no key of
    // this name; which of the keys above it stands for is hidden with the texts, so the choice
    // here is a guess.
    FileAccessError = Kean,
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
    // The 2D view's tooltip captions (AddressRulerControl.Tooltips/.Labels) under the keys above; which
    // caption stands for which key is hidden with the texts, so the order here is a guess.
    Address = Actions,
    Value = AI,
    CompareValue = Armor,
    Change = Global,
    Current = Targets,
    Difference = Triggers,
    CellHint = TriggersBtn,
    ItemHint = Type,

    // The map tree's captions, named so by ProjectTreeNode. The catalog fills no key of these
    // names; each stands for one of the keys above, which one is hidden with the texts, so the
    // choice here is a guess.
    NameCaption = Global,
    FolderCaption = Targets,
    ItemCaption = Type,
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

    // The map tree's root caption (EditableTreeView); the key it stands for is hidden with the
    // texts, so the choice here is a guess.
    Root = OapImperial,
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

        // The map tree's questions and the rename dialog's warning, named so by their callers
        // (the tree also asks for the fourth key by its number). Which of the keys above each
        // stands for is hidden with the texts, so the choice here is a guess.
        DeleteConfirm = Armor,
        EditConfirm = Character,
        RemoveConfirm = Nation,
        EmptyName = Natural,

        // The editor presenter's questions (delete and save a slot, load the compare dump, nothing
        // to load), named so by DocumentPresenter; which keys they stand for is hidden with the
        // texts too, so the choice here is a guess.
        SlotDeleteConfirm = Substitute,
        SlotSaveConfirm = Acacia,
        LoadConfirm = All,
        NothingToLoad = Boar,
    }
}
