using System;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Forms;

namespace XmlVisualizer.UI.ScintillaControls
{
	/// <summary>
	/// An Xml-only version of a Scintilla box. There are some optimizations to reduce the
	/// back and forth via the PInvoke calls.
	/// </summary>
	[DefaultProperty("Text")]
	public class XmlScintillaBox : Control
	{
		/// <summary>
		/// The line number margin is always zero.
		/// </summary>
		private const int LINE_NUMBER_MARGIN = 0;

		/// <summary>
		/// Margin 1.
		/// </summary>
		private const int SYMBOL_MARGIN = 1;

		//The Scintilla Window handle and control functions.
		private ScintillaWindow _sciWindow = null;

		// Handles lexer styles
		private XmlScheme _scheme = null;

		private System.ComponentModel.Container components = null;

		private bool _lineNumbers = false;

		/// <summary>
		/// These three values are reset by every Text set and filled only for non-empty text. They
		/// are not updated as the user edits.
		/// </summary>
		private Int32 _originalTextLength = 0;
		private Int32 _originalLineCount = 0;
		private Int32 _originalTextSizeInBytes = 0;

		#region Constructor and Destructor

		public XmlScintillaBox()
		{
			// Required to design
			InitializeComponent();

			// Get the Scintilla dll handle and instanciate the Scintilla
			// window.
			_sciWindow = new ScintillaWindow(this, new Rectangle(Point.Empty, DefaultSize));
			// The order matters: the scheme needs the window, and the margins and colouring need
			// the lexer that the scheme sets.
			_scheme = new XmlScheme(_sciWindow);

			// Set some default values.
			SetMarginDefaults();

			// Fire the default styling
			Colourise();
		}

		/// <summary>
		///  Implement IDisposable.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}

				lock (this)
				{
					// The scheme is released before the window because it holds a reference to
					// that window.
					if (_scheme != null)
					{
						_scheme.Dispose();
						_scheme = null;
					}

					if (_sciWindow != null)
					{
						_sciWindow.Dispose();
						_sciWindow = null;
					}
				}
			}
			base.Dispose(disposing);
		}

		#endregion

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			// 
			// XmlScintillaBox
			// 
			this.Name = "XmlScintillaBox";
		}
		#endregion

		#region Properties

		[
		DefaultValue(false),
		Description("True to show line numbers.")
		 ]
		public bool LineNumbers
		{
			get { return _lineNumbers; }
			set
			{
				// An unchanged value returns early, so the margin width is not sent again.
				if (_lineNumbers == value)
					return;
				else
					_lineNumbers = value;

				if (value)
				{
					// Do an initial estimate of how big the line number should be.
					Int32 lineNumberMarginWidth =
						(_sciWindow.Message(Cmd.SCI_TEXTWIDTH, IntPtr.Zero, "999999")).ToInt32();

					// Set the margin to contain lines styling.
					_sciWindow.Message(Cmd.SCI_SETMARGINWIDTHN, LINE_NUMBER_MARGIN, lineNumberMarginWidth);
				}
				else
				{
					// Set the margin to contain no styling.
					_sciWindow.Message(Cmd.SCI_SETMARGINWIDTHN, LINE_NUMBER_MARGIN, 0);
				}

				return;
			}
		}

		/// <summary>
		/// The current text in the control.
		/// </summary>
		public override string Text
		{
			get
			{
				IntPtr ptrText = IntPtr.Zero;
				byte[] buffer = null;

				try
				{
					// Scintilla counts bytes here, not characters.
					int getLen = TextLength;

					if (getLen == 0)
						return String.Empty;

					// One extra byte is kept for the terminating null that SCI_GETTEXT writes. For
					// example, 5 bytes of text use a 6-byte buffer.
					getLen++;

					ptrText = Marshal.AllocHGlobal(getLen);
					buffer = new byte[getLen];

					_sciWindow.Message(Cmd.SCI_GETTEXT, (IntPtr)getLen, ptrText);

					Marshal.Copy(ptrText, buffer, 0, getLen);
				}
				finally
				{
					if (ptrText != IntPtr.Zero)
						Marshal.FreeHGlobal(ptrText);
				}

				// Be sure to decode it as UTF-8, without the terminating null.
				if (buffer != null)
					return Encoding.UTF8.GetString(buffer, 0, buffer.Length - 1);
				else
					return String.Empty;
			}
			set
			{
				// Always clear the Scintilla box with SCI_CLEARALL. We don't use the SCI_SETTEXT cmd
				// because it clears the UNDO buffer, and sometimes there are cases where you just
				// want to replace the entire contents of the Scintilla box with something else, but
				// have the UNDO operation still work. In such cases, the SCI_CLEARALL call is a user
				// friendly way to go.
				_sciWindow.Message(Cmd.SCI_CLEARALL, 0, 0);

				// Reset all out original lengths.
				_originalTextLength = _originalLineCount = _originalTextSizeInBytes = 0;

				// Nothing more to do for empty text.
				if (value == null || value.Length == 0)
					return;

				IntPtr ptrText = IntPtr.Zero;

				try
				{
					// From http://scintilla.sourceforge.net/ScintillaDoc.html#SCI_SETTEXT:
					// SCI_SETTEXT (funcDef, cmd+WM_SETTEXT)
					// Replace the contents of the document with the argument text.
					// Scintilla accepts UTF-8 encoded text, so it is handed a null-terminated
					// UTF-8 buffer.
					byte[] bufferText = Encoding.UTF8.GetBytes(value + '\0');

					ptrText = Marshal.AllocHGlobal(bufferText.Length);
					Marshal.Copy(bufferText, 0, ptrText, bufferText.Length);

					_sciWindow.Message(Cmd.SCI_SETTEXT, (IntPtr)0, ptrText);

					Int32 countInDisplayableChars = 0;
					// This counts text elements, not chars: "e" followed by a combining accent is
					// 2 chars but counts as 1.
					TextElementEnumerator textElementEnum = StringInfo.GetTextElementEnumerator(value);
					while (textElementEnum.MoveNext())
						countInDisplayableChars++;
					_originalTextLength = countInDisplayableChars;
					// This is queried after SCI_SETTEXT so that it reflects the new text. For
					// example, "a\nb" gives 2.
					_originalLineCount = LineCount;

					// The -1 leaves out the terminating null.
					_originalTextSizeInBytes = bufferText.Length - 1;
				}
				finally
				{
					if (ptrText != IntPtr.Zero)
						Marshal.FreeHGlobal(ptrText);
				}
			}
		}

		/// <summary>
		/// The number of characters in the current Scintilla instance, including other characters for formatting.
		/// </summary>
		public Int32 TextLength
		{
			// This is the document length in bytes, which equals the character count only for
			// ASCII text.
			get { return (_sciWindow.Message(Cmd.SCI_GETTEXTLENGTH, 0, 0)).ToInt32(); }
		}

		/// <summary>
		/// The number of lines in the Scintilla document.
		/// </summary>
		public Int32 LineCount
		{
			get { return (_sciWindow.Message(Cmd.SCI_GETLINECOUNT, 0, 0)).ToInt32(); }
		}

		/// <summary>
		/// The original number of text elements determined when the Text property set was called.
		/// </summary>
		public Int32 OriginalTextLength
		{
			get { return _originalTextLength; }
		}

		/// <summary>
		/// The original number of lines determined when the Text property set was called.
		/// </summary>
		public Int32 OriginalLineCount
		{
			get { return _originalLineCount; }
		}

		/// <summary>
		/// The original text length determined when the Text property was set. This is more a
		/// rough approximation to file size as everyone builds strings differently, especially with
		/// different encodings in mind.
		/// </summary>
		public Int32 OriginalTextSizeInBytes
		{
			get { return _originalTextSizeInBytes; }
		}

		/// <summary>
		/// The default size of the control.
		/// </summary>
		protected override System.Drawing.Size DefaultSize
		{
			get
			{
				return new System.Drawing.Size(150, 150);
			}
		}

		/// <summary>
		/// Reaches the ScintillaWindow instance created for this Control.
		/// </summary>
		protected ScintillaWindow ScintillaInstance
		{
			get { return _sciWindow; }
		}
		#endregion

		#region Methods

		/// <summary>
		/// Colourise the doc by asking it to go through the whole document.
		/// This is the way to recolourise after changing the lexer.
		/// </summary>
		public void Colourise()
		{
			// An end position of -1 asks Scintilla to colourise up to the end of the document.
			Colourise(0, -1);
		}

		/// <summary>
		/// Colourises a string range based on the pertinent lexer style.
		/// </summary>
		/// <param name="startPos">Zero-based start position.</param>
		/// <param name="endPos">Zero-based end position.</param>
		public void Colourise(Int32 startPos, Int32 endPos)
		{
			// Only the start is checked, because -1 is a valid end position.
			if (startPos < 0)
				throw new ArgumentOutOfRangeException("startPos");

			// To reset the StartStyling to 0
			_sciWindow.Message(Cmd.SCI_STARTSTYLING, 0, 0x80);

			// Notify lexer to colourise this region
			_sciWindow.Message(Cmd.SCI_COLOURISE, (UInt32)startPos, endPos);
		}

		/// <summary>
		///  Adds additional keys that can be treated as input keys. By adding the return,
		///  the tab, the page and the arrow keys, we can ensure that various and sundry Scintilla operations
		///  can be be called in the control.
		/// </summary>
		/// <param name="keyData">The key code.</param>
		/// <returns>True if the key is an input key, false if not.</returns>
		protected override bool IsInputKey(System.Windows.Forms.Keys keyData)
		{
			// The mask strips modifiers, so Shift+Tab and Ctrl+arrows are treated as input keys
			// too.
			switch (keyData & Keys.KeyCode)
			{
				case Keys.Tab:
				case Keys.Enter:
				case Keys.Left:
				case Keys.Right:
				case Keys.Up:
				case Keys.Down:
				case Keys.PageDown:
				case Keys.PageUp:
					// Without this, Windows Forms would use these keys for focus and navigation,
					// and Scintilla would never receive them.
					return true;
				default:
					return base.IsInputKey(keyData);
			}
		}

		/// <summary>
		/// Sets Scintilla default values for the margins.
		/// </summary>
		private void SetMarginDefaults()
		{
			// Clear margin widths
			_sciWindow.Message(Cmd.SCI_SETMARGINWIDTHN, LINE_NUMBER_MARGIN, 0);
			_sciWindow.Message(Cmd.SCI_SETMARGINWIDTHN, SYMBOL_MARGIN, 0);
			// Margins 0, 1 and 2 are all set to width zero, so no margin shows until LineNumbers
			// is turned on.
			_sciWindow.Message(Cmd.SCI_SETMARGINWIDTHN, 2, 0);

			// Type 1 is Scintilla's number margin, so margin 0 shows line numbers once LineNumbers
			// gives it a width.
			_sciWindow.Message(Cmd.SCI_SETMARGINTYPEN, LINE_NUMBER_MARGIN, 1);
			_sciWindow.Message(Cmd.SCI_SETMARGINWIDTHN, SYMBOL_MARGIN, 0);
			_sciWindow.Message(Cmd.SCI_SETMARGINWIDTHN, 2, 0);
		}

		/// <summary>
		///  Override of the OnSizeChanged event handler costs us a little performance because we always have
		///  a call to the Win32 to reposition the NativeWindow wrapped by the ScintillaWindow class. The Scintilla
		///  control seems to prefer that we move a control as one call (rather than the way MSDN suggests we 
		///  do it if we're moving and resizing by first moving the control, and then calling SetWindowPos again
		///  but during a WM_NCALCSIZE event).
		/// </summary>
		/// <param name="e">EventArgs</param>
		protected override void OnSizeChanged(EventArgs e)
		{
			// We need to tie into this to reposition/resize the Scintilla window. Place
			// the Scintilla control at (0, 0) Here, rather than in the parent form, where
			// we would have to locate these two controls apart from each other.
			if (_sciWindow != null)
			{
				// Must be all in one call, otherwise Zorderings, may vary.
				NativeMethods.Win32.SetWindowPos(_sciWindow.Handle, IntPtr.Zero,
				  0, 0, this.Size.Width, this.Size.Height, 0);
			}

			// The Scintilla child is resized before the base handler runs, so handlers of
			// SizeChanged see it already resized.
			base.OnSizeChanged(e);
		}

		/// <summary>
		/// Passes the focus on explicitely to the Scintilla window.
		/// </summary>
		/// <param name="e">Arguments for the GotFocus event.</param>
		protected override void OnGotFocus(System.EventArgs e)
		{
			// Pass on the focus to the Scintilla editor window.
			if (_sciWindow != null)
				_sciWindow.Message(Cmd.SCI_GRABFOCUS, 0, 0);

			// Focus is passed on to the Scintilla child, because keyboard input is handled by that
			// window and not by this control.
			base.OnGotFocus(e);
		}
		#endregion

		/// <summary>
		///  This class holds the XML color scheme and sends it to the pertinent Scintilla host.
		/// </summary>
		internal class XmlScheme : IDisposable
		{
			/// <summary>
			/// Seven style bits allow style numbers 0 to 127. The mask 0x7f is 2^7 - 1.
			/// </summary>
			private const UInt32 STYLE_BIT_COUNT = 7;
			private const UInt32 STYLE_BIT_MASK = 0x7f;
			/// <summary>
			/// 65001 is the Windows code page number for UTF-8, matching the UTF-8 buffers used by
			/// Text.
			/// </summary>
			private const UInt32 SC_CP_UTF8 = 65001;

			// The ScintillaBox window we'll be manipulating.
			private ScintillaWindow _target;

			/// <summary>
			/// Sets forth Xml keywords.
			/// </summary>
			private string[] _keywordList = new string[] {
					"", 
					"",
					"",
					"", 
					"",									
					"ELEMENT DOCTYPE ATTLIST ENTITY NOTATION",		
					"",				
					"",		
					"" 	
				};

			/// <summary>
			/// Initializes the lexer scheme.
			/// </summary>
			/// <param name="target">The target ScintillaWindow.</param>
			public XmlScheme(ScintillaWindow target)
			{
				_target = target;
				// Init sends the lexer, code page, style bits, the nine keyword sets (array index
				// = set number, set 5 holding the DTD keywords) and the theme. A KeywordList
				// assigned later is not resent.
				Init();
			}

			/// <summary>
			/// Sets up basic state.
			/// </summary>
			private void Init()
			{
				// Set the lexer to XML
				_target.Message(Cmd.SCI_SETLEXERLANGUAGE, IntPtr.Zero, "xml");

				// Set the code page to accomodate Unicode
				_target.Message(Cmd.SCI_SETCODEPAGE, SC_CP_UTF8, 0);

				// Set the number of style bits
				_target.Message(Cmd.SCI_SETSTYLEBITS, STYLE_BIT_COUNT, 0);

				// Release the keys offered by this object to host
				for (UInt32 index = 0; (index < _keywordList.Length); index++)
					_target.Message(Cmd.SCI_SETKEYWORDS, (IntPtr)index, _keywordList[index]);

				// Send our lexer style theme to the host.
				SendTheme();

				// Start styling.
				_target.Message(Cmd.SCI_STARTSTYLING, 0, (Int32)STYLE_BIT_MASK);
			}

			/// <summary>
			/// Ensures our references to the ScintillaWindow are cleaned up.
			/// </summary>
			public void Dispose()
			{
				// Only the reference is dropped. The window itself is disposed by XmlScintillaBox.
				_target = null;
			}

			#region Properties

			/// <summary>
			/// Gets and sets the XML keyword list, used to make keywords eligible for syntax
			/// highlighting.
			/// </summary>
			public string[] KeywordList
			{
				get { return _keywordList; }
				set { _keywordList = value; }
			}
			#endregion

			/// <summary>
			/// Sends our theme to the host via the LexerStyle enumeration. This directly touches
			/// Scintilla.
			/// </summary>
			private void SendTheme()
			{
				// Only these twelve styles get colours, all on white. Other styles keep
				// Scintilla's defaults.
				SetStyleTheme(LexerStyle.SCE_H_TAG, null, Color.Purple, Color.White);
				SetStyleTheme(LexerStyle.SCE_H_TAGEND, null, Color.Purple, Color.White);
				SetStyleTheme(LexerStyle.SCE_H_ATTRIBUTE, null, Color.Red, Color.White);
				SetStyleTheme(LexerStyle.SCE_H_VALUE, null, Color.FromArgb(58, 110, 165), Color.White);
				SetStyleTheme(LexerStyle.SCE_H_DOUBLESTRING, null, Color.FromArgb(58, 110, 165), Color.White);
				SetStyleTheme(LexerStyle.SCE_H_SINGLESTRING, null, Color.FromArgb(58, 110, 165), Color.White);
				SetStyleTheme(LexerStyle.SCE_H_OTHER, null, Color.FromArgb(58, 110, 165), Color.White);
				SetStyleTheme(LexerStyle.SCE_H_COMMENT, null, Color.Green, Color.White);
				SetStyleTheme(LexerStyle.SCE_H_ENTITY, null, Color.Purple, Color.White);
				SetStyleTheme(LexerStyle.SCE_H_XMLSTART, null, Color.Red, Color.White);
				SetStyleTheme(LexerStyle.SCE_H_XMLEND, null, Color.Red, Color.White);
				SetStyleTheme(LexerStyle.SCE_H_CDATA, null, Color.Gray, Color.White);
			}

			/// <summary>  
			/// Externalizes the style theme to the host.
			/// </summary>
			/// <param name="styleNumber">The lexer style number.</param>
			/// <param name="font">The font or null if no font specified.</param>
			/// <param name="foreColor">The foreground color of the lexer settings.</param>
			/// <param name="backColor">The background color of the lexer settings.</param>
			private void SetStyleTheme(LexerStyle styleNumber, Font font, Color foreColor, Color backColor)
			{
				_target.Message(Cmd.SCI_STYLESETBACK, (UInt32)styleNumber, NativeMethods.ToCOLORREF(backColor));
				_target.Message(Cmd.SCI_STYLESETFORE, (UInt32)styleNumber, NativeMethods.ToCOLORREF(foreColor));

				// With no font, only the colours change. SendTheme always passes null, so fonts
				// come from Scintilla's defaults.
				if (font != null)
				{
					_target.Message(Cmd.SCI_STYLESETBOLD, (UInt32)styleNumber, NativeMethods.ApiBool(font.Bold));
					_target.Message(Cmd.SCI_STYLESETFONT, (IntPtr)(Int32)(styleNumber), font.Name);
					_target.Message(Cmd.SCI_STYLESETITALIC, (UInt32)styleNumber, NativeMethods.ApiBool(font.Italic));
					// SizeInPoints is truncated to whole points. For example, 9.75 becomes 9.
					_target.Message(Cmd.SCI_STYLESETSIZE, (UInt32)styleNumber, (Int32)font.SizeInPoints);
					_target.Message(Cmd.SCI_STYLESETUNDERLINE, (UInt32)styleNumber, NativeMethods.ApiBool(font.Underline));
				}
			}
		}
	}
}
