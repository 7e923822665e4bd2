using App.Graphing.ProjectModels;
using DeviceMessages;
using PathSearch;
using SollaBex.Core.Metadata;
using Xunit;
using static Tests.DataModel.TestProject;

namespace Tests.Infrastructure
{
	public class PathSolverTests
	{
		/// <summary>A one-row map of 4 shorts at 0x20, with the 4 shorts before it as given.</summary>
		private static bool Solve(short[] before, out PathSolver solver)
		{
			// The map's 8 bytes sit at 0x20..0x27; the up to 4 shorts before it fill 0x18..0x1F,
			// and the rest of the dump stays zero.
			var dump = new byte[64];
			for (int i = 0; i < before.Length; i++)
			{
				// Low byte first, so 500 (0x01F4) is stored as 0xF4, then 0x01.
				dump[0x18 + 2 * i] = (byte)before[i];
				dump[0x18 + 2 * i + 1] = (byte)(before[i] >> 8);
			}
			var model = new DocumentModel2(Open(dump, Map("map", 0x20, 4, 1, Format(DataType.ShortHL))));
			solver = new PathSolver();
			return solver.TryPlan(Record(model, "map"), model.GetActions().GetTarget());
		}

		[Fact]
		public void RisingValuesBeforeAOneRowMapBecomeItsAxis()
		{
			// The repeated 1000 still passes. Only a drop, as in the next test, is refused.
			Assert.True(Solve(new short[] { 500, 1000, 1000, 3000 }, out PathSolver solver));

			var axis = Assert.IsType<DeviceRecord>(solver.GetResultList());
			Assert.Equal(4, axis.Size);
			Assert.Equal(0x18, axis.Address);
			Assert.Equal(1, solver.GetStep());
		}

		[Fact]
		public void AFallingValueIsNoAxis()
		{
			Assert.False(Solve(new short[] { 500, 1000, 900, 3000 }, out PathSolver solver));
			Assert.Null(solver.GetResultList());
			Assert.Equal(0, solver.GetStep());
		}
	}
}
