#!/bin/sh
# Starts the stand-in for the vendor's cloud API (ApiServer, an HTTPS proxy on 127.0.0.1) and points
# the client's own proxy setting (HKLM\Software\QuadaVia\SecondChance ProxyServer) at it.
# Usage: start.sh [PORT]  (default 8443, 0 = any free port; state dir $SC_API_STATE, default /tmp/sc-api)
set -e
HERE=$(cd "$(dirname "$0")" && pwd)
STATE=${SC_API_STATE:-/tmp/sc-api}
EXE=$HERE/bin/Debug/ApiServer.exe
[ -f "$EXE" ] || dotnet build "$HERE/ApiServer.csproj" -v q >&2
"$HERE/make-cert.sh" "$STATE"
rm -f "$STATE/server.out"
MONO_IOMAP=all nohup mono "$EXE" --pfx "$STATE/server.pfx" --hosts "$HERE/hosts.txt" --postlog "$STATE/postactions.log" --port "${1:-8443}" >"$STATE/server.out" 2>"$STATE/server.err" &
PID=$!
echo $PID >"$STATE/server.pid"
for i in $(seq 100); do
    grep -q '^listening' "$STATE/server.out" 2>/dev/null && break
    kill -0 $PID 2>/dev/null || { cat "$STATE/server.err" >&2; exit 1; }
    sleep 0.1
done
PORT=$(sed -n 's/^listening 127.0.0.1:\([0-9]*\)$/\1/p' "$STATE/server.out")
[ -n "$PORT" ] || { echo "ApiServer did not start" >&2; exit 1; }
REG=/etc/mono/registry/LocalMachine/software/quadavia/secondchance
mkdir -p "$REG"
OLD=$( [ -f "$REG/values.xml" ] && perl -0777 -pe 's/<value name="ProxyServer"[^>]*?(\/>|>.*?<\/value>)\s*//s; s/^.*?<values\s*\/?>//s; s/<\/values>.*$//s' "$REG/values.xml" || true)
printf '<values>%s<value name="ProxyServer" type="string">http://127.0.0.1:%s</value></values>\n' "$OLD" "$PORT" >"$REG/values.xml"
echo "pid $PID port $PORT"
