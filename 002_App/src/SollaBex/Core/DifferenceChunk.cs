using SollaBex.Core.Metadata;


namespace SollaBex.Core
{
	/// <summary>
	/// Represents a chunk of modified bytes in the cube
	/// </summary>
	public class DifferenceChunk
	{
		/// <summary>
		/// The chunk's values are kept as shorts. Size is stored on its own and is not derived from
		/// the array length, so the two must be kept in step by whoever fills the chunk.
		/// </summary>
		private short[] _diff;
		private int _size;

		/// <summary>
		/// The difference blocks
		/// </summary>
		public short[] Difference { get { return _diff; } set { _diff = value; } }
		/// <summary>
		/// Size of the difference blob
		/// </summary>
		public int Size { get { return _size; } set { _size = value; } }

		/// <summary>
		/// Constructor
		/// </summary>
		public DifferenceChunk()
		{
		}
	}
}
