using System;
using System.Runtime.CompilerServices;

using App.Graphing.Projects;

namespace Payloads
{
  public partial class ValueEventArgs : EventArgs
  {
    /// <summary>
    /// Set only through the constructor, so it stays fixed for the life of the event data. It is
    /// null if the constructor was given null.
    /// </summary>
    ProjectPresenter payload;

    [MethodImpl(MethodImplOptions.NoInlining)]
    public ProjectPresenter GetPayload()
    {
      return payload;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private void SetPayload(ProjectPresenter value)
    {
      payload = value;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public ValueEventArgs(ProjectPresenter a)
    {
      InitializeInstance(this);
      SetPayload(a);
    }
      internal static void InitializeInstance(object a) { }
  }
}
