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
 * wallpaper.bmp in its config folder) and, when an X display is there,
 * paints the file on the X root window with ImageMagick's
 * "display -window root".
 * The other calls answer as a desktop without such windows would
 * (FindWindow finds none, ...); GetClientRect answers the size of
 * Windows' screen-saver preview window (152x112) for the screensaver's /p.
 * Strings arrive as UTF-8 (Mono marshals CharSet.Auto/Ansi so on Linux).
 */
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <stdint.h>
#include <fcntl.h>
#include <spawn.h>
#include <sys/wait.h>

extern char **environ;

typedef void *HWND;
typedef int BOOL;

typedef struct {
	int32_t left, top, right, bottom;
} RECT;

#define SPI_SETDESKWALLPAPER 0x0014
#define SPI_GETDESKWALLPAPER 0x0073

static char g_wallpaper[4096];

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

/* X のルートウィンドウに壁紙を貼る(ImageMagick display) */
static void paint_root(const char *fname)
{
	const char *disp = getenv("DISPLAY");
	char *argv[] = { "display", "-window", "root", (char *)fname, NULL };
	posix_spawn_file_actions_t fa;
	pid_t pid;
	int st;

	if (disp == NULL || disp[0] == '\0') {
		return;
	}
	posix_spawn_file_actions_init(&fa);
	posix_spawn_file_actions_addopen(&fa, 1, "/dev/null", O_WRONLY, 0);
	posix_spawn_file_actions_addopen(&fa, 2, "/dev/null", O_WRONLY, 0);
	if (posix_spawnp(&pid, "display", &fa, NULL, argv, environ) == 0) {
		waitpid(pid, &st, 0);
	}
	posix_spawn_file_actions_destroy(&fa);
}

BOOL SystemParametersInfo(unsigned int uiAction, unsigned int uiParam, void *pvParam, unsigned int fWinIni)
{
	(void)fWinIni;
	if (uiAction == SPI_SETDESKWALLPAPER) {
		const char *fname = (const char *)pvParam;
		if (fname == NULL) {
			fname = "";
		}
		snprintf(g_wallpaper, sizeof(g_wallpaper), "%s", fname);
		if (!record_wallpaper(fname)) {
			return 0;
		}
		if (fname[0] != '\0') {
			paint_root(fname);
		}
		return 1;
	}
	if (uiAction == SPI_GETDESKWALLPAPER && pvParam != NULL && uiParam > 0) {
		snprintf((char *)pvParam, uiParam, "%s", g_wallpaper);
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
