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
  su postgres -c "dropdb --if-exists --force $banco && createdb -O portal $banco"
  for arquivo in stubs/OracleClient/oracle-compat.sql 003_PortalParceiroData/database/schema.sql "$@"; do
    PGPASSWORD=portal psql -q -v ON_ERROR_STOP=1 -h 127.0.0.1 -U portal -d "$banco" -f "$arquivo"
  done
}

# iniciar_site SITE PORTA_HTTP PORTA_FASTCGI PASTA: the site under fastcgi-mono-server4 behind
# nginx on 127.0.0.1, in the background, with nginx's files in PASTA. Waits until it answers.
iniciar_site() {
  local site=$1 porta=$2 fastcgi=$3 pasta=$4
  mkdir -p "$pasta"
  cat > "$pasta/nginx.conf" <<CONF
pid $pasta/nginx.pid;
error_log $pasta/nginx-error.log;
daemon off;
events {}
http {
  access_log off;
  client_body_temp_path $pasta/body;
  fastcgi_temp_path $pasta/fastcgi;
  proxy_temp_path $pasta/proxy;
  uwsgi_temp_path $pasta/uwsgi;
  scgi_temp_path $pasta/scgi;
  server {
    listen 127.0.0.1:$porta;
    server_name 127.0.0.1;
    root $site;
    location / {
      include /etc/nginx/fastcgi_params;
      fastcgi_param PATH_INFO "";
      fastcgi_param SCRIPT_FILENAME \$document_root\$fastcgi_script_name;
      fastcgi_pass 127.0.0.1:$fastcgi;
    }
  }
}
CONF
  fastcgi-mono-server4 /applications=/:"$site" /socket=tcp:127.0.0.1:"$fastcgi" > "$pasta/fastcgi.log" 2>&1 &
  echo $! > "$pasta/fastcgi.pid"
  nginx -c "$pasta/nginx.conf" > "$pasta/nginx.log" 2>&1 &
  local tentativa
  for tentativa in $(seq 120); do
    curl -s -o /dev/null "http://127.0.0.1:$porta/Login" && return 0
    sleep 1
  done
  echo "the site did not answer on port $porta" >&2
  return 1
}

parar_site() {
  local pasta=$1
  [ -f "$pasta/nginx.pid" ] && kill "$(cat "$pasta/nginx.pid")" 2>/dev/null
  [ -f "$pasta/fastcgi.pid" ] && kill "$(cat "$pasta/fastcgi.pid")" 2>/dev/null
  return 0
}

# site_de_teste DESTINO SMTP_PORTA: a copy of the built site for the web tests, on the test
# database and the tests' SMTP port, with the test-only sign-in page of tests/web.
site_de_teste() {
  local destino=$1 smtp=$2
  rm -rf "$destino"
  cp -r 002_PortalParceiro/src "$destino"
  cp tests/web/EntrarTeste.aspx "$destino/"
  sed -i -e 's/Database=portal;/Database=portal_test;/' \
         -e "s/\"RecuperacaoSenhaSMTPPorta\" value=\"[0-9]*\"/\"RecuperacaoSenhaSMTPPorta\" value=\"$smtp\"/" \
         -e 's|<location path="Login.aspx">|<location path="EntrarTeste.aspx"><system.web><authorization><allow users="*" /></authorization></system.web></location>\n  &|' \
         "$destino/web.config"
}
