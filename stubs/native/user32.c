/* Stands in for the window calls of Windows' user32.dll that SingleInstance.SetFocus makes
 * (ShowWindowAsync, SetForegroundWindow). There is no window system to talk to here, so each call
 * only reports whether it was given a window: nonzero for a handle, 0 for none. */

int ShowWindowAsync(void *hWnd, int nCmdShow)
{
	(void)nCmdShow;
	return hWnd != 0;
}

int SetForegroundWindow(void *hWnd)
{
	return hWnd != 0;
}
