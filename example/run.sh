#!/usr/bin/env bash
# Starts the stand-in Selnonix server, runs the example against it, then stops the server.
# Usage: example/run.sh [USER PASSWORD | --sso]   (the stand-in's user anna / anna-pass by default)
set -euo pipefail
cd "$(dirname "$0")/.."
port=5080
[ $# -gt 0 ] || set -- anna anna-pass
dotnet build -nologo -v q stubs/SelnonixServer >/dev/null
dotnet build -nologo -v q example >/dev/null
dotnet stubs/SelnonixServer/bin/Debug/net10.0/SelnonixServer.dll $port >/dev/null &
server=$!
trap 'kill $server' EXIT
for _ in $(seq 100); do curl -s -o /dev/null "http://localhost:$port/version" && break; sleep 0.2; done
if [ "$1" = "--sso" ]; then export PATH="$PWD/stubs/browser:$PATH"; fi
dotnet example/bin/Debug/net10.0/Example.dll "http://localhost:$port" "$@"
