#!/usr/bin/env bash
# Stand-in for Microsoft SQL Server, which is not on these machines: starts a throwaway PostgreSQL in its place
# (socket in a temporary folder, no TCP port), makes the login "backend" and its database of the same name
# (SQL Server's default database of the login), loads src/SqlScripts/CreateMaster.sql, puts the connection
# string into DAL_MASTER_CONNECTION, runs the command that it is given and stops the server at the end.
# Usage: stubs/sqlserver.sh COMMAND [ARGUMENT ...]
set -eu
top=$(cd "$(dirname "$0")/.." && pwd)
bin=/usr/lib/postgresql/15/bin
dir=$(mktemp -d)
chown postgres "$dir"
trap 'runuser -u postgres -- "$bin/pg_ctl" -D "$dir/data" -m fast stop >/dev/null 2>&1 || true; rm -rf "$dir"' EXIT

echo postgres > "$dir/pw"
runuser -u postgres -- "$bin/initdb" -D "$dir/data" -A scram-sha-256 --pwfile="$dir/pw" -E UTF8 --locale=C.UTF-8 >/dev/null
runuser -u postgres -- "$bin/pg_ctl" -D "$dir/data" -l "$dir/log" -w \
    -o "-c listen_addresses='' -k $dir" start >/dev/null
PGPASSWORD=postgres "$bin/psql" -h "$dir" -U postgres -q -v ON_ERROR_STOP=1 \
    -c "CREATE ROLE backend LOGIN PASSWORD 'backend'" -c "CREATE DATABASE backend OWNER backend"
PGPASSWORD=backend "$bin/psql" -h "$dir" -U backend -q -v ON_ERROR_STOP=1 \
    -f "$top/src/SqlScripts/CreateMaster.sql"

export DAL_MASTER_CONNECTION="server=$dir;user id=backend;password=backend;database=backend"
set +e
"$@"
