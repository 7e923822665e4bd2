using System.IO;


namespace SollaBex.Core
{
	/// <summary>
	/// Saves and loads dump data to a file
	/// </summary>
	public class DumpBinFileSerializer : IDumpFileSerializer
	{
		#region Properties

		/// <summary>
		/// Gets or sets the filename
		/// </summary>
		public string FileName { get; set; }

		#endregion

		#region Constructor

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="filename"></param>
		public DumpBinFileSerializer(string filename)
		{
			FileName = filename;
		}

		#endregion

		#region IDumpFileSerializer Members

		/// <summary>
		/// Loads the dump from a file
		/// </summary>
		public byte[] LoadFromFile()
		{
			FileStream fileStream = null;
			byte[] result = null;

			try
			{
				fileStream = new FileStream(FileName, FileMode.Open);

				// The buffer is sized to the whole file at open time. An empty file yields a
				// zero-length array, not null.
				result = new byte[fileStream.Length];

				fileStream.Read(result, 0, result.Length);

				fileStream.Close();

			}
			catch (IOException)
			{
				throw;
			}
			finally
			{
				// Dispose runs on every path, including after Close. Calling it a second time on a
				// FileStream has no further effect.
				if (fileStream != null)
					fileStream.Dispose();

			}

			return result;
		}

		/// <summary>
		/// Saves the dump to a file
		/// </summary>
		/// <param name="dump"></param>
		public void SaveToFile(byte[] dump)
		{
			FileStream fileStream = null;

			try
			{
				// FileMode.Create truncates an existing file, so the previous dump is replaced
				// entirely rather than partly overwritten.
				fileStream = new FileStream(FileName, FileMode.Create);

				fileStream.Write(dump, 0, dump.Length);

				fileStream.Close();

			}
			catch (IOException)
			{
				throw;
			}
			finally
			{
				if (fileStream != null)
					fileStream.Dispose();

				fileStream = null;
			}
		}

		#endregion
	}
}
