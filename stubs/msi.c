/* Stand-in for the Windows Installer (msi.dll) functions that C2Interop.CMsiInterop imports.
   The installed products, their versions and patches are kept in a plain text file, named by the
   environment variable C2_MSI_PRODUCTS (default: msi-products.txt in the current folder):
       product {ProductCode} {UpgradeCode} Version
       patch {ProductCode} {PatchCode}
   A package (.msi) or patch (.msp) is a plain text file of lines Name=Value: ProductCode,
   UpgradeCode, Version, and for a patch PatchCode. Installing or patching rewrites the file. */
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <strings.h>

#define ERROR_SUCCESS 0
#define ERROR_MORE_DATA 234
#define ERROR_NO_MORE_ITEMS 259
#define ERROR_UNKNOWN_PRODUCT 1605
#define ERROR_UNKNOWN_PROPERTY 1608
#define ERROR_INSTALL_PACKAGE_OPEN_FAILED 1619
#define ERROR_PATCH_TARGET_NOT_FOUND 1642
#define MAX_ITEMS 256

typedef struct { char kind[16], code[64], other[64], version[64]; } Item;

static Item items[MAX_ITEMS];
static int count;

static const char *ProductsFile(void)
{
	const char *path = getenv("C2_MSI_PRODUCTS");
	return path && *path ? path : "msi-products.txt";
}

static void Load(void)
{
	char line[512];
	FILE *f = fopen(ProductsFile(), "r");
	count = 0;
	if (!f)
		return;
	while (count < MAX_ITEMS && fgets(line, sizeof line, f))
	{
		Item *it = &items[count];
		memset(it, 0, sizeof *it);
		if (sscanf(line, "%15s %63s %63s %63s", it->kind, it->code, it->other, it->version) >= 3)
			count++;
	}
	fclose(f);
}

static int Store(void)
{
	FILE *f = fopen(ProductsFile(), "w");
	if (!f)
		return 0;
	for (int i = 0; i < count; i++)
		if (items[i].kind[0])
			fprintf(f, "%s %s %s%s%s\n", items[i].kind, items[i].code, items[i].other,
				items[i].version[0] ? " " : "", items[i].version);
	fclose(f);
	return 1;
}

/* The index-th item of the kind whose field (code or other) equals key; null key matches all. */
static Item *Nth(const char *kind, int byOther, const char *key, int index)
{
	for (int i = 0; i < count; i++)
	{
		const char *field = byOther ? items[i].other : items[i].code;
		if (strcmp(items[i].kind, kind) == 0 && (!key || strcasecmp(field, key) == 0) && index-- == 0)
			return &items[i];
	}
	return NULL;
}

static int CopyOut(const char *value, char *buf, int *len)
{
	int n = (int)strlen(value);
	if (len && (!buf || *len <= n))
	{
		*len = n;
		return ERROR_MORE_DATA;
	}
	if (buf)
		strcpy(buf, value);
	if (len)
		*len = n;
	return ERROR_SUCCESS;
}

/* Reads the Name=Value lines of a package into the fields given (each 64 bytes). */
static int ReadPackage(const char *path, char *product, char *upgrade, char *version, char *patch)
{
	char line[512];
	FILE *f = fopen(path, "r");
	if (!f)
		return 0;
	product[0] = upgrade[0] = version[0] = patch[0] = 0;
	while (fgets(line, sizeof line, f))
	{
		line[strcspn(line, "\r\n")] = 0;
		char *value = strchr(line, '=');
		if (!value)
			continue;
		*value++ = 0;
		char *target = !strcmp(line, "ProductCode") ? product : !strcmp(line, "UpgradeCode") ? upgrade
			: !strcmp(line, "Version") ? version : !strcmp(line, "PatchCode") ? patch : NULL;
		if (target)
			snprintf(target, 64, "%s", value);
	}
	fclose(f);
	return 1;
}

int MsiEnumRelatedProducts(const char *upgradeCode, int reserved, int index, char *productBuf)
{
	Load();
	Item *it = Nth("product", 1, upgradeCode, index);
	return it ? CopyOut(it->code, productBuf, NULL) : ERROR_NO_MORE_ITEMS;
}

int MsiEnumProducts(int index, char *productBuf)
{
	Load();
	Item *it = Nth("product", 0, NULL, index);
	return it ? CopyOut(it->code, productBuf, NULL) : ERROR_NO_MORE_ITEMS;
}

int MsiGetProductInfo(const char *product, const char *property, char *valueBuf, int *len)
{
	Load();
	Item *it = Nth("product", 0, product, 0);
	if (!it)
		return ERROR_UNKNOWN_PRODUCT;
	if (strcmp(property, "VersionString") != 0)
		return ERROR_UNKNOWN_PROPERTY;
	return CopyOut(it->version, valueBuf, len);
}

int MsiEnumPatches(const char *product, int index, char *patchBuf, char *transformsBuf, int *len)
{
	Load();
	Item *it = Nth("patch", 0, product, index);
	if (!it)
		return ERROR_NO_MORE_ITEMS;
	CopyOut("", transformsBuf, len);
	return CopyOut(it->other, patchBuf, NULL);
}

/* Returns the previous UI level and swaps the owner window, as Windows does. */
int MsiSetInternalUI(int uiLevel, void **window)
{
	static int level = 1;			/* INSTALLUILEVEL_DEFAULT */
	static void *owner = NULL;
	int previous = level;
	if (uiLevel & 0x0F)
		level = uiLevel;
	if (window)
	{
		void *old = owner;
		owner = *window;
		*window = old;
	}
	return previous;
}

/* Installs the package: it replaces the product of the same upgrade code and its patches. */
int MsiInstallProduct(const char *packagePath, const char *commandLine)
{
	char product[64], upgrade[64], version[64], patch[64];
	if (!ReadPackage(packagePath, product, upgrade, version, patch) || !product[0])
		return ERROR_INSTALL_PACKAGE_OPEN_FAILED;
	Load();
	Item *old;
	while ((old = Nth("product", 1, upgrade, 0)) != NULL)
	{
		for (int i = 0; i < count; i++)
			if (!strcmp(items[i].kind, "patch") && !strcasecmp(items[i].code, old->code))
				items[i].kind[0] = 0;
		old->kind[0] = 0;
	}
	if (count < MAX_ITEMS)
	{
		Item *it = &items[count++];
		snprintf(it->kind, sizeof it->kind, "product");
		snprintf(it->code, 64, "%s", product);
		snprintf(it->other, 64, "%s", upgrade);
		snprintf(it->version, 64, "%s", version);
	}
	return Store() ? ERROR_SUCCESS : ERROR_INSTALL_PACKAGE_OPEN_FAILED;
}

/* Applies the patch to every installed product of its upgrade code and sets their version. */
int MsiApplyPatch(const char *patchPackage, const char *installPackage, int installType, const char *commandLine)
{
	char product[64], upgrade[64], version[64], patch[64];
	if (!ReadPackage(patchPackage, product, upgrade, version, patch) || !patch[0])
		return ERROR_INSTALL_PACKAGE_OPEN_FAILED;
	Load();
	int applied = 0;
	Item *it;
	for (int i = 0; (it = Nth("product", 1, upgrade, i)) != NULL; i++)
	{
		if (version[0])
			snprintf(it->version, 64, "%s", version);
		if (count < MAX_ITEMS)
		{
			Item *p = &items[count++];
			memset(p, 0, sizeof *p);
			snprintf(p->kind, sizeof p->kind, "patch");
			snprintf(p->code, 64, "%s", it->code);
			snprintf(p->other, 64, "%s", patch);
		}
		applied++;
	}
	if (!applied)
		return ERROR_PATCH_TARGET_NOT_FOUND;
	return Store() ? ERROR_SUCCESS : ERROR_INSTALL_PACKAGE_OPEN_FAILED;
}
