/* Stand-in for the maker's native core library (NCore.dll): object reference counts, types, module records and error texts. */
#define _GNU_SOURCE
#include <dlfcn.h>
#include <stdarg.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include "NCore.h"

const NTypeRec NCoreTypeType = { { &NCoreTypeType, 0 }, "NType", NULL };
const NTypeRec NCoreObjectType = { { &NCoreTypeType, 0 }, "NObject", NULL };
const NTypeRec NCoreModuleType = { { &NCoreTypeType, 0 }, "NModule", NULL };

static __thread int lastCode;
static __thread char lastMessage[512];

void NCoreInitObject(NObjectRec *obj, const NTypeRec *type)
{
	obj->type = type;
	obj->refCount = 1;
}

void *NCoreRef(void *obj)
{
	NObjectRec *o = obj;
	if (o && o->refCount > 0) __atomic_add_fetch(&o->refCount, 1, __ATOMIC_SEQ_CST);
	return obj;
}

void NObjectUnref(void *obj)
{
	NObjectRec *o = obj;
	if (o && o->refCount > 0 && __atomic_sub_fetch(&o->refCount, 1, __ATOMIC_SEQ_CST) == 0)
	{
		if (o->type->free) o->type->free(o);
		else free(o);
	}
}

int NObjectGetType(NObjectRec *obj, const NTypeRec **type)
{
	if (!obj || !type) return NCoreError(N_E_ARGUMENT, "Object or type pointer is NULL");
	*type = obj->type;
	return N_OK;
}

int NObjectTypeOf(const NTypeRec **type) { *type = &NCoreObjectType; return N_OK; }
int NTypeTypeOf(const NTypeRec **type) { *type = &NCoreTypeType; return N_OK; }
int NModuleTypeOf(const NTypeRec **type) { *type = &NCoreModuleType; return N_OK; }

int NCoreError(int code, const char *format, ...)
{
	va_list args;
	va_start(args, format);
	vsnprintf(lastMessage, sizeof(lastMessage), format, args);
	va_end(args);
	lastCode = code;
	return code;
}

int NCoreCopyString(const char *s, char *buf, int size)
{
	int length = (int)strlen(s);
	if (buf)
	{
		if (size <= length) return NCoreError(N_E_INSUFFICIENT_BUFFER, "Buffer of %d bytes is too small for %d characters", size, length);
		memcpy(buf, s, length + 1);
	}
	return length;
}

/* The message of the calling thread's last error when it had this code, else the code's general text. */
int NErrorGetMessage(int code, char *buf, int size)
{
	const char *text;
	if (code == lastCode && lastMessage[0]) return NCoreCopyString(lastMessage, buf, size);
	switch (code)
	{
	case N_E_ARGUMENT: text = "Invalid argument"; break;
	case N_E_INSUFFICIENT_BUFFER: text = "Insufficient buffer"; break;
	case N_E_FORMAT: text = "Invalid format"; break;
	case N_E_IO: text = "Input/output error"; break;
	default: text = "Operation failed"; break;
	}
	return NCoreCopyString(text, buf, size);
}

int NCoreFileBeside(const void *addr, const char *file, char *path, size_t size)
{
	Dl_info info;
	const char *slash;
	if (!dladdr(addr, &info) || !info.dli_fname) return NCoreError(N_E_IO, "Cannot find the folder of the library");
	slash = strrchr(info.dli_fname, '/');
	snprintf(path, size, "%.*s%s", slash ? (int)(slash - info.dli_fname + 1) : 0, info.dli_fname, file);
	return N_OK;
}

static int ModuleString(const NModuleRec *module, const char *value, char *buf, int size)
{
	if (!module || module->base.type != &NCoreModuleType) return NCoreError(N_E_ARGUMENT, "Handle is not a module");
	return NCoreCopyString(value ? value : "", buf, size);
}

int NModuleGetTitle(const NModuleRec *m, char *buf, int size) { return ModuleString(m, m ? m->title : NULL, buf, size); }
int NModuleGetProduct(const NModuleRec *m, char *buf, int size) { return ModuleString(m, m ? m->product : NULL, buf, size); }
int NModuleGetCompany(const NModuleRec *m, char *buf, int size) { return ModuleString(m, m ? m->company : NULL, buf, size); }
int NModuleGetCopyright(const NModuleRec *m, char *buf, int size) { return ModuleString(m, m ? m->copyright : NULL, buf, size); }
int NModuleGetActivated(const NModuleRec *m, char *buf, int size) { return ModuleString(m, m ? m->activated : NULL, buf, size); }

int NModuleGetVersion(const NModuleRec *m, int *major, int *minor, int *build, int *revision)
{
	int result = ModuleString(m, "", NULL, 0);
	if (result < 0) return result;
	*major = m->major; *minor = m->minor; *build = m->build; *revision = m->revision;
	return N_OK;
}

int NModuleGetOptions(const NModuleRec *m, int *options)
{
	int result = ModuleString(m, "", NULL, 0);
	if (result < 0) return result;
	*options = m->options;
	return N_OK;
}
