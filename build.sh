#!/usr/bin/env bash
# Builds every part and runs all tests under Mono. Needs an X display in DISPLAY (Xvfb will do)
# and the APFO.EXE stand-in at /ASIP/APFO.EXE; see README.md.
set -euo pipefail
cd "$(dirname "$0")"
dotnet build Program.slnx -c Release
runner=$(ls "${NUGET_PACKAGES:-$HOME/.nuget/packages}"/xunit.runner.console/2.9.3/tools/net472/xunit.console.exe)
out=$(mktemp)
set +e
MONO_IOMAP=all TEMP=/tmp timeout 1800 mono "$runner" tests/Program.Tests/bin/Release/net48/Program.Tests.dll -noshadow | tee "$out"
rc=${PIPESTATUS[0]}
set -e
read -r total errors failed skipped < <(sed -n 's/.*Total: \([0-9]*\), Errors: \([0-9]*\), Failed: \([0-9]*\), Skipped: \([0-9]*\).*/\1 \2 \3 \4/p' "$out")
echo "tests: $((total - failed - skipped)) passed, $((failed + errors)) failed, $skipped skipped"
rm -f "$out"
exit "$rc"
