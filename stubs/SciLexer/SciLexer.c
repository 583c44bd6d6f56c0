/*
 * Stand-in for the native SciLexer.dll (Scintilla) and for the kernel32/user32
 * calls that ScintillaControls makes. Neither can be had on this platform, so
 * this small library is built as SciLexer.dll and ScintillaControls.dll.config
 * maps kernel32, user32 and scilexer to it under Mono.
 *
 * It keeps each editor's text for real and answers what the control reads back
 * (text, length, line count, text width). What the control only sets (margins,
 * styles, lexer, keywords, code page, styling, focus) is accepted and returns 0:
 * there is no renderer behind it.
 */
#include <dlfcn.h>
#include <stdint.h>
#include <stdlib.h>
#include <string.h>

#define SCI_CLEARALL 2004
#define SCI_GETLINECOUNT 2154
#define SCI_SETTEXT 2181
#define SCI_GETTEXT 2182
#define SCI_GETTEXTLENGTH 2183
#define SCI_GETDIRECTPOINTER 2185
#define SCI_TEXTWIDTH 2276

/* Width of one character cell, in pixels. */
#define CELL_WIDTH 8

typedef struct Document
{
	char *text;
	size_t length;
} Document;

void *LoadLibraryEx(const char *fileName, void *file, uint32_t flags)
{
	return dlopen(fileName, RTLD_NOW);
}

void *LoadLibrary(const char *fileName)
{
	return dlopen(fileName, RTLD_NOW);
}

int32_t FreeLibrary(void *module)
{
	return dlclose(module) == 0;
}

void *CreateWindowEx(uint32_t exStyle, const char *className, const char *windowName, uint32_t style,
	int32_t x, int32_t y, int32_t width, int32_t height, void *parent, void *menu, void *instance, void *param)
{
	if (className == NULL || strcmp(className, "Scintilla") != 0)
		return NULL;
	return calloc(1, sizeof(Document));
}

int32_t SetWindowPos(void *window, void *insertAfter, int32_t x, int32_t y, int32_t width, int32_t height, uint32_t flags)
{
	return 1;
}

static int32_t LineCount(const Document *doc)
{
	int32_t lines = 1;
	size_t i;

	for (i = 0; i < doc->length; i++)
	{
		if (doc->text[i] == '\r' && i + 1 < doc->length && doc->text[i + 1] == '\n')
			i++;
		if (doc->text[i] == '\r' || doc->text[i] == '\n')
			lines++;
	}
	return lines;
}

static intptr_t Handle(Document *doc, uint32_t message, intptr_t wParam, intptr_t lParam)
{
	size_t count;

	if (doc == NULL)
		return 0;

	switch (message)
	{
	case SCI_GETDIRECTPOINTER:
		return (intptr_t)doc;
	case SCI_CLEARALL:
		free(doc->text);
		doc->text = NULL;
		doc->length = 0;
		return 0;
	case SCI_SETTEXT:
		free(doc->text);
		doc->length = lParam ? strlen((const char *)lParam) : 0;
		doc->text = malloc(doc->length + 1);
		memcpy(doc->text, lParam ? (const char *)lParam : "", doc->length + 1);
		return 1;
	case SCI_GETTEXT:
		if ((int32_t)wParam <= 0 || lParam == 0)
			return 0;
		count = (size_t)(int32_t)wParam - 1;
		if (count > doc->length)
			count = doc->length;
		if (count > 0)
			memcpy((char *)lParam, doc->text, count);
		((char *)lParam)[count] = '\0';
		return (intptr_t)count;
	case SCI_GETTEXTLENGTH:
		return (intptr_t)doc->length;
	case SCI_GETLINECOUNT:
		return LineCount(doc);
	case SCI_TEXTWIDTH:
		return lParam ? (intptr_t)strlen((const char *)lParam) * CELL_WIDTH : 0;
	default:
		return 0;
	}
}

intptr_t SendMessage(void *window, uint32_t message, intptr_t wParam, intptr_t lParam)
{
	return Handle((Document *)window, message, wParam, lParam);
}

intptr_t Scintilla_DirectFunction(void *directPointer, uint32_t message, intptr_t wParam, intptr_t lParam)
{
	return Handle((Document *)directPointer, message, wParam, lParam);
}
