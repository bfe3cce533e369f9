#!/usr/bin/env bash
# Builds everything and runs all tests under Mono and Xvfb, against the SQL Server stand-in.
# Installs Mono and Xvfb from Debian where they are missing. Ends with "N passed, N failed".
set -u
cd "$(dirname "$0")/.."
root=$(pwd)

if ! command -v mono >/dev/null || ! command -v xvfb-run >/dev/null; then
	apt-get update -qq && DEBIAN_FRONTEND=noninteractive apt-get install -y -qq mono-complete xvfb xauth >/dev/null
fi

dotnet build PMR.sln -nologo -v q || { echo "0 passed, 1 failed"; exit 1; }

# The SQL Server stand-in on a new database; the tests delete rows, so they never use a running one.
port=14330
if (exec 3<>/dev/tcp/127.0.0.1/$port) 2>/dev/null; then
	echo "port $port is in use: stop the SQL Server stand-in that runs there first"
	echo "0 passed, 1 failed"
	exit 1
fi
db=$(mktemp -d)/pmr.db
dotnet stubs/SqlServer/bin/Debug/net10.0/SqlServer.dll --port $port --db "$db" --schema sql/schema.sql > "$db.log" 2>&1 &
sqlpid=$!
trap 'kill $sqlpid 2>/dev/null; rm -rf "$(dirname "$db")"' EXIT
for i in $(seq 1 100); do grep -q listening "$db.log" 2>/dev/null && break; sleep 0.2; done

export MONO_IOMAP=all
export PATH="$root/stubs/bcp/bin/Debug/net48:$PATH"
runner=${NUGET_PACKAGES:-$HOME/.nuget/packages}/nunit.consolerunner/3.16.3/tools/nunit3-console.exe
out=$(mktemp)
xvfb-run -a -s "-screen 0 1280x1024x24" mono "$runner" tests/bin/Debug/net48/PMR.Tests.dll --inprocess --noresult "$@" 2>&1 | tee "$out"
passed=$(grep -oP 'Test Count: \d+, Passed: \K\d+' "$out" | tail -1)
failed=$(grep -oP 'Test Count: \d+, Passed: \d+, Failed: \K\d+' "$out" | tail -1)
echo "${passed:-0} passed, ${failed:-1} failed"
[ "${failed:-1}" = 0 ] && [ "${passed:-0}" != 0 ]
