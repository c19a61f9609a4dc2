#!/usr/bin/env bash
# Starts the school server stand-in on 127.0.0.1 and the example pointed at it through http_proxy.
# The player's commands come from the keyboard, or from a file: bash start.sh < commands.txt
set -eu
cd "$(dirname "$0")"
port=${SCHOOL_SERVER_PORT:-8765}
dotnet build Game.slnx -v quiet -nologo >&2
dotnet stubs/SchoolServer/bin/Debug/net10.0/SchoolServer.dll "http://127.0.0.1:$port" >&2 &
server=$!
trap 'kill $server 2>/dev/null' EXIT
for i in $(seq 50); do (echo > /dev/tcp/127.0.0.1/$port) 2>/dev/null && break; sleep 0.2; done
http_proxy="http://127.0.0.1:$port" dotnet example/bin/Debug/net10.0/Example.dll
