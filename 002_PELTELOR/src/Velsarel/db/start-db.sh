#!/bin/bash
# Starts the Velsarel site's own PostgreSQL (Debian's postgresql; installed when missing) with its own
# data folder and port, as a non-root user, and loads schema.sql and seed.sql into a fresh database.
# VELSAREL_PGDATA (default /tmp/velsarel-pgdata) and VELSAREL_PGPORT (default 55432) change the place.
# Run again, it stops the old server and starts from fresh data. `start-db.sh stop` only stops it.
set -euo pipefail
here="$(cd "$(dirname "$0")" && pwd)"
data="${VELSAREL_PGDATA:-/tmp/velsarel-pgdata}"
port="${VELSAREL_PGPORT:-55432}"
bin="$(ls -d /usr/lib/postgresql/*/bin 2>/dev/null | sort -V | tail -1 || true)"
if [ -z "$bin" ]; then
  apt-get update -qq
  DEBIAN_FRONTEND=noninteractive apt-get install -y -qq postgresql >/dev/null
  bin="$(ls -d /usr/lib/postgresql/*/bin | sort -V | tail -1)"
fi
# As root, the server runs as the postgres user that Debian's package makes.
if [ "$(id -u)" = 0 ]; then as() { runuser -u postgres -- "$@"; }; else as() { "$@"; }; fi
if [ -f "$data/postmaster.pid" ]; then as "$bin/pg_ctl" -D "$data" -m fast stop >/dev/null || true; fi
[ "${1:-}" = stop ] && exit 0
rm -rf "$data"
mkdir -p "$data"
[ "$(id -u)" = 0 ] && chown postgres "$data"
as "$bin/initdb" -D "$data" -U velsarel -A trust -E UTF8 --locale=C >/dev/null
as "$bin/pg_ctl" -D "$data" -l "$data/server.log" -w \
  -o "-p $port -k $data -c listen_addresses=127.0.0.1 -c datestyle=ISO,MDY" start >/dev/null
psql() { "$bin/psql" -h 127.0.0.1 -p "$port" -U velsarel -q -v ON_ERROR_STOP=1 "$@"; }
psql -d postgres -c "create database velsarel"
psql -d velsarel -f "$here/schema.sql" >/dev/null
psql -d velsarel -f "$here/seed.sql" >/dev/null
echo "PostgreSQL for Velsarel on 127.0.0.1:$port, data in $data"
