#!/usr/bin/env bash
# db/pg.sh start|stop: PostgreSQL on 127.0.0.1:$CR_PGPORT (5433) in a folder of its own ($CR_PGDATA).
# start makes the database customreports anew from db/schema.sql and the SQL Server stand-in's script.
set -euo pipefail
top=$(cd "$(dirname "$0")/.." && pwd)
data=${CR_PGDATA:-/tmp/customreports-pg}
port=${CR_PGPORT:-5433}
bin=$(ls -d /usr/lib/postgresql/*/bin | sort -V | tail -n 1)
as_pg() { if [ "$(id -u)" = 0 ]; then runuser -u postgres -- "$@"; else "$@"; fi; }
case "${1:-start}" in
  start)
    if [ ! -f "$data/PG_VERSION" ]; then
      mkdir -p "$data"; [ "$(id -u)" = 0 ] && chown postgres "$data"
      as_pg "$bin/initdb" -D "$data" -A trust -U postgres >/dev/null
    fi
    as_pg "$bin/pg_ctl" -D "$data" status >/dev/null 2>&1 ||
      as_pg "$bin/pg_ctl" -D "$data" -l "$data/server.log" -w \
        -o "-p $port -k $data -c listen_addresses=127.0.0.1" start >/dev/null
    psql="psql -q -v ON_ERROR_STOP=1 -h 127.0.0.1 -p $port -U postgres"
    $psql -d postgres -c "SET client_min_messages=warning" -c "DROP DATABASE IF EXISTS customreports" -c "CREATE DATABASE customreports"
    $psql -d customreports -f "$top/db/schema.sql" -f "$top/stubs/SqlServer/tsql.sql"
    echo "PostgreSQL on 127.0.0.1:$port, database customreports";;
  stop)
    as_pg "$bin/pg_ctl" -D "$data" -w stop >/dev/null 2>&1 || true;;
esac
