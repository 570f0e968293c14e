#!/usr/bin/env bash
# Builds the SQL Server stand-in (stubs/SqlServer), starts it on a free loopback port with a new
# database and src/schema.sql, runs all the tests against it, and stops it.
set -euo pipefail
cd "$(dirname "$0")"
dotnet build stubs/SqlServer -nologo -v q
work=$(mktemp -d)
dotnet stubs/SqlServer/bin/Debug/net10.0/SqlServer.dll 0 "$work/guest.db" src/schema.sql > "$work/server.log" 2>&1 &
server=$!
trap 'kill $server 2>/dev/null; rm -rf "$work"' EXIT
for _ in $(seq 100); do grep -q listening "$work/server.log" && break; sleep 0.1; done
port=$(sed -n 's/^listening on 127.0.0.1://p' "$work/server.log")
[ -n "$port" ] || { cat "$work/server.log"; exit 1; }
DAYIN_SQL="Data Source=127.0.0.1,$port;User ID=sa;Password=stand-in" dotnet test tests/DaYinDll.Tests
