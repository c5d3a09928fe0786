#!/usr/bin/env bash
# Installs what is missing, starts PostgreSQL with the schema, builds and runs the tests.
set -e
cd "$(dirname "$0")/.."
bash scripts/banco.sh
export MONO_IOMAP=all
dotnet build JalbeRix.slnx
# A display for the window tests: Xvfb picks a free one and writes its number once it takes
# connections (xvfb-run's display guess and cookie now and then left Mono with no display).
coproc XVFB { exec Xvfb -displayfd 1 2>/dev/null; }
trap "kill $XVFB_PID" EXIT
read -r tela <&"${XVFB[0]}"
DISPLAY=:$tela dotnet test tests/Testes.csproj --no-build
