#!/usr/bin/env bash
# Installs what is missing (Debian), starts PostgreSQL and creates the shop's database from
# JalbeRix/sql/schema.sql. Run by testar.sh and iniciar.sh.
set -e
raiz=$(cd "$(dirname "${BASH_SOURCE[0]}")/.." && pwd)
faltam=""
command -v mono >/dev/null || faltam="$faltam mono-complete"
command -v Xvfb >/dev/null || faltam="$faltam xvfb"
command -v pg_ctlcluster >/dev/null || faltam="$faltam postgresql"
if [ -n "$faltam" ]; then
  apt-get update -qq
  DEBIAN_FRONTEND=noninteractive apt-get install -y -qq $faltam >/dev/null
fi
versao=$(ls /etc/postgresql | sort -n | tail -1)
if ! pg_ctlcluster "$versao" main status >/dev/null 2>&1; then
  # A server that is down holds no locks: those left in a machine image may name a PID that
  # another process holds now, and PostgreSQL would refuse to start.
  rm -f /var/run/postgresql/.s.PGSQL.* "/var/lib/postgresql/$versao/main/postmaster.pid"
  pg_ctlcluster "$versao" main start
fi
su postgres -c "psql -qtAc \"SELECT 1 FROM pg_roles WHERE rolname='welrorel'\"" | grep -q 1 \
  || su postgres -c "psql -qc \"CREATE ROLE welrorel LOGIN PASSWORD 'welrorel'\""
su postgres -c "psql -qtAc \"SELECT 1 FROM pg_database WHERE datname='welrorel'\"" | grep -q 1 \
  || su postgres -c "createdb -O welrorel welrorel"
PGPASSWORD=welrorel psql -q -h 127.0.0.1 -U welrorel -d welrorel -f "$raiz/JalbeRix/sql/schema.sql"
