#!/usr/bin/env bash
# Starts the backend stand-in in the background, then the app on the Android host, which reads host
# commands from standard input (see README). The app's data stays in ${BRAVEDOR_DATA:-appdata}.
set -euo pipefail
cd "$(dirname "$0")"
port=${BRAVEDOR_PORT:-5080}
mqtt=${BRAVEDOR_MQTT_PORT:-1883}
data=${BRAVEDOR_DATA:-appdata}
out=bin/Debug/net10.0
[ -f com.bravedor.tallato/$out/com.bravedor.tallato.dll ] || dotnet build Bravedor.sln -nologo -v q >&2
dotnet stubs/Server/$out/Server.dll --port "$port" --mqtt-port "$mqtt" 2>&1 | sed -u 's/^/server: /' &
trap 'pkill -f "Server.dll --port $port" 2>/dev/null || true' EXIT
for i in $(seq 100); do (exec 3<>/dev/tcp/127.0.0.1/"$port") 2>/dev/null && break; sleep 0.1; done
export BRAVEDOR_SERVER=http://127.0.0.1:$port BRAVEDOR_MQTT=127.0.0.1:$mqtt
dotnet stubs/Android/Host/$out/AndroidHost.dll com.bravedor.tallato/$out/com.bravedor.tallato.dll com.bravedor.tallato "$data"
