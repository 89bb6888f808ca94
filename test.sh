#!/usr/bin/env bash
# Builds src/, stubs/, example/ and tests/, runs the tests under Mono and Xvfb and prints
# "N passed, N failed". env.sh installs what they need first.
set -u
cd "$(dirname "$0")"
dotnet build tests/Tests.csproj -nologo -v q || exit 1
. ./env.sh
export MONO_IOMAP=all
RUNNER="$(dotnet nuget locals global-packages -l | sed 's/^global-packages: //')/xunit.runner.console/2.9.3/tools/net452/xunit.console.exe"
OUT=$(mktemp)
mono "$RUNNER" tests/bin/Debug/net48/Tests.dll -parallel none -noappdomain "$@" 2>&1 | tee "$OUT"
RC=${PIPESTATUS[0]}
[ -n "$XVFB_PID" ] && kill "$XVFB_PID"
TOTALS=$(grep -E "Total: [0-9]+" "$OUT" | tail -1)
rm -f "$OUT"
num() { echo "$TOTALS" | sed -n "s/.*$1: \([0-9]*\).*/\1/p"; }
TOTAL=$(num Total); FAILED=$(num Failed); ERRORS=$(num Errors); SKIPPED=$(num Skipped)
if [ -z "$TOTAL" ]; then echo "0 passed, 0 failed"; exit 1; fi
echo "$((TOTAL - FAILED - ERRORS - SKIPPED)) passed, $((FAILED + ERRORS)) failed"
[ "$RC" = 0 ] && [ "$FAILED" = 0 ] && [ "$ERRORS" = 0 ]
