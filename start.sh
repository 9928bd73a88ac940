#!/usr/bin/env bash
# The start command: builds, starts the game server's stand-in (stubs/GameServer) on 127.0.0.1:9090, then the
# game's host, which reads typed lines from standard input; the server stops with the game.
root="$(dirname "$0")"
out=$(dotnet build -nologo -v q "$root/Tank3D.slnx" 2>&1) || { echo "$out" >&2; exit 1; }
dotnet "$root/stubs/GameServer/bin/Debug/net10.0/GameServer.dll" >/dev/null &
server=$!
trap 'kill $server 2>/dev/null' EXIT
for i in $(seq 50); do (exec 3<>/dev/tcp/127.0.0.1/9090) 2>/dev/null && break; sleep 0.1; done
dotnet "$root/host/bin/Debug/net10.0/Tank3D.Host.dll"
