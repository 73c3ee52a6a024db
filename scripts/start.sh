#!/usr/bin/env bash
# Installs what is missing, starts PostgreSQL with the schema loaded, builds the site and serves it
# on http://127.0.0.1:8080/ (fastcgi-mono-server4 behind nginx). The ids of what it started go to run/;
# scripts/stop.sh stops them.
set -euo pipefail
cd "$(dirname "$0")/.."
root=$(pwd)
mkdir -p run

packages="mono-fastcgi-server4 libmono-system-web-extensions4.0-cil libmono-system-web-services4.0-cil nginx-light postgresql curl"
if ! dpkg -s $packages >/dev/null 2>&1; then
    apt-get update -q
    DEBIAN_FRONTEND=noninteractive apt-get install -y -q $packages
fi

if ! pg_lsclusters -h | grep -q ' online '; then
    pg_ctlcluster 15 main start
    cp /var/run/postgresql/15-main.pid run/postgres.pid
fi
if [ -z "$(su postgres -c "psql -tAc \"SELECT 1 FROM pg_database WHERE datname = 'consolidatebill'\"")" ]; then
    su postgres -c "psql -q -c \"CREATE ROLE consolidatebill LOGIN PASSWORD 'consolidatebill'\" -c 'CREATE DATABASE consolidatebill OWNER consolidatebill'"
    PGPASSWORD=consolidatebill psql -q -h 127.0.0.1 -U consolidatebill -d consolidatebill -v ON_ERROR_STOP=1 -f db/schema.sql
fi

dotnet build src/ConsolidateBill.csproj -nologo -v q

fastcgi-mono-server4 /applications=/:"$root/src/" /socket=tcp:127.0.0.1:9000 > run/fastcgi.log 2>&1 &
echo $! > run/fastcgi.pid
cat > run/nginx.conf <<CONF
daemon off;
error_log $root/run/nginx.log;
events {}
http {
    access_log off;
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
CONF
nginx -p "$root/run" -c "$root/run/nginx.conf" &
echo $! > run/nginx.pid

# The first request compiles the page: wait for an answer.
for i in $(seq 1 120); do
    if curl -sf -X POST -H 'Content-Type: application/json; charset=utf-8' -d '{"paramData":{"cncode":""}}' \
        http://127.0.0.1:8080/consolidatebill.aspx/GetPhOucode >/dev/null; then
        echo "The site is up on http://127.0.0.1:8080/"
        exit 0
    fi
    sleep 1
done
echo "The site did not answer; see run/fastcgi.log and run/nginx.log" >&2
exit 1
