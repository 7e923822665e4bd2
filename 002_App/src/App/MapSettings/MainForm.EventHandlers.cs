/*
 * Copies the dialog's control values into the Map node and its child nodes, and reattaches or
 * binds that node within layerStore. RefreshMapState writes every setting back in one pass, and
 * the OK handler runs it before closing with an OK result; Cancel closes without writing anything.
 * The text and checkbox handlers update single child-node values while the user edits and then
 * refresh the weight and offset labels. Parse failures in those live handlers are ignored, so the
 * earlier values remain.
 */
using System;
using System.Windows.Forms;
using Actions;
using App.Renaming;
using AssistHost;
using CacheMode;
using DocumentModel;
using Items;
using Localization3;

namespace App.MapSettings
{
public partial class MainForm: 
Form
{
public void RefreshMapState()
{
// The label text is passed through the NameMapper assist, written back to the label, and then used
// as the Map node's name.
string mappedName = (string)LookupByName(((AssistManager)serviceHost).GetAssist<NameMapper>(), GetControlText(statusLabelTarget));
SetControlText(statusLabelTarget, mappedName);
SetNodeName(Map, mappedName);
RegisterName(Map, GetControlText(pageTitle));
SkipEntries(ReadNextEntry(Map), ToInt32Value(GetNumericValue(selectionColor)));
SkipEntries(ReadStoredValue(Map), ToInt32Value(GetNumericValue(pageBorderColor)));
SetNodeAddress(Map, ToInt32Value(GetNumericValue(borderColor)));
ApplyFlag(Map, IsCheckBoxChecked(commentText));
StoreScaledValue(GetChildNodes(Map), ParseDouble(GetControlText(hashText)));
StoreRatio(GetChildNodes(Map), ParseDouble(GetControlText(ratioText)));
StoreByteValue(GetChildNodes(Map), ParseByte(GetControlText(separatorText)));
SetSigned(GetChildNodes(Map), IsCheckBoxChecked(cacheSizeText));
SetReciprocal(GetChildNodes(Map), IsCheckBoxChecked(mimeTypeText));
// Exactly one branch sets the child type. The first two radios let enabledFlagSource pick the
// Enabled or Disabled variant. If none of the first three radios is checked, the type falls back
// to Standard.
if(IsRadioChecked(deleteEnabled))
{
SetNodeType(GetChildNodes(Map), IsCheckBoxChecked(enabledFlagSource) ? DataTypeKind.DeleteEnabled : DataTypeKind.DeleteDisabled);
}
else if(IsRadioChecked(pendingFlagSource))
{
SetNodeType(GetChildNodes(Map), IsCheckBoxChecked(enabledFlagSource) ? DataTypeKind.PendingEnabled : DataTypeKind.PendingDisabled);
}
else if(IsRadioChecked(longTypeOption))
{
SetNodeType(GetChildNodes(Map), DataTypeKind.Custom);
}
else
{
SetNodeType(GetChildNodes(Map), DataTypeKind.Standard);
}
// These two controls also serve as the summary labels that UpdateSummaryLabels rewrites. The
// values read here are therefore the formatted offset and weight, unless the user has changed
// them.
StoreOffsetValue(Map, ParseDouble(GetControlText(fontText)));
SetMidValue(Map, ParseDouble(GetControlText(summaryLabelSource)));
if(IsRadioChecked(collapseControl))
{
// An index of zero or below means the whole text names a child of the root collection. Otherwise
// the text is split around the separator position. For example, an index of 5 makes characters 0
// to 4 the collection name, and the child name starts at index 7, past two characters.
int separatorIndex = FindTextIndex(GetControlText(createdLabel), StringTable.GetFormatName(27038));
NodeCollection collection;
string childName;
if(separatorIndex <= 0)
{
collection = (NodeCollection)ReadRecordHeader(layerStore);
childName = (string)TrimText(GetControlText(createdLabel));
}
else
{
string collectionName = (string)ExtractSubstring(GetControlText(createdLabel), 0, separatorIndex);
childName = (string)ExtractTail(GetControlText(createdLabel), separatorIndex + 2);
collection = (NodeCollection)FindNodeByName(ReadRecordHeader(layerStore), collectionName);
}
// An unknown collection or child ends the method before any merge, so the system flag stays
// unchanged.
if(collection == null)
{
return;
}
DocumentNode child = (DocumentNode)FindChildByName(collection, childName);
if(!AreDifferentObjects(child, null))
{
return;
}
MergeNodeRecord(layerStore, GetSelectedNode(), collection, child);
savedNameBuffer = GetControlText(createdLabel);
SetSystemFlag(Map, false);
}
else
{
if(!IsRadioChecked(disabledFlagSource) && !IsRadioChecked(checkControl))
{
return;
}
NodeCollection target;
// A selected index of zero or below targets the root collection. Any other index looks up a
// collection by the trimmed text.
if(GetSelectedIndex(createdLabel) <= 0)
{
target = (NodeCollection)ReadRecordHeader(layerStore);
}
else
{
target = (NodeCollection)FindNodeByName(ReadRecordHeader(layerStore), TrimText(GetControlText(createdLabel)));
}
// The node is attached only when its current parent differs from the target, so re-saving with the
// same choice does not clear the system flag.
if(GetParentNode(Map) != (object)target)
{
AttachNodeRecord(layerStore, GetSelectedNode(), target);
nameText = GetControlText(createdLabel);
SetSystemFlag(Map, false);
}
if(IsRadioChecked(checkControl))
{
// The progressBar control's selected index is cast to an ItemKind for the binding.
BindNodeValue(layerStore, GetControlText(statusLabelTarget), (ItemKind)GetSelectedIndex(progressBar), GetSelectedNode());
SetSystemFlag(Map, false);
}
}
}

private void OnOkClicked(object sender, System.EventArgs e)
{
// RefreshMapState may return early, but the dialog still closes with OK.
RefreshMapState();
SetDialogResult(this, System.Windows.Forms.DialogResult.OK);
CloseWindow(this);
}
private void OnCancelClicked(object sender, System.EventArgs e)
{
SetDialogResult(this, System.Windows.Forms.DialogResult.Cancel);
CloseWindow(this);
}
private void ApplyEnabledState(object sender, System.EventArgs e)
{
// Each of these three handlers acts only when its own radio option is selected.
if(!IsRadioChecked(disabledFlagSource))
{
return;
}
ApplyFilter((NodeCollection)GetParentNode(Map), false);
}
private void ApplyVisibilityState(object sender, System.EventArgs e)
{
if(!IsRadioChecked(collapseControl))
{
return;
}
FillMatchingItems((DocumentNode)GetNextToken(Map), false);
}
private void ApplyLockState(object sender, System.EventArgs e)
{
if(!IsRadioChecked(checkControl))
{
return;
}
RefreshNodes((NodeCollection)GetParentNode(Map), false);
}
/// <summary>
/// FormatException is swallowed, so text that does not parse, such as a partly typed number, leaves
/// the stored value and labels as they were.
/// </summary>
private void OnScaleTextChanged(object sender, System.EventArgs e)
{
try
{
StoreScaledValue(GetChildNodes(Map), ParseDouble(GetControlText(hashText)));
UpdateSummaryLabels();
}
catch(System.FormatException)
{
}
}
private void UpdateSummaryLabels()
{
SetControlText(summaryLabelSource, FormatText(StringTable.GetFormatName(27046), (object)GetWeight(GetChildNodes(Map))));
SetControlText(fontText, FormatText(StringTable.GetFormatName(27060), (object)GetOffset(GetChildNodes(Map))));
}
private void OnCacheNameChanged(object sender, System.EventArgs e)
{
try
{
StoreRatio(GetChildNodes(Map), ParseDouble(GetControlText(ratioText)));
UpdateSummaryLabels();
}
catch(System.FormatException)
{
}
}
private void OnCacheModeChanged(object sender, System.EventArgs e)
{
SetSigned(GetChildNodes(Map), IsCheckBoxChecked(cacheSizeText));
UpdateSummaryLabels();
}
private void OnCacheSizeChanged(object sender, System.EventArgs e)
{
SetReciprocal(GetChildNodes(Map), IsCheckBoxChecked(mimeTypeText));
UpdateSummaryLabels();
}
/// <summary>
/// Mirrors createdLabel into statusLabelTarget. When the marker is present, the text is split and
/// the second part is shown. Any exception, including a split with fewer than two parts, is ignored
/// and leaves the label unchanged.
/// </summary>
private void ParseSeparatedValues(object sender, System.EventArgs e)
{
if(!IsRadioChecked(collapseControl))
{
return;
}
try
{
string text = (string)GetControlText(createdLabel);
if(!ContainsText(text, StringTable.GetFormatName(27074)))
{
SetControlText(statusLabelTarget, text);
}
else
{
string[] separators = new string[1];
separators[0] = StringTable.GetFormatName(27082);
string[] parts = (string[])SplitText(text, separators, System.StringSplitOptions.RemoveEmptyEntries);
SetControlText(statusLabelTarget, parts[1]);
}
}
catch
{
}
}
private void OnFormLoaded(object sender, System.EventArgs e)
{
}
protected override void Dispose(bool disposing)
{
// pageKey is released only on an explicit dispose, not during finalization.
if(disposing && pageKey != null)
{
ReleaseResource(pageKey);
}
base.Dispose(disposing);
}
}
}
