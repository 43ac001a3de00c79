#!/bin/bash
# Installs what is missing (Mono, Xvfb, PostgreSQL), starts the database and loads the schema and
# the demo rows anew. Safe to run twice.
set -e
cd "$(dirname "$0")"
need=""
for p in mono-complete xvfb xauth postgresql; do
    dpkg -s $p >/dev/null 2>&1 || need="$need $p"
done
if [ -n "$need" ]; then
    apt-get update
    DEBIAN_FRONTEND=noninteractive apt-get install -y $need
fi
service postgresql start
pg() { su postgres -c "psql -qtA -c \"$1\""; }
[ "$(pg "SELECT 1 FROM pg_roles WHERE rolname = 'mfct'")" = 1 ] || pg "CREATE ROLE mfct LOGIN PASSWORD 'mfct'"
[ "$(pg "SELECT 1 FROM pg_database WHERE datname = 'mfct'")" = 1 ] || pg "CREATE DATABASE mfct OWNER mfct ENCODING 'UTF8' TEMPLATE template0"
pg "ALTER DATABASE mfct SET datestyle TO 'ISO, MDY'"
PGPASSWORD=mfct psql -h localhost -U mfct -d mfct -q -v ON_ERROR_STOP=1 -f db/schema.sql -f db/demo.sql
