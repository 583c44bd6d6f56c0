using System;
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
				Assert.Equal(System.Text.Encoding.UTF8.GetByteCount(xml), box.TextLength);
				Assert.Equal(4, box.LineCount);
				Assert.Equal(4, box.OriginalLineCount);
				Assert.Equal(xml.Length, box.OriginalTextLength);
				Assert.Equal(box.TextLength, box.OriginalTextSizeInBytes);
			}
		}
	}
}
