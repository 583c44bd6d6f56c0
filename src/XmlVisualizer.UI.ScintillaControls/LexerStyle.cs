using System;

namespace XmlVisualizer.UI.ScintillaControls
{
	/// <summary>
	/// The styles of Scintilla's HTML/XML lexer that the XML scheme colours.
	/// </summary>
	public enum LexerStyle
	{
		/// <summary>
		/// Values are Scintilla's own style numbers and are sent unchanged as style indices.
		/// </summary>
		SCE_H_TAG = 1,
		SCE_H_ATTRIBUTE = 3,
		SCE_H_DOUBLESTRING = 6,
		SCE_H_SINGLESTRING = 7,
		SCE_H_OTHER = 8,
		SCE_H_COMMENT = 9,
		SCE_H_ENTITY = 10,
		SCE_H_TAGEND = 11,
		SCE_H_XMLSTART = 12,
		SCE_H_XMLEND = 13,
		SCE_H_CDATA = 17,
		SCE_H_VALUE = 19
	}
}
