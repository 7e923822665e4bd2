/*
 * Extension helpers for a Windows Forms app: waiting on tasks so that failures are logged, shown
 * and reported instead of thrown, running an action while a control is disabled, and slicing and
 * serializing matrices. Every alias and the typed wrapper route through AwaitWithErrorDialog,
 * which calls WriteErrorLog. MatrixToBytes writes the byte layout that BytesToMatrix reads.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Threading.Tasks;
using System.Windows.Forms;
using ArrayMatrices;
using Visibility;
using Localization3;
using Matrices2;
using ClickableControls;

namespace TaskExtensions2
{
	public static class TaskExtensions2
	{
		/// <summary>
		/// The finally re-enables the control even when the action throws, and the exception still
		/// reaches the caller.
		/// </summary>
		public static async Task RunActionAsync(this object control, Func<Task> action)
		{
			var element = (IClickable)control;
			try
			{
				((IEnableVisible)element).Enabled = false;
				await action();
			}
			finally
			{
				((IEnableVisible)element).Enabled = true;
			}
		}
		/// <summary>
		/// Any exception from the task is logged, shown in a message box and reported, and the
		/// caller gets false instead of the exception.
		/// </summary>
		public static async Task<bool> AwaitWithErrorDialog(this object task, IWin32Window parent = null)
		{
			try
			{
				await (Task)task;
			}
			catch (Exception e)
			{
				e.WriteErrorLog();
				MessageBox.Show(StringTable.GetFormatName(6922), "Error", MessageBoxButtons.OK, MessageBoxIcon.Hand);
				ErrorReporter.UHYLJksFBb();
				return false;
			}
			return true;
		}
		public static void WriteErrorLog(this object error)
		{
			// Each call writes a new file under the local application data folder, creating the
			// folder first when it is missing.
			string folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "TaskExtensions2", "Logs");
			var d = DateTime.Now;
			// ToBinary of a local time can be negative; the ulong cast keeps a minus sign out of
			// the file name.
			ulong num = (ulong)d.ToBinary();
			string filename = num.ToString(CultureInfo.InvariantCulture);
			if (!Directory.Exists(folder))
			{
				Directory.CreateDirectory(folder);
			}
			File.WriteAllText(Path.Combine(folder, filename + ".txt"), error.ToString());
		}
		public static Task<bool> CS2EOCjos1(this object task, IWin32Window parent = null) => AwaitWithErrorDialog(task, parent);
		// The main window's names for the same wait (HandleErrors, ToResultTask, ToAwaitable).
		public static Task<bool> HandleErrors(this object task, IWin32Window parent = null) => AwaitWithErrorDialog(task, parent);
		public static Task<bool> ToResultTask(this object task, IWin32Window parent = null) => AwaitWithErrorDialog(task, parent);
		public static Task<bool> ToAwaitable(this object task, IWin32Window parent = null) => AwaitWithErrorDialog(task, parent);
		/// <summary>
		/// Result is read only after a successful wait, so it does not block; on failure the caller
		/// gets default(T).
		/// </summary>
		public static async Task<T> AwaitResultWithErrorDialog<T>(this Task<T> task, IWin32Window parent = null)
		{
			bool succeeded = await task.AwaitWithErrorDialog(null);
			if (!succeeded)
				return default(T);
			return task.Result;
		}
		public static ArrayMatrix GetSubMatrix(this object matrix, int row, int column, int rows, int columns)
		{
			var source = (MatrixBase)matrix;
			// The block must fit inside the source: for a 3-row source, row 1 with rows 2 passes
			// since 1 + 2 = 3, while row 2 would not.
			if (row < 0 || column < 0 || row + rows > source.GetRows() || column + columns > source.Columns)
                throw new ArgumentOutOfRangeException("start");
		    var m = new ArrayMatrix(rows, columns);
			for (int h = 0; h < columns; h++)
			{
				for (int i = 0; i < rows; i++)
					m[i, h] = source[row + i, column + h];
			}
			return m;
		}
		public static byte[] MatrixToBytes(this object matrix)
		{
			var source = (MatrixBase)matrix;
			var bytes = new List<byte>();
			// Layout: the row and column counts as 4-byte integers, then the elements row by row,
			// in the machine's byte order.
			var rowb = BitConverter.GetBytes(source.GetRows());
			bytes.AddRange(rowb);
			var colb = BitConverter.GetBytes(source.Columns);
			bytes.AddRange(colb);
			for (int i = 0; i < source.GetRows(); i++)
			{
				for (int j = 0; j < source.Columns; j++)
				{
					var c = BitConverter.GetBytes(source[i, j]);
					bytes.AddRange(c);
				}
			}
			return bytes.ToArray();
		}
		public static ArrayMatrix BytesToMatrix(this object data)
		{
			var bytes = (byte[])data;
			int rows = BitConverter.ToInt32(bytes, 0);
			int cols = BitConverter.ToInt32(bytes, 4);
			// The length must be 8 header bytes plus 8 per element, so a 2×3 matrix needs 8 + 6 ×
			// 8 = 56 bytes.
			if (rows * cols * 8 + 8 != bytes.Length)
			    throw new ArgumentException("Byte array was not of a recognized format");
			var ret = new ArrayMatrix(rows, cols);
			for (int i = 0, ind = 8; i < rows; i++)
			{
				for (int j = 0; j < cols; j++, ind += 8)
				{
					double e = BitConverter.ToDouble(bytes, ind);
					ret[i, j] = e;
				}
			}
			return ret;
		}
		/// <summary>The selector applied to the value when it is a T; default(R) otherwise, null included.</summary>
		public static R SelectAs<T, R>(this object value, Func<T, R> selector)
		{
			return value is T ? selector((T)value) : default(R);
		}
	}
}
