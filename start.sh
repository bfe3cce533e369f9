#!/usr/bin/env bash
# Starts the ENoss host window with the PMR plug-in, the SQL Server stand-in running beside it
# (database pmr.db in this folder), and the bcp stand-in on the PATH. Under Xvfb when there is
# no display.
set -u
cd "$(dirname "$0")"
root=$(pwd)
if ! command -v mono >/dev/null || ! command -v xvfb-run >/dev/null || ! fc-list 2>/dev/null | grep -q "WenQuanYi"; then
	apt-get update -qq && DEBIAN_FRONTEND=noninteractive apt-get install -y -qq mono-complete xvfb xauth fonts-wqy-microhei >/dev/null
fi
dotnet build PMR.sln -nologo -v q || exit 1
dotnet stubs/SqlServer/bin/Debug/net10.0/SqlServer.dll --port 14330 --db "$root/pmr.db" --schema sql/schema.sql &
sqlpid=$!
trap 'kill $sqlpid 2>/dev/null' EXIT
sleep 2
export MONO_IOMAP=all
export FONTCONFIG_FILE="$root/stubs/ENoss/Host/fonts.conf"
export PATH="$root/stubs/bcp/bin/Debug/net48:$PATH"
host=stubs/ENoss/Host/bin/Debug/net48/ENossHost.exe
if [ -n "${DISPLAY:-}" ]; then mono "$host"; else xvfb-run -a -s "-screen 0 1280x1024x24" mono "$host"; fi
