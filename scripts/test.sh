#!/bin/sh
# En una máquina Debian limpia: instala lo que falte, inicia MariaDB, compila y corre las pruebas
# bajo Xvfb.
set -e
cd "$(dirname "$0")/.."
faltan=""
for paquete in mono-devel xvfb libgdiplus mariadb-server python3; do
    dpkg -s $paquete >/dev/null 2>&1 || faltan="$faltan $paquete"
done
if [ -n "$faltan" ]; then
    apt-get update -q && DEBIAN_FRONTEND=noninteractive apt-get install -y -q $faltan
fi
scripts/db.sh
scripts/impresora.sh
dotnet build tests/ObnoRen.Tests
export LANG=es_AR.UTF-8 MONO_IOMAP=all
# The console runner sits beside the program (see tests/ObnoRen.Tests/ObnoRen.Tests.csproj).
cd tests/ObnoRen.Tests/bin/Debug/net48
xvfb-run -a mono xunit.console.exe ObnoRen.Tests.dll -parallel none
