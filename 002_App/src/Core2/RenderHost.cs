using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using SlimDX.Direct3D9;
using SlimDX;
using RenderJobs;

namespace Core2
{
	/// <summary>
	/// The main rendering class.
	/// </summary>
	public partial class RenderHost
	{
		/// <summary>
		/// Represents the direct3D interface.
		/// </summary>
		protected Direct3D direct3d;
		/// <summary>
		/// Whether the device has been lost or not.
		/// </summary>
		protected bool resetPending;
		/// <summary>
		/// Represents the presentation parameters of the current device.
		/// </summary>
		protected PresentParameters presentParams;
		/// <summary>
		/// The output surface.
		/// </summary>
		protected Control hostControl;
		/// <summary>
		/// The set of current renderables
		/// </summary>
		public Queue<IRenderable> RenderQueue;
		/// <summary>
		/// The direct3D device.
		/// </summary>
		private Device device;
		/// <summary>
		/// The background color.
		/// </summary>
		private Color4 backColor;
		/// <summary>
		/// Gets the Direct3D device.
		/// </summary>
		/// <returns>The Direct3D device.</returns>
		public Device GetDevice()
		{
			return device;
		}
		/// <summary>
		/// Sets the Direct3D device.
		/// </summary>
		/// <param name="a">The Direct3D device.</param>
		protected void SetDevice(Device a)
		{
			device = a;
		}
		/// <summary>
		/// Gets or sets the background color.
		/// </summary>
		/// <value>The background color.</value>
		public Color4 BackColor
		{
			get { return backColor; }
			set { backColor = value; }
		}
		/// <summary>
		/// Displays an error message.
		/// </summary>
		public void PromptDirectXInstall()
		{
			if (MessageBox.Show("Failed to create new Device.", "Error", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
				System.Diagnostics.Process.Start("http://alienryderflex.com/polygon/");
			StartTelemetry();
		}
		/// <summary>
		/// Setups direct 3D, and displays the main interface.
		/// </summary>
		/// <param name="a">The control to render on.</param>
		public RenderHost(Control a)
		{
			// Initialize
			StartProfiler();
			PrepareHost(this);
			hostControl = a;
			DisplayMode b = new DisplayMode();
			try
			{
				direct3d = new Direct3D();
				b = GetDisplayMode(direct3d, 0);
			}
			catch (Direct3DX9NotFoundException)
			{
				// Both "not found" cases show the same prompt. Construction then goes on, and it
				// ends at the device null check.
				PromptDirectXInstall();
			}
			catch (Direct3D9NotFoundException)
			{
				PromptDirectXInstall();
			}

			// Create Presentation Parameters
			presentParams = new PresentParameters
			{
				BackBufferWidth = a.Width,
				BackBufferHeight = a.Height,
				BackBufferCount = 1,
				AutoDepthStencilFormat = Format.D16,
				DeviceWindowHandle = a.Handle,
				EnableAutoDepthStencil = true,
				SwapEffect = SwapEffect.Discard,
				Multisample = MultisampleType.None,
				PresentationInterval = PresentInterval.Default
			};

			if (direct3d != null)
			try
			{
				GetDeviceCaps2(direct3d, 0, DeviceType.Hardware);
				// Four-sample antialiasing is switched on only when the adapter supports it for
				// the current desktop format in windowed mode; otherwise it stays at None. If
				// Direct3D creation failed above, these queries are skipped.
				if (CheckMultisampleType(direct3d,
						0,
						DeviceType.Hardware,
						b.Format,
						true,
						MultisampleType.FourSamples))
					presentParams.Multisample = MultisampleType.FourSamples;
			}
			catch (SlimDXException)
			{
				// A SlimDXException from the capability queries is taken as a library that does
				// not match the process bitness. The application exits with code 0.
				MessageBox.Show("Build this application against. \n(x86) for a 32-bit machine. \n(x64) for a 64-bit machine.",
					"Failed to Find Library Files.",
					MessageBoxButtons.OK,
					MessageBoxIcon.Error);

				Environment.Exit(0);
			}

			// Resize event listeners
			a.Resize += OnControlResize;

			// Windowed mode is set after the parameters are built because the object initializer
			// leaves it out, and it must be set before the device is created.
			SetWindowed(presentParams, true);

			// Create the device
			try
			{
				device = new Device(
					direct3d,
					0,
					DeviceType.Hardware,
					a.Handle,
					CreateFlags.HardwareVertexProcessing,
					presentParams);
			}
			catch (Exception)
			{
				PromptDirectXInstall();
			}
			// A failed device creation leaves the device null after the prompt, and the process
			// exits here, so every other member may assume a device exists.
			if (GetDevice() == null)
				Environment.Exit(0);

			OnDeviceCreated();
			// The queue is created only after the device and OnDeviceCreated. An override that
			// enqueues during OnDeviceCreated at construction time would therefore find the queue
			// null.
			RenderQueue = new Queue<IRenderable>();
		}

		/// <summary>
		/// Called after the device has been created or reset.
		/// </summary>
		protected virtual void OnDeviceCreated()
		{
		}
		/// <summary>
		/// Adds the specified renderable to the queue to be rendered in the next frame.
		/// </summary>
		/// <param name="a">The renderable to enqueue.</param>
		public void EnqueueJob(IRenderable a)
		{
			RenderQueue.Enqueue(a);
		}

		/// <summary>
		/// Gets the next renderable in the queue.
		/// </summary>
		/// <returns>The renderable at the top of the queue</returns>
		public IRenderable DequeueJob()
		{
			return RenderQueue.Dequeue();
		}
		/// <summary>
		/// Clears all renderables from the queue.
		/// </summary>
		public void ClearQueue()
		{
			ClearJobs(RenderQueue);
		}
		/// <summary>
		/// Fixes the resize error.
		/// </summary>
		/// <param name="a">The object.</param>
		/// <param name="b">The EventArgs.</param>
		private void OnControlResize(object a, EventArgs b)
		{
			// The same wait-then-reset rule as RenderFrame applies, so resizing while the device
			// is lost does not try a reset too early.
			if (resetPending)
			{
				if (!ResultEquals(TestDeviceLevel(GetDevice()), GetDeviceNotResetResult()))
				{
					SleepMilliseconds(100);
					return;
				}
				InvokeReset(this);
				resetPending = false;
			}
			// A normal resize always resets so the back buffer matches the new control size. A
			// Direct3D9 failure here is swallowed after a short sleep, leaving the old buffer size
			// in place.
			try
			{
				InvokeReset(this);
			}
			catch (Direct3D9Exception)
			{
				SleepMilliseconds(100);
			}
		}
		/// <summary>
		/// Resets device parameters.
		/// </summary>
		protected virtual void Reset()
		{
			// Setup presentparameters
			presentParams.BackBufferWidth = GetControlWidth(hostControl);
			presentParams.BackBufferHeight = GetControlHeight(hostControl);
			presentParams.DeviceWindowHandle = GetWindowHandle(hostControl);

			// Reset keeps the multisample, depth format and windowed settings chosen at
			// construction and changes only the size and window handle. Subclasses overriding this
			// must still call the device reset, and OnDeviceCreated runs again afterwards.
			GetDevice().Reset(new PresentParameters[1] { presentParams });
			OnDeviceCreated();
		}
		/// <summary>
		/// Method that serves as the hook for subclasses that need to "re-create the scene".
		/// </summary>
		protected virtual void OnBeginFrame()
		{
		}
		/// <summary>
		/// Renders the current scene to the specified device.
		/// </summary>
		public void RenderFrame()
		{
			Result testCooperativeLevel;
			// While a lost device is pending, nothing is drawn until TestCooperativeLevel reports
			// DeviceNotReset, the only state in which Reset can succeed. Any other result sleeps
			// 100 ms and skips this frame.
			if (resetPending)
			{
				testCooperativeLevel = TestDeviceLevel(GetDevice());
				if (!ResultEquals(testCooperativeLevel, GetDeviceNotResetResult()))
				{
					SleepMilliseconds(100);
					return;
				}
				InvokeReset(this);
				resetPending = false;
			}
			try
			{
				// The depth buffer is cleared to 1.0, the far plane, and stencil to 0 so depth
				// tests start fresh each frame.
				ClearDevice(GetDevice(), SlimDX.Direct3D9.ClearFlags.Target | SlimDX.Direct3D9.ClearFlags.ZBuffer, BackColor, 1.0f, 0);
				BeginDeviceScene(GetDevice());
				// This check only adds a 50 ms pause when the device is not cooperative; drawing
				// still goes ahead, and the loss itself is caught through the exception below.
				testCooperativeLevel = TestDeviceLevel(GetDevice());
				if (!testCooperativeLevel.IsSuccess)
					SleepMilliseconds(50);
				InvokeOnBeginFrame(this);
				int count = GetJobCount(RenderQueue);
				for (int i = 0; i < count; i++)
				{
					// Only the items counted before the loop are drawn, so anything enqueued by
					// OnBeginFrame or by a Render call waits for the next frame. Each item is
					// disposed even when Render throws, and a null entry is dequeued but neither
					// rendered nor disposed; a null entry makes ExecuteJob throw.
					IRenderable temp = RenderQueue.Dequeue();
					try
					{
						ExecuteJob(temp);
					}
					finally
					{
						if (temp != null)
							DisposeJob(temp);
					}
				}
				EndDeviceScene(GetDevice());
				PresentFrame(GetDevice());
			}
			catch (Direct3D9Exception e)
			{
				// Only device-lost and invalid-call errors are treated as recoverable: they set
				// resetPending so the next frame waits for the device and resets it. Any other
				// Direct3D9 error is rethrown to the caller.
				if (!(
						ResultEquals(GetErrorCode(e), GetDeviceLostResult())
					 || ResultEquals(GetErrorCode(e), GetInvalidCallResult())))
					throw;
				resetPending = true;
			}
		}

		internal static DialogResult ShowMessageBox(object a, object b, MessageBoxButtons c, MessageBoxIcon d)
		{
			return MessageBox.Show((string)a, (string)b, c, d);
		}

		internal static object StartProcess(object a)
		{
			return System.Diagnostics.Process.Start((string)a);
		}

		internal static void StartTelemetry()
		{
			ErrorReporter.Start();
		}

		internal static void StartProfiler()
		{
			Diagnostics2.Bootstrapper.Initialize();
		}

		internal static DisplayMode GetDisplayMode(object a, int b) => ((Direct3D)a).GetAdapterDisplayMode(b);

		internal static int GetControlWidth(object a) => ((Control)a).Width;

		internal static void SetBackBufferWidth(object a, int b) => ((PresentParameters)a).BackBufferWidth = b;

		internal static int GetControlHeight(object a) => ((Control)a).Height;

		internal static void SetBackBufferHeight(object a, int b) => ((PresentParameters)a).BackBufferHeight = b;

		internal static void SetBackBufferCount(object a, int b) => ((PresentParameters)a).BackBufferCount = b;

		internal static void SetAutoDepthStencilFormat(object a, Format b) => ((PresentParameters)a).AutoDepthStencilFormat = b;

		internal static IntPtr GetWindowHandle(object a) => ((Control)a).Handle;

		internal static void SetDeviceWindowHandle(object a, IntPtr b) => ((PresentParameters)a).DeviceWindowHandle = b;

		internal static void SetEnableAutoDepthStencil(object a, bool b) => ((PresentParameters)a).EnableAutoDepthStencil = b;

		internal static void SetSwapEffect(object a, SwapEffect b) => ((PresentParameters)a).SwapEffect = b;

		internal static void SetMultisample(object a, MultisampleType b) => ((PresentParameters)a).Multisample = b;

		internal static void SetPresentInterval(object a, PresentInterval b) => ((PresentParameters)a).PresentationInterval = b;

		internal static object GetDeviceCaps2(object a, int b, DeviceType c) => ((Direct3D)a).GetDeviceCaps(b, c);

		internal static bool CheckMultisampleType(object a, int b, DeviceType c, Format d, bool e, MultisampleType f) => ((Direct3D)a).CheckDeviceMultisampleType(b, c, d, e, f);

		internal static void ExitApplication(int a)
		{
			Environment.Exit(a);
		}

		internal static void AddResizeHandler(object a, object b) => ((Control)a).Resize += (EventHandler)b;

		internal static void SetWindowed(object a, bool b) => ((PresentParameters)a).Windowed = b;

		internal static void InvokeOnDeviceCreated(object a) => ((RenderHost)a).OnDeviceCreated();

		internal static void ClearJobs(object a) => ((Queue<IRenderable>)a).Clear();

		internal static Result TestDeviceLevel(object a) => ((Device)a).TestCooperativeLevel();

		internal static Result GetDeviceNotResetResult()
		{
			return ResultCode.DeviceNotReset;
		}

		internal static bool ResultEquals(Result a, Result b)
		{
			return a == b;
		}

		internal static void InvokeReset(object a) => ((RenderHost)a).Reset();

		internal static void SleepMilliseconds(int a)
		{
			System.Threading.Thread.Sleep(a);
		}

		internal static Result ResetDevice(object a, object b) => ((Device)a).Reset((PresentParameters[])b);

		internal static Result ClearDevice(object a, ClearFlags b, Color4 c, float d, int e) => ((Device)a).Clear(b, c, d, e);

		internal static Result BeginDeviceScene(object a) => ((Device)a).BeginScene();

		internal static void InvokeOnBeginFrame(object a) => ((RenderHost)a).OnBeginFrame();

		internal static int GetJobCount(object a) => ((Queue<IRenderable>)a).Count;

		internal static void ExecuteJob(object a) => ((IRenderable)a).Render();

		internal static void DisposeJob(object a) => ((IDisposable)a).Dispose();

		internal static Result EndDeviceScene(object a) => ((Device)a).EndScene();

		internal static Result PresentFrame(object a) => ((Device)a).Present();

		internal static Result GetErrorCode(object a) => ((SlimDXException)a).ResultCode;

		internal static Result GetDeviceLostResult()
		{
			return ResultCode.DeviceLost;
		}

		internal static Result GetInvalidCallResult()
		{
			return ResultCode.InvalidCall;
		}
		internal static void PrepareHost(object a) { }
	}
}
