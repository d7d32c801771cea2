#!/bin/sh
# The start: builds the game if needed and runs the player under Mono.
# Usage: ./play.sh [--data DIR] [--seed N] [other player options]; commands are read from standard input.
cd "$(dirname "$0")"
OUT=player/bin/Debug/net48
if [ ! -f "$OUT/Player.exe" ] || [ -n "$(find src stubs player -name '*.cs' -newer "$OUT/Player.exe" 2>/dev/null | head -1)" ]; then
  dotnet build player/Player.csproj -v q -nologo >&2 || exit 1
fi
case " $* " in *" --data "*) exec mono "$OUT/Player.exe" "$@" ;; esac
exec mono "$OUT/Player.exe" --data save "$@"
