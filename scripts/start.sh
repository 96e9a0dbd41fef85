#!/usr/bin/env bash
# Starts the portal: PostgreSQL with the schema and the sample data, a local SMTP that prints each
# mail, and the built site under fastcgi-mono-server4 behind nginx on http://127.0.0.1:8080.
set -euo pipefail
cd "$(dirname "$0")/.."
source scripts/common.sh

instalar_pacotes
iniciar_postgres
criar_banco portal 003_PortalParceiroData/database/sample-data.sql
dotnet build 002_PortalParceiro/PortalParceiro.csproj -nologo -v q

pasta=$(mktemp -d)
trap 'parar_site "$pasta"; kill $smtp 2>/dev/null; rm -rf "$pasta"' EXIT
/usr/bin/python3 -m aiosmtpd -n -l 127.0.0.1:2525 &
smtp=$!
iniciar_site "$PWD/002_PortalParceiro/src" 8080 9000 "$pasta"
echo "Portal do Parceiro: http://127.0.0.1:8080 (user parceiro, password parceiro). Ctrl+C stops it."
wait
