#!/usr/bin/env bash
# Starts one part of SanDoCar with the stand-ins it needs (see README):
#   ./start.sh knihajizd | mapy | site
# The SQL Server stand-in keeps its databases in $SANDOCAR_DATA (default ~/.sandocar).
# Everything started here ends with the program (or with Ctrl+C).
set -u
cd "$(dirname "$0")"
export MONO_IOMAP=all
pids=()
trap 'kill "${pids[@]}" 2>/dev/null' EXIT
run() { "$@" & pids+=($!); }
bin() { echo "$PWD/$1/bin/Debug/net48"; }

# a second start finds the port taken and leaves the running stand-in serving
run mono "$(bin stubs/SqlServer)/SqlServer.exe" --data "${SANDOCAR_DATA:-$HOME/.sandocar}" --schema "$PWD/KnihaJizd/src/KnihaJizd/Database/schema.sql"
run /usr/bin/python3 -m aiosmtpd -n -l 127.0.0.1:2525
run mono "$(bin stubs/Geocoding)/Geocoding.exe"
# the printer of Mapy: cups with the cups-pdf printer "PDF" (prints into ~/PDF)
[ "${1:-}" = mapy ] && run cupsd -f
sleep 2
case "${1:-}" in
    knihajizd) cd "$(bin KnihaJizd)" && mono KnihaJizd.exe ;;
    mapy)      lpadmin -p PDF -E -v cups-pdf:/ -m lsb/usr/cups-pdf/CUPS-PDF_opt.ppd && lpadmin -d PDF
               cd "$(bin Mapy)" && mono Mapy.exe ;;
    site)      SanDoCarWebInterface/start-site.sh ;;
    *)         echo "usage: $0 knihajizd|mapy|site" >&2; exit 2 ;;
esac
