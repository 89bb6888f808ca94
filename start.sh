#!/usr/bin/env bash
# Builds the host program and runs one script through it: ./start.sh example/OpenBatch.cs
# Installs Mono and Xvfb first where mono is missing; starts Xvfb where no DISPLAY is set.
set -u
cd "$(dirname "$0")"
SUDO=""; [ "$(id -u)" = 0 ] || SUDO=sudo
if ! command -v mono >/dev/null || ! command -v Xvfb >/dev/null; then
  $SUDO apt-get update -qq && DEBIAN_FRONTEND=noninteractive $SUDO apt-get install -y -qq mono-complete xvfb >/dev/null || exit 1
fi
dotnet build example/QuantHost/QuantHost.csproj -nologo -v q >/dev/null || exit 1
XVFB_PID=""
if [ -z "${DISPLAY:-}" ]; then
  n=90; while [ -e /tmp/.X$n-lock ]; do n=$((n + 1)); done
  Xvfb :$n -screen 0 1280x1024x24 >/dev/null 2>&1 & XVFB_PID=$!
  export DISPLAY=:$n
  for i in $(seq 50); do [ -S /tmp/.X11-unix/X$n ] && break; sleep 0.2; done
fi
MONO_IOMAP=all mono example/QuantHost/bin/Debug/net48/QuantHost.exe "$@"
RC=$?
[ -n "$XVFB_PID" ] && kill "$XVFB_PID"
exit $RC
