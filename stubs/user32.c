/* Stand-in for the two user32.dll functions that C2Interop.CUser32 imports (Windows only).
   There is no Windows window manager here: each call reports what it would do and succeeds. */
#include <stdio.h>

int SetForegroundWindow(void *hWnd)
{
	fprintf(stderr, "user32 stand-in: SetForegroundWindow(%p)\n", hWnd);
	return 1;
}

int ShowWindowAsync(void *hWnd, int nCmdShow)
{
	fprintf(stderr, "user32 stand-in: ShowWindowAsync(%p, %d)\n", hWnd, nCmdShow);
	return 1;
}
