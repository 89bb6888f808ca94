#!/usr/bin/env bash
# Sourced by test.sh and start.sh. Installs Mono, Xvfb and CUPS where they are missing; adds a print
# queue that discards what reaches it where none is installed (under Mono, printer and page settings
# need one; the plot panes print through a preview controller, so nothing is sent to it); starts
# Xvfb where no DISPLAY is set, leaving its PID in XVFB_PID.
SUDO=""; [ "$(id -u)" = 0 ] || SUDO=sudo
if ! command -v mono >/dev/null || ! command -v Xvfb >/dev/null || ! command -v cupsd >/dev/null || ! command -v lpadmin >/dev/null; then
  $SUDO apt-get update -qq && DEBIAN_FRONTEND=noninteractive $SUDO apt-get install -y -qq mono-complete xvfb >/dev/null \
    && DEBIAN_FRONTEND=noninteractive $SUDO apt-get install -y -qq --no-install-recommends cups-daemon cups-client >/dev/null || exit 1
fi
if ! lpstat -p 2>/dev/null | grep -q '^printer'; then
  pgrep -x cupsd >/dev/null || $SUDO cupsd
  for i in $(seq 50); do lpstat -r 2>/dev/null | grep -q 'is running' && break; sleep 0.2; done
  $SUDO lpadmin -p QuantNull -E -v file:///dev/null || exit 1
fi
XVFB_PID=""
if [ -z "${DISPLAY:-}" ]; then
  n=90; while [ -e /tmp/.X$n-lock ]; do n=$((n + 1)); done
  Xvfb :$n -screen 0 1280x1024x24 >/dev/null 2>&1 & XVFB_PID=$!
  export DISPLAY=:$n
  for i in $(seq 50); do [ -S /tmp/.X11-unix/X$n ] && break; sleep 0.2; done
fi
