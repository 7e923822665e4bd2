/*
 * Routes clicks from five ControlGroup instances to lifecycle calls on a presenter, and lists the
 * MapEntity items in a presenter's project document. The EventRelay constructor creates each group
 * and attaches its Action handler, so the groups are ready once construction ends. Clicks map as
 * follows: First calls Stop, head calls Pause, tail calls Resume, Last calls Cancel and latest
 * calls Start. ProjectDocuments reads its presenter's document again on each GetEntities call.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;

using Addressing;
using App.Delegates;
using App.Graphing.Projects;
using Controls2;
using DocumentViewer;
using Actions.Contracts;
using Collections.Ranges;
using Persistence.Snapshots;
using ClickableControls;

namespace Eventing
{
  public partial class EventRelay : IHotkeyTarget
  {
    /// <summary>
    /// Held as object, so each static Signal helper casts it back to PresenterBase; the
    /// constructor's parameter type is what guarantees that cast succeeds.
    /// </summary>
    private readonly object presenter;
    private ControlGroup first;
    private ControlGroup head;
    private ControlGroup tail;
    private ControlGroup last;
    private ControlGroup latest;

    [MethodImpl(MethodImplOptions.NoInlining)]
    public EventRelay(PresenterBase assist)
    {
      InitializeInstance(this);
      presenter = assist;

      // This lambda captures the assist argument rather than reading the presenter field, though
      // both hold the same object, so a click stops the presenter.
      First = new ControlGroup();
      First.Action += new SenderEventHandler<IClickable>(clickable => ForwardToAssistant(assist));

      // Head and tail are stored and read through Set/Get methods, while First and Last use
      // properties with private setters; both kinds are assigned only here.
      SetHead(new ControlGroup());
      GetHead().Action += new SenderEventHandler<IClickable>(OnHeadAction);

      SetTail(new ControlGroup());
      GetTail().Action += new SenderEventHandler<IClickable>(OnTailAction);

      // A Last click reaches Cancel through OnLastAction and SignalHead, not through a method
      // named after Last.
      Last = new ControlGroup();
      Last.Action += new SenderEventHandler<IClickable>(OnLastAction);

      SetLatest(new ControlGroup());
      GetLatest().Action += new SenderEventHandler<IClickable>(OnLatestAction);
    }

    public ControlGroup First
    {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get { return first; }
      [MethodImpl(MethodImplOptions.NoInlining)]
      private set { first = value; }
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public ControlGroup GetHead()
    {
      return head;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private void SetHead(ControlGroup value)
    {
      head = value;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public ControlGroup GetTail()
    {
      return tail;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private void SetTail(ControlGroup value)
    {
      tail = value;
    }

    public ControlGroup Last
    {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get { return last; }
      [MethodImpl(MethodImplOptions.NoInlining)]
      private set { last = value; }
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public ControlGroup GetLatest()
    {
      return latest;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private void SetLatest(ControlGroup value)
    {
      latest = value;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    void OnHeadAction(IClickable clickable)
    {
      // A head click pauses the presenter by going through SignalFirst.
      SignalFirst(presenter);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    void OnTailAction(IClickable clickable)
    {
      SignalTail(presenter);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    void OnLastAction(IClickable clickable)
    {
      SignalHead(presenter);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    void OnLatestAction(IClickable clickable)
    {
      SignalLatest(presenter);
    }

    /// <summary>
    /// Each Signal helper casts its argument, so a non-PresenterBase object throws
    /// InvalidCastException and null throws NullReferenceException when the method is called.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static void SignalFirst(object target)
    {
      ((PresenterBase)target).Pause();
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static void SignalTail(object target)
    {
      ((PresenterBase)target).Resume();
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static void SignalHead(object target)
    {
      ((PresenterBase)target).Cancel();
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static void SignalLatest(object target)
    {
      ((PresenterBase)target).Start();
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static void ForwardToAssistant(object target)
    {
      ((PresenterBase)target).Stop();
    }
      internal static void InitializeInstance(object a) { }
  }
}

namespace Documents2
{
  public partial class ProjectDocuments : IEntrySource
  {
    readonly object presenter;

    [MethodImpl(MethodImplOptions.NoInlining)]
    public ProjectDocuments(DocumentPresenter a)
    {
      InitializeInstance(this);
      presenter = a;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public List<MapEntity> GetEntities()
    {
      // The document is enumerated as a plain IEnumerable, and OfType keeps only MapEntity
      // elements, dropping nulls and other types; each call builds a new list, which is empty when
      // nothing matches.
      return ((IEnumerable)((DocumentPresenter)presenter).Controlled.Project.Document)
          .OfType<MapEntity>()
          .ToList<MapEntity>();
    }
      internal static void InitializeInstance(object a) { }
  }
}
