/*
 * Stand-in for the few Windows API entries (user32, kernel32, winmm) that the program calls on its
 * jobs' paths and that Mono lacks. TORLAFEN.dll.config maps each entry here, one by one, so every
 * other call stays as it is. Windows' windows, carets and sound device are not rebuilt: each entry
 * does what can be done here and answers as Windows does when it succeeds.
 */
#include <stdint.h>
#include <unistd.h>

/* kernel32 LoadLibrary: the sound class keeps WinMM loaded; a handle for the named module. */
void *LoadLibrary(const char *name) { return name && *name ? (void *)(intptr_t)0x1000 : 0; }
int FreeLibrary(void *module) { return module != 0; }

/* winmm PlaySound: with a file name, TRUE when the file is there; a null name stops the sound. */
int PlaySound(const char *sound, int module, int flags)
{
    if (!sound) return 1;
    return access(sound, R_OK) == 0;
}

/* user32 */
int MessageBeep(int type) { return 1; }
int HideCaret(void *hwnd) { return hwnd != 0; }
int FlashWindow(void *hwnd, int invert) { return 0; }
intptr_t SendMessage(void *hwnd, int msg, intptr_t wparam, intptr_t lparam) { return 0; }
/* user32 PostMessage: Mono's windows have no Windows message queue that a native call reaches, so
 * nothing is posted and the answer is 0, as Windows answers when it cannot post; the key the caller
 * passes on (the lookup's Tab) still goes its usual way. */
int PostMessage(void *hwnd, int msg, intptr_t wparam, intptr_t lparam) { return 0; }
/* user32 GetScrollPos: Mono's controls draw their own scroll bars, so no window here has a native
 * one; Windows answers 0 for a window without the bar. */
int GetScrollPos(void *hwnd, int bar) { return 0; }
