#!/bin/sh
# Mono imprime por CUPS y sin impresora no abre la vista previa ("No printers are installed"):
# instala CUPS con cups-pdf si faltan, inicia el servidor y deja la impresora PDF como
# predeterminada (lo impreso queda como PDF en ~/PDF).
set -e
if ! dpkg -s cups printer-driver-cups-pdf >/dev/null 2>&1; then
    apt-get update -q && DEBIAN_FRONTEND=noninteractive apt-get install -y -q cups printer-driver-cups-pdf
fi
if ! LC_ALL=C lpstat -r | grep -q "is running"; then
    cupsd
    for i in 1 2 3 4 5 6 7 8 9 10; do LC_ALL=C lpstat -r | grep -q "is running" && break; sleep 1; done
fi
if ! lpstat -d 2>/dev/null | grep -q PDF; then
    lpadmin -p PDF -v cups-pdf:/ -E -P /usr/share/ppd/cups-pdf/CUPS-PDF_opt.ppd
    lpadmin -d PDF
fi
