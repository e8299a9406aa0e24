#!/bin/bash
# Serves the Velsarel site (web/) on http://127.0.0.1:${VELSAREL_PORT:-58080}/ through mono-fastcgi-server4
# behind nginx-light (Debian's; installed when missing), with its own PostgreSQL (db/start-db.sh, fresh
# schema and seed), and under /controls/ the web controls' example page (example/WebControls). Build first
# (dotnet build fills web/bin). Returns once the home page answers. `start-site.sh stop` stops all three.
set -euo pipefail
here="$(cd "$(dirname "$0")" && pwd)"
port="${VELSAREL_PORT:-58080}"
fcgi="${VELSAREL_FCGI_PORT:-59000}"
run="${VELSAREL_RUN:-/tmp/velsarel-site}"
need=""
for p in nginx-light mono-fastcgi-server4 postgresql curl; do dpkg -s "$p" >/dev/null 2>&1 || need="$need $p"; done
if [ -n "$need" ]; then
  apt-get update -qq
  DEBIAN_FRONTEND=noninteractive apt-get install -y -qq $need >/dev/null
fi
stop() {
  [ -f "$run/nginx.pid" ] && kill "$(cat "$run/nginx.pid")" 2>/dev/null || true
  [ -f "$run/fastcgi.pid" ] && kill "$(cat "$run/fastcgi.pid")" 2>/dev/null || true
  rm -f "$run/nginx.pid" "$run/fastcgi.pid"
  sleep 1
}
stop
if [ "${1:-}" = stop ]; then bash "$here/db/start-db.sh" stop; exit 0; fi
bash "$here/db/start-db.sh"
[ -f "$here/web/bin/Velsarel.dll" ] || { echo "build first: dotnet build $here/Velsarel.csproj" >&2; exit 1; }
mkdir -p "$run"
# The web controls' example page (example/WebControls) is served under /controls/ from a fresh copy with the
# site's assemblies, so that its Sc_list changes only the copy's files/.
rm -rf "$run/controls"
cp -r "$here/../../../example/WebControls" "$run/controls"
mkdir -p "$run/controls/bin" && cp "$here"/web/bin/*.dll "$run/controls/bin/"
cat > "$run/nginx.conf" <<CONF
worker_processes 1;
pid $run/nginx.pid;
error_log $run/nginx-error.log;
events { worker_connections 64; }
http {
  access_log $run/nginx-access.log;
  client_body_temp_path $run/body; fastcgi_temp_path $run/fastcgi; proxy_temp_path $run/proxy;
  uwsgi_temp_path $run/uwsgi; scgi_temp_path $run/scgi;
  client_max_body_size 10m;
  server {
    listen 127.0.0.1:$port;
    root $here/web;
    include /etc/nginx/fastcgi_params;
    fastcgi_param SCRIPT_FILENAME \$document_root\$fastcgi_script_name;
    fastcgi_param PATH_INFO "";
    # the breadcrumb's home link (../index.shtml) is the home page
    location = /index.shtml { rewrite ^ /Index.aspx last; }
    location / {
      index Index.aspx;
      fastcgi_index Index.aspx;
      fastcgi_pass 127.0.0.1:$fcgi;
    }
    location /controls/ {
      root $run;
      fastcgi_index Default.aspx;
      fastcgi_pass 127.0.0.1:$fcgi;
    }
  }
}
CONF
MONO_IOMAP=all nohup fastcgi-mono-server4 /applications=/:"$here/web",/controls:"$run/controls" /socket=tcp:127.0.0.1:$fcgi \
  /logfile="$run/fastcgi.log" /loglevels=Standard >"$run/fastcgi.out" 2>&1 &
echo $! > "$run/fastcgi.pid"
nginx -c "$run/nginx.conf" -p "$run" -e "$run/nginx-error.log"
for i in $(seq 1 60); do
  if curl -sf -o /dev/null -m 60 "http://127.0.0.1:$port/"; then
    echo "Velsarel site on http://127.0.0.1:$port/"; exit 0
  fi
  sleep 1
done
echo "the site did not answer; see $run/fastcgi.out" >&2; exit 1
