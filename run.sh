#!/usr/bin/env bash
# LANNOFEN: installs what is missing, builds, starts and stops the program, runs the tests.
#   ./run.sh start   start MariaDB, the SQL Server and report-server stand-ins, fastcgi-mono-server4 and nginx
#   ./run.sh stop    end each process by its own pid
#   ./run.sh test    the same on a new database, then the tests, then stop
set -euo pipefail
cd "$(dirname "$0")"
ROOT=$PWD
RUN=${LANNOFEN_RUN:-$ROOT/.run}
HTTP_PORT=8080 FCGI_PORT=9000 DB_PORT=3307 TDS_PORT=1433 REPORT_PORT=8081
export DOTNET_CLI_TELEMETRY_OPTOUT=1 DOTNET_NOLOGO=1

install() {
  local need=()
  command -v mono >/dev/null || need+=(mono-complete)
  command -v fastcgi-mono-server4 >/dev/null || need+=(mono-fastcgi-server4)
  command -v nginx >/dev/null || need+=(nginx-light)
  command -v mariadbd >/dev/null || need+=(mariadb-server)
  if [ ${#need[@]} -gt 0 ]; then
    apt-get update -qq
    DEBIAN_FRONTEND=noninteractive apt-get install -y -qq "${need[@]}" >/dev/null
  fi
}

build() {
  dotnet build -nologo -v q src/LANNOFEN.csproj
  dotnet build -nologo -v q stubs/SqlServer/SqlServer.csproj
  dotnet build -nologo -v q stubs/ReportServer/ReportServer.csproj
}

# waits until a TCP port on 127.0.0.1 answers
wait_port() {
  for _ in $(seq 1 120); do (exec 3<>/dev/tcp/127.0.0.1/$1) 2>/dev/null && return 0; sleep 0.5; done
  echo "port $1 did not open" >&2; return 1
}

start() {
  mkdir -p "$RUN/nginx-tmp"
  local new=
  if [ ! -d "$RUN/mysql" ]; then
    mariadb-install-db --datadir="$RUN/mysql" --user=root --auth-root-authentication-method=normal >"$RUN/mariadb-install.log" 2>&1
    new=1
  fi
  mariadbd --no-defaults --datadir="$RUN/mysql" --socket="$RUN/mysql.sock" --port=$DB_PORT --bind-address=127.0.0.1 \
    --user=root --pid-file="$RUN/mariadb.pid" --character-set-server=utf8mb4 >"$RUN/mariadb.log" 2>&1 &
  wait_port $DB_PORT
  if [ -n "$new" ]; then
    mariadb --socket="$RUN/mysql.sock" -uroot -e "CREATE DATABASE LANNOFEN CHARACTER SET utf8mb4;
      CREATE USER 'lannofen'@'127.0.0.1' IDENTIFIED BY 'lannofen'; GRANT ALL ON LANNOFEN.* TO 'lannofen'@'127.0.0.1';"
    for f in db/*.sql; do mariadb --socket="$RUN/mysql.sock" -uroot --default-character-set=utf8mb4 LANNOFEN <"$f"; done
  fi
  LANNOFEN_MYSQL="Server=127.0.0.1;Port=$DB_PORT;User ID=lannofen;Password=lannofen;Database=LANNOFEN" \
    dotnet stubs/SqlServer/bin/Debug/net10.0/SqlServer.dll --port $TDS_PORT >"$RUN/sqlserver.log" 2>&1 &
  echo $! >"$RUN/sqlserver.pid"
  dotnet stubs/ReportServer/bin/Debug/net10.0/ReportServer.dll --port $REPORT_PORT >"$RUN/reportserver.log" 2>&1 &
  echo $! >"$RUN/reportserver.pid"
  fastcgi-mono-server4 /applications=/:"$ROOT/src" /socket=tcp:127.0.0.1:$FCGI_PORT >"$RUN/fastcgi.log" 2>&1 &
  echo $! >"$RUN/fastcgi.pid"
  sed -e "s#@USER@#$(id -un) $(id -gn)#; s#@RUN@#$RUN#g; s#@ROOT@#$ROOT/src#g; s#@HTTP_PORT@#$HTTP_PORT#; s#@FCGI_PORT@#$FCGI_PORT#" host/nginx.conf >"$RUN/nginx.conf"
  nginx -c "$RUN/nginx.conf" >"$RUN/nginx.out" 2>&1 &
  wait_port $TDS_PORT; wait_port $REPORT_PORT; wait_port $FCGI_PORT; wait_port $HTTP_PORT
  echo "LANNOFEN: http://127.0.0.1:$HTTP_PORT/Pages/Login.aspx"
}

stop() {
  for p in nginx fastcgi reportserver sqlserver mariadb; do
    if [ -f "$RUN/$p.pid" ]; then
      local pid; pid=$(cat "$RUN/$p.pid")
      kill "$pid" 2>/dev/null || true
      for _ in $(seq 1 100); do kill -0 "$pid" 2>/dev/null || break; sleep 0.2; done  # e.g. MariaDB frees its data folder
      rm -f "$RUN/$p.pid"
    fi
  done
}

case "${1:-}" in
  start) install; build; stop; start ;;
  stop) stop ;;
  test)
    install; build
    RUN=$ROOT/.run/test; stop; rm -rf "$RUN"
    trap stop EXIT
    start
    dotnet test tests/LANNOFEN.Tests.csproj ;;
  *) echo "usage: $0 start|stop|test" >&2; exit 2 ;;
esac
