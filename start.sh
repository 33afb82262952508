#!/usr/bin/env bash
# Builds the program and the web server replacement, starts MariaDB and makes the database when
# missing, starts the server replacement, then runs the program under Mono.
# Run as root (for MariaDB). Without a display: xvfb-run -a ./start.sh
set -euo pipefail
cd "$(dirname "$0")"
dotnet build src/EVVOLIX.csproj -nologo -v q
dotnet build stubs/server/server.csproj -nologo -v q
bash db/setup.sh evvolix
out=src/bin/Debug/net48
www=stubs/server/www
mkdir -p "$out/scanner" "$www/bio" "$www/uploads/pix" "$www/update_winapp"
mono stubs/server/bin/Debug/net48/EVVOLIX.Server.exe http://127.0.0.1:18080/ "$www" &
server=$!
trap 'kill $server 2>/dev/null' EXIT
export PATH="$PWD/stubs/host:$PATH" MONO_IOMAP=all ALSA_CONFIG_PATH="/usr/share/alsa/alsa.conf:$PWD/stubs/host/asound.conf"
cd "$out"
mono "$PWD/EVVOLIX.exe"
# An update restarts the program as a new process: the server replacement stays up while a
# program from this folder runs.
while pgrep -f "$PWD/EVVOLIX.exe" >/dev/null; do sleep 2; done
