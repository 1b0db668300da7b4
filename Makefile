# make test   builds everything (the ProjectWise stand-in too) and runs the tests
# make pwsh   starts pwsh with the built module imported, on the stand-in's demo datasource in .pwdata/
MODULE = DALVERIO/bin/Debug/net10.0/DALVERIO.dll
STANDIN = stubs/ProjectWise
STANDIN_BIN = $(STANDIN)/bin

export LD_LIBRARY_PATH := $(CURDIR)/$(STANDIN_BIN)

.PHONY: build standin test pwsh

build: standin
	dotnet tool restore
	dotnet build DALVERIO.sln

standin: $(STANDIN_BIN)/libpwstandin.so $(STANDIN_BIN)/seed/demo.db

$(STANDIN_BIN)/libpwstandin.so: $(wildcard $(STANDIN)/*.c $(STANDIN)/*.h)
	mkdir -p $(STANDIN_BIN)
	gcc -std=gnu11 -Wall -Wno-unused-parameter -Wno-format-truncation -shared -fPIC -O2 -o $@ $(STANDIN)/*.c -lsqlite3
	for name in dmscli dmsgen dmawin rendsvcapi; do ln -sf libpwstandin.so $(STANDIN_BIN)/$$name.dll.so; done

$(STANDIN_BIN)/seed/demo.db: $(STANDIN)/seed.sql $(STANDIN)/dmskrnl.cfg
	rm -rf $(STANDIN_BIN)/seed && mkdir -p $(STANDIN_BIN)/seed
	sqlite3 $@ < $(STANDIN)/seed.sql
	cp $(STANDIN)/dmskrnl.cfg $(STANDIN_BIN)/seed/

test: build
	PW_STANDIN_DIR=$(CURDIR)/$(STANDIN_BIN)/testdata dotnet test DALVERIO.sln --no-build

pwsh: build
	test -d .pwdata || cp -r $(STANDIN_BIN)/seed .pwdata
	PW_STANDIN_DIR=$(CURDIR)/.pwdata dotnet tool run pwsh -NoExit -Command "Import-Module ./$(MODULE)"
