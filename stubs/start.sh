#!/usr/bin/env bash
# Runs the broadcaster against stand-ins on this machine: icecast2 as the stations' stream server
# (stubs/icecast) and the stand-in for the platform's sign-in service and station API
# (stubs/PlatformServer, data in its platform-data.json). Without a saved sign-in it signs in
# through the stand-in as the browser would, since on Linux the browser cannot hand the
# callback URI to the program. Run as root: stubs/start.sh [program arguments]
# LANBERIX_PLATFORM_PORT picks the stand-in's port (8089). Both servers stop with the program.
set -euo pipefail
cd "$(dirname "$0")/.."

PORT="${LANBERIX_PLATFORM_PORT:-8089}"
export LANBERIX_PLATFORM_URL="http://127.0.0.1:$PORT"
SERVER=stubs/PlatformServer/bin/Debug/net48/PlatformServer.exe
PROGRAM=src/bin/Debug/net48/LanbeRix.exe
TOKENS="${XDG_CONFIG_HOME:-$HOME/.config}/LanbeRix/lanberix-tokenresponse"
# The client and callback of src/Auth/LoginHandler.cs.
CLIENT="client_id=YOUR_CLIENT_ID&client_secret=YOUR_CLIENT_SECRET"
REDIRECT="torvevan-broadcaster://callback"

[ -f "$SERVER" ] || dotnet build stubs/PlatformServer -v q
[ -f "$PROGRAM" ] || dotnet build src -v q

PIDS=()
trap 'for p in "${PIDS[@]}"; do kill "$p" 2>/dev/null || true; done' EXIT
trap 'exit 130' INT TERM

# Waits until something answers HTTP on the URL; gives up after 15 s.
wait_for() {
	for _ in $(seq 30); do
		curl -s -o /dev/null "$1" && return 0
		sleep 0.5
	done
	echo "start.sh: nothing answers on $1" >&2
	return 1
}

# A server already answering (say, left from an earlier run) is used as it is.
if ! curl -s -o /dev/null http://127.0.0.1:8000/; then
	mkdir -p /tmp/lanberix-icecast
	sh stubs/icecast/start.sh > /tmp/lanberix-icecast/console.log 2>&1 &
	PIDS+=($!)
	wait_for http://127.0.0.1:8000/
fi
if ! curl -s -o /dev/null "$LANBERIX_PLATFORM_URL/"; then
	mono "$SERVER" "$PORT" > /tmp/lanberix-platform.log 2>&1 &
	PIDS+=($!)
	wait_for "$LANBERIX_PLATFORM_URL/"
fi

# A saved sign-in counts when the stand-in takes its refresh token.
signed_in() {
	local refresh
	refresh=$(sed -n 's/.*"refresh_token":"\([^"]*\)".*/\1/p' "$TOKENS" 2>/dev/null)
	[ -n "$refresh" ] && curl -sf -o /dev/null -G "$LANBERIX_PLATFORM_URL/oauth/v2/token" \
		--data "$CLIENT&grant_type=refresh_token" --data-urlencode "refresh_token=$refresh"
}

if ! signed_in; then
	state=$(head -c 16 /dev/urandom | od -An -tx1 | tr -d ' \n')
	location=$(curl -s -o /dev/null -D - "$LANBERIX_PLATFORM_URL/oauth/v2/auth?$CLIENT&grant_type=authorization_code&response_type=code&redirect_uri=$REDIRECT&state=$state" \
		| tr -d '\r' | sed -n 's/^[Ll]ocation: //p')
	code=$(sed -n 's/.*[?&]code=\([^&]*\).*/\1/p' <<< "$location")
	if [ -z "$code" ] || [[ "$location" != *"state=$state"* ]]; then
		echo "start.sh: sign-in gave no code for our state: $location" >&2
		exit 1
	fi
	mkdir -p "$(dirname "$TOKENS")"
	curl -sf "$LANBERIX_PLATFORM_URL/oauth/v2/token?$CLIENT&grant_type=authorization_code&redirect_uri=$REDIRECT&code=$code" > "$TOKENS.new"
	mv "$TOKENS.new" "$TOKENS"
	echo "start.sh: signed in through the stand-in; tokens in $TOKENS"
fi

RUN=(env MONO_IOMAP=all mono "$PROGRAM" "$@")
[ -n "${DISPLAY:-}" ] || RUN=(xvfb-run -a "${RUN[@]}")
"${RUN[@]}"
