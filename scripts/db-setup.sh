#!/bin/sh
# Starts Debian's PostgreSQL (as root), makes the gbmms role and database when missing and loads
# src/DB/GBMMS.sql into a database that has no tables yet. Safe to run twice.
set -e
cd "$(dirname "$0")/.."
ver=$(pg_lsclusters -h | awk '$2=="main"{print $1; exit}')
pg_ctlcluster "$ver" main start >/dev/null 2>&1 || true
pg() { su postgres -c "psql -qtAc \"$1\""; }
[ "$(pg "select 1 from pg_roles where rolname='gbmms'")" = 1 ] || pg "create role gbmms login password 'gbmms'"
[ "$(pg "select 1 from pg_database where datname='gbmms'")" = 1 ] || pg "create database gbmms owner gbmms"
export PGPASSWORD=gbmms
if [ "$(psql -h localhost -U gbmms -d gbmms -qtAc "select to_regclass('userinfo') is not null")" != t ]; then
  cat src/DB/*.sql | psql -h localhost -U gbmms -d gbmms -q -v ON_ERROR_STOP=1
fi
