#!/bin/bash
# Start the whole site on this machine: ./site.sh start | stop | test
# Web port: SITE_PORT (default 8080); local SMTP port: SMTP_PORT (2525, matching Web.config).
set -e
ROOT="$(cd "$(dirname "$0")" && pwd)"
WWW="$ROOT/src/www"
RUN="$ROOT/run"
SITE_PORT="${SITE_PORT:-8080}"
FCGI_PORT="${FCGI_PORT:-9000}"
SMTP_PORT="${SMTP_PORT:-2525}"
DB="${DB_NAME:-relax}"
export MONO_IOMAP=all

install() {
  local missing=""
  command -v mono >/dev/null || missing="$missing mono-complete"
  command -v fastcgi-mono-server4 >/dev/null || missing="$missing mono-fastcgi-server4"
  command -v nginx >/dev/null || missing="$missing nginx-light"
  command -v pg_ctlcluster >/dev/null && [ -d /usr/lib/postgresql/15 ] || missing="$missing postgresql"
  if [ -n "$missing" ]; then
    apt-get update -q && DEBIAN_FRONTEND=noninteractive apt-get install -y -q $missing
  fi
}

database() {
  pg_ctlcluster 15 main start 2>/dev/null || true
  for i in $(seq 30); do pg_isready -q -h 127.0.0.1 && break; sleep 1; done
  su postgres -c "psql -tAc \"SELECT 1 FROM pg_roles WHERE rolname='relax'\"" | grep -q 1 ||
    su postgres -c "psql -qc \"CREATE ROLE relax LOGIN PASSWORD 'relax'\""
  if ! su postgres -c "psql -tAc \"SELECT 1 FROM pg_database WHERE datname='$1'\"" | grep -q 1; then
    su postgres -c "createdb -O relax $1"
    PGPASSWORD=relax psql -q -h 127.0.0.1 -U relax -d "$1" -v ON_ERROR_STOP=1 -f "$WWW/App_Data/Relax.sql" -f "$WWW/App_Data/Seed.sql"
  fi
}

start() {
  install
  (cd "$WWW" && dotnet build -nologo -v q www.csproj)
  database "$DB"
  mkdir -p "$RUN"
  stop 2>/dev/null || true
  python3 -m smtpd -n -c DebuggingServer "127.0.0.1:$SMTP_PORT" >"$RUN/mail.log" 2>&1 & echo $! >"$RUN/smtp.pid"
  fastcgi-mono-server4 /applications=/:"$WWW"/ /socket=tcp:127.0.0.1:$FCGI_PORT >"$RUN/fastcgi.log" 2>&1 & echo $! >"$RUN/fastcgi.pid"
  sed -e "s#@RUN@#$RUN#g" -e "s#@WWW@#$WWW#g" -e "s#@SITE_PORT@#$SITE_PORT#g" -e "s#@FCGI_PORT@#$FCGI_PORT#g" "$ROOT/nginx.conf" >"$RUN/nginx.conf"
  nginx -c "$RUN/nginx.conf"
  for i in $(seq 120); do
    code=$(curl -s -o /dev/null -w '%{http_code}' "http://127.0.0.1:$SITE_PORT/Admin/Default.aspx" || true)
    [ "$code" = "200" ] && break; sleep 1
  done
  echo "http://127.0.0.1:$SITE_PORT/Admin/LoginAdmin.aspx"
}

stop() {
  [ -f "$RUN/nginx.pid" ] && kill "$(cat "$RUN/nginx.pid")" 2>/dev/null || true
  for p in fastcgi smtp; do [ -f "$RUN/$p.pid" ] && kill "$(cat "$RUN/$p.pid")" 2>/dev/null || true; rm -f "$RUN/$p.pid"; done
  pkill -f "fastcgi-mono-server4.*socket=tcp:127.0.0.1:$FCGI_PORT" 2>/dev/null || true
  # Wait until the FastCGI port is fully released (TIME_WAIT included), or a restarted server cannot open it.
  for i in $(seq 90); do ss -Htan "( sport = :$FCGI_PORT )" 2>/dev/null | grep -q . || break; sleep 1; done
}

case "$1" in
  start) start ;;
  stop) stop ;;
  test)
    start
    su postgres -c "dropdb --if-exists relax_test"
    database relax_test
    trap stop EXIT
    cd "$ROOT/tests"
    set -o pipefail
    SITE_URL="http://127.0.0.1:$SITE_PORT" MAIL_LOG="$RUN/mail.log" dotnet test -nologo | tee "$RUN/test.log"
    sed -n 's/.*Failed: *\([0-9]*\), Passed: *\([0-9]*\).*/\2 passed, \1 failed/p' "$RUN/test.log" ;;
  *) echo "usage: $0 start|stop|test" ;;
esac
