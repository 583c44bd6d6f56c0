using System;
using System.Runtime.InteropServices;
using System.Text;
using System.Drawing;

namespace XmlVisualizer.UI.ScintillaControls
{
	/// <summary>
	/// Container class for P/Invoke methods, structs, etc.
	/// </summary>
	internal class NativeMethods
	{
		/// <summary>
		/// Converts System.Drawing.Color to COLORREF.
		/// </summary>
		/// <param name="color"></param>
		/// <returns></returns>
		public static int ToCOLORREF(Color color)
		{
			int rgb = color.ToArgb();
			// COLORREF is laid out as 0x00BBGGRR, while ToArgb gives 0xAARRGGBB, so red and blue
			// swap places and alpha is dropped by the masks. For example, ARGB 0xFF123456 becomes
			// 0x00563412.
			return (((rgb & 0xff0000) >> 16) + (rgb & 0xff00) + ((rgb & 0xff) << 16));
		}

		/// <summary>
		/// Returns 1 if the value is true or 0 if the value is false
		/// </summary>
		/// <param name="value"></param>
		/// <returns></returns>
		public static int ApiBool(bool value)
		{
			// Scintilla takes boolean arguments as integers, with 1 for true and 0 for false.
			return value ? 1 : 0;
		}

		/// <summary>
		/// Container class for Win32 P/Invokes
		/// </summary>
		internal class Win32
		{
			[DllImport("kernel32.dll")]
			internal static extern bool FreeLibrary(IntPtr hModule);

			[DllImport("kernel32.dll")]
			internal static extern IntPtr LoadLibraryEx(String lpFileName, IntPtr hFile, UInt32 dwFlags);

			[DllImport("kernel32", EntryPoint = "LoadLibrary")]
			internal static extern IntPtr LoadLibrary(String lpLibFileName);

			[DllImport("user32.dll")]
			internal static extern IntPtr CreateWindowEx(uint dwExStyle, String lpClassName, String lpWindowName, UInt32 dwStyle, Int32 x, Int32 y, Int32 nWidth, Int32 nHeight, IntPtr hWndParent, IntPtr hMenu, IntPtr hInstance, IntPtr lpParam);

			[DllImport("user32.dll")]
			internal static extern IntPtr SendMessage(IntPtr hWnd, UInt32 Msg, IntPtr wParam, IntPtr lParam);

			/// <summary>
			/// The window writes the result into the StringBuilder's buffer, so its capacity must
			/// cover the reply.
			/// </summary>
			[DllImport("user32.dll")]
			internal static extern IntPtr SendMessage(IntPtr hWnd, UInt32 Msg, IntPtr wParam, [Out] StringBuilder lParam);

			[DllImport("user32.dll")]
			internal static extern IntPtr SendMessage(IntPtr hWnd, UInt32 Msg, IntPtr wParam, [In] string lParam);

			/// <summary>
			/// This overload is for numeric arguments, so callers need not wrap values in IntPtr.
			/// </summary>
			[DllImport("user32.dll")]
			internal static extern IntPtr SendMessage(IntPtr hWnd, UInt32 Msg, UInt32 wParam, Int32 lParam);

			[DllImport("user32.dll")]
			internal static extern bool SetWindowPos(IntPtr hWnd, IntPtr hWndInsertAfter, int X, int Y, int cx, int cy, UInt32 uFlags);

			/// <summary>
			/// Win32 constants.
			/// </summary>
			internal class Constants
			{
				internal const int WS_CHILD = 0x40000000;			// The window is a child window.
				internal const int WS_VISIBLE = 0x10000000;			// The window is initially visible.
				internal const int WS_EX_CLIENTEDGE = 0x00000200;	// The window has a border with a sunken edge.

				/// <summary>
				/// Searches for dependent DLLs starting from the directory of the loaded library.
				/// </summary>
				internal const UInt32 LOAD_WITH_ALTERED_SEARCH_PATH = 0x00000008;
			}
		}

		/// <summary>
		/// Container class for Scintilla P/Invokes
		/// </summary>
		internal class Scintilla
		{
			[DllImport("scilexer.dll")]
			private static extern IntPtr Scintilla_DirectFunction(IntPtr directPointer, Cmd message, IntPtr wParam, IntPtr lParam);

			[DllImport("scilexer.dll")]
			private static extern IntPtr Scintilla_DirectFunction(IntPtr directPointer, Cmd message, IntPtr wParam, [In] string lParam);

			/// <summary>
			/// The native side fills this buffer. Its size comes from the StringBuilder's capacity,
			/// not its current length.
			/// </summary>
			[DllImport("scilexer.dll")]
			private static extern IntPtr Scintilla_DirectFunction(IntPtr directPointer, Cmd message, IntPtr wParam, [Out] StringBuilder lParam);

			[DllImport("scilexer.dll")]
			private static extern IntPtr Scintilla_DirectFunction(IntPtr directPointer, Cmd message, uint wParam, int lParam);

			/// <summary>
			/// Makes a Scintilla message call by either calling the Scintilla_DirectFunction if possible, or
			/// calling the SendMessage P/Invoke if the direct function is not available.
			/// </summary>
			/// <param name="directPointer">The direct pointer.</param>
			/// <param name="scintillaWnd">The scintilla WND.</param>
			/// <param name="message">The message.</param>
			/// <param name="wParam">The w param.</param>
			/// <param name="lParam">The l param.</param>
			/// <param name="invokeRequired">true if an Invoke is required by the consumed control, false otherwise.</param>
			/// <returns></returns>
			static internal IntPtr CallScintilla(IntPtr directPointer, IntPtr scintillaWnd, Cmd message, IntPtr wParam, IntPtr lParam, bool invokeRequired)
			{
				// The direct function skips the window's message queue, so it is only used when
				// the caller is on the control's own thread and a direct pointer exists. Otherwise
				// SendMessage is used, which Win32 runs on the thread that owns the window.
				if ((invokeRequired) || (directPointer == IntPtr.Zero))
				{
					// With no direct pointer and no window handle there is no route to Scintilla,
					// so this fails loudly instead of sending to a null handle.
					if (scintillaWnd == IntPtr.Zero)
						throw new ArgumentNullException("scintillaWnd");

					return Win32.SendMessage(scintillaWnd, (UInt32)message, wParam, lParam);
				}
				
				// This is the fast path, calling straight into scilexer.dll with no window
				// message.
				return Scintilla_DirectFunction(directPointer, message, wParam, lParam);
			}

			/// <summary>
			/// Makes a Scintilla message call by either calling the Scintilla_DirectFunction if possible, or
			/// calling the SendMessage P/Invoke if the direct function is not available.
			/// </summary>
			/// <param name="directPointer">The direct pointer.</param>
			/// <param name="scintillaWnd">The scintilla WND.</param>
			/// <param name="message">The message.</param>
			/// <param name="wParam">The w param.</param>
			/// <param name="lParam">The l param.</param>
			/// <param name="invokeRequired">true if an Invoke is required by the consumed control, false otherwise.</param>
			/// <returns></returns>
			static internal IntPtr CallScintilla(IntPtr directPointer, IntPtr scintillaWnd, Cmd message, IntPtr wParam, string lParam, bool invokeRequired)
			{
				// This uses the same routing rule as the IntPtr overload. The string is marshalled
				// with the default ANSI conversion on both paths.
				if ((invokeRequired) || (directPointer == IntPtr.Zero))
				{
					if (scintillaWnd == IntPtr.Zero)
						throw new ArgumentNullException("scintillaWnd");

					return Win32.SendMessage(scintillaWnd, (UInt32)message, wParam, lParam);
				}

				return Scintilla_DirectFunction(directPointer, message, wParam, lParam);
			}

			/// <summary>
			/// Makes a Scintilla message call by either calling the Scintilla_DirectFunction if possible, or
			/// calling the SendMessage P/Invoke if the direct function is not available.
			/// </summary>
			/// <param name="directPointer">The direct pointer.</param>
			/// <param name="scintillaWnd">The scintilla WND.</param>
			/// <param name="message">The message.</param>
			/// <param name="wParam">The w param.</param>
			/// <param name="lParam">The l param.</param>
			/// <param name="invokeRequired">true if an Invoke is required by the consumed control, false otherwise.</param>
			/// <returns></returns>
			static internal IntPtr CallScintilla(IntPtr directPointer, IntPtr scintillaWnd, Cmd message, IntPtr wParam, StringBuilder lParam, bool invokeRequired)
			{
				// This uses the same routing rule. Scintilla writes into a buffer sized from the
				// StringBuilder's capacity, so callers must reserve enough room before the call.
				if ((invokeRequired) || (directPointer == IntPtr.Zero))
				{
					if (scintillaWnd == IntPtr.Zero)
						throw new ArgumentNullException("scintillaWnd");

					return Win32.SendMessage(scintillaWnd, (UInt32)message, wParam, lParam);
				}

				return Scintilla_DirectFunction(directPointer, message, wParam, lParam);
			}

			/// <summary>
			/// Makes a Scintilla message call by either calling the Scintilla_DirectFunction if possible, or
			/// calling the SendMessage P/Invoke if the direct function is not available.
			/// </summary>
			/// <param name="directPointer">The direct pointer.</param>
			/// <param name="scintillaWnd">The scintilla WND.</param>
			/// <param name="message">The message.</param>
			/// <param name="wParam">The w param.</param>
			/// <param name="lParam">The l param.</param>
			/// <param name="invokeRequired">true if an Invoke is required by the consumed control, false otherwise.</param>
			/// <returns></returns>
			static internal IntPtr CallScintilla(IntPtr directPointer, IntPtr scintillaWnd, Cmd message, uint wParam, int lParam, bool invokeRequired)
			{
				// This uses the same routing rule, for messages whose arguments are plain numbers.
				if ((invokeRequired) || (directPointer == IntPtr.Zero))
				{
					if (scintillaWnd == IntPtr.Zero)
						throw new ArgumentNullException("scintillaWnd");

					return Win32.SendMessage(scintillaWnd, (UInt32)message, wParam, lParam);
				}

				return Scintilla_DirectFunction(directPointer, message, wParam, lParam);
			}
		}
	}
}
