# Steps shared by scripts/test.sh and scripts/start.sh.
export MONO_IOMAP=all

instalar_pacotes() {
  local faltam=()
  command -v mono >/dev/null || faltam+=(mono-devel)
  command -v fastcgi-mono-server4 >/dev/null || faltam+=(mono-fastcgi-server4)
  command -v nginx >/dev/null || faltam+=(nginx-light)
  [ -d /usr/lib/postgresql ] || faltam+=(postgresql)
  /usr/bin/python3 -c 'import aiosmtpd' 2>/dev/null || faltam+=(python3-aiosmtpd)
  if [ ${#faltam[@]} -gt 0 ]; then
    apt-get update -q
    DEBIAN_FRONTEND=noninteractive apt-get install -y -q "${faltam[@]}"
  fi
}

iniciar_postgres() {
  local versao
  versao=$(ls /usr/lib/postgresql | sort -n | tail -1)
  pg_ctlcluster "$versao" main start 2>/dev/null || true
  until su postgres -c "psql -qAtc 'SELECT 1'" >/dev/null 2>&1; do sleep 1; done
  su postgres -c "psql -qAtc \"SELECT 1 FROM pg_roles WHERE rolname = 'portal'\"" | grep -q 1 ||
    su postgres -c "psql -qc \"CREATE ROLE portal LOGIN PASSWORD 'portal'\""
}

# criar_banco NOME [arquivos extras]: a new database with the compat functions and the schema.
criar_banco() {
  local banco=$1; shift
  su postgres -c "dropdb --if-exists $banco && createdb -O portal $banco"
  for arquivo in stubs/OracleClient/oracle-compat.sql 003_PortalParceiroData/database/schema.sql "$@"; do
    PGPASSWORD=portal psql -q -v ON_ERROR_STOP=1 -h 127.0.0.1 -U portal -d "$banco" -f "$arquivo"
  done
}
