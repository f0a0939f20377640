#!/usr/bin/env bash
# Starts the database (made anew, with examples/Host/demo.sql) and the host with the given command,
# e.g. bash examples/Host/start.sh templates. Under Xvfb where there is no display.
set -euo pipefail
top=$(cd "$(dirname "$0")/../.." && pwd)
bash "$top/db/pg.sh" start
psql -q -h 127.0.0.1 -p "${CR_PGPORT:-5433}" -U postgres -d customreports -f "$top/examples/Host/demo.sql"
dotnet build -nologo -v q "$top/examples/Host/Host.csproj" >/dev/null
export MONO_IOMAP=all
cd "$top/examples/Host/bin/Debug/net48"
if [ -n "${DISPLAY:-}" ]; then mono Host.exe "$@"; else xvfb-run -a mono Host.exe "$@"; fi
