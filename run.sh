#!/usr/bin/env bash
# Starts the game's server stand-in on 127.0.0.1 and the game (the example) with GAME_SERVER pointing at it.
# Taps are read from standard input (see README.md).
set -euo pipefail
cd "$(dirname "$0")"
port="${PORT:-22930}"
dotnet build example/Example.csproj -v q -nologo >/dev/null
dotnet build stubs/GameServer/GameServer.csproj -v q -nologo >/dev/null
dotnet stubs/GameServer/bin/Debug/net10.0/GameServer.dll "$port" stubs/GameServer/data > "${SERVER_LOG:-/tmp/gameserver.log}" 2>&1 &
server=$!
trap 'kill $server 2>/dev/null' EXIT
for _ in $(seq 50); do grep -q "GameServer on" "${SERVER_LOG:-/tmp/gameserver.log}" 2>/dev/null && break; sleep 0.1; done
GAME_SERVER="http://127.0.0.1:$port" dotnet example/bin/Debug/net10.0/Example.dll
