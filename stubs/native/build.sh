#!/bin/sh
# Builds the native stand-ins with gcc into OUTDIR: KB4CoreRsrc.dll (+ Drivers/x64/Kb4CoreRsrc.dll, the same file) and libk32stub.so.
set -e
[ -n "$1" ] || { echo "usage: $0 OUTDIR" >&2; exit 2; }
src=$(cd "$(dirname "$0")" && pwd)
mkdir -p "$1/Drivers/x64"
b()
{
    [ "$1" -nt "$src/$2" ] && [ "$1" -nt "$src/build.sh" ] || gcc -shared -fPIC -O2 -Wall -o "$1" "$src/$2" $3
}
b "$1/KB4CoreRsrc.dll" kb4corersrc.c "-lpthread -ldl"
b "$1/libk32stub.so" k32stub.c -ldl
ln -f "$1/KB4CoreRsrc.dll" "$1/Drivers/x64/Kb4CoreRsrc.dll" 2>/dev/null || cp -f "$1/KB4CoreRsrc.dll" "$1/Drivers/x64/Kb4CoreRsrc.dll"
