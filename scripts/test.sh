#!/usr/bin/env bash
# Installs what a new machine lacks, starts PostgreSQL, builds everything and runs every test.
set -euo pipefail
cd "$(dirname "$0")/.."
source scripts/common.sh

instalar_pacotes
iniciar_postgres
criar_banco portal_test

dotnet build PortalParceiro.slnx -nologo -v q

# The web tests drive a copy of the site on the test database, on loopback ports.
pasta=$(mktemp -d)
trap 'parar_site "$pasta/nginx"; rm -rf "$pasta"' EXIT
export PORTAL_URL=http://127.0.0.1:18080 PORTAL_SMTP=2600 PORTAL_SITE="$pasta/site"
site_de_teste "$pasta/site" "$PORTAL_SMTP"
iniciar_site "$pasta/site" 18080 19000 "$pasta/nginx"

mono "$HOME/.nuget/packages/xunit.runner.console/2.9.3/tools/net48/xunit.console.exe" \
  tests/PortalParceiro.Tests/bin/Debug/PortalParceiro.Tests.dll -noshadow "$@"
