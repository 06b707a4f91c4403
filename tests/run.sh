#!/usr/bin/env bash
# Builds the program and its tests, runs them under Mono and Xvfb, and ends with "N passed, N failed".
set -uo pipefail
cd "$(dirname "$0")/.."
dotnet build tests/PeldeVex.Tests -c Release -nologo -v q -clp:ErrorsOnly || { echo "0 passed, 1 failed"; exit 1; }
packages=$(dotnet nuget locals global-packages --list | sed 's/^global-packages: //')
runner="$packages/xunit.runner.console/2.9.3/tools/net48/xunit.console.exe"
out=tests/PeldeVex.Tests/bin/Release/net48
export MONO_IOMAP=all
rm -f "$out/results.xml"
timeout 2400 xvfb-run -a mono "$runner" "$out/PeldeVex.Tests.dll" -noshadow -parallel none -verbose -xml "$out/results.xml" | tee "$out/results.txt" | grep -v "\[STARTING\]\|\[FINISHED\]"
rc=${PIPESTATUS[0]}
total=$(grep -oE 'total="[0-9]+"' "$out/results.xml" 2>/dev/null | head -1 | grep -oE '[0-9]+')
failed=$(grep -oE ' failed="[0-9]+"' "$out/results.xml" 2>/dev/null | head -1 | grep -oE '[0-9]+')
skipped=$(grep -oE 'skipped="[0-9]+"' "$out/results.xml" 2>/dev/null | head -1 | grep -oE '[0-9]+')
errors=$(grep -oE 'errors="[0-9]+"' "$out/results.xml" 2>/dev/null | head -1 | grep -oE '[0-9]+')
total=${total:-0}; failed=$(( ${failed:-0} + ${errors:-0} )); skipped=${skipped:-0}
# The result file decides. Mono may abort while it unloads the program's windows after the run, before the file is
# written: then the runner's own per-test lines count, provided it finished the assembly.
if ! grep -q '<assemblies' "$out/results.xml" 2>/dev/null; then
  if grep -q '^  Finished: ' "$out/results.txt"; then
    total=$(grep -c '\[FINISHED\]' "$out/results.txt"); failed=$(grep -c '\[FAIL\]' "$out/results.txt"); skipped=$(grep -c '\[SKIP\]' "$out/results.txt")
    total=$((total + skipped))
  else
    total=0; failed=1
  fi
fi
[ "$total" -eq 0 ] && failed=1
echo "$((total - failed - skipped)) passed, $failed failed"
[ "$failed" -eq 0 ]
