# Builds the whiteboard, the host stand-in and the tests into bin/; `make test` runs the tests (under X).
XBUILD = xbuild /nologo /verbosity:minimal

all:
	$(XBUILD) tests/Whiteboard.Tests.csproj

# The console runner is copied beside the exe: FrmMain finds its localization file next to Application.ExecutablePath.
# A home of their own keeps the tests' file dialogs from the user's dialog history.
test: all
	cp /usr/lib/nunit/nunit-console.exe /usr/lib/nunit/nunit-console.exe.config bin/
	rm -rf obj/home && mkdir -p obj/home
	cd bin && HOME=$(CURDIR)/obj/home mono nunit-console.exe Whiteboard.Tests.dll -noshadow -nologo

clean:
	rm -rf bin obj

.PHONY: all test clean
