#!/usr/bin/env bash
# Starts MariaDB when it is not running, then makes the database, its user (evvolix/evvolix, the one
# App.config names) and the tables from db/schema.sql when they are missing. Run as root.
# Usage: db/setup.sh [database]   (default: evvolix)
set -euo pipefail
db=${1:-evvolix}
here=$(cd "$(dirname "$0")" && pwd)
if ! mysqladmin ping --silent >/dev/null 2>&1; then
  service mariadb start >/dev/null 2>&1 || service mysql start >/dev/null
  for _ in $(seq 30); do mysqladmin ping --silent >/dev/null 2>&1 && break; sleep 1; done
fi
mysql -u root <<SQL
CREATE DATABASE IF NOT EXISTS \`$db\`;
CREATE USER IF NOT EXISTS 'evvolix'@'localhost' IDENTIFIED BY 'evvolix';
CREATE USER IF NOT EXISTS 'evvolix'@'127.0.0.1' IDENTIFIED BY 'evvolix';
GRANT ALL ON \`$db\`.* TO 'evvolix'@'localhost';
GRANT ALL ON \`$db\`.* TO 'evvolix'@'127.0.0.1';
SQL
mysql -u root "$db" < "$here/schema.sql"
