#!/usr/bin/env bash
# Installs what is missing (Mono, Xvfb), builds the solution and runs the tests under Mono.
set -e
cd "$(dirname "$0")"
if ! command -v mono >/dev/null || ! command -v xvfb-run >/dev/null || ! command -v xauth >/dev/null || ! command -v gcc >/dev/null; then
  apt-get update && apt-get install -y mono-complete xvfb xauth gcc
fi
export MONO_IOMAP=all
# The DDEML stand-in (stubs/DDEML): the native library the library's dll map names, and the spreadsheet's client.
mkdir -p stubs/DDEML/bin
gcc -shared -fPIC -O2 -o stubs/DDEML/bin/libddeml.so stubs/DDEML/ddeml.c -lpthread -ldl
gcc -O2 -o stubs/DDEML/bin/ddeclient stubs/DDEML/ddeclient.c stubs/DDEML/ddeml.c -lpthread -ldl
dotnet build TORLAFEN.sln -c Release
packages=$(dotnet nuget locals global-packages -l | sed 's/^global-packages: //')
set +e
log=$(mktemp)
xvfb-run -a mono "$packages/xunit.runner.console/2.9.3/tools/net48/xunit.console.exe" \
  tests/TORLAFEN.Tests/bin/Release/net48/TORLAFEN.Tests.dll -noshadow | tee "$log"
rc=${PIPESTATUS[0]}
sed -nE 's/.*Total: ([0-9]+), Errors: ([0-9]+), Failed: ([0-9]+), Skipped: ([0-9]+).*/echo "$((\1-\2-\3-\4)) passed, $((\2+\3)) failed, \4 skipped"/p' "$log" | tail -1 | bash
exit $rc
