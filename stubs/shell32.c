/* Stand-in for shell32.dll's ShellExecute (Windows only), which C2Interop.CShellInterop imports.
   It opens nothing: it records what would be opened and succeeds (a value above 32, as Windows). */
#include <stdio.h>

void *ShellExecute(void *hwnd, const char *operation, const char *file, const char *parameters,
	const char *directory, int showCmd)
{
	fprintf(stderr, "shell32 stand-in: ShellExecute %s \"%s\" %s\n", operation ? operation : "",
		file ? file : "", parameters ? parameters : "");
	return (void *)42;
}
