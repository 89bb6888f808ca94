#!/usr/bin/env bash
# Builds the host program and runs one script through it: ./start.sh example/OpenBatch.cs
# env.sh installs what it needs first and starts Xvfb where no DISPLAY is set.
set -u
cd "$(dirname "$0")"
dotnet build example/QuantHost/QuantHost.csproj -nologo -v q >/dev/null || exit 1
. ./env.sh
MONO_IOMAP=all mono example/QuantHost/bin/Debug/net48/QuantHost.exe "$@"
RC=$?
[ -n "$XVFB_PID" ] && kill "$XVFB_PID"
exit $RC
