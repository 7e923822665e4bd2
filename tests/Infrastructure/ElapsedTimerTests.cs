using System.Threading;
using Timers;
using Xunit;

namespace Tests.Infrastructure
{
	public class ElapsedTimerTests
	{
		[Fact]
		public void TimerMeasuresTheTimeSinceItWasMade()
		{
			using (var timer = new ElapsedTimer())
			{
				Thread.Sleep(120);
				double milliseconds = timer.GetMilisec();
				// The bounds allow for sleep granularity below and slow machines above.
				Assert.InRange(milliseconds, 100, 5000);
				Assert.InRange(timer.GetSeconds(), milliseconds / 1000, 5);
			}
		}
	}
}
