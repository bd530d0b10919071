/* Stand-in for kernel32's LoadLibrary, GetProcAddress and FreeLibrary under Mono, on dlopen. */
#include <dlfcn.h>

void *LoadLibrary(const char *path) { return dlopen(path, RTLD_NOW); }
void *GetProcAddress(void *library, const char *name) { return dlsym(library, name); }
int FreeLibrary(void *library) { return dlclose(library) == 0; }
