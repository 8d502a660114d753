#!/usr/bin/env bash
# Builds and runs every test: starts a throwaway PostgreSQL and the stand-in server (stubs/),
# runs dotnet test, and stops both again.
set -euo pipefail
top=$(cd "$(dirname "$0")/.." && pwd)
cd "$top"
port=${STUB_PORT:-8090}
tmp=$(mktemp -d)
stub=
trap 'bash scripts/pg.sh stop; [ -n "$stub" ] && kill "$stub"; rm -rf "$tmp"' EXIT
RALROLIX_DB=$(bash scripts/pg.sh start)
cp stubs/ics_products.json "$tmp/ics_products.json"
export RALROLIX_DB ICS_DATA_FILE="$tmp/ics_products.json"
export BUC_API_SERVER="http://127.0.0.1:$port/" ICS_API_URL="http://127.0.0.1:$port/ics/products"
python3 stubs/server.py "$port" > "$tmp/stub.log" 2>&1 &
stub=$!
for _ in $(seq 50); do curl -s -o /dev/null "$ICS_API_URL" && break; sleep 0.2; done
dotnet test Ralrolix.slnx
