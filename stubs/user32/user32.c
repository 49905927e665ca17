/*
 * Stand-in for Windows' user32.dll, which the console calls to bring its first instance to the
 * front (CYBEVIO.UtilityLibrary.Win32.WindowsAPI). Mono finds it as libuser32.so beside the
 * exe. There are no Windows windows here to restore or raise: no window counts as minimized,
 * and the calls report that nothing was done.
 */
int IsIconic(void *hWnd) { return 0; }

int ShowWindowAsync(void *hWnd, int nCmdShow) { return 0; }

int SetForegroundWindow(void *hWnd) { return 0; }
