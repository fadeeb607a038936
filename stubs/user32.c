/*
 * Stand-in for the three user32.dll calls of FrmMain (clipboard viewer chain), which Mono does not have.
 * Mapped in by the <dllmap> of bin/Whiteboard.exe.config; built by Whiteboard.csproj into bin/libuser32stub.so.
 * It keeps the chain of viewer windows; X11 sends no WM_DRAWCLIPBOARD, and a message cannot be handed from here
 * into Mono's own message queues, so SendMessage delivers nothing and answers 0.
 */
#include <stddef.h>

static void *chainHead = NULL;

/* Puts the window at the head of the chain; returns the next viewer in the chain. */
void *SetClipboardViewer(void *hWndNewViewer)
{
	void *next = chainHead;
	chainHead = hWndNewViewer;
	return next;
}

/* Takes the window out of the chain: its next viewer takes its place at the head. */
int ChangeClipboardChain(void *hWndRemove, void *hWndNewNext)
{
	if(chainHead != hWndRemove)
	{
		return 0;
	}
	chainHead = hWndNewNext;
	return 1;
}

int SendMessage(void *hWnd, int wMsg, void *wParam, void *lParam)
{
	return 0;
}
