# Shared by test.sh and start.sh: Debian packages IRIS needs, and the PostgreSQL that stands in for SQL Server.
PACKAGES="mono-complete postgresql libgdiplus"
# the web application (start.sh): Mono's FastCGI server, nginx in front, Microsoft.Web.Infrastructure for MVC 5
PACKAGES="$PACKAGES mono-fastcgi-server4 nginx-light libmono-microsoft-web-infrastructure1.0-cil"
PG_PORT=${PG_PORT:-5432}

install_missing() {
  local missing=""
  for p in $PACKAGES; do dpkg -s "$p" >/dev/null 2>&1 || missing="$missing $p"; done
  if [ -n "$missing" ]; then
    apt-get update -qq
    DEBIAN_FRONTEND=noninteractive apt-get install -y -qq $missing >/dev/null
  fi
}

start_postgres() {
  pg_lsclusters -h | grep -q " $PG_PORT online" || pg_ctlcluster 15 main start
  su postgres -c "psql -p $PG_PORT -tAc \"select 1 from pg_roles where rolname='iris'\"" | grep -q 1 ||
    su postgres -c "psql -p $PG_PORT -c \"create role iris login superuser password 'iris'\"" >/dev/null
}
