/*
 * A disposable, tracked component that also exposes a Disposed event.
 */
using Core.Disposal;
using System;
namespace Lifecycle.Disposable
{
	public interface IDisposableComponent : IDisposableTracker, IDisposable
	{
		event EventHandler Disposed;
	}
}
