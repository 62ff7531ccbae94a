# Builds the program (build/CyteNix.exe) and its NUnit tests with Mono's C# compiler.
MCS = mcs -sdk:4.5 -debug -nowarn:169,414,649
REFS = -r:System.Windows.Forms.dll -r:System.Drawing.dll -r:System.Data.dll -r:Mono.Data.Sqlite.dll
FORMS = frmMainPPC frmInventoryList frmInventoryInclude frmChgQty frmSelectRecipes frmSelectSpecialItems frmShoppingList
BITMAPS = $(wildcard src/res/tvi_*.bmp)
NUNIT = /usr/lib/cli/nunit.framework-2.6.3/nunit.framework.dll
DEVICE = device
DBDIR = $(DEVICE)/Program Files/1TripPPC
DB = $(DBDIR)/1Trip.cdb

all: build/CyteNix.exe

build/forms.resources: src/res/forms.resx src/res/toolbar.bmp src/res/app.ico
	mkdir -p build
	resgen src/res/forms.resx build/forms.resources

build/CyteNix.exe: $(wildcard src/*.cs stubs/*.cs) $(BITMAPS) build/forms.resources
	$(MCS) -target:winexe -out:$@ -main:CyteNix.frmMainPPC $(REFS) \
		$(foreach b,$(BITMAPS),-resource:$(b),CyteNix.$(notdir $(b))) \
		$(foreach f,$(FORMS),-resource:build/forms.resources,CyteNix.$(f).resources) \
		$(wildcard src/*.cs stubs/*.cs)

build/CyteNix.Tests.dll: build/CyteNix.exe $(wildcard tests/*.cs)
	cp $(NUNIT) build/
	$(MCS) -target:library -out:$@ $(REFS) -r:build/CyteNix.exe -r:$(NUNIT) $(wildcard tests/*.cs)

test: build/CyteNix.Tests.dll
	cd build && nunit-console -nologo -noshadow CyteNix.Tests.dll

# Makes the database file from the schema and the example data when it is absent, then starts
# the program from the folder that stands for the handheld's root.
run: build/CyteNix.exe
	mkdir -p "$(DBDIR)"
	test -f "$(DB)" || cat src/schema.sql stubs/example-data.sql | sqlite3 "$(DB)"
	cd $(DEVICE) && mono ../build/CyteNix.exe

clean:
	rm -rf build

.PHONY: all test run clean
