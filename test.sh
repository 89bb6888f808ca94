#!/usr/bin/env bash
# Builds src/, stubs/, example/ and tests/, runs the tests under Mono and Xvfb and prints
# "N passed, N failed". Installs Mono and Xvfb first where mono is missing.
set -u
cd "$(dirname "$0")"
SUDO=""; [ "$(id -u)" = 0 ] || SUDO=sudo
if ! command -v mono >/dev/null || ! command -v Xvfb >/dev/null; then
  $SUDO apt-get update -qq && DEBIAN_FRONTEND=noninteractive $SUDO apt-get install -y -qq mono-complete xvfb >/dev/null || exit 1
fi
dotnet build tests/Tests.csproj -nologo -v q || exit 1
XVFB_PID=""
if [ -z "${DISPLAY:-}" ]; then
  n=90; while [ -e /tmp/.X$n-lock ]; do n=$((n + 1)); done
  Xvfb :$n -screen 0 1280x1024x24 >/dev/null 2>&1 & XVFB_PID=$!
  export DISPLAY=:$n
  for i in $(seq 50); do [ -S /tmp/.X11-unix/X$n ] && break; sleep 0.2; done
fi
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
