#!/usr/bin/env bash
# Builds the solution and runs the xunit tests under Mono and Xvfb; the last line is "N passed, N failed".
# The tests lay the data out afresh under the data root (/usr/share/keirinkanHS) with data/install.sh.
cd "$(dirname "$0")/.."
dotnet build CalriTix.sln -nologo -v q || exit 1
packages=$(dotnet nuget locals global-packages -l | sed 's/^global-packages: //')
runner="$packages/xunit.runner.console/2.9.3/tools/net472/xunit.console.exe"
out=$(MONO_IOMAP=all xvfb-run -a -s "-screen 0 1280x1024x24" mono "$runner" tests/CalriTix.Tests/bin/Debug/net48/CalriTix.Tests.dll -noappdomain -parallel none 2>&1)
echo "$out"
total=$(echo "$out" | sed -n 's/.*Total: \([0-9]*\),.*/\1/p' | tail -1)
failed=$(echo "$out" | sed -n 's/.*Failed: \([0-9]*\),.*/\1/p' | tail -1)
errors=$(echo "$out" | sed -n 's/.*Errors: \([0-9]*\),.*/\1/p' | tail -1)
skipped=$(echo "$out" | sed -n 's/.*Skipped: \([0-9]*\),.*/\1/p' | tail -1)
if [ -z "$total" ]; then echo "0 passed, 1 failed"; exit 1; fi
failed=$((failed + errors))
echo "$((total - failed - skipped)) passed, $failed failed"
[ "$failed" -eq 0 ]
