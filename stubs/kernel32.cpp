// Stand-in for the three kernel32.dll functions that DllInvoke binds, over dlopen, dlsym and dlclose.
// src/App.config maps kernel32.dll to this library under Mono.
#include <dlfcn.h>
#include <string>
#include <algorithm>

extern "C" void *LoadLibrary(const char *path)
{
    std::string unixPath(path);
    std::replace(unixPath.begin(), unixPath.end(), '\\', '/');
    return dlopen(unixPath.c_str(), RTLD_NOW);
}

extern "C" void *GetProcAddress(void *lib, const char *name)
{
    return lib ? dlsym(lib, name) : nullptr;
}

extern "C" int FreeLibrary(void *lib)
{
    return lib && dlclose(lib) == 0;
}
