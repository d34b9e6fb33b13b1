/* Stand-in for the maker's native core library (NCore): the object, type and module records the other native stand-ins share. */
#ifndef NCORE_H
#define NCORE_H

#include <stddef.h>

#define N_OK 0
#define N_E_FAILED (-1)
#define N_E_ARGUMENT (-2)
#define N_E_INSUFFICIENT_BUFFER (-3)
#define N_E_FORMAT (-4)
#define N_E_IO (-5)

typedef struct NTypeRec NTypeRec;

/* Every handle points at one of these; refCount 0 marks a static object that is never freed. */
typedef struct
{
	const NTypeRec *type;
	int refCount;
} NObjectRec;

struct NTypeRec
{
	NObjectRec base;
	const char *name;
	void (*free)(NObjectRec *obj);
};

typedef struct
{
	NObjectRec base;
	const char *title, *product, *company, *copyright, *activated;
	int major, minor, build, revision;
	int options;
} NModuleRec;

extern const NTypeRec NCoreObjectType, NCoreTypeType, NCoreModuleType;

void NCoreInitObject(NObjectRec *obj, const NTypeRec *type);
void *NCoreRef(void *obj);
void NObjectUnref(void *obj);
/* Sets the calling thread's last error and returns code. */
int NCoreError(int code, const char *format, ...);
/* Copies s into buf of size bytes (when buf is given) and returns its length. */
int NCoreCopyString(const char *s, char *buf, int size);
/* Writes into path the name of file in the folder of the library that holds addr. */
int NCoreFileBeside(const void *addr, const char *file, char *path, size_t size);

#endif
