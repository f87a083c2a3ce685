#!/usr/bin/env bash
# Builds the web application, creates its database when missing and serves it on 127.0.0.1
# (PORT, default 8080) with fastcgi-mono-server4 behind nginx, until stopped.
set -euo pipefail
here=$(cd "$(dirname "$0")" && pwd)
root=$here/src
run=$here/.run
port=${PORT:-8080}
fcgi_port=${FCGI_PORT:-9000}

(cd "$here" && npm ci --no-audit --no-fund --silent)
mkdir -p "$root/Scripts"
jquery_version=$(node -p "require('$here/node_modules/jquery/package.json').version")
cp "$here/node_modules/jquery/dist/jquery.js" "$root/Scripts/jquery-$jquery_version.js"
cp "$here/node_modules/bootstrap/dist/js/bootstrap.js" "$root/Scripts/bootstrap.js"
cp "$here/node_modules/bootstrap/dist/css/bootstrap.css" "$root/Content/bootstrap.css"

dotnet build "$root/Master.csproj" -nologo -v q
mkdir -p "$root/App_Data"
[ -f "$root/App_Data/Domain.sqlite" ] || sqlite3 "$root/App_Data/Domain.sqlite" < "$here/../002_Domain/src/Database/Domain.sql"

mkdir -p "$run"
sed -e "s|@RUN@|$run|g" -e "s|@ROOT@|$root|g" -e "s|@PORT@|$port|g" -e "s|@FCGI_PORT@|$fcgi_port|g" \
  "$here/nginx.conf" > "$run/nginx.conf"
fastcgi-mono-server4 /applications=/:"$root" /socket=tcp:127.0.0.1:"$fcgi_port" &
fcgi=$!
trap 'kill $fcgi 2>/dev/null' EXIT
echo "Serving on http://127.0.0.1:$port/"
nginx -c "$run/nginx.conf" -p "$run"
