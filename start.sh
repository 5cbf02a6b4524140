#!/usr/bin/env bash
# Starts the app as this machine can: builds, starts the club server stand-in (stubs/Server,
# sample data, 127.0.0.1:5080) in the background with its log in server.log, runs the phone
# stand-in (stubs/Phone) against it, and stops the server when the phone quits.
set -euo pipefail
cd "$(dirname "$0")"
dotnet build ElvoLor.slnx -v q -nologo
dotnet stubs/Server/bin/Debug/net10.0/Server.dll --port 5080 > server.log 2>&1 &
server=$!
trap 'kill $server 2>/dev/null' EXIT
until (exec 3<>/dev/tcp/127.0.0.1/5080) 2>/dev/null; do
    kill -0 $server 2>/dev/null || { cat server.log; exit 1; }
    sleep 0.2
done
ELVOLOR_SERVICE_ROOT=http://127.0.0.1:5080 dotnet stubs/Phone/bin/Debug/net10.0/Phone.dll
