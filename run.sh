#!/usr/bin/env bash
# Starts the highscore server stand-in and the game from the game's folder; the game's highscore
# workers are pointed at the stand-in through HIGHSCORE_URL.
set -e
here=$(cd "$(dirname "$0")" && pwd)
dotnet build "$here/Limit.csproj" -c Release -nologo -v q
dotnet build "$here/stubs/Highscores/Highscores.csproj" -c Release -nologo -v q
port=${HIGHSCORE_PORT:-8642}
mono "$here/stubs/Highscores/bin/Release/net48/Highscores.exe" "$port" &
server=$!
trap 'kill $server' EXIT
export HIGHSCORE_URL="http://127.0.0.1:$port/"
cd "$here/bin/Release/net48"
if [ -n "$DISPLAY" ]; then mono Limit.exe "$@"; else xvfb-run -a mono Limit.exe "$@"; fi
