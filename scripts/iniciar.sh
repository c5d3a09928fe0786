#!/usr/bin/env bash
# Starts PostgreSQL (with the schema), the platform's receiver on 127.0.0.1:8085 (documents
# kept in $RECEBIDOS) and the Central do Contador on the user's display.
set -e
cd "$(dirname "$0")/.."
bash scripts/banco.sh
dotnet build JalbeRix.slnx
PGPASSWORD=welrorel psql -q -h 127.0.0.1 -U welrorel -d welrorel -c \
  "INSERT INTO \"Parametros\" VALUES ('PlataformaDoContador.EndPointUrl', 'http://127.0.0.1:8085/') ON CONFLICT DO NOTHING"
export MONO_IOMAP=all
mono stubs/Receptor/bin/Debug/net48/Receptor.exe http://127.0.0.1:8085/ "${RECEBIDOS:-/tmp/recebidos}" &
trap "kill $!" EXIT
mono CentralDoContador/bin/Debug/net48/CentralDoContador.exe
