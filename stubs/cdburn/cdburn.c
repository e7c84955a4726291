/* Stand-in for the CD burner device (Windows shell ICDBurn via ole32.dll, SHGetFolderPath CSIDL_CDBURN_AREA via shell32.dll) for Mono. */
#include <stdint.h>
#include <stdlib.h>
#include <string.h>
#include <stdio.h>
#include <errno.h>
#include <dirent.h>
#include <unistd.h>
#include <sys/stat.h>

#if defined(__i386__)
#define WINAPI __attribute__((stdcall))
#else
#define WINAPI
#endif

typedef int32_t HRESULT;
typedef struct { uint32_t d1; uint16_t d2, d3; uint8_t d4[8]; } GUID;

#define S_OK                 ((HRESULT)0)
#define E_NOINTERFACE        ((HRESULT)0x80004002)
#define E_POINTER            ((HRESULT)0x80004003)
#define E_FAIL               ((HRESULT)0x80004005)
#define E_OUTOFMEMORY        ((HRESULT)0x8007000E)
#define E_INVALIDARG         ((HRESULT)0x80070057)
#define CLASS_E_NOAGGREGATION ((HRESULT)0x80040110)
#define REGDB_E_CLASSNOTREG  ((HRESULT)0x80040154)
#define CSIDL_CDBURN_AREA    0x3b
#define MAX_PATH             260

static const GUID CLSID_CDBurn = {0xfbeb8a05, 0xbeee, 0x4442, {0x80, 0x4e, 0x40, 0x9d, 0x6c, 0x45, 0x15, 0xe9}};
static const GUID IID_ICDBurn  = {0x3d73a659, 0xe5d0, 0x4d42, {0xaf, 0xc0, 0x51, 0x21, 0xba, 0x42, 0x5c, 0x8d}};
static const GUID IID_IUnknown = {0x00000000, 0x0000, 0x0000, {0xc0, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x46}};

/* folders of the stand-in: the burn area (staging) and the folder that stands for the disc */
static const char *area_dir(void) { const char *s = getenv("CDBURN_AREA"); return (s && *s) ? s : "/tmp/cdburn/area"; }
static const char *disc_dir(void) { const char *s = getenv("CDBURN_DISC"); return (s && *s) ? s : "/tmp/cdburn/disc"; }
static const char *drive_letter(void) { const char *s = getenv("CDBURN_DRIVE"); return (s && *s) ? s : "E:\\"; }

static int make_dirs(const char *path)
{
	char buf[4096];
	size_t i, n = strlen(path);
	if (n == 0 || n >= sizeof(buf)) return -1;
	memcpy(buf, path, n + 1);
	for (i = 1; i <= n; i++) {
		if (buf[i] == '/' || buf[i] == '\0') {
			char c = buf[i];
			buf[i] = '\0';
			if (mkdir(buf, 0777) != 0 && errno != EEXIST) return -1;
			buf[i] = c;
		}
	}
	return 0;
}

static int copy_file(const char *from, const char *to)
{
	char buf[65536];
	size_t n;
	int ok = 0;
	FILE *in = fopen(from, "rb"), *out;
	if (!in) return -1;
	out = fopen(to, "wb");
	if (!out) { fclose(in); return -1; }
	while ((n = fread(buf, 1, sizeof(buf), in)) > 0)
		if (fwrite(buf, 1, n, out) != n) { ok = -1; break; }
	if (ferror(in)) ok = -1;
	fclose(in);
	if (fclose(out) != 0) ok = -1;
	return ok;
}

/* writes the area's tree onto the disc; with remove set, the area is emptied afterwards (the folder itself stays) */
static int burn_tree(const char *from, const char *to, int remove_after)
{
	DIR *d;
	struct dirent *e;
	int rc = 0;
	if (make_dirs(to) != 0) return -1;
	d = opendir(from);
	if (!d) return -1;
	while ((e = readdir(d)) != NULL) {
		char src[4096], dst[4096];
		struct stat st;
		if (strcmp(e->d_name, ".") == 0 || strcmp(e->d_name, "..") == 0) continue;
		snprintf(src, sizeof(src), "%s/%s", from, e->d_name);
		snprintf(dst, sizeof(dst), "%s/%s", to, e->d_name);
		if (stat(src, &st) != 0) { rc = -1; continue; }
		if (S_ISDIR(st.st_mode)) {
			if (burn_tree(src, dst, remove_after) != 0) rc = -1;
			else if (remove_after && rmdir(src) != 0) rc = -1;
		} else {
			if (copy_file(src, dst) != 0) rc = -1;
			else if (remove_after && unlink(src) != 0) rc = -1;
		}
	}
	closedir(d);
	return rc;
}

/* the ICDBurn COM object */
typedef struct CDBurn CDBurn;
typedef struct {
	HRESULT (WINAPI *QueryInterface)(CDBurn *, const GUID *, void **);
	uint32_t (WINAPI *AddRef)(CDBurn *);
	uint32_t (WINAPI *Release)(CDBurn *);
	HRESULT (WINAPI *GetRecorderDriveLetter)(CDBurn *, uint16_t *, uint32_t);
	HRESULT (WINAPI *Burn)(CDBurn *, void *);
	HRESULT (WINAPI *HasRecordableDrive)(CDBurn *, int32_t *);
} CDBurnVtbl;
struct CDBurn { const CDBurnVtbl *vtbl; uint32_t refs; };

static HRESULT WINAPI cd_QueryInterface(CDBurn *self, const GUID *iid, void **ppv)
{
	if (!ppv) return E_POINTER;
	*ppv = NULL;
	if (!iid || (memcmp(iid, &IID_IUnknown, sizeof(GUID)) != 0 && memcmp(iid, &IID_ICDBurn, sizeof(GUID)) != 0))
		return E_NOINTERFACE;
	self->refs++;
	*ppv = self;
	return S_OK;
}

static uint32_t WINAPI cd_AddRef(CDBurn *self) { return ++self->refs; }

static uint32_t WINAPI cd_Release(CDBurn *self)
{
	uint32_t r = --self->refs;
	if (r == 0) free(self);
	return r;
}

static HRESULT WINAPI cd_GetRecorderDriveLetter(CDBurn *self, uint16_t *psz, uint32_t cch)
{
	const char *s = drive_letter();
	uint32_t i, n = (uint32_t)strlen(s);
	(void)self;
	if (!psz || cch == 0) return E_INVALIDARG;
	if (n >= cch) return E_INVALIDARG;
	for (i = 0; i < n; i++) psz[i] = (unsigned char)s[i];
	psz[n] = 0;
	return S_OK;
}

static HRESULT WINAPI cd_Burn(CDBurn *self, void *hwnd)
{
	(void)self; (void)hwnd;
	if (make_dirs(area_dir()) != 0) return E_FAIL;
	return burn_tree(area_dir(), disc_dir(), 1) == 0 ? S_OK : E_FAIL;
}

static HRESULT WINAPI cd_HasRecordableDrive(CDBurn *self, int32_t *pf)
{
	(void)self;
	if (!pf) return E_POINTER;
	*pf = 1;
	return S_OK;
}

static const CDBurnVtbl cd_vtbl = {
	cd_QueryInterface, cd_AddRef, cd_Release,
	cd_GetRecorderDriveLetter, cd_Burn, cd_HasRecordableDrive
};

/* ole32.dll */
HRESULT WINAPI CoCreateInstance(const GUID *clsid, void *outer, uint32_t ctx, const GUID *iid, void **ppv)
{
	CDBurn *obj;
	HRESULT hr;
	(void)ctx;
	if (!ppv) return E_POINTER;
	*ppv = NULL;
	if (!clsid || memcmp(clsid, &CLSID_CDBurn, sizeof(GUID)) != 0) return REGDB_E_CLASSNOTREG;
	if (outer) return CLASS_E_NOAGGREGATION;
	obj = (CDBurn *)malloc(sizeof(CDBurn));
	if (!obj) return E_OUTOFMEMORY;
	obj->vtbl = &cd_vtbl;
	obj->refs = 1;
	hr = cd_QueryInterface(obj, iid, ppv);
	cd_Release(obj);
	return hr;
}

/* shell32.dll (ANSI: Mono passes UTF-8) */
HRESULT WINAPI SHGetFolderPath(void *hwnd, int32_t csidl, void *token, uint32_t flags, char *path)
{
	const char *s = area_dir();
	(void)hwnd; (void)token; (void)flags;
	if (!path) return E_INVALIDARG;
	path[0] = '\0';
	if ((csidl & 0xff) != CSIDL_CDBURN_AREA) return E_INVALIDARG;
	if (strlen(s) >= MAX_PATH) return E_FAIL;
	/* the burn area always exists on a machine with a recorder */
	if (make_dirs(s) != 0) return E_FAIL;
	strcpy(path, s);
	return S_OK;
}
