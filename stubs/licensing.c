/* Stand-in for the native licensing library C2ExchangeMigration.Native.x86.dll, which can't be had
   here (built as bin/libC2ExchangeMigration.Native.x86.so). It always refuses: it hands out no key
   and no licence and validates nothing. Strings from the caller are UTF-16 (CharSet.Unicode). */
#include <stdint.h>
#include <string.h>

/* C2Common.ErrorInfo.ErrorInfo: the message inline (ByValTStr, 512 UTF-16 units). */
typedef struct
{
	uint32_t m_nErrorInfoMessageLength;
	uint16_t m_strErrorInfoMessage[512];
} ErrorInfo;

/* C2ExchangeMigration.Native.Interop.Licensing.LicenseInfo: sequential, its string an 8-bit pointer. */
typedef struct
{
	char *LicenseKey;
	int32_t LicenseKeyLength;
	uint32_t SeatsCount;
	int32_t DemoRelativePeriod;
} LicenseInfo;

/* Writes "text" followed by the UTF-16 "arg" (may be null) and "tail" into the error report. */
static void Refuse(ErrorInfo *result, const char *text, const uint16_t *arg, const char *tail)
{
	uint32_t room = result->m_nErrorInfoMessageLength < 512 ? result->m_nErrorInfoMessageLength : 512;
	uint32_t n = 0;
	for (; *text && n + 1 < room; text++)
		result->m_strErrorInfoMessage[n++] = (uint8_t)*text;
	for (; arg && *arg && n + 1 < room; arg++)
		result->m_strErrorInfoMessage[n++] = *arg;
	for (; *tail && n + 1 < room; tail++)
		result->m_strErrorInfoMessage[n++] = (uint8_t)*tail;
	result->m_strErrorInfoMessage[n] = 0;
	result->m_nErrorInfoMessageLength = n;
}

void ReportApplicationUsage(ErrorInfo *result)
{
}

void QueryLicenseInfo(const uint16_t *settingsFilePath, LicenseInfo *info, ErrorInfo *result)
{
	Refuse(result, "No licence is installed (settings file '", settingsFilePath, "').");
}

void ValidateLicenseInfo(const uint16_t *settingsFilePath, LicenseInfo *info, ErrorInfo *result)
{
	Refuse(result, "The licence can't be validated: no licence is installed (settings file '", settingsFilePath, "').");
}

int32_t VerifyLicensedUser(const uint16_t *userID, ErrorInfo *result)
{
	result->m_nErrorInfoMessageLength = 0;
	return 0;
}

int32_t DisplayLicensingWindow(const uint16_t *helpLink, ErrorInfo *result)
{
	result->m_nErrorInfoMessageLength = 0;
	return 0;
}
