using System;
using System.Windows.Forms;
using System.Drawing;
using System.Text;

namespace XmlVisualizer.UI.ScintillaControls
{
	/// <summary>
	/// From the Win32 NativeWindow we can more easily handle some of the creation and
	/// destruction scenarios. Scintilla_DirectFunction is P/Invoked for performance gains,
	/// and SendMessage is used for invoke situations.
	/// </summary>
	public class ScintillaWindow : NativeWindow, IDisposable
	{
		// Message that queries the direct pointer.
		private const UInt32 SCI_GETDIRECTPOINTER = 2185;

		// The consumer of this class (for example, XmlScintillaBox).
		private Control _parent = null;

		// Handle to the DLL module loaded.
		IntPtr _hModuleScilexer = IntPtr.Zero;

		// Pointer used for direct calls to Scintilla.
		IntPtr _directPointer = IntPtr.Zero;

		/// <summary>
		///     Creates an instance of the class, and the associated Scintilla window.
		/// </summary>
		/// <param name="parent"></param>
		public ScintillaWindow(Control parent, Rectangle bounds)
		{
			// _parent is set before Create so that Message can test InvokeRequired as soon as the
			// window exists.
			_parent = parent;

			try
			{
				Create(parent, bounds);
			}
			catch
			{
				// Dispose destroys any window already made and frees the DLL before rethrowing, so
				// a failed construction keeps no module loaded.
				Dispose();
				throw;
			}

			// The direct pointer belongs to one window, so it can only be queried after the window
			// exists.
			GetDirectPointer();
		}

		/// <summary>
		///     Call to actually create the Scintilla window.
		/// </summary>
		void Create(Control parent, Rectangle bounds)
		{
			// The DLL must be loaded before CreateWindowEx, because loading it registers the
			// "Scintilla" window class.
			_hModuleScilexer = Loader.LoadLibraryFromResource("SciLexer.dll");

			CreateParams createParams = new CreateParams();
			createParams.ClassName = "Scintilla";
			createParams.Parent = parent.Handle;
			createParams.X = bounds.X;
			createParams.Y = bounds.Y;
			createParams.Height = bounds.Height;
			createParams.Width = bounds.Width;
			// WS_CHILD makes the window move with the parent handle and be destroyed along with
			// it.
			createParams.Style = NativeMethods.Win32.Constants.WS_CHILD |
				NativeMethods.Win32.Constants.WS_VISIBLE;
			createParams.ExStyle = NativeMethods.Win32.Constants.WS_EX_CLIENTEDGE;

			AssignHandle(NativeMethods.Win32.CreateWindowEx((uint)createParams.ExStyle, createParams.ClassName, createParams.Caption, (uint)createParams.Style, createParams.X, createParams.Y, createParams.Width, createParams.Height, createParams.Parent, IntPtr.Zero, IntPtr.Zero, IntPtr.Zero));
		}

		/// <summary>
		/// Releases any resources held by this instance.
		/// </summary>
		public void Dispose()
		{
			// The window is destroyed before the library is freed, because its window procedure
			// lives in that DLL.
			if (Handle != System.IntPtr.Zero)
				DestroyHandle();

			if (_hModuleScilexer != IntPtr.Zero)
			{
				NativeMethods.Win32.FreeLibrary(_hModuleScilexer);
				_hModuleScilexer = IntPtr.Zero;
			}

			_parent = null;
		}

		/// <summary>
		/// Queries the pointer required for Scintilla direct communications.
		/// </summary>
		void GetDirectPointer()
		{
			// Scintilla's direct function takes this pointer as its first argument. It stays valid
			// only for the window it came from.
			_directPointer = NativeMethods.Win32.SendMessage(Handle, SCI_GETDIRECTPOINTER, IntPtr.Zero, IntPtr.Zero);
		}

		/// <summary>
		///  Override to see that each time the window handle changes we requery the direct pointer
		/// to ensure we're making the proper Scintilla calls.
		/// </summary>
		protected override void OnHandleChange()
		{
			base.OnHandleChange();

			// In the highly unlikely event that the window handle changes (for example,
			// recreation of a Control in Invoke scenario), ensure we get the direct pointer
			// again, which is how we make the correct Scintilla calls.
			GetDirectPointer();
		}

		/// <summary>
		///     Calls the Scintilla direct function, or the SendMessage function if Invoke is required.
		/// </summary>
		/// <param name="message">The message.</param>
		/// <param name="wParam">The W param.</param>
		/// <param name="lParam">The L param.</param>
		/// <returns></returns>
		public IntPtr Message(Cmd message, IntPtr wParam, IntPtr lParam)
		{
			// On the UI thread the direct function is called. From any other thread SendMessage is
			// used, which runs on the window's thread. This must not be called after Dispose,
			// because _parent is then null.
			return NativeMethods.Scintilla.CallScintilla(_directPointer, Handle, message, wParam, lParam, _parent.InvokeRequired);
		}

		/// <summary>
		///     Calls the Scintilla direct function, or the SendMessage function if Invoke is required.
		/// </summary>
		/// <param name="message">The message.</param>
		/// <param name="wParam">The W param.</param>
		/// <param name="lParam">The L param.</param>
		/// <returns></returns>
		public IntPtr Message(Cmd message, IntPtr wParam, string lParam)
		{
			return NativeMethods.Scintilla.CallScintilla(_directPointer, Handle, message, wParam, lParam, _parent.InvokeRequired);
		}

		/// <summary>
		///     Calls the Scintilla direct function, or the SendMessage function if Invoke is required.
		/// </summary>
		/// <param name="message">The message.</param>
		/// <param name="wParam">The W param.</param>
		/// <param name="lParam">The L param.</param>
		/// <returns></returns>
		public IntPtr Message(Cmd message, IntPtr wParam, StringBuilder lParam)
		{
			return NativeMethods.Scintilla.CallScintilla(_directPointer, Handle, message, wParam, lParam, _parent.InvokeRequired);
		}

		/// <summary>
		///     Calls the Scintilla direct function, or the SendMessage function if Invoke is required.
		/// </summary>
		/// <param name="message">The message.</param>
		/// <param name="wParam">The W param.</param>
		/// <param name="lParam">The L param.</param>
		/// <returns></returns>
		public IntPtr Message(Cmd message, UInt32 wParam, Int32 lParam)
		{
			return NativeMethods.Scintilla.CallScintilla(_directPointer, Handle, message, wParam, lParam, _parent.InvokeRequired);
		}
	}
}
