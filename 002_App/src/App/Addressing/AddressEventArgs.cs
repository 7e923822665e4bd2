/*
 * Carries one integer address, defaulting to 0, in event arguments; constructing one runs the
 * diagnostics bootstrapper first.
 */
using System;

namespace App.Addressing
{
	public sealed partial class AddressEventArgs : EventArgs
	{
		private int mAddress = 0;

		// 数据地址
		public int Address { get { return mAddress; } set { mAddress = value; } }

		public AddressEventArgs()
		{
			InitializeComponent();
			InitializeInstance(this);
		}

		internal static void InitializeComponent()
		{
			Diagnostics2.Bootstrapper.Initialize();
		}
		internal static void InitializeInstance(object a) { }
	}
}
