#!/usr/bin/env bash
# Installs what is missing from Debian, starts PostgreSQL with db/schema.sql loaded into the
# database that src/Web.config names, builds src/, and serves it on http://127.0.0.1:8080
# (fastcgi-mono-server4 on 127.0.0.1:9000 behind nginx). Safe to run again.
set -e
cd "$(dirname "$0")"
root=$(pwd)
need=""
for p in mono-complete mono-fastcgi-server4 nginx-light postgresql curl; do
  dpkg -s "$p" >/dev/null 2>&1 || need="$need $p"
done
if [ -n "$need" ]; then
  apt-get update -qq
  DEBIAN_FRONTEND=noninteractive apt-get install -y -qq $need >/dev/null
fi

pg_ctlcluster 15 main status >/dev/null 2>&1 || pg_ctlcluster 15 main start
conn=$(sed -n 's/.*connectionString="\([^"]*\)".*/\1/p' src/Web.config)
setting() { echo "$conn" | tr ';' '\n' | sed -n "s/^$1=//p"; }
db=$(setting Database); user=$(setting Username); pass=$(setting Password)
psql_admin() { su postgres -c "psql -tAc \"$1\""; }
[ "$(psql_admin "SELECT 1 FROM pg_roles WHERE rolname = '$user'")" = 1 ] || psql_admin "CREATE ROLE $user LOGIN PASSWORD '$pass'"
[ "$(psql_admin "SELECT 1 FROM pg_database WHERE datname = '$db'")" = 1 ] || psql_admin "CREATE DATABASE $db OWNER $user"
PGPASSWORD=$pass psql -h 127.0.0.1 -U "$user" -d "$db" -q -v ON_ERROR_STOP=1 -f db/schema.sql

dotnet build src -nologo -v q

mkdir -p .run
pkill -f 'fastcgi-mono-server4.*tcp:127.0.0.1:9000' || true
[ -f .run/nginx.pid ] && kill "$(cat .run/nginx.pid)" 2>/dev/null || true
sleep 1
cat > .run/nginx.conf <<NGINX
pid $root/.run/nginx.pid;
error_log $root/.run/nginx-error.log;
events {}
http {
  access_log off;
  client_body_temp_path $root/.run;
  fastcgi_temp_path $root/.run;
  proxy_temp_path $root/.run;
  server {
    listen 127.0.0.1:8080;
    root $root/src;
    location / {
      fastcgi_pass 127.0.0.1:9000;
      include /etc/nginx/fastcgi_params;
      fastcgi_param PATH_INFO "";
      fastcgi_param SCRIPT_FILENAME \$document_root\$fastcgi_script_name;
    }
  }
}
NGINX
nohup fastcgi-mono-server4 /applications=/:"$root/src" /socket=tcp:127.0.0.1:9000 > .run/fastcgi.log 2>&1 &
nginx -c "$root/.run/nginx.conf"
# The first request compiles the page; wait for it.
for i in $(seq 60); do
  curl -sf -o /dev/null "http://127.0.0.1:8080/StorePrint.aspx?Type=MR" && exit 0
  sleep 2
done
echo "start.sh: the page did not answer on http://127.0.0.1:8080" >&2
exit 1
