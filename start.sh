#!/usr/bin/env bash
# Starts the question bank: builds it when src/bin is missing, starts PostgreSQL, creates the
# database from db/schema.sql when it is missing, then fastcgi-mono-server4 behind nginx on 127.0.0.1.
#   ./start.sh        start, and print the address
#   ./start.sh stop   stop the site (PostgreSQL keeps running)
# SITE, PORT, FCGI_PORT and RUN (the folder of its logs and pids) may be set to run a second copy.
set -euo pipefail
cd "$(dirname "$0")"
SITE=${SITE:-$PWD/src}
PORT=${PORT:-8080}
FCGI_PORT=${FCGI_PORT:-9000}
RUN=${RUN:-/tmp/qlcauhoi-$PORT}
mkdir -p "$RUN"

if [ "${1:-}" = stop ]; then
    for pid in "$RUN"/*.pid; do [ -f "$pid" ] && { kill "$(cat "$pid")" 2>/dev/null || true; rm -f "$pid"; }; done
    exit 0
fi

[ -f src/bin/QLCauHoi.dll ] || dotnet build src/Web.csproj
pg_ctlcluster 15 main start 2>/dev/null || true
su postgres -c "psql -qc \"ALTER USER postgres PASSWORD 'postgres'\"" >/dev/null
mono src/bin/SqlServerStandIn.exe "$SITE/web.config" db/schema.sql

cat > "$RUN/nginx.conf" <<EOF
pid $RUN/nginx.pid;
error_log $RUN/nginx-error.log;
events {}
http {
    access_log off;
    client_max_body_size 50m;
    server {
        listen 127.0.0.1:$PORT;
        root $SITE;
        location / {
            include /etc/nginx/fastcgi_params;
            fastcgi_param SCRIPT_FILENAME \$document_root\$fastcgi_script_name;
            fastcgi_pass 127.0.0.1:$FCGI_PORT;
        }
    }
}
EOF
MONO_IOMAP=all nohup fastcgi-mono-server4 "/applications=/:$SITE/" "/socket=tcp:127.0.0.1:$FCGI_PORT" \
    > "$RUN/fastcgi.log" 2>&1 &
echo $! > "$RUN/fastcgi.pid"
for _ in $(seq 60); do (echo > "/dev/tcp/127.0.0.1/$FCGI_PORT") 2>/dev/null && break; sleep 1; done
nginx -c "$RUN/nginx.conf"
echo "http://127.0.0.1:$PORT/"
