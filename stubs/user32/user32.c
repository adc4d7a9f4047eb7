/*
 * user32 stand-in for Mono on Debian.
 *
 * Stands in for the Windows desktop's user32.dll, which is a host the project
 * does not rebuild. Mono maps DllImport("user32.dll") to libuser32.so beside
 * the exe (or on LD_LIBRARY_PATH). Built by the projects' build:
 *   gcc -shared -fPIC -O2 -o libuser32.so stubs/user32/user32.c
 *
 * SystemParametersInfo(SPI_SETDESKWALLPAPER) is the desktop taking a new
 * wallpaper: it writes the file name it is handed (one line) into
 * "desktop_wallpaper.txt" in that file's folder (IxsaNix hands it
 * wallpaper.bmp in its config folder).
 * The other calls answer as a desktop without such windows would
 * (FindWindow finds none, ...); GetClientRect answers the size of
 * Windows' screen-saver preview window (152x112) for the screensaver's /p.
 * Strings arrive as UTF-8 (Mono marshals CharSet.Auto/Ansi so on Linux).
 */
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <stdint.h>

typedef void *HWND;
typedef int BOOL;

typedef struct {
	int32_t left, top, right, bottom;
} RECT;

#define SPI_SETDESKWALLPAPER 0x0014

/* 壁紙ファイル名を、そのファイルのフォルダの desktop_wallpaper.txt に書く */
static int record_wallpaper(const char *fname)
{
	char path[4096 + 64];
	const char *slash = strrchr(fname, '/');
	FILE *fp;

	if (slash != NULL) {
		snprintf(path, sizeof(path), "%.*s/desktop_wallpaper.txt", (int)(slash - fname), fname);
	} else {
		snprintf(path, sizeof(path), "desktop_wallpaper.txt");
	}
	fp = fopen(path, "w");
	if (fp == NULL) {
		return 0;
	}
	fprintf(fp, "%s\n", fname);
	fclose(fp);
	return 1;
}

BOOL SystemParametersInfo(unsigned int uiAction, unsigned int uiParam, void *pvParam, unsigned int fWinIni)
{
	(void)uiParam; (void)fWinIni;
	if (uiAction == SPI_SETDESKWALLPAPER) {
		const char *fname = (const char *)pvParam;
		if (fname == NULL) {
			fname = "";
		}
		if (!record_wallpaper(fname)) {
			return 0;
		}
		return 1;
	}
	return 0;
}

int GetClassName(HWND hWnd, char *lpClassName, int nMaxCount)
{
	(void)hWnd;
	if (lpClassName != NULL && nMaxCount > 0) {
		lpClassName[0] = '\0';
	}
	return 0;
}

HWND FindWindow(const char *lpClassName, const char *lpWindowName)
{
	(void)lpClassName; (void)lpWindowName;
	return NULL;
}

HWND FindWindowEx(HWND hWndParent, HWND hWndChildAfter, const char *lpszClass, const char *lpszWindow)
{
	(void)hWndParent; (void)hWndChildAfter; (void)lpszClass; (void)lpszWindow;
	return NULL;
}

BOOL ShowWindow(HWND hWnd, int nCmdShow)
{
	(void)hWnd; (void)nCmdShow;
	return 0;
}

BOOL ShowWindowAsync(HWND hWnd, int nCmdShow)
{
	(void)hWnd; (void)nCmdShow;
	return 0;
}

BOOL SetForegroundWindow(HWND hWnd)
{
	(void)hWnd;
	return 0;
}

BOOL IsIconic(HWND hWnd)
{
	(void)hWnd;
	return 0;
}

HWND SetParent(HWND hWndChild, HWND hWndNewParent)
{
	(void)hWndChild; (void)hWndNewParent;
	return NULL;
}

int32_t SetWindowLong(HWND hWnd, int nIndex, intptr_t dwNewLong)
{
	(void)hWnd; (void)nIndex; (void)dwNewLong;
	return 0;
}

int32_t GetWindowLong(HWND hWnd, int nIndex)
{
	(void)hWnd; (void)nIndex;
	return 0;
}

BOOL GetClientRect(HWND hWnd, RECT *lpRect)
{
	(void)hWnd;
	if (lpRect == NULL) {
		return 0;
	}
	lpRect->left = 0;
	lpRect->top = 0;
	lpRect->right = 152;
	lpRect->bottom = 112;
	return 1;
}
