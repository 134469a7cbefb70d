/*
 * Stands in for Windows' DDEML (the Dynamic Data Exchange Management Library in User32.dll) under
 * Mono on Linux: the Dde* functions that TORLAFEN's DDE server declares (src/DDEML/DDE.cs),
 * mapped to this library entry by entry by the library's dll map, stubs/Win32/TORLAFEN.dll.config.
 *
 * It keeps string handles, instances, registered services, conversations and advise loops. A
 * service registered with DdeNameService listens on a Unix socket, <dir>/<service> (dir is
 * $DDEML_DIR or /tmp/ddeml-<uid>), where clients of other processes (ddeclient, the spreadsheet's
 * stand-in) connect with DdeConnect and send their transactions. The server's callback gets them
 * with DDEML's transaction types: XTYP_CONNECT and XTYP_CONNECT_CONFIRM, XTYP_REQUEST,
 * XTYP_ADVSTART, XTYP_ADVSTOP, XTYP_POKE and XTYP_DISCONNECT; DdePostAdvise calls it with
 * XTYP_ADVREQ for each advise loop of the item and sends the data to the client (XTYP_ADVDATA).
 *
 * Windows calls the callback on the thread that called DdeInitialize, from its message loop. Here,
 * in a Mono process with Windows Forms loaded, DdeInitialize makes a control on that thread and
 * each transaction that comes from a socket is queued, then pumped on that thread through the
 * control's Invoke (Mono's embedding API); elsewhere (ddeclient) the callback is called on the
 * socket's thread.
 *
 * Messages on the socket: one type byte, then two fields, each a 32-bit length and its bytes.
 */
#define _GNU_SOURCE
#include <ctype.h>
#include <dlfcn.h>
#include <errno.h>
#include <pthread.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <strings.h>
#include <sys/socket.h>
#include <sys/stat.h>
#include <sys/un.h>
#include <time.h>
#include <unistd.h>
#include "ddeml.h"

#define EXPORT __attribute__((visibility("default")))

enum { MSG_CONNECT = 'C', MSG_REQUEST = 'R', MSG_ADVSTART = 'A', MSG_ADVSTOP = 'S', MSG_POKE = 'P',
       MSG_REPLY = 'r', MSG_ADVDATA = 'd' };

struct data { size_t len; HSZ item; uint32_t fmt; unsigned char bytes[]; };

struct inst {
    uint32_t id;
    PFNCALLBACK callback;
    pthread_t thread;      /* the thread that called DdeInitialize */
    uint32_t control;      /* GC handle of the control that pumps on that thread (0: none) */
    uint32_t pump;         /* GC handle of the pump's MethodInvoker */
    uint32_t error;
    int alive;
};

struct link { HSZ item; uint32_t fmt; struct link *next; };

struct conv {
    struct inst *inst;
    int server;            /* 1: a client's conversation with our service; 0: ours with a server */
    HSZ service, topic;
    int fd, closed;
    pthread_mutex_t wlock;
    struct link *links;
    /* client side: the awaited reply */
    pthread_cond_t cond;
    int replied, reply_ok;
    unsigned char *reply_data;
    uint32_t reply_len;
    struct conv *next;
};

struct service { struct inst *inst; HSZ name; int fd; char path[108]; struct service *next; };

struct txn {
    struct inst *inst;
    uint32_t type, fmt;
    HCONV conv;
    HSZ hsz1, hsz2;
    HDDEDATA data;
    HDDEDATA result;
    int done;
    struct txn *next;
};

static pthread_mutex_t g_lock = PTHREAD_RECURSIVE_MUTEX_INITIALIZER_NP;
static pthread_cond_t g_done = PTHREAD_COND_INITIALIZER;
static struct inst **g_insts;
static uint32_t g_ninsts;
static char **g_strs;
static int *g_refs;
static int g_nstrs;
static struct conv *g_convs;
static struct service *g_services;
static struct txn *g_queue;

/* ---- Mono's embedding API, found in the process when it is Mono ---- */

static struct {
    int loaded;
    void *(*get_root_domain)(void);
    void *(*thread_attach)(void *);
    void *(*image_loaded)(const char *);
    void *(*get_corlib)(void);
    void *(*class_from_name)(void *, const char *, const char *);
    void *(*class_get_method_from_name)(void *, const char *, int);
    void *(*class_get_type)(void *);
    void *(*type_get_object)(void *, void *);
    void *(*object_new)(void *, void *);
    void (*runtime_object_init)(void *);
    void *(*runtime_invoke)(void *, void *, void **, void **);
    uint32_t (*gchandle_new)(void *, int);
    void *(*gchandle_get_target)(uint32_t);
    void *(*thread_current)(void);
    void (*thread_detach)(void *);
} mono;

static int mono_load(void)
{
    if (mono.loaded)
        return mono.loaded > 0;
#define SYM(f, n) if (!(*(void **)&mono.f = dlsym(RTLD_DEFAULT, n))) { mono.loaded = -1; return 0; }
    SYM(get_root_domain, "mono_get_root_domain")
    SYM(thread_attach, "mono_thread_attach")
    SYM(image_loaded, "mono_image_loaded")
    SYM(get_corlib, "mono_get_corlib")
    SYM(class_from_name, "mono_class_from_name")
    SYM(class_get_method_from_name, "mono_class_get_method_from_name")
    SYM(class_get_type, "mono_class_get_type")
    SYM(type_get_object, "mono_type_get_object")
    SYM(object_new, "mono_object_new")
    SYM(runtime_object_init, "mono_runtime_object_init")
    SYM(runtime_invoke, "mono_runtime_invoke")
    SYM(gchandle_new, "mono_gchandle_new")
    SYM(gchandle_get_target, "mono_gchandle_get_target")
    SYM(thread_current, "mono_thread_current")
    SYM(thread_detach, "mono_thread_detach")
#undef SYM
    mono.loaded = 1;
    return 1;
}

static void pump(void);

/* On the DdeInitialize thread: a Windows Forms control made there, and a MethodInvoker of pump. */
static void make_pump(struct inst *in)
{
    void *swf, *domain, *cls, *ctl, *exc = NULL;
    if (!mono_load() || !(swf = mono.image_loaded("System.Windows.Forms")))
        return;
    domain = mono.get_root_domain();
    cls = mono.class_from_name(swf, "System.Windows.Forms", "Control");
    ctl = mono.object_new(domain, cls);
    mono.runtime_object_init(ctl);
    mono.runtime_invoke(mono.class_get_method_from_name(cls, "CreateHandle", 0), ctl, NULL, &exc);
    if (exc)
        return;
    void *marshal = mono.class_from_name(mono.get_corlib(), "System.Runtime.InteropServices", "Marshal");
    void *invoker = mono.class_from_name(swf, "System.Windows.Forms", "MethodInvoker");
    void (*fn)(void) = pump;
    void *args[2] = { &fn, mono.type_get_object(domain, mono.class_get_type(invoker)) };
    void *del = mono.runtime_invoke(mono.class_get_method_from_name(marshal, "GetDelegateForFunctionPointer", 2),
                                    NULL, args, &exc);
    if (exc || !del)
        return;
    in->pump = mono.gchandle_new(del, 0);
    in->control = mono.gchandle_new(ctl, 0);
}

/* ---- string handles (shared by all instances, compared without case as DDEML does) ---- */

static HSZ str_create(const char *s)
{
    int i, free_slot = -1;
    pthread_mutex_lock(&g_lock);
    for (i = 0; i < g_nstrs; i++) {
        if (g_strs[i] && strcasecmp(g_strs[i], s) == 0) {
            g_refs[i]++;
            pthread_mutex_unlock(&g_lock);
            return (HSZ)(intptr_t)(i + 1);
        }
        if (!g_strs[i] && free_slot < 0)
            free_slot = i;
    }
    if (free_slot < 0) {
        free_slot = g_nstrs++;
        g_strs = realloc(g_strs, g_nstrs * sizeof *g_strs);
        g_refs = realloc(g_refs, g_nstrs * sizeof *g_refs);
    }
    g_strs[free_slot] = strdup(s);
    g_refs[free_slot] = 1;
    pthread_mutex_unlock(&g_lock);
    return (HSZ)(intptr_t)(free_slot + 1);
}

/* The string of a handle (a copy, to free), or NULL. */
static char *str_get(HSZ h)
{
    intptr_t i = (intptr_t)h - 1;
    char *s = NULL;
    pthread_mutex_lock(&g_lock);
    if (i >= 0 && i < g_nstrs && g_strs[i])
        s = strdup(g_strs[i]);
    pthread_mutex_unlock(&g_lock);
    return s;
}

static int str_free(HSZ h)
{
    intptr_t i = (intptr_t)h - 1;
    int ok = 0;
    pthread_mutex_lock(&g_lock);
    if (i >= 0 && i < g_nstrs && g_strs[i]) {
        ok = 1;
        if (--g_refs[i] == 0) {
            free(g_strs[i]);
            g_strs[i] = NULL;
        }
    }
    pthread_mutex_unlock(&g_lock);
    return ok;
}

static struct inst *inst_get(uint32_t id)
{
    struct inst *in = NULL;
    pthread_mutex_lock(&g_lock);
    if (id > 0 && id <= g_ninsts && g_insts[id - 1]->alive)
        in = g_insts[id - 1];
    pthread_mutex_unlock(&g_lock);
    return in;
}

/* ---- the socket's messages ---- */

static int read_full(int fd, void *buf, size_t n)
{
    while (n > 0) {
        ssize_t r = read(fd, buf, n);
        if (r < 0 && errno == EINTR)
            continue;
        if (r <= 0)
            return 0;
        buf = (char *)buf + r;
        n -= r;
    }
    return 1;
}

static int write_full(int fd, const void *buf, size_t n)
{
    while (n > 0) {
        ssize_t r = send(fd, buf, n, MSG_NOSIGNAL);
        if (r < 0 && errno == EINTR)
            continue;
        if (r <= 0)
            return 0;
        buf = (const char *)buf + r;
        n -= r;
    }
    return 1;
}

static int write_msg(int fd, char type, const void *a, uint32_t alen, const void *b, uint32_t blen)
{
    return write_full(fd, &type, 1) && write_full(fd, &alen, 4) && write_full(fd, a, alen)
           && write_full(fd, &blen, 4) && write_full(fd, b, blen);
}

static int send_msg(struct conv *c, char type, const void *a, uint32_t alen, const void *b, uint32_t blen)
{
    int ok;
    pthread_mutex_lock(&c->wlock);
    ok = write_msg(c->fd, type, a, alen, b, blen);
    pthread_mutex_unlock(&c->wlock);
    return ok;
}

/* Reads one message; its fields are NUL-terminated copies to free. */
static int read_msg(int fd, char *type, char **a, uint32_t *alen, char **b, uint32_t *blen)
{
    *a = *b = NULL;
    if (!read_full(fd, type, 1) || !read_full(fd, alen, 4) || !(*a = malloc(*alen + 1))
        || !read_full(fd, *a, *alen) || !read_full(fd, blen, 4) || !(*b = malloc(*blen + 1))
        || !read_full(fd, *b, *blen)) {
        free(*a);
        free(*b);
        return 0;
    }
    (*a)[*alen] = (*b)[*blen] = 0;
    return 1;
}

/* ---- calling the callback on its instance's thread ---- */

static HDDEDATA run(struct txn *t)
{
    return t->inst->callback(t->type, t->fmt, t->conv, t->hsz1, t->hsz2, t->data, 0, 0);
}

/* Runs the queued transactions of the instances made on this thread (called there by Invoke). */
static void pump(void)
{
    for (;;) {
        struct txn **p, *t = NULL;
        pthread_mutex_lock(&g_lock);
        for (p = &g_queue; *p; p = &(*p)->next)
            if (pthread_equal((*p)->inst->thread, pthread_self())) {
                t = *p;
                *p = t->next;
                break;
            }
        pthread_mutex_unlock(&g_lock);
        if (!t)
            return;
        t->result = run(t);
        pthread_mutex_lock(&g_lock);
        t->done = 1;
        pthread_cond_broadcast(&g_done);
        pthread_mutex_unlock(&g_lock);
    }
}

static __thread int t_attached;

/* A socket's thread that called into Mono leaves it before it ends. */
static void thread_leave(void)
{
    if (t_attached)
        mono.thread_detach(mono.thread_current());
    t_attached = 0;
}

static HDDEDATA dispatch(struct inst *in, uint32_t type, uint32_t fmt, struct conv *c, HSZ hsz1, HSZ hsz2, HDDEDATA data)
{
    struct txn t = { in, type, fmt, c, hsz1, hsz2, data, NULL, 0, NULL };
    if (!in->control || pthread_equal(in->thread, pthread_self()))
        return run(&t);
    if (!t_attached) {
        mono.thread_attach(mono.get_root_domain());
        t_attached = 1;
    }
    pthread_mutex_lock(&g_lock);
    t.next = g_queue;
    g_queue = &t;
    pthread_mutex_unlock(&g_lock);
    void *exc = NULL, *ctl = mono.gchandle_get_target(in->control);
    void *args[1] = { mono.gchandle_get_target(in->pump) };
    void *cls = mono.class_from_name(mono.image_loaded("System.Windows.Forms"), "System.Windows.Forms", "Control");
    mono.runtime_invoke(mono.class_get_method_from_name(cls, "BeginInvoke", 1), ctl, args, &exc);
    pthread_mutex_lock(&g_lock);
    while (!t.done && !exc)
        pthread_cond_wait(&g_done, &g_lock);
    if (!t.done) {   /* the control is gone: take the transaction back */
        struct txn **p;
        for (p = &g_queue; *p; p = &(*p)->next)
            if (*p == &t) {
                *p = t.next;
                break;
            }
    }
    pthread_mutex_unlock(&g_lock);
    return t.result;
}

/* ---- instances ---- */

EXPORT uint32_t DdeInitialize(uint32_t *pidInst, PFNCALLBACK pfnCallback, uint32_t afCmd, uint32_t ulRes)
{
    struct inst *in = calloc(1, sizeof *in);
    in->callback = pfnCallback;
    in->thread = pthread_self();
    in->alive = 1;
    make_pump(in);
    pthread_mutex_lock(&g_lock);
    g_insts = realloc(g_insts, (g_ninsts + 1) * sizeof *g_insts);
    g_insts[g_ninsts++] = in;
    in->id = g_ninsts;
    pthread_mutex_unlock(&g_lock);
    *pidInst = in->id;
    return DMLERR_NO_ERROR;
}

static void conv_close(struct conv *c)
{
    pthread_mutex_lock(&g_lock);
    if (!c->closed) {
        c->closed = 1;
        shutdown(c->fd, SHUT_RDWR);
    }
    pthread_cond_broadcast(&c->cond);
    pthread_mutex_unlock(&g_lock);
}

static void service_unregister(struct inst *in, HSZ name)
{
    struct service **p = &g_services;
    pthread_mutex_lock(&g_lock);
    while (*p) {
        struct service *s = *p;
        if (s->inst == in && (!name || s->name == name)) {
            *p = s->next;
            shutdown(s->fd, SHUT_RDWR);
            unlink(s->path);
        } else
            p = &s->next;
    }
    pthread_mutex_unlock(&g_lock);
}

EXPORT int DdeUninitialize(uint32_t idInst)
{
    struct inst *in = inst_get(idInst);
    struct conv *c;
    if (!in)
        return 0;
    service_unregister(in, NULL);
    pthread_mutex_lock(&g_lock);
    in->alive = 0;
    for (c = g_convs; c; c = c->next)
        if (c->inst == in)
            conv_close(c);
    pthread_mutex_unlock(&g_lock);
    return 1;
}

EXPORT uint32_t DdeGetLastError(uint32_t idInst)
{
    struct inst *in = inst_get(idInst);
    uint32_t e;
    if (!in)
        return DMLERR_DLL_NOT_INITIALIZED;
    e = in->error;
    in->error = DMLERR_NO_ERROR;
    return e;
}

/* ---- string handles ---- */

EXPORT HSZ DdeCreateStringHandle(uint32_t idInst, const char *psz, int iCodePage)
{
    if (!inst_get(idInst) || !psz)
        return NULL;
    return str_create(psz);
}

EXPORT int DdeFreeStringHandle(uint32_t idInst, HSZ hsz)
{
    return str_free(hsz);
}

EXPORT int DdeKeepStringHandle(uint32_t idInst, HSZ hsz)
{
    intptr_t i = (intptr_t)hsz - 1;
    int ok = 0;
    pthread_mutex_lock(&g_lock);
    if (i >= 0 && i < g_nstrs && g_strs[i]) {
        g_refs[i]++;
        ok = 1;
    }
    pthread_mutex_unlock(&g_lock);
    return ok;
}

EXPORT uint32_t DdeQueryString(uint32_t idInst, HSZ hsz, char *psz, uint32_t cchMax, int iCodePage)
{
    char *s = str_get(hsz);
    uint32_t n;
    if (!s)
        return 0;
    n = strlen(s);
    if (psz && cchMax > 0) {
        if (n > cchMax - 1)
            n = cchMax - 1;
        memcpy(psz, s, n);
        psz[n] = 0;
    }
    free(s);
    return n;
}

/* ---- data handles ---- */

EXPORT HDDEDATA DdeCreateDataHandle(uint32_t idInst, const unsigned char *pSrc, uint32_t cb, uint32_t cbOff,
                                    HSZ hszItem, uint32_t wFmt, uint32_t afCmd)
{
    struct data *d = calloc(1, sizeof *d + cbOff + cb);
    d->len = cbOff + cb;
    d->item = hszItem;
    d->fmt = wFmt;
    if (pSrc)
        memcpy(d->bytes + cbOff, pSrc, cb);
    return d;
}

EXPORT uint32_t DdeGetData(HDDEDATA hData, unsigned char *pDst, uint32_t cbMax, uint32_t cbOff)
{
    struct data *d = hData;
    uint32_t n;
    if (!d || cbOff > d->len)
        return 0;
    n = d->len - cbOff;
    if (!pDst)
        return n;
    if (n > cbMax)
        n = cbMax;
    memcpy(pDst, d->bytes + cbOff, n);
    return n;
}

EXPORT int DdeFreeDataHandle(HDDEDATA hData)
{
    free(hData);
    return 1;
}

/* ---- the server: registered services and their clients' conversations ---- */

static struct conv *conv_new(struct inst *in, int server, HSZ service, HSZ topic, int fd)
{
    struct conv *c = calloc(1, sizeof *c);
    c->inst = in;
    c->server = server;
    c->service = service;
    c->topic = topic;
    c->fd = fd;
    pthread_mutex_init(&c->wlock, NULL);
    pthread_cond_init(&c->cond, NULL);
    pthread_mutex_lock(&g_lock);
    c->next = g_convs;
    g_convs = c;
    pthread_mutex_unlock(&g_lock);
    return c;
}

static void reply(struct conv *c, int ok, HDDEDATA data)
{
    struct data *d = data;
    send_msg(c, MSG_REPLY, ok ? "1" : "0", 1, d ? d->bytes : (unsigned char *)"", d ? d->len : 0);
}

struct accepted { struct service *svc; struct inst *inst; HSZ name; int fd; };

/* One client's conversation: its connect, then each transaction until it leaves. */
static void *serve(void *arg)
{
    struct accepted a = *(struct accepted *)arg;
    struct conv *c = NULL;
    struct link **l;
    char type, *x, *y;
    uint32_t xlen, ylen;
    free(arg);
    if (!read_msg(a.fd, &type, &x, &xlen, &y, &ylen) || type != MSG_CONNECT) {
        close(a.fd);
        return NULL;
    }
    HSZ topic = str_create(x);
    free(x);
    free(y);
    if (!dispatch(a.inst, XTYP_CONNECT, 0, NULL, topic, a.name, NULL)) {
        write_msg(a.fd, MSG_REPLY, "0", 1, "", 0);
        close(a.fd);
        str_free(topic);
        return NULL;
    }
    DdeKeepStringHandle(a.inst->id, a.name);
    c = conv_new(a.inst, 1, a.name, topic, a.fd);
    reply(c, 1, NULL);
    dispatch(a.inst, XTYP_CONNECT_CONFIRM, 0, c, topic, a.name, NULL);
    while (read_msg(c->fd, &type, &x, &xlen, &y, &ylen)) {
        HSZ item = str_create(x);
        HDDEDATA r;
        switch (type) {
        case MSG_REQUEST:
            r = dispatch(c->inst, XTYP_REQUEST, CF_TEXT, c, topic, item, NULL);
            reply(c, r != NULL, r);
            DdeFreeDataHandle(r);
            break;
        case MSG_ADVSTART:
            r = dispatch(c->inst, XTYP_ADVSTART, CF_TEXT, c, topic, item, NULL);
            if (r) {
                struct link *k = calloc(1, sizeof *k);
                k->item = item;
                k->fmt = CF_TEXT;
                DdeKeepStringHandle(c->inst->id, item);
                pthread_mutex_lock(&g_lock);
                k->next = c->links;
                c->links = k;
                pthread_mutex_unlock(&g_lock);
            }
            reply(c, r != NULL, NULL);
            break;
        case MSG_ADVSTOP:
            pthread_mutex_lock(&g_lock);
            for (l = &c->links; *l && (*l)->item != item; l = &(*l)->next)
                ;
            struct link *k = *l;
            if (k)
                *l = k->next;
            pthread_mutex_unlock(&g_lock);
            if (k) {
                dispatch(c->inst, XTYP_ADVSTOP, k->fmt, c, topic, item, NULL);
                str_free(k->item);
                free(k);
            }
            reply(c, k != NULL, NULL);
            break;
        case MSG_POKE: {
            HDDEDATA d = DdeCreateDataHandle(c->inst->id, (unsigned char *)y, ylen, 0, item, CF_TEXT, 0);
            r = dispatch(c->inst, XTYP_POKE, CF_TEXT, c, topic, item, d);
            DdeFreeDataHandle(d);
            reply(c, ((uintptr_t)r & DDE_FACK) != 0, NULL);
            break;
        }
        default:
            reply(c, 0, NULL);
        }
        str_free(item);
        free(x);
        free(y);
    }
    pthread_mutex_lock(&g_lock);
    int was_closed = c->closed;
    c->closed = 1;
    while (c->links) {
        struct link *k = c->links;
        c->links = k->next;
        str_free(k->item);
        free(k);
    }
    pthread_mutex_unlock(&g_lock);
    if (a.inst->alive && !was_closed)
        dispatch(a.inst, XTYP_DISCONNECT, 0, c, NULL, NULL, NULL);
    close(c->fd);
    thread_leave();
    return NULL;
}

static void *listen_service(void *arg)
{
    struct service *s = arg;
    int fd;
    pthread_t th;
    while ((fd = accept(s->fd, NULL, NULL)) >= 0) {
        struct accepted *a = malloc(sizeof *a);
        a->svc = s;
        a->inst = s->inst;
        a->name = s->name;
        a->fd = fd;
        pthread_create(&th, NULL, serve, a);
        pthread_detach(th);
    }
    close(s->fd);
    return NULL;
}

/* The socket of a service: <dir>/<service in lower case>. */
static int service_path(const char *name, char *path, size_t size)
{
    const char *dir = getenv("DDEML_DIR");
    char def[64];
    size_t n;
    if (!dir || !*dir) {
        snprintf(def, sizeof def, "/tmp/ddeml-%u", (unsigned)getuid());
        dir = def;
    }
    mkdir(dir, 0700);
    n = snprintf(path, size, "%s/", dir);
    for (; *name && n < size - 1; name++)
        path[n++] = *name == '/' ? '_' : tolower((unsigned char)*name);
    path[n] = 0;
    return n < size - 1;
}

EXPORT HDDEDATA DdeNameService(uint32_t idInst, HSZ hsz1, HSZ hsz2, uint32_t afCmd)
{
    struct inst *in = inst_get(idInst);
    struct sockaddr_un addr = { .sun_family = AF_UNIX };
    char *name;
    pthread_t th;
    if (!in)
        return NULL;
    if (afCmd & DNS_UNREGISTER) {
        service_unregister(in, hsz1);
        return (HDDEDATA)1;
    }
    if (!(afCmd & DNS_REGISTER) || !(name = str_get(hsz1))) {
        in->error = DMLERR_INVALIDPARAMETER;
        return NULL;
    }
    struct service *s = calloc(1, sizeof *s);
    s->inst = in;
    s->name = hsz1;
    int ok = service_path(name, s->path, sizeof s->path);
    free(name);
    s->fd = socket(AF_UNIX, SOCK_STREAM, 0);
    strcpy(addr.sun_path, s->path);
    unlink(s->path);
    if (!ok || s->fd < 0 || bind(s->fd, (struct sockaddr *)&addr, sizeof addr) < 0 || listen(s->fd, 16) < 0) {
        if (s->fd >= 0)
            close(s->fd);
        free(s);
        in->error = DMLERR_INVALIDPARAMETER;
        return NULL;
    }
    DdeKeepStringHandle(idInst, hsz1);
    pthread_mutex_lock(&g_lock);
    s->next = g_services;
    g_services = s;
    pthread_mutex_unlock(&g_lock);
    pthread_create(&th, NULL, listen_service, s);
    pthread_detach(th);
    return (HDDEDATA)1;
}

/* Calls XTYP_ADVREQ for each advise loop of topic and item and sends each client its data. */
EXPORT uint32_t DdePostAdvise(uint32_t idInst, HSZ hszTopic, HSZ hszItem)
{
    struct inst *in = inst_get(idInst);
    struct conv *c;
    struct link *k;
    struct target { struct conv *c; uint32_t fmt; } *targets = NULL;
    int n = 0, i;
    if (!in)
        return 0;
    pthread_mutex_lock(&g_lock);
    for (c = g_convs; c; c = c->next)
        if (c->inst == in && c->server && !c->closed && c->topic == hszTopic)
            for (k = c->links; k; k = k->next)
                if (k->item == hszItem) {
                    targets = realloc(targets, (n + 1) * sizeof *targets);
                    targets[n].c = c;
                    targets[n++].fmt = k->fmt;
                }
    pthread_mutex_unlock(&g_lock);
    char *item = str_get(hszItem);
    for (i = 0; i < n; i++) {
        HDDEDATA r = dispatch(in, XTYP_ADVREQ, targets[i].fmt, targets[i].c, hszTopic, hszItem, NULL);
        struct data *d = r;
        if (d && item)
            send_msg(targets[i].c, MSG_ADVDATA, item, strlen(item), d->bytes, d->len);
        DdeFreeDataHandle(r);
    }
    free(item);
    free(targets);
    return 1;
}

/* ---- the client: conversations with a service of another process ---- */

static void *client_read(void *arg)
{
    struct conv *c = arg;
    char type, *x, *y;
    uint32_t xlen, ylen;
    while (read_msg(c->fd, &type, &x, &xlen, &y, &ylen)) {
        if (type == MSG_REPLY) {
            pthread_mutex_lock(&g_lock);
            free(c->reply_data);
            c->reply_ok = x[0] == '1';
            c->reply_data = (unsigned char *)y;
            c->reply_len = ylen;
            c->replied = 1;
            pthread_cond_broadcast(&c->cond);
            pthread_mutex_unlock(&g_lock);
            y = NULL;
        } else if (type == MSG_ADVDATA) {
            HSZ item = str_create(x);
            HDDEDATA d = DdeCreateDataHandle(c->inst->id, (unsigned char *)y, ylen, 0, item, CF_TEXT, 0);
            dispatch(c->inst, XTYP_ADVDATA, CF_TEXT, c, c->topic, item, d);
            DdeFreeDataHandle(d);
            str_free(item);
        }
        free(x);
        free(y);
    }
    pthread_mutex_lock(&g_lock);
    int by_us = c->closed;
    pthread_mutex_unlock(&g_lock);
    conv_close(c);
    if (!by_us && c->inst->alive)   /* the server left */
        dispatch(c->inst, XTYP_DISCONNECT, 0, c, NULL, NULL, NULL);
    thread_leave();
    return NULL;
}

/* Sends a transaction and waits for the reply (timeout in ms, 0: no limit). */
static int client_call(struct conv *c, char type, const char *item, const void *data, uint32_t len, uint32_t timeout)
{
    struct timespec end;
    int rc = 0;
    clock_gettime(CLOCK_REALTIME, &end);
    end.tv_sec += timeout / 1000;
    end.tv_nsec += (long)(timeout % 1000) * 1000000;
    if (end.tv_nsec >= 1000000000) {
        end.tv_sec++;
        end.tv_nsec -= 1000000000;
    }
    pthread_mutex_lock(&g_lock);
    c->replied = 0;
    pthread_mutex_unlock(&g_lock);
    if (!send_msg(c, type, item, strlen(item), data, len))
        return 0;
    pthread_mutex_lock(&g_lock);
    while (!c->replied && !c->closed && rc == 0)
        rc = timeout ? pthread_cond_timedwait(&c->cond, &g_lock, &end) : pthread_cond_wait(&c->cond, &g_lock);
    rc = c->replied && c->reply_ok;
    pthread_mutex_unlock(&g_lock);
    return rc;
}

EXPORT HCONV DdeConnect(uint32_t idInst, HSZ hszService, HSZ hszTopic, void *pCC)
{
    struct inst *in = inst_get(idInst);
    struct sockaddr_un addr = { .sun_family = AF_UNIX };
    char *service, *topic;
    pthread_t th;
    if (!in)
        return NULL;
    service = str_get(hszService);
    topic = str_get(hszTopic);
    int fd = socket(AF_UNIX, SOCK_STREAM, 0);
    if (!service || !topic || fd < 0 || !service_path(service, addr.sun_path, sizeof addr.sun_path)
        || connect(fd, (struct sockaddr *)&addr, sizeof addr) < 0) {
        if (fd >= 0)
            close(fd);
        free(service);
        free(topic);
        in->error = DMLERR_NO_CONV_ESTABLISHED;
        return NULL;
    }
    DdeKeepStringHandle(idInst, hszService);
    DdeKeepStringHandle(idInst, hszTopic);
    struct conv *c = conv_new(in, 0, hszService, hszTopic, fd);
    pthread_create(&th, NULL, client_read, c);
    pthread_detach(th);
    int ok = client_call(c, MSG_CONNECT, topic, "", 0, 10000);
    free(service);
    free(topic);
    if (!ok) {
        conv_close(c);
        in->error = DMLERR_NO_CONV_ESTABLISHED;
        return NULL;
    }
    return c;
}

EXPORT int DdeDisconnect(HCONV hConv)
{
    struct conv *c = hConv;
    if (!c || c->closed)
        return 0;
    conv_close(c);
    return 1;
}

EXPORT HDDEDATA DdeClientTransaction(const unsigned char *pData, uint32_t cbData, HCONV hConv, HSZ hszItem,
                                     uint32_t wFmt, uint32_t wType, uint32_t dwTimeout, uint32_t *pdwResult)
{
    struct conv *c = hConv;
    char type, *item;
    HDDEDATA r = NULL;
    if (!c || c->server || c->closed)
        return NULL;
    switch (wType) {
    case XTYP_REQUEST: type = MSG_REQUEST; break;
    case XTYP_ADVSTART: type = MSG_ADVSTART; break;
    case XTYP_ADVSTOP: type = MSG_ADVSTOP; break;
    case XTYP_POKE: type = MSG_POKE; break;
    default:
        c->inst->error = DMLERR_INVALIDPARAMETER;
        return NULL;
    }
    if (!(item = str_get(hszItem)))
        return NULL;
    if (client_call(c, type, item, pData, pData ? cbData : 0, dwTimeout)) {
        pthread_mutex_lock(&g_lock);
        r = type == MSG_REQUEST
            ? DdeCreateDataHandle(c->inst->id, c->reply_data, c->reply_len, 0, hszItem, wFmt, 0)
            : (HDDEDATA)1;
        pthread_mutex_unlock(&g_lock);
    } else
        c->inst->error = DMLERR_NOTPROCESSED;
    if (pdwResult)
        *pdwResult = r ? DDE_FACK : 0;
    free(item);
    return r;
}
