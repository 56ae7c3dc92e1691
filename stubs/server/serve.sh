#!/bin/bash
# Stand-in: replaces the maker's download server for DRAVEVIO TELRINIA AB packages and release info.
# Packs the sample packages (.abpkg = zip of the Setup stand-in + a payload text file) named by
# src/OptionDescriptions/*.xml, writes ReleaseInfo.xml and serves them on 127.0.0.1.
# Usage: stubs/server/serve.sh [port]   (default 8080)
# Environment: AB_SERVE_DIR (serve folder, default /tmp/ab-server, recreated each start),
#              RELEASED_VERSION (version named by ReleaseInfo.xml; default: the one in src/AB_VersionCheck.xml)
set -euo pipefail

port="${1:-8080}"
case "$port" in
    ''|*[!0-9]*) echo "serve.sh: port must be a number: $port" >&2; exit 2 ;;
esac

repo="$(cd "$(dirname "${BASH_SOURCE[0]}")/../.." && pwd)"
dir="${AB_SERVE_DIR:-/tmp/ab-server}"

# Build the Setup stand-in in a temp build folder.
build="$(mktemp -d)"
mcs -out:"$build/Setup.exe" "$repo/stubs/Setup/Setup.cs"

rm -rf "$dir"
mkdir -p "$dir/packages"

# Version named by the release info: RELEASED_VERSION, else the one of src/AB_VersionCheck.xml, else 2.1.0.
version="${RELEASED_VERSION:-}"
if [ -z "$version" ]; then
    version="$(python3 - "$repo/src/AB_VersionCheck.xml" <<'PY'
import sys, xml.etree.ElementTree as ET
try:
    root = ET.parse(sys.argv[1]).getroot()
    print(next(e.text.strip() for e in root.iter()
               if e.tag.rsplit('}', 1)[-1] == 'ReleasedVersion' and e.text))
except Exception:
    print('2.1.0')
PY
)"
fi

# One package per Package attribute of the option descriptions.
python3 - "$repo/src/OptionDescriptions" "$build/Setup.exe" "$dir/packages" <<'PY'
import glob, os, sys, time, zipfile, xml.etree.ElementTree as ET
scope, setup, out = sys.argv[1:4]
for xml in sorted(glob.glob(os.path.join(scope, '*.xml'))):
    for opt in ET.parse(xml).getroot().iter('Option'):
        package = opt.get('Package')
        if not package:
            continue
        name = opt.get('Name', os.path.splitext(package)[0])
        with zipfile.ZipFile(os.path.join(out, package), 'w', zipfile.ZIP_DEFLATED) as z:
            z.write(setup, 'Setup.exe')
            info = zipfile.ZipInfo(name + '.txt', time.localtime()[:6])
            info.external_attr = 0o100644 << 16
            z.writestr(info, 'Payload of option %s %s (stand-in package of DRAVEVIO TELRINIA AB)\n'
                       % (name, opt.get('Version', '')), zipfile.ZIP_DEFLATED)
        print('serve.sh: packed packages/%s' % package)
PY

ns='http://www150.example/spaces/TELRINIA-1/ProdDev/Shared%20Documents/40%20TELRINIA%20Installer/Design/XML%20Descriptions/TELRINIAInstaller_Description_StyleSheet'
cat > "$dir/ReleaseInfo.xml" <<XML
<?xml version="1.0" encoding="utf-8"?>
<VersionCheck xmlns="$ns"><ReleasedVersion>$version</ReleasedVersion><ProductLink>http://localhost:$port/ABInstaller_$version.exe</ProductLink></VersionCheck>
XML

# The "newer installer" offered by the release info is only a copy of the Setup stand-in.
cp "$build/Setup.exe" "$dir/ABInstaller_$version.exe"
rm -rf "$build"

echo "serve.sh: serving $dir on http://127.0.0.1:$port (released version $version)"
exec python3 -m http.server "$port" --bind 127.0.0.1 --directory "$dir"
