#!/usr/bin/env bash
# Starts the hosts and one of the programs: scripts/start.sh WaterBilling | SqlScriptExecuter
# (under Xvfb when there is no display). The hosts are stopped when the program closes.
set -u
root="$(cd "$(dirname "$0")/.." && pwd)"
cd "$root"
case "${1:-WaterBilling}" in
  WaterBilling) exe=004_TabStripApp/bin/Debug/net48/WaterBilling.exe ;;
  SqlScriptExecuter) exe=002_SqlScriptExecuter/bin/Debug/net48/SqlScriptExecuter.exe ;;
  *) echo "usage: scripts/start.sh WaterBilling|SqlScriptExecuter" >&2; exit 2 ;;
esac
[ -f "$exe" ] || dotnet build WaterBilling.sln || exit 1
scripts/hosts.sh start || exit 1
trap '"$root/scripts/hosts.sh" stop' EXIT
source scripts/hosts.sh env
export MONO_IOMAP=all
cd "$(dirname "$exe")"
if [ -n "${DISPLAY:-}" ]; then mono "$(basename "$exe")"; else xvfb-run -a mono "$(basename "$exe")"; fi
