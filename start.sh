#!/usr/bin/env bash
# Starts the game under the Silverlight stand-in, with the score server stand-in serving a copy of its seed table
# (or the folder given as the first argument). Host commands are read from standard input, one a line (README).
set -e
cd "$(dirname "$0")"
for project in TileGame/TileGame.csproj stubs/ScoreServer/ScoreServer.csproj; do
  log=$(dotnet build "$project" -nologo -v q 2>&1) || { echo "$log" >&2; exit 1; }
done
store=${1:-$(mktemp -d)}
[ -f "$store/Store/SilverRunner.xml" ] || cp -r stubs/ScoreServer/Store "$store/"
port=$(grep -o '127.0.0.1:[0-9]*' TileGame/src/ServiceReferences.ClientConfig | cut -d: -f2)
dotnet stubs/ScoreServer/bin/Debug/net10.0/ScoreServer.dll "$port" "$store" > /dev/null &
server=$!
trap 'kill $server' EXIT
for i in $(seq 50); do (exec 3<>/dev/tcp/127.0.0.1/$port) 2>/dev/null && break; sleep 0.1; done
dotnet TileGame/bin/Debug/net10.0/TileGame.dll
