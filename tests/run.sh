#!/usr/bin/env bash
# Builds the solution and the native stand-ins, then runs every test assembly under Mono and Xvfb.
# The last line is "N passed, N failed"; the exit code is non-zero when a test fails.
set -u
cd "$(dirname "$0")/.."
export MONO_IOMAP=all MONO_MANAGED_WATCHER=1
dotnet build Security.slnx -nologo -v q || exit 1
runner=$(ls ~/.nuget/packages/xunit.runner.console/2.9.3/tools/net48/xunit.console.exe)
passed=0
failed=0
for dll in tests/*/bin/Debug/*.Tests.dll; do
    out=$(cd "$(dirname "$dll")" && timeout 900 xvfb-run -a mono "$runner" "$(basename "$dll")" 2>&1)
    echo "$out"
    summary=$(echo "$out" | grep -E 'Total: [0-9]+' | tail -n 1)
    if [ -z "$summary" ]; then
        failed=$((failed + 1))
        continue
    fi
    total=$(echo "$summary" | sed -E 's/.*Total: ([0-9]+).*/\1/')
    bad=$(echo "$summary" | sed -E 's/.*Errors: ([0-9]+), Failed: ([0-9]+).*/\1 \2/' | awk '{print $1 + $2}')
    skipped=$(echo "$summary" | sed -E 's/.*Skipped: ([0-9]+).*/\1/')
    passed=$((passed + total - bad - skipped))
    failed=$((failed + bad))
done
echo "$passed passed, $failed failed"
[ "$failed" -eq 0 ]
