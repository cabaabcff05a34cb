#!/usr/bin/env bash
# Builds every part and runs all tests under Mono. Needs an X display in DISPLAY (Xvfb will do)
# and the APFO.EXE stand-in at /ASIP/APFO.EXE; see README.md.
set -euo pipefail
cd "$(dirname "$0")"
dotnet build Program.slnx -c Release
runner=$(ls "${NUGET_PACKAGES:-$HOME/.nuget/packages}"/xunit.runner.console/2.9.3/tools/net472/xunit.console.exe)
out=$(mktemp)
MONO_IOMAP=all TEMP=/tmp mono "$runner" tests/Program.Tests/bin/Release/net48/Program.Tests.dll -noshadow -verbose > "$out" 2>&1 &
pid=$!
tail -n +1 -f --pid="$pid" "$out" &
# After its last test the runner unloads the test domain, which aborts the Backup Utility's
# unattended loop. Mono now and then lets the loop's catch (Exception) keep that abort, so the loop
# runs on and the unload waits for ever: the runner is ended 30 s after its last test.
finished=0
for second in $(seq 1800); do
    kill -0 "$pid" 2>/dev/null || break
    if [ "$finished" = 0 ] && grep -q "^  Finished: " "$out"; then finished=$second; fi
    if [ "$finished" != 0 ] && [ $((second - finished)) -ge 30 ]; then break; fi
    sleep 1
done
kill -9 "$pid" 2>/dev/null && echo "The test runner was ended ($second s)."
wait "$pid" || true
sleep 1
failed=$(grep -c "\[FAIL\]$" "$out" || true)
skipped=$(grep -c "\[SKIP\]$" "$out" || true)
passed=$(( $(grep -c "\[FINISHED\] Time:" "$out" || true) - failed ))
echo "tests: $passed passed, $failed failed, $skipped skipped"
status=0
grep -q "^  Finished: " "$out" && [ "$failed" = 0 ] || status=1
rm -f "$out"
exit "$status"
