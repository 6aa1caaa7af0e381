#!/bin/sh
# Compila e inicia el programa contra la base HOTEL local (con la pantalla de DISPLAY, o Xvfb si no hay).
set -e
cd "$(dirname "$0")/.."
scripts/db.sh
# Servidor SMTP local (ver README): si el puerto 2525 ya está tomado, este sale solo.
mkdir -p "${TMPDIR:-/tmp}/correo"
python3 -u -m smtpd -n -c DebuggingServer 127.0.0.1:2525 >> "${TMPDIR:-/tmp}/correo/correos.txt" 2>/dev/null </dev/null &
scripts/impresora.sh
dotnet build src/ObnoRen.csproj
export LANG=es_AR.UTF-8 MONO_IOMAP=all
cd src/bin/Debug/net48
if [ -n "$DISPLAY" ]; then mono ObnoRen.exe; else xvfb-run -a mono ObnoRen.exe; fi
