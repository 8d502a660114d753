#!/usr/bin/env bash
# Starts or stops a throwaway PostgreSQL 15 cluster on 127.0.0.1 loaded with the example schema.
#   bash scripts/pg.sh start   prints the connection string to export as RALROLIX_DB
#   bash scripts/pg.sh stop
set -euo pipefail
top=$(cd "$(dirname "$0")/.." && pwd)
bin=/usr/lib/postgresql/15/bin
dir=${PG_DIR:-/tmp/ralrolix-pg}
port=${PG_PORT:-55432}
as_pg() { if [ "$(id -u)" = 0 ]; then runuser -u postgres -- "$@"; else "$@"; fi; }

case "${1:-}" in
start)
    as_pg "$bin/pg_ctl" status -D "$dir/data" >/dev/null 2>&1 && as_pg "$bin/pg_ctl" stop -D "$dir/data" -m fast >/dev/null
    rm -rf "$dir" && mkdir -p "$dir"
    [ "$(id -u)" = 0 ] && chown postgres "$dir"
    as_pg "$bin/initdb" -D "$dir/data" -U postgres -A trust -E UTF8 --locale C >/dev/null
    as_pg "$bin/pg_ctl" start -w -D "$dir/data" -l "$dir/log" \
        -o "-c listen_addresses=127.0.0.1 -p $port -k $dir" >/dev/null
    as_pg "$bin/createdb" -h 127.0.0.1 -p "$port" -U postgres ralrolix
    as_pg "$bin/psql" -q -v ON_ERROR_STOP=1 -h 127.0.0.1 -p "$port" -U postgres -d ralrolix \
        -f - < "$top/001_Ralrolix/example/schema.sql"
    echo "Host=127.0.0.1;Port=$port;Username=postgres;Database=ralrolix"
    ;;
stop)
    as_pg "$bin/pg_ctl" stop -D "$dir/data" -m fast >/dev/null 2>&1 || true
    ;;
*)
    echo "usage: $0 start|stop" >&2; exit 2
    ;;
esac
