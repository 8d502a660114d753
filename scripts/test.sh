#!/usr/bin/env bash
# Builds and runs every test: starts a throwaway PostgreSQL, runs dotnet test, stops it again.
set -euo pipefail
top=$(cd "$(dirname "$0")/.." && pwd)
cd "$top"
trap 'bash scripts/pg.sh stop' EXIT
RALROLIX_DB=$(bash scripts/pg.sh start)
export RALROLIX_DB
dotnet test Ralrolix.slnx
