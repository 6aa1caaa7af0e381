#!/bin/sh
# Instala MariaDB si falta, lo inicia y crea la base HOTEL con src/Hotel.sql y src/Predefinido.sql.
# Con "nueva" borra la base existente y la vuelve a crear. El usuario hotel (sin clave) es el del
# fichero de conección; también puede crear las bases HOTEL_… de las pruebas.
set -e
cd "$(dirname "$0")/.."
if ! command -v mariadbd >/dev/null 2>&1; then
    apt-get update -q && DEBIAN_FRONTEND=noninteractive apt-get install -y -q mariadb-server
fi
mysqladmin ping >/dev/null 2>&1 || service mariadb start
[ "$1" = "nueva" ] && mysql -e "DROP DATABASE IF EXISTS HOTEL"
if ! mysql -e "USE HOTEL" 2>/dev/null; then
    mysql -e "CREATE DATABASE HOTEL CHARACTER SET utf8mb4 COLLATE utf8mb4_spanish_ci"
    mysql HOTEL < src/Hotel.sql
    mysql HOTEL < src/Predefinido.sql
fi
for host in localhost 127.0.0.1; do
    mysql -e "CREATE USER IF NOT EXISTS 'hotel'@'$host' IDENTIFIED BY '';
        GRANT ALL ON \`HOTEL%\`.* TO 'hotel'@'$host';"
done
