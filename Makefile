# make: builds the program, its tests and the stand-ins in stubs/; make test: runs the tests;
# make run: starts the program. Tests and program use the X display in DISPLAY.
BIN = src/bin/Debug/net48
TESTBIN = src/Test/bin/Debug/net48
STUBS = $(addprefix stubs/out/,libyasadll.so govc32sc.dll libkernel32.so)
NUNIT = $(or $(NUGET_PACKAGES),$(HOME)/.nuget/packages)/nunit.consolerunner/3.16.3/tools/nunit3-console.exe
GOING32 = $${XDG_CONFIG_HOME:-$$HOME/.config}/Going32
# Creates profile.db under the application-data folder where it is missing.
PROFILE_DB = mkdir -p $(GOING32) && sqlite3 $(GOING32)/profile.db < stubs/profile.sql >/dev/null

build: $(STUBS)
	dotnet build src/Test/yasaCS.Test.csproj
	cp $(STUBS) $(BIN)/
	cp $(STUBS) $(TESTBIN)/

stubs/out/libyasadll.so: stubs/yasadll.cpp
stubs/out/govc32sc.dll: stubs/govc32sc.cpp
stubs/out/libkernel32.so: stubs/kernel32.cpp
stubs/out/%:
	mkdir -p stubs/out
	g++ -O2 -shared -fPIC -o $@ $^ -ldl

# The tests share one profile.db, made new for each run.
test: build
	export XDG_CONFIG_HOME=$$(mktemp -d) && $(PROFILE_DB) && cd $(TESTBIN) && MONO_IOMAP=all mono $(NUNIT) yasaCS.Test.dll

# The program demands admin rights: run as root.
run: build
	$(PROFILE_DB)
	cd $(BIN) && MONO_IOMAP=all mono yasaCS.exe

.PHONY: build test run
