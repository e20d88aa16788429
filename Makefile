MCS = mcs -sdk:4.8 -r:System.Windows.Forms -r:System.Drawing

all: BaltieProject.exe

SGP.dll: stubs/SGP.cs
	$(MCS) -t:library -out:$@ $<

BaltieProject.exe: src/BaltieProjectForm.cs SGP.dll
	$(MCS) -t:winexe -r:SGP.dll -out:$@ $<

Tests.exe: tests/Tests.cs BaltieProject.exe
	$(MCS) -r:SGP.dll -r:BaltieProject.exe -out:$@ $<

test: Tests.exe
	xvfb-run -a mono Tests.exe
