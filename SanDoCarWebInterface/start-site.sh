#!/bin/bash
# Spustí web SanDoCar: nginx na http://127.0.0.1:8080/ (konfigurace nginx.conf vedle, pid/logy/dočasné soubory
# v /tmp/sandocar-nginx) před fastcgi-mono-server4 na 127.0.0.1:9000 se složkou webu src (MONO_IOMAP=all).
# Ctrl+C nebo konec skriptu zastaví oba.
#
#   bash SanDoCarWebInterface/start-site.sh          web; náhrada SQL Serveru (.\SQLEXPRESS) už běží vedle
#
# Předem: dotnet build SanDoCarWebInterface/SanDoCarWebInterface.csproj.
# Databáze členů (Account/*) App_Data/aspnetdb.sqlite vznikne při prvním startu z App_Data/aspnetdb.sql.
set -e
DIR="$(cd "$(dirname "$0")" && pwd)"
SITE="$DIR/src"
PIDS=()
trap 'kill "${PIDS[@]}" 2>/dev/null; wait' EXIT
trap 'exit 0' INT TERM

[ -f "$SITE/App_Data/aspnetdb.sqlite" ] || sqlite3 "$SITE/App_Data/aspnetdb.sqlite" < "$SITE/App_Data/aspnetdb.sql"

MONO_IOMAP=all fastcgi-mono-server4 /applications=/:"$SITE" /socket=tcp:127.0.0.1:9000 &
PIDS+=($!)

mkdir -p /tmp/sandocar-nginx
nginx -p "$DIR/" -c nginx.conf &
PIDS+=($!)

echo "Web SanDoCar: http://127.0.0.1:8080/ (Ctrl+C ukončí)"
wait
