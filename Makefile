# make test   builds everything and runs the tests
# make pwsh   starts pwsh with the built module imported
MODULE = 002_DALVERIO/bin/Debug/net10.0/DALVERIO.dll

.PHONY: build test pwsh

build:
	dotnet tool restore
	dotnet build DALVERIO.sln

test: build
	dotnet test DALVERIO.sln --no-build

pwsh: build
	dotnet tool run pwsh -NoExit -Command "Import-Module ./$(MODULE)"
