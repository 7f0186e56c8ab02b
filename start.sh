#!/usr/bin/env bash
# Builds the site, starts MariaDB with the disclaimer schema, and serves src/ on http://127.0.0.1:8080/.
# Run again to restart what it started.
set -e
cd "$(dirname "$0")"
dotnet build -nologo -v q
mkdir -p run
service mariadb start
mysql -e "CREATE DATABASE IF NOT EXISTS disclaimer"
mysql disclaimer < db/schema.sql
mysql -e "CREATE USER IF NOT EXISTS 'wave'@'127.0.0.1' IDENTIFIED BY 'WavePwd1';
          GRANT ALL ON disclaimer.* TO 'wave'@'127.0.0.1'"
for p in run/*.pid; do [ -f "$p" ] && kill "$(cat "$p")" 2>/dev/null; rm -f "$p"; done
sleep 1
nohup fastcgi-mono-server4 /applications=/:"$PWD/src" /socket=tcp:127.0.0.1:9000 > run/fastcgi.log 2>&1 &
echo $! > run/fastcgi.pid
nginx -p "$PWD" -c nginx.conf
for i in $(seq 60); do
    case $(curl -s -o /dev/null -w '%{http_code}' 127.0.0.1:8080/) in 000|502) sleep 1;; *) exit 0;; esac
done
echo "the page did not answer" >&2; exit 1
