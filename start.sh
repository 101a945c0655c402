#!/usr/bin/env bash
# Starts the game server stand-in on 127.0.0.1:5055, then the game host (commands on stdin; see README).
set -euo pipefail
cd "$(dirname "$0")"
PORT="${PORT:-5055}"
dotnet build host/Host.csproj -nologo -v q >/dev/null
dotnet build stubs/GameServer/GameServer.csproj -nologo -v q >/dev/null
dotnet stubs/GameServer/bin/Debug/net10.0/GameServer.dll "$PORT" "$PWD/Assets" >"${TMPDIR:-/tmp}/GameServer-$PORT.log" 2>&1 &
SERVER=$!
trap 'kill $SERVER 2>/dev/null' EXIT
for _ in $(seq 50); do
	curl -sf "http://127.0.0.1:$PORT/status" >/dev/null && break
	sleep 0.2
done
dotnet host/bin/Debug/net10.0/Host.dll
