#!/bin/sh
# Starts Debian's icecast2 with icecast.xml beside this script, as the station's stream server
# for the BASS stand-in. Run as root (icecast then drops to icecast2:icecast); add -b to run it
# in the background. Logs and pid: /tmp/lanberix-icecast.
set -e
mkdir -p /tmp/lanberix-icecast
chown icecast2:icecast /tmp/lanberix-icecast
exec icecast2 -c "$(dirname "$0")/icecast.xml" "$@"
