using System.Collections.Generic;
using Addressing;
using Collections.Ranges;
using Controls2;
using Persistence.Snapshots;

namespace Eventing
{
  // The hotkey groups under the names IHotkeyTarget gives them.
  public partial class EventRelay
  {
    /// <summary>
    /// Explicit implementations: first, current and last map to GetHead, GetTail and GetLatest in
    /// that order.
    /// </summary>
    ControlGroup IHotkeyTarget.GetFirstNode() => GetHead();
    ControlGroup IHotkeyTarget.GetCurrentNode() => GetTail();
    ControlGroup IHotkeyTarget.GetLastNode() => GetLatest();
  }
}

namespace Documents2
{
  public partial class ProjectDocuments
  {
    List<MapEntity> IEntrySource.GetEntries() => GetEntities();
  }
}
