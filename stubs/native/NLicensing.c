/* Stand-in for the maker's native licensing client (NLicensing.dll): it stands in for a licence server, so every obtain is refused and nothing is ever held to release. */
#include "NCore.h"

int NLicensingObtain(const char *name, int *obtained)
{
	if (!name || !*name || !obtained) return NCoreError(N_E_ARGUMENT, "Licence name is empty");
	*obtained = 0;
	return N_OK;
}

int NLicensingRelease(const char *name)
{
	if (!name || !*name) return NCoreError(N_E_ARGUMENT, "Licence name is empty");
	return N_OK;
}
