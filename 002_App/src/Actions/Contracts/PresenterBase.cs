/*
 * Declares the lifecycle calls a presenter exposes: start, stop, pause, resume and cancel.
 */
namespace Actions.Contracts
{
	public interface PresenterBase
	{
		void Start();
		void Stop();
		void Pause();
		void Resume();
		void Cancel();
	}
}
