#!/usr/bin/env bash
# Starts the service at http://127.0.0.1:$PORT/wsvc.asmx (PORT defaults to 8080): fastcgi-mono-server4
# serving src/ (built into src/bin/) behind nginx, and the SQL Server stand-in (stubs/sqlserver.py) on
# 127.0.0.1:$TDS_PORT (default 14330, as the data map names it). "./start.sh stop" stops them again.
set -e
here=$(cd "$(dirname "$0")" && pwd)
run=${RUN_DIR:-/tmp/wsvc-run}
port=${PORT:-8080}
fastcgi_port=${FASTCGI_PORT:-9000}

stop() {
    for pidfile in "$run"/*.pid; do
        [ -f "$pidfile" ] || continue
        pid=$(cat "$pidfile")
        rm -f "$pidfile"
        kill "$pid" 2>/dev/null || continue
        while kill -0 "$pid" 2>/dev/null; do sleep 0.2; done
    done
}

stop
[ "$1" = stop ] && exit 0

mkdir -p "$run"
nohup python3 "$here/stubs/sqlserver.py" > "$run/sqlserver.log" 2>&1 &
echo $! > "$run/sqlserver.pid"
[ -f "$here/src/bin/wsvc.dll" ] || dotnet build "$here/src" -nologo -v q
sed -e "s|@RUN@|$run|g; s|@PORT@|$port|; s|@ROOT@|$here/src|; s|@FASTCGI_PORT@|$fastcgi_port|" "$here/nginx.conf" > "$run/nginx.conf"
MONO_IOMAP=all nohup fastcgi-mono-server4 --applications=/:"$here/src" --socket=tcp:127.0.0.1:"$fastcgi_port" \
    > "$run/fastcgi.log" 2>&1 &
echo $! > "$run/fastcgi.pid"
nginx -p "$run" -e "$run/nginx-error.log" -c "$run/nginx.conf"

for i in $(seq 1 120); do
    curl -sf -o /dev/null "http://127.0.0.1:$port/wsvc.asmx?wsdl" && { echo "serving http://127.0.0.1:$port/wsvc.asmx"; exit 0; }
    sleep 1
done
echo "the service did not answer; see $run/*.log" >&2
exit 1
