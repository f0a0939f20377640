#!/usr/bin/env bash
# Starts the database (made anew, with examples/Host/demo.sql) and the host with the given command,
# e.g. bash examples/Host/start.sh templates. Under Xvfb where there is no display.
set -euo pipefail
top=$(cd "$(dirname "$0")/../.." && pwd)
bash "$top/db/pg.sh" start
psql="psql -q -v ON_ERROR_STOP=1 -h 127.0.0.1 -p ${CR_PGPORT:-5433} -U postgres -d customreports"
$psql -f "$top/examples/Host/demo.sql"
$psql <<EOF >/dev/null
\\lo_import '$top/examples/Host/demo-template.xls'
INSERT INTO FILE_STORE (FILE_NAME, FILE_DATA) VALUES ('demo-template.xls', lo_get(:LASTOID));
UPDATE TRANSMITTAL_TYPE_MSTR SET FILE_ID = (SELECT MAX(FILE_ID) FROM FILE_STORE) WHERE TRANS_CODE = 'CLT';
EOF
dotnet build -nologo -v q "$top/examples/Host/Host.csproj" >/dev/null
export MONO_IOMAP=all
cd "$top/examples/Host/bin/Debug/net48"
if [ -n "${DISPLAY:-}" ]; then mono Host.exe "$@"; else xvfb-run -a mono Host.exe "$@"; fi
