#!/usr/bin/env bash
# Runs a command beside the stand-in board's serial links, then stops the links.
#   stubs/links.sh COMMAND [ARGS...]
# It builds the pty shim (ptymodem.c) and the board's console host (DriveBoard), starts three socat links
#   /tmp/ttyDriveBT  binary protocol, 16-byte frames (the Bluetooth link)     DriveBoard.exe uart
#   /tmp/ttyDriveHS  HSSI text protocol of the HV board (App.config HS_Port)  DriveBoard.exe hs
#   /tmp/ttyDriveLS  HSSI text protocol of the LV board (App.config LS_Port)  DriveBoard.exe ls
# and runs COMMAND with the shim preloaded, so that Mono's SerialPort can open the ptys.
set -u
here=$(cd "$(dirname "$0")" && pwd)
mkdir -p "$here/bin"
gcc -shared -fPIC -O2 -o "$here/bin/ptymodem.so" "$here/ptymodem.c" -ldl || exit 1
dotnet build "$here/DriveBoard/DriveBoard.csproj" -nologo -v q >/dev/null || { echo "DriveBoard build failed" >&2; exit 1; }
board="$here/DriveBoard/bin/Debug/net48/DriveBoard.exe"

pids=()
for link in BT:uart HS:hs LS:ls; do
  rm -f "/tmp/ttyDrive${link%%:*}"
  socat "pty,raw,echo=0,link=/tmp/ttyDrive${link%%:*}" EXEC:"mono $board ${link#*:}" &
  pids+=($!)
done
trap 'kill "${pids[@]}" 2>/dev/null' EXIT
for name in BT HS LS; do
  for _ in $(seq 100); do [ -e "/tmp/ttyDrive$name" ] && break; sleep 0.1; done
done

LD_PRELOAD="$here/bin/ptymodem.so" "$@"
