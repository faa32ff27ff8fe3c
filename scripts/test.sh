#!/usr/bin/env bash
# Builds everything, starts the hosts (MariaDB, the SQL Server stand-in, the SMS gateway stand-in),
# runs every test under Mono, prints "N passed, N failed", and stops the hosts again.
set -u
cd "$(dirname "$0")/.."
dotnet build WaterBilling.sln || exit 1
scripts/hosts.sh start || exit 1
trap 'scripts/hosts.sh stop' EXIT
source scripts/hosts.sh env

out=tests/WaterBilling.Tests/bin/Debug/net48
packages=$(dotnet nuget locals global-packages -l | sed 's/^global-packages: //')
# The runner sits beside the program, so Application.StartupPath is the folder that holds WaterBilling.exe.
cp "$packages/xunit.runner.console/2.9.3/tools/net48/"* "$out/"
# and reads the program's settings, as WaterBilling.exe does.
cp "$out/WaterBilling.Tests.dll.config" "$out/xunit.console.exe.config"
mkdir -p .hosts
export MONO_IOMAP=all
timeout 1800 xvfb-run -a mono "$out/xunit.console.exe" "$out/WaterBilling.Tests.dll" -noshadow -noappdomain -parallel none -xml .hosts/test-results.xml "$@"
status=$?
passed=$(grep -o 'passed="[0-9]*"' .hosts/test-results.xml 2>/dev/null | head -1 | tr -dc 0-9)
failed=$(grep -o 'failed="[0-9]*"' .hosts/test-results.xml 2>/dev/null | head -1 | tr -dc 0-9)
echo "${passed:-0} passed, ${failed:-0} failed"
[ "$status" -eq 0 ] && [ "${failed:-1}" -eq 0 ]
