#!/usr/bin/env bash
# Does the browser's part of native messaging: starts the prompter host, sends it one framed request
# (4-byte little-endian length + UTF-8 JSON) and prints the framed reply's JSON.
# Usage: prompter-request.sh URL [TABID] [PARENTTABID]   (needs a display, e.g. under xvfb-run -a)
set -eu
ROOT=$(cd "$(dirname "$0")/../.." && pwd)
EXE=$ROOT/src/QuadaVia/SecondChance/Prompter/bin/Debug/QuadaVia.SecondChance.Prompter.exe
export LC_ALL=C MONO_IOMAP=all MONO_MANAGED_WATCHER=1
json=$(printf '{"targetURL":"%s","tabId":%d,"parentTabId":%d}' "$1" "${2:-1}" "${3:-0}")
n=${#json}
coproc HOST { mono "$EXE"; }
exec 3<&"${HOST[0]}" 4>&"${HOST[1]}"
printf "$(printf '\\%03o' $((n & 255)) $((n >> 8 & 255)) $((n >> 16 & 255)) $((n >> 24 & 255)))%s" "$json" >&4
len=$(dd bs=1 count=4 status=none <&3 | od -An -tu4 | tr -d ' ')
dd bs=1 count="$len" status=none <&3
echo
exec 4>&- {HOST[1]}>&-
wait
