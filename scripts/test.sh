#!/usr/bin/env bash
# Installs what a new machine lacks, starts PostgreSQL, builds everything and runs every test.
set -euo pipefail
cd "$(dirname "$0")/.."
source scripts/common.sh

instalar_pacotes
iniciar_postgres
criar_banco portal_test

dotnet build PortalParceiro.slnx -nologo -v q
mono "$HOME/.nuget/packages/xunit.runner.console/2.9.3/tools/net48/xunit.console.exe" \
  tests/PortalParceiro.Tests/bin/Debug/PortalParceiro.Tests.dll -noshadow "$@"
