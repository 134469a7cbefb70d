/*
 * Stands in for the spreadsheet (Excel) that links cells to a DDE service: a command-line DDE client
 * on the DDEML stand-in (libddeml.so), reaching a service that a program registered, as Excel's
 * =service|topic!item links do: it starts an advise loop on the item and requests its value.
 *
 *   ddeclient SERVICE TOPIC request ITEM       prints the value the cell settles on: advise start, request,
 *                                              then the updates that follow within SETTLE ms (at most ten
 *                                              times), advise stop
 *   ddeclient SERVICE TOPIC advise ITEM [N]    prints the value, then each update (N updates, or until the
 *                                              service leaves)
 *   ddeclient SERVICE TOPIC poke ITEM DATA     sends DATA to the item
 */
#include <pthread.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <time.h>
#include "ddeml.h"

#define TIMEOUT 10000
#define SETTLE 2000

static pthread_mutex_t lock = PTHREAD_MUTEX_INITIALIZER;
static pthread_cond_t changed = PTHREAD_COND_INITIALIZER;
static int updates, gone, quiet;
static unsigned char *last;
static uint32_t last_len;

/* Prints the data, or (quiet) keeps it as the cell's value. */
static void take_data(HDDEDATA d)
{
    uint32_t n = DdeGetData(d, NULL, 0, 0);
    unsigned char *buf = malloc(n + 1);
    DdeGetData(d, buf, n, 0);
    if (quiet) {
        free(last);
        last = buf;
        last_len = n;
        return;
    }
    fwrite(buf, 1, n, stdout);
    putchar('\n');
    fflush(stdout);
    free(buf);
}

static HDDEDATA callback(uint32_t type, uint32_t fmt, HCONV conv, HSZ topic, HSZ item, HDDEDATA data,
                         uint32_t d1, uint32_t d2)
{
    pthread_mutex_lock(&lock);
    if (type == XTYP_ADVDATA) {
        take_data(data);
        updates++;
    } else if (type == XTYP_DISCONNECT)
        gone = 1;
    pthread_cond_broadcast(&changed);
    pthread_mutex_unlock(&lock);
    return (HDDEDATA)(uintptr_t)(type == XTYP_ADVDATA ? DDE_FACK : 0);
}

int main(int argc, char **argv)
{
    uint32_t inst = 0, result;
    HCONV conv;
    HSZ item;
    HDDEDATA d;
    const char *mode = argc > 3 ? argv[3] : "";
    if (argc < 5 || (strcmp(mode, "request") && strcmp(mode, "advise") && strcmp(mode, "poke"))
        || (!strcmp(mode, "poke") && argc < 6)) {
        fprintf(stderr, "usage: %s SERVICE TOPIC request ITEM | advise ITEM [N] | poke ITEM DATA\n", argv[0]);
        return 2;
    }
    DdeInitialize(&inst, callback, 0, 0);
    conv = DdeConnect(inst, DdeCreateStringHandle(inst, argv[1], CP_WINANSI),
                      DdeCreateStringHandle(inst, argv[2], CP_WINANSI), NULL);
    if (!conv) {
        fprintf(stderr, "no conversation with %s|%s (error 0x%x)\n", argv[1], argv[2], DdeGetLastError(inst));
        return 1;
    }
    item = DdeCreateStringHandle(inst, argv[4], CP_WINANSI);
    quiet = !strcmp(mode, "request");
    if (!strcmp(mode, "poke")) {
        int ok = DdeClientTransaction((const unsigned char *)argv[5], strlen(argv[5]), conv, item, CF_TEXT,
                                      XTYP_POKE, TIMEOUT, &result) != NULL;
        DdeDisconnect(conv);
        return ok ? 0 : 1;
    }
    int advised = DdeClientTransaction(NULL, 0, conv, item, CF_TEXT, XTYP_ADVSTART, TIMEOUT, &result) != NULL;
    d = DdeClientTransaction(NULL, 0, conv, item, CF_TEXT, XTYP_REQUEST, TIMEOUT, &result);
    if (!d) {
        fprintf(stderr, "no value of %s (error 0x%x)\n", argv[4], DdeGetLastError(inst));
        return 1;
    }
    pthread_mutex_lock(&lock);
    take_data(d);
    pthread_mutex_unlock(&lock);
    DdeFreeDataHandle(d);
    if (quiet) {
        struct timespec end;
        int seen, rounds = 0;
        pthread_mutex_lock(&lock);
        do {
            seen = updates;
            clock_gettime(CLOCK_REALTIME, &end);
            end.tv_nsec += SETTLE * 1000000L;
            end.tv_sec += end.tv_nsec / 1000000000;
            end.tv_nsec %= 1000000000;
            while (!gone && updates == seen && pthread_cond_timedwait(&changed, &lock, &end) == 0)
                ;
        } while (!gone && updates != seen && ++rounds < 10);
        fwrite(last, 1, last_len, stdout);
        putchar('\n');
        pthread_mutex_unlock(&lock);
    }
    if (!strcmp(mode, "advise") && advised) {
        int n = argc > 5 ? atoi(argv[5]) : 0;
        pthread_mutex_lock(&lock);
        while (!gone && (n <= 0 || updates < n))
            pthread_cond_wait(&changed, &lock);
        pthread_mutex_unlock(&lock);
    }
    if (advised && !gone)
        DdeClientTransaction(NULL, 0, conv, item, CF_TEXT, XTYP_ADVSTOP, TIMEOUT, &result);
    DdeDisconnect(conv);
    DdeUninitialize(inst);
    return 0;
}
