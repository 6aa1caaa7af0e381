#!/bin/sh
# Compila e inicia el programa contra la base HOTEL local (con la pantalla de DISPLAY, o Xvfb si no hay).
set -e
cd "$(dirname "$0")/.."
scripts/db.sh
scripts/impresora.sh
dotnet build src/ObnoRen.csproj
export LANG=es_AR.UTF-8 MONO_IOMAP=all
cd src/bin/Debug/net48
if [ -n "$DISPLAY" ]; then mono ObnoRen.exe; else xvfb-run -a mono ObnoRen.exe; fi
