#!/usr/bin/env bash
# Builds everything (native stand-ins, then Security.sln) and runs the tests under Xvfb.
#   bash build.sh          build and test
#   bash build.sh build    build only
set -euo pipefail
cd "$(dirname "$0")"
export MONO_IOMAP=all
for d in stubs/*/; do
  [ -f "$d/Makefile" ] && make -s -C "$d"
done
dotnet build Security.sln -nologo -v q
[ "${1:-test}" = build ] && exit 0
# Mono's thread pool starts with one worker per CPU, and at least three are busy for the whole
# test run (the test runner's own among them). On a two-CPU machine every other work item (the
# in-process stand-ins' answers, the HTTP client's completions) then waited for Mono to add a
# worker, and requests sometimes timed out. Eight per CPU leaves free workers.
export MONO_THREADS_PER_CPU=8
# The e-dossier view tests start the program from its entry point again and again; after them,
# Mono's HTTP client in the same process stops completing requests to the local stand-ins (cause
# not found), so they run in a test process of their own, after the others.
rc=0
xvfb-run -a dotnet test Security.sln --no-build -nologo --blame-hang-timeout 10m --filter "FullyQualifiedName!~ESignatureDossier" || rc=1
xvfb-run -a dotnet test Security.sln --no-build -nologo --blame-hang-timeout 10m --filter "FullyQualifiedName~ESignatureDossier" || rc=1
exit $rc
