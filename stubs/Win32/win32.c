/*
 * Stand-in for the few Windows API entries (user32, kernel32, winmm, mapi32) that the program
 * calls on its jobs' paths and that Mono lacks. TORLAFEN.dll.config maps each entry here, one by one, so every
 * other call stays as it is. Windows' windows, carets and sound device are not rebuilt: each entry
 * does what can be done here and answers as Windows does when it succeeds.
 */
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <sys/stat.h>
#include <time.h>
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

/* MAPI32 MAPISendMail (Simple MAPI): Windows' mail client is not had here, so the message is taken
 * as a mail client takes it, into a folder of its own: $MAPI_OUTBOX, else $HOME/Outbox, one folder a
 * message (mail-<time>-<n>) holding message.txt (recipients, subject, text) and a copy of each
 * attached file. Answers SUCCESS_SUCCESS (0), or MAPI_E_FAILURE (2) when the folder can't be made. */
typedef struct { uint32_t reserved, recipClass; char *name, *address; uint32_t eidSize; void *entryID; } MapiRecipDesc;
typedef struct { uint32_t reserved, flags; int32_t position; char *path, *name; void *type; } MapiFileDesc;
typedef struct {
    uint32_t reserved; char *subject, *noteText, *messageType, *dateReceived, *conversationID;
    uint32_t flags; MapiRecipDesc *originator; uint32_t recipCount; MapiRecipDesc *recips;
    uint32_t fileCount; MapiFileDesc *files;
} MapiMessage;

static int copy_file(const char *from, const char *to)
{
    char buf[8192]; size_t n; int ok = 1;
    FILE *in = fopen(from, "rb"), *out = in ? fopen(to, "wb") : NULL;
    if (!out) { if (in) fclose(in); return 0; }
    while ((n = fread(buf, 1, sizeof buf, in)) > 0)
        ok &= fwrite(buf, 1, n, out) == n;
    fclose(in);
    return fclose(out) == 0 && ok;
}

uint32_t MAPISendMail(void *session, void *hwnd, MapiMessage *message, uint32_t flags, uint32_t reserved)
{
    static int count;
    char dir[4096], path[4608];
    const char *outbox = getenv("MAPI_OUTBOX"), *home = getenv("HOME");
    if (outbox && *outbox) snprintf(dir, sizeof dir, "%s", outbox);
    else snprintf(dir, sizeof dir, "%s/Outbox", home ? home : ".");
    mkdir(dir, 0777);
    snprintf(dir + strlen(dir), sizeof dir - strlen(dir), "/mail-%ld-%d-%d", (long)time(NULL), (int)getpid(), ++count);
    if (mkdir(dir, 0777) != 0) return 2;
    snprintf(path, sizeof path, "%s/message.txt", dir);
    FILE *f = fopen(path, "w");
    if (!f) return 2;
    for (uint32_t i = 0; i < message->recipCount; i++)
        fprintf(f, "To: %s <%s>\n", message->recips[i].name ? message->recips[i].name : "",
                message->recips[i].address ? message->recips[i].address : "");
    fprintf(f, "Subject: %s\n", message->subject ? message->subject : "");
    for (uint32_t i = 0; i < message->fileCount; i++) {
        const char *file = message->files[i].path, *name = message->files[i].name;
        if (!name || !*name) name = strrchr(file, '/') ? strrchr(file, '/') + 1 : file;
        fprintf(f, "Attachment: %s\n", name);
        snprintf(path, sizeof path, "%s/%s", dir, name);
        if (!copy_file(file, path)) { fclose(f); return 2; }
    }
    fprintf(f, "\n%s\n", message->noteText ? message->noteText : "");
    return fclose(f) == 0 ? 0 : 2;
}
