/*
 * Stands in for Windows' <ddeml.h>: the part of the Dynamic Data Exchange Management Library
 * (DDEML, in User32.dll) that TORLAFEN's DDE server (src/DDEML/DDE.cs) declares,
 * for Mono on Linux. libddeml.so implements it; ddeclient uses it as a spreadsheet would.
 */
#ifndef DDEML_STANDIN_H
#define DDEML_STANDIN_H

#include <stdint.h>

typedef void *HSZ, *HCONV, *HDDEDATA;
/* The callback as DDE.cs's DDECallBackDelegate declares it. */
typedef HDDEDATA (*PFNCALLBACK)(uint32_t wType, uint32_t wFmt, HCONV hConv, HSZ hsz1, HSZ hsz2,
                                HDDEDATA hData, uint32_t dwData1, uint32_t dwData2);

#define XCLASS_BOOL         0x1000
#define XCLASS_DATA         0x2000
#define XCLASS_FLAGS        0x4000
#define XCLASS_NOTIFICATION 0x8000
#define XTYPF_NOBLOCK       0x0002
#define XTYP_ADVDATA        (0x0010 | XCLASS_FLAGS)
#define XTYP_ADVREQ         (0x0020 | XCLASS_DATA | XTYPF_NOBLOCK)
#define XTYP_ADVSTART       (0x0030 | XCLASS_BOOL)
#define XTYP_ADVSTOP        (0x0040 | XCLASS_NOTIFICATION)
#define XTYP_CONNECT        (0x0060 | XCLASS_BOOL | XTYPF_NOBLOCK)
#define XTYP_CONNECT_CONFIRM (0x0070 | XCLASS_NOTIFICATION | XTYPF_NOBLOCK)
#define XTYP_POKE           (0x0090 | XCLASS_FLAGS)
#define XTYP_REQUEST        (0x00B0 | XCLASS_DATA)
#define XTYP_DISCONNECT     (0x00C0 | XCLASS_NOTIFICATION | XTYPF_NOBLOCK)

#define DNS_REGISTER   0x0001
#define DNS_UNREGISTER 0x0002
#define DDE_FACK       0x8000
#define CF_TEXT        1
#define CP_WINANSI     1004

#define DMLERR_NO_ERROR            0
#define DMLERR_DLL_NOT_INITIALIZED 0x4003
#define DMLERR_INVALIDPARAMETER    0x4006
#define DMLERR_NO_CONV_ESTABLISHED 0x400a
#define DMLERR_NOTPROCESSED        0x4009

uint32_t DdeInitialize(uint32_t *pidInst, PFNCALLBACK pfnCallback, uint32_t afCmd, uint32_t ulRes);
int DdeUninitialize(uint32_t idInst);
HSZ DdeCreateStringHandle(uint32_t idInst, const char *psz, int iCodePage);
int DdeFreeStringHandle(uint32_t idInst, HSZ hsz);
int DdeKeepStringHandle(uint32_t idInst, HSZ hsz);
uint32_t DdeQueryString(uint32_t idInst, HSZ hsz, char *psz, uint32_t cchMax, int iCodePage);
HDDEDATA DdeNameService(uint32_t idInst, HSZ hsz1, HSZ hsz2, uint32_t afCmd);
HCONV DdeConnect(uint32_t idInst, HSZ hszService, HSZ hszTopic, void *pCC);
int DdeDisconnect(HCONV hConv);
HDDEDATA DdeClientTransaction(const unsigned char *pData, uint32_t cbData, HCONV hConv, HSZ hszItem,
                              uint32_t wFmt, uint32_t wType, uint32_t dwTimeout, uint32_t *pdwResult);
HDDEDATA DdeCreateDataHandle(uint32_t idInst, const unsigned char *pSrc, uint32_t cb, uint32_t cbOff,
                             HSZ hszItem, uint32_t wFmt, uint32_t afCmd);
uint32_t DdeGetData(HDDEDATA hData, unsigned char *pDst, uint32_t cbMax, uint32_t cbOff);
int DdeFreeDataHandle(HDDEDATA hData);
uint32_t DdePostAdvise(uint32_t idInst, HSZ hszTopic, HSZ hszItem);
uint32_t DdeGetLastError(uint32_t idInst);

#endif
