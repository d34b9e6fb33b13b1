/* Stand-in for the maker's native licence-manager library (NLicenseManager.dll): product table from NLicenseManager.products and attached dongles from NLicenseManager.dongles (or $NLICENSEMANAGER_DONGLES), both beside it. */
#include <errno.h>
#include <pthread.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include "NCore.h"

#define LICENSE_TYPE_COUNT 6
#define PRODUCTS_FILE "NLicenseManager.products"
#define DONGLES_FILE "NLicenseManager.dongles"
#define DONGLES_VARIABLE "NLICENSEMANAGER_DONGLES"

static const char *const licenseTypeNames[LICENSE_TYPE_COUNT] = { "SingleComputer", "Concurrent", "Signed", "TimeLimited", "Component", "OutputLicense" };

typedef struct
{
	unsigned int id;
	char *shortName[LICENSE_TYPE_COUNT], *longName[LICENSE_TYPE_COUNT]; /* NULL: type not supported */
} Product;

typedef struct { unsigned int productId; int licenseType, count; } DongleCount;

typedef struct
{
	NObjectRec base;
	int distributorId;
	unsigned int hardwareId;
	DongleCount *counts;
	int countCount;
} Dongle;

static void DongleFree(NObjectRec *obj)
{
	free(((Dongle *)obj)->counts);
	free(obj);
}

static const NTypeRec dongleType = { { &NCoreTypeType, 0 }, "NLicManDongle", DongleFree };

static NModuleRec module = { { &NCoreModuleType, 0 }, "Briradex License Manager", "Briradex Licensing Tools", "Briradex",
	"Copyright (C) 2007-2012 Briradex", "None", 4, 2, 0, 0, 0 };

static pthread_mutex_t lock = PTHREAD_MUTEX_INITIALIZER;
static Product *products;
static int productCount = -1; /* -1: table not read yet */
static Dongle **dongles;
static int dongleCount, nextDongle;

static int ParseLicenseType(const char *name)
{
	int i;
	for (i = 0; i < LICENSE_TYPE_COUNT; i++)
		if (strcmp(name, licenseTypeNames[i]) == 0) return i;
	return -1;
}

static char *Trim(char *s)
{
	char *end;
	while (*s == ' ' || *s == '\t') s++;
	end = s + strlen(s);
	while (end > s && strchr(" \t\r\n", end[-1])) *--end = 0;
	return s;
}

/* Each line: <product id>|<licence type>|<short name>|<long name>; '#' starts a comment line. */
static int LoadProducts(void)
{
	char path[4096], line[1024], *fields[4], *p;
	int result, lineNumber = 0, i, type;
	unsigned int id;
	FILE *file;
	if (productCount >= 0) return N_OK;
	if ((result = NCoreFileBeside((const void *)LoadProducts, PRODUCTS_FILE, path, sizeof(path))) < 0) return result;
	if (!(file = fopen(path, "r"))) return NCoreError(N_E_IO, "Cannot read product table %s: %s", path, strerror(errno));
	productCount = 0;
	while (fgets(line, sizeof(line), file))
	{
		lineNumber++;
		p = Trim(line);
		if (!*p || *p == '#') continue;
		for (i = 0; i < 4 && p; i++)
		{
			fields[i] = p;
			if ((p = strchr(p, '|'))) *p++ = 0;
			fields[i] = Trim(fields[i]);
		}
		if (i < 4 || p || sscanf(fields[0], "%u", &id) != 1 || (type = ParseLicenseType(fields[1])) < 0 || !*fields[2] || !*fields[3])
		{
			fclose(file);
			for (; productCount > 0; productCount--)
				for (i = 0; i < LICENSE_TYPE_COUNT; i++) { free(products[productCount - 1].shortName[i]); free(products[productCount - 1].longName[i]); }
			free(products); products = NULL; productCount = -1;
			return NCoreError(N_E_FORMAT, "%s line %d: expected <product id>|<licence type>|<short name>|<long name>", path, lineNumber);
		}
		for (i = 0; i < productCount && products[i].id != id; i++) { }
		if (i == productCount)
		{
			products = realloc(products, ++productCount * sizeof(Product));
			memset(&products[i], 0, sizeof(Product));
			products[i].id = id;
		}
		free(products[i].shortName[type]); free(products[i].longName[type]);
		products[i].shortName[type] = strdup(fields[2]);
		products[i].longName[type] = strdup(fields[3]);
	}
	fclose(file);
	return N_OK;
}

static int FindProduct(unsigned int productId, int licenseType, Product **product)
{
	int i, result = LoadProducts();
	if (result < 0) return result;
	if (licenseType < 0 || licenseType >= LICENSE_TYPE_COUNT) return NCoreError(N_E_ARGUMENT, "Unknown licence type %d", licenseType);
	for (i = 0; i < productCount; i++)
		if (products[i].id == productId) { *product = &products[i]; return N_OK; }
	return NCoreError(N_E_ARGUMENT, "Unknown product id %u", productId);
}

int NLicenseManagerModuleOf(NModuleRec **value)
{
	*value = &module;
	return N_OK;
}

/* Fills the library-information record of the obsolete GetInfo: version, then title, product, company, copyright of 128 bytes each. */
int NLicManGetInfo(void *value)
{
	int *version = value;
	char *text = (char *)(version + 2);
	if (!value) return NCoreError(N_E_ARGUMENT, "Information pointer is NULL");
	version[0] = module.major; version[1] = module.minor;
	snprintf(text, 128, "%s", module.title);
	snprintf(text + 128, 128, "%s", module.product);
	snprintf(text + 256, 128, "%s", module.company);
	snprintf(text + 384, 128, "%s", module.copyright);
	return N_OK;
}

int NLicManGetProductIds(unsigned int *productIds)
{
	int i, result;
	pthread_mutex_lock(&lock);
	if ((result = LoadProducts()) >= 0)
	{
		for (i = 0; productIds && i < productCount; i++) productIds[i] = products[i].id;
		result = productCount;
	}
	pthread_mutex_unlock(&lock);
	return result;
}

int NLicManIsLicenseTypeSupported(unsigned int productId, int licenseType, int *isSupported)
{
	Product *product;
	int result;
	pthread_mutex_lock(&lock);
	if ((result = FindProduct(productId, licenseType, &product)) >= 0) *isSupported = product->shortName[licenseType] != NULL;
	pthread_mutex_unlock(&lock);
	return result;
}

static int GetProductName(unsigned int productId, int licenseType, int isLong, char *value, int valueSize)
{
	Product *product;
	const char *name;
	int result;
	pthread_mutex_lock(&lock);
	if ((result = FindProduct(productId, licenseType, &product)) >= 0)
	{
		name = isLong ? product->longName[licenseType] : product->shortName[licenseType];
		result = name ? NCoreCopyString(name, value, valueSize)
			: NCoreError(N_E_ARGUMENT, "Product %u does not support licence type %s", productId, licenseTypeNames[licenseType]);
	}
	pthread_mutex_unlock(&lock);
	return result;
}

int NLicManGetShortProductNameEx(unsigned int productId, int licenseType, char *value, int valueSize)
{
	return GetProductName(productId, licenseType, 0, value, valueSize);
}

int NLicManGetLongProductNameEx(unsigned int productId, int licenseType, char *value, int valueSize)
{
	return GetProductName(productId, licenseType, 1, value, valueSize);
}

static void ClearDongles(void)
{
	int i;
	for (i = 0; i < dongleCount; i++) NObjectUnref(dongles[i]);
	free(dongles);
	dongles = NULL;
	dongleCount = nextDongle = 0;
}

/* Lines "dongle <distributor id> <hardware id>", each followed by lines "<product id> <licence type> <count>"; '#' starts a comment line. */
static int LoadDongles(void)
{
	char defaultPath[4096], line[1024], word[64], type[64], extra[2], *p;
	const char *path = getenv(DONGLES_VARIABLE);
	int result, lineNumber = 0, bad = 0, distributorId, count, licenseType;
	unsigned int id;
	Dongle *dongle;
	FILE *file;
	if (!path || !*path)
	{
		if ((result = NCoreFileBeside((const void *)LoadDongles, DONGLES_FILE, defaultPath, sizeof(defaultPath))) < 0) return result;
		path = defaultPath;
	}
	if (!(file = fopen(path, "r"))) return errno == ENOENT ? N_OK : NCoreError(N_E_IO, "Cannot read dongle file %s: %s", path, strerror(errno));
	while (fgets(line, sizeof(line), file))
	{
		lineNumber++;
		p = Trim(line);
		if (!*p || *p == '#') continue;
		if (sscanf(p, "%63s", word) == 1 && strcmp(word, "dongle") == 0)
		{
			if (sscanf(p, "%*s %d %u %1s", &distributorId, &id, extra) != 2) { bad = 1; break; }
			dongle = calloc(1, sizeof(Dongle));
			NCoreInitObject(&dongle->base, &dongleType);
			dongle->distributorId = distributorId;
			dongle->hardwareId = id;
			dongles = realloc(dongles, (dongleCount + 1) * sizeof(Dongle *));
			dongles[dongleCount++] = dongle;
		}
		else
		{
			if (!dongleCount || sscanf(p, "%u %63s %d %1s", &id, type, &count, extra) != 3 || (licenseType = ParseLicenseType(type)) < 0 || count < 0) { bad = 1; break; }
			dongle = dongles[dongleCount - 1];
			dongle->counts = realloc(dongle->counts, (dongle->countCount + 1) * sizeof(DongleCount));
			dongle->counts[dongle->countCount].productId = id;
			dongle->counts[dongle->countCount].licenseType = licenseType;
			dongle->counts[dongle->countCount++].count = count;
		}
	}
	result = !bad ? N_OK : NCoreError(N_E_FORMAT, "%s line %d: expected \"dongle <distributor id> <hardware id>\" or, after it, \"<product id> <licence type> <count>\"", path, lineNumber);
	fclose(file);
	if (result < 0) ClearDongles();
	return result;
}

static int TakeDongle(int first, Dongle **value)
{
	int result = N_OK;
	*value = NULL;
	pthread_mutex_lock(&lock);
	if (first)
	{
		ClearDongles();
		result = LoadDongles();
	}
	if (result >= 0 && nextDongle < dongleCount) *value = NCoreRef(dongles[nextDongle++]);
	pthread_mutex_unlock(&lock);
	return result;
}

int NLicManFindFirstDongle(Dongle **value) { return TakeDongle(1, value); }
int NLicManFindNextDongle(Dongle **value) { return TakeDongle(0, value); }

int NLicManDongleTypeOf(const NTypeRec **value)
{
	*value = &dongleType;
	return N_OK;
}

static int CheckDongle(const Dongle *dongle)
{
	return dongle && dongle->base.type == &dongleType ? N_OK : NCoreError(N_E_ARGUMENT, "Handle is not a dongle");
}

int NLicManDongleGetDistributorId(const Dongle *dongle, int *distributorId)
{
	int result = CheckDongle(dongle);
	if (result >= 0) *distributorId = dongle->distributorId;
	return result;
}

int NLicManDongleGetHardwareId(const Dongle *dongle, unsigned int *hardwareId)
{
	int result = CheckDongle(dongle);
	if (result >= 0) *hardwareId = dongle->hardwareId;
	return result;
}

int NLicManDongleGetLicenseCountEx(const Dongle *dongle, unsigned int productId, int licenseType, int *count)
{
	int i, result = CheckDongle(dongle);
	if (result < 0) return result;
	if (licenseType < 0 || licenseType >= LICENSE_TYPE_COUNT) return NCoreError(N_E_ARGUMENT, "Unknown licence type %d", licenseType);
	*count = 0;
	for (i = 0; i < dongle->countCount; i++)
		if (dongle->counts[i].productId == productId && dongle->counts[i].licenseType == licenseType) *count += dongle->counts[i].count;
	return N_OK;
}
