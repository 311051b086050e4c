#!/bin/bash
# Starts IRIS: installs what is missing (Debian packages), builds the web application, starts PostgreSQL,
# the application under Mono's fastcgi-mono-server4 and nginx in front of it, and prints the address.
#   ./start.sh          start (or restart)
#   ./start.sh stop     stop what start.sh started
# IRIS_PORT (default 8080): the port nginx listens on (127.0.0.1); IRIS_FCGI_PORT (default 9000): the FastCGI port;
# IRIS_RUN (default /tmp/iris-run): nginx's configuration, the process ids and the logs.
# Web.config points the application at PostgreSQL on 127.0.0.1:5432, database iris (created on the first request).
# IRIS_DB (default iris): another database runs another instance from a copy of the site in $IRIS_RUN/site, e.g.
#   IRIS_DB=iris2 IRIS_PORT=8081 IRIS_FCGI_PORT=9001 IRIS_RUN=/tmp/iris-run2 ./start.sh
set -e
cd "$(dirname "$0")"
. ./env.sh
SITE="$PWD/Iris.Mvc"
RUN="${IRIS_RUN:-/tmp/iris-run}"
PORT="${IRIS_PORT:-8080}"
FCGI_PORT="${IRIS_FCGI_PORT:-9000}"

stop_iris() {
  if [ -f "$RUN/nginx.pid" ]; then kill "$(cat "$RUN/nginx.pid")" 2>/dev/null || true; rm -f "$RUN/nginx.pid"; fi
  if [ -f "$RUN/fastcgi.pid" ]; then kill "$(cat "$RUN/fastcgi.pid")" 2>/dev/null || true; rm -f "$RUN/fastcgi.pid"; fi
  sleep 1
}

if [ "$1" = "stop" ]; then
  stop_iris
  echo "IRIS stopped"
  exit 0
fi

install_missing
flock /tmp/iris-build.lock dotnet build Iris.Mvc/Iris.Mvc.csproj -nologo -v q -clp:ErrorsOnly
start_postgres
stop_iris
mkdir -p "$RUN"
if [ -n "$IRIS_DB" ] && [ "$IRIS_DB" != "iris" ]; then
  SITE="$RUN/site"
  mkdir -p "$SITE"
  find Iris.Mvc -mindepth 1 -maxdepth 1 ! -name obj ! -name App_Data -exec cp -r {} "$SITE"/ \;
  sed -i "s/Database=iris;/Database=$IRIS_DB;/g" "$SITE/Web.config"
fi
mkdir -p "$SITE/App_Data/Uploads"  # UploadPath: FileManager moves uploaded files (images, attachments) there

setsid fastcgi-mono-server4 /applications=/:"$SITE" /socket=tcp:127.0.0.1:"$FCGI_PORT" \
  /logfile="$RUN/fastcgi.log" /loglevels=Standard </dev/null >"$RUN/fastcgi.out" 2>&1 &
echo $! > "$RUN/fastcgi.pid"

cat > "$RUN/nginx.conf" <<CONF
user www-data;
worker_processes 1;
pid $RUN/nginx.pid;
error_log $RUN/nginx-error.log;
events { worker_connections 256; }
http {
  include /etc/nginx/mime.types;
  access_log $RUN/nginx-access.log;
  client_max_body_size 11m;
  server {
    listen 127.0.0.1:$PORT;
    root $SITE;
    location / {
      fastcgi_pass 127.0.0.1:$FCGI_PORT;
      include /etc/nginx/fastcgi_params;
      fastcgi_param SCRIPT_FILENAME \$document_root\$fastcgi_script_name;
      fastcgi_param PATH_INFO "";
      fastcgi_read_timeout 600s;
    }
  }
}
CONF
nginx -c "$RUN/nginx.conf"

# The first request starts the application (database migrations and seed data on a new database).
echo "Starting IRIS (the first start sets up the database; logs in $RUN)..."
for i in $(seq 1 300); do
  code=$(curl -s -o /dev/null -w '%{http_code}' --max-time 600 "http://127.0.0.1:$PORT/Account/Login" || true)
  [ "$code" = "200" ] && break
  sleep 1
done
if [ "$code" != "200" ]; then
  echo "IRIS did not answer (last status: $code); see $RUN/fastcgi.log and $RUN/nginx-error.log" >&2
  exit 1
fi
echo "IRIS is running at http://127.0.0.1:$PORT/ (stop: $0 stop)"
