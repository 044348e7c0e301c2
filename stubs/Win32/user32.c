/* Stand-in for user32.dll, which Mono does not have: only the calls on the client's start and connect path.
 * Built as libuser32.so beside the programs, where Mono looks for "user32.dll" (see README, "Stand-ins").
 * There are no Windows windows here to shape. */

/* SetWindowRgn: the window keeps its rectangle. Nonzero = success, as Windows answers for a window it shaped. */
int SetWindowRgn(void *hWnd, void *hRgn, int bRedraw)
{
    (void)hWnd; (void)hRgn; (void)bRedraw;
    return 1;
}

/* FindWindow: no window of that class and title exists here (the tray program cbsmti.exe does not run); 0 is
 * Windows' answer for "not found", so MainForm's CloseWindow sends nothing. */
int FindWindow(const char *className, const char *windowName)
{
    (void)className; (void)windowName;
    return 0;
}
