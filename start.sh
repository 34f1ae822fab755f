#!/bin/bash
# Builds the solution, starts the SQL Server stand-in and the site (fastcgi-mono-server4 behind nginx).
# Settings (environment): PORT (site, 8080), DB_PORT (stand-in, 14333), FCGI_PORT (9000),
# DATA (the stand-in's data file, data/veldatix.db), SITE (the laid-out site, ./site), NOBUILD=1 skips the build.
# Ctrl-C stops what it started.
set -e
cd "$(dirname "$0")"
ROOT=$PWD
PORT=${PORT:-8080}; DB_PORT=${DB_PORT:-14333}; FCGI_PORT=${FCGI_PORT:-9000}
DATA=${DATA:-$ROOT/data/veldatix.db}; SITE=${SITE:-$ROOT/site}

if ! command -v fastcgi-mono-server4 >/dev/null || ! command -v nginx >/dev/null; then
  apt-get update && DEBIAN_FRONTEND=noninteractive apt-get install -y mono-complete mono-fastcgi-server4 nginx-light
fi
[ "$NOBUILD" = 1 ] || dotnet build VELDATIX.slnx -nologo -v q

pids=()
stop() { kill "${pids[@]}" 2>/dev/null; wait 2>/dev/null; }
trap 'stop; exit 0' INT TERM
trap stop EXIT

# SQL Server stand-in (creates the data file from the script on first start)
mkdir -p "$(dirname "$DATA")"
dotnet stubs/SqlServer/bin/Debug/net10.0/SqlServer.dll "$DB_PORT" "$DATA" DAL/sql/VELDATIX.sql &
pids+=($!)

# Site layout: the pages as they lie in VELDATIX/src (root pages, Manage/), bin/
rm -rf "$SITE"; mkdir -p "$SITE/bin" "$SITE/filetemp" "$SITE/HTMLPage"
(cd VELDATIX/src && find . -type f ! -name '*.cs' -exec cp --parents {} "$SITE" \;)
cp VELDATIX/bin/Debug/net48/*.dll "$SITE/bin"
sed -i "s/127.0.0.1,14333/127.0.0.1,$DB_PORT/; s#127.0.0.1:8080/#127.0.0.1:$PORT/#" "$SITE/Web.config"
chmod -R a+rwX "$SITE"

CONF=$(mktemp -d)
cat > "$CONF/nginx.conf" <<CONF
user root;
worker_processes 1;
pid $CONF/nginx.pid;
error_log $CONF/error.log;
events { worker_connections 64; }
http {
  access_log off;
  client_body_temp_path $CONF;
  fastcgi_temp_path $CONF;
  client_max_body_size 20m;
  server {
    listen 127.0.0.1:$PORT;
    root $SITE;
    location /updateserver/ { alias $ROOT/stubs/UpdateServer/; }
    include /etc/nginx/fastcgi_params;
    fastcgi_param SCRIPT_FILENAME \$document_root\$fastcgi_script_name;
    fastcgi_param PATH_INFO "";
    fastcgi_read_timeout 300;
    # Mono leaves the charset out of Content-Type: the pages answer in UTF-8 (Web.config), the
    # generated reports in HTMLPage/ carry their own (gb2312) meta tag.
    location / { fastcgi_pass 127.0.0.1:$FCGI_PORT; charset utf-8; }
    location /HTMLPage/ { fastcgi_pass 127.0.0.1:$FCGI_PORT; }
  }
}
CONF
# Mono's OleDb (the Excel imports) throws from its finalizer, which ends the whole process under the
# default policy: the host runs with the legacy unhandled-exception policy in its own config.
cp /usr/lib/mono/4.5/fastcgi-mono-server4.exe "$CONF/"
printf '<configuration><dllmap dll="fpm_helper" target="libfpm_helper.so"/><runtime><legacyUnhandledExceptionPolicy enabled="true"/></runtime></configuration>' > "$CONF/fastcgi-mono-server4.exe.config"
MONO_IOMAP=all mono "$CONF/fastcgi-mono-server4.exe" /applications=/:"$SITE" /socket=tcp:127.0.0.1:$FCGI_PORT /printlog=false &
pids+=($!)
nginx -c "$CONF/nginx.conf" -g 'daemon off;' &
pids+=($!)

for i in $(seq 60); do curl -sf -o /dev/null "http://127.0.0.1:$PORT/UserLogin.aspx" && break; sleep 1; done
echo "VELDATIX: http://127.0.0.1:$PORT/  (administrator: admin / admin)"
wait
