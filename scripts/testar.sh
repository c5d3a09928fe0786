#!/usr/bin/env bash
# Installs what is missing, starts PostgreSQL with the schema, builds and runs the tests.
set -e
cd "$(dirname "$0")/.."
bash scripts/banco.sh
export MONO_IOMAP=all
dotnet build JalbeRix.slnx
xvfb-run -a dotnet test tests/Testes.csproj --no-build
