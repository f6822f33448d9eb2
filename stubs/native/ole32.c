/* Stand-in for the Windows ole32 library (libole32.so for Mono): an empty running object table,
   and item monikers. Objects are IUnknown-based COM objects for Mono's COM interop. */
#include <stdint.h>
#include <stdlib.h>

typedef int32_t HRESULT;
#define S_OK 0
#define S_FALSE 1
#define E_POINTER ((HRESULT)0x80004003)
#define E_OUTOFMEMORY ((HRESULT)0x8007000E)
#define E_NOTIMPL ((HRESULT)0x80004001)
#define MK_E_UNAVAILABLE ((HRESULT)0x800401E3)

typedef struct Object Object;
typedef struct { void *fn[10]; } VTable;
struct Object { const VTable *vtbl; int32_t refs; int heap; };

static HRESULT QueryInterface(Object *self, const void *iid, void **out)
{
    (void)iid;
    if (out == 0) return E_POINTER;
    *out = self;
    __atomic_add_fetch(&self->refs, 1, __ATOMIC_SEQ_CST);
    return S_OK;
}

static uint32_t AddRef(Object *self) { return __atomic_add_fetch(&self->refs, 1, __ATOMIC_SEQ_CST); }

static uint32_t Release(Object *self)
{
    int32_t n = __atomic_sub_fetch(&self->refs, 1, __ATOMIC_SEQ_CST);
    if (n == 0 && self->heap) free(self);
    return n < 0 ? 0 : n;
}

/* IRunningObjectTable after IUnknown: Register, Revoke, IsRunning, GetObject, NoteChangeTime,
   GetTimeOfLastChange, EnumRunning. Nothing ever registers here. */
static HRESULT Register(Object *s, uint32_t f, void *o, void *m, uint32_t *cookie) { (void)s; (void)f; (void)o; (void)m; (void)cookie; return E_NOTIMPL; }
static HRESULT Revoke(Object *s, uint32_t cookie) { (void)s; (void)cookie; return E_NOTIMPL; }
static HRESULT IsRunning(Object *s, void *m) { (void)s; (void)m; return S_FALSE; }
static HRESULT GetObject(Object *s, void *m, void **out) { (void)s; (void)m; if (out) *out = 0; return MK_E_UNAVAILABLE; }
static HRESULT NoteChangeTime(Object *s, uint32_t c, void *t) { (void)s; (void)c; (void)t; return E_NOTIMPL; }
static HRESULT GetTimeOfLastChange(Object *s, void *m, void *t) { (void)s; (void)m; (void)t; return MK_E_UNAVAILABLE; }
static HRESULT EnumRunning(Object *s, void **e) { (void)s; if (e) *e = 0; return E_NOTIMPL; }

static const VTable rotVtbl = { { QueryInterface, AddRef, Release, Register, Revoke, IsRunning,
                                  GetObject, NoteChangeTime, GetTimeOfLastChange, EnumRunning } };
static const VTable monikerVtbl = { { QueryInterface, AddRef, Release } };
static Object rot = { &rotVtbl, 1, 0 };

HRESULT GetRunningObjectTable(uint32_t reserved, Object **pprot)
{
    (void)reserved;
    if (pprot == 0) return E_POINTER;
    AddRef(&rot);
    *pprot = &rot;
    return S_OK;
}

/* The caller passes the delimiter and item as raw byte arrays without a terminator, so they are
   not read: nothing is registered that a moniker could name. */
HRESULT CreateItemMoniker(const uint8_t *delim, const uint8_t *item, Object **ppmk)
{
    Object *m;
    (void)delim; (void)item;
    if (ppmk == 0) return E_POINTER;
    m = calloc(1, sizeof(Object));
    if (m == 0) return E_OUTOFMEMORY;
    m->vtbl = &monikerVtbl;
    m->refs = 1;
    m->heap = 1;
    *ppmk = m;
    return S_OK;
}
