TESTS = tests/QuavaVex.Tests/bin/Debug/net48
EXAMPLE = examples/QuavaVex.Example/bin/Debug/net48/QuavaVex.Example.exe
NUGET_PACKAGES ?= $(HOME)/.nuget/packages
XUNIT = $(NUGET_PACKAGES)/xunit.runner.console/2.9.3/tools/net48/xunit.console.exe

.PHONY: build test run

build:
	dotnet build tests/QuavaVex.Tests
	dotnet build examples/QuavaVex.Example
	gcc -shared -fPIC -o $(TESTS)/libUser32.so stubs/User32/User32.c -lgdiplus

# -noshadow keeps the test assembly in its folder, where Mono finds libUser32.so.
test: build
	xvfb-run -a mono $(XUNIT) $(TESTS)/QuavaVex.Tests.dll -parallel none -noshadow

run:
	dotnet build examples/QuavaVex.Example
	mono $(EXAMPLE)
