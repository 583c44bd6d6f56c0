/*
 * Checks that the XML editor box gives its text back unchanged and counts its length and lines
 * correctly, including for empty or null text.
 */
using System;
using System.Text;
using System.Windows.Forms;
using XmlVisualizer.UI.ScintillaControls;
using Xunit;

namespace EnhancedQuickWatch.Tests
{
	public class XmlScintillaBoxTests
	{
		[Fact]
		public void TextRoundTripsUtf8XmlWithItsFigures()
		{
			using (Form form = new Form())
			{
				XmlScintillaBox box = new XmlScintillaBox();
				form.Controls.Add(box);
				string xml = "<?xml version=\"1.0\"?>\r\n<a name=\"Zoë\">\r\n  <b>日本</b>\r\n</a>";
				box.Text = xml;

				Assert.Equal(xml, box.Text);
				// TextLength counts UTF-8 bytes, more than xml.Length because of the accented and
				// Japanese characters, while OriginalTextLength counts characters.
				Assert.Equal(Encoding.UTF8.GetByteCount(xml), box.TextLength);
				// Three CRLF breaks give four lines.
				Assert.Equal(4, box.LineCount);
				Assert.Equal(4, box.OriginalLineCount);
				Assert.Equal(xml.Length, box.OriginalTextLength);
				Assert.Equal(box.TextLength, box.OriginalTextSizeInBytes);
			}
		}

		[Fact]
		public void EmptyOrNullTextEmptiesTheBox()
		{
			using (XmlScintillaBox box = new XmlScintillaBox())
			{
				foreach (string empty in new string[] { "", null })
				{
					box.Text = "<a>\n</a>";
					box.Text = empty;

					Assert.Equal(String.Empty, box.Text);
					Assert.Equal(0, box.TextLength);
					// An emptied box still reports one line in LineCount but 0 in
					// OriginalLineCount.
					Assert.Equal(1, box.LineCount);
					Assert.Equal(0, box.OriginalLineCount);
					Assert.Equal(0, box.OriginalTextSizeInBytes);
				}
			}
		}

		[Fact]
		public void LineNumbersAndColouriseKeepTheTextAndRefuseANegativeStart()
		{
			using (XmlScintillaBox box = new XmlScintillaBox())
			{
				box.Text = "<a>one</a>";
				box.LineNumbers = true;
				box.Colourise(2, 6);
				box.LineNumbers = false;
				box.Focus();

				Assert.Equal("<a>one</a>", box.Text);
				// A negative start is refused with ArgumentOutOfRangeException.
				Assert.Throws<ArgumentOutOfRangeException>(delegate { box.Colourise(-1, 4); });
			}
		}
	}
}
