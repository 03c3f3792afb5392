#!/usr/bin/env bash
# Installs MariaDB if missing, starts it on 127.0.0.1:3306 and loads the family hub's schema into database
# atool_hub for user atool (password atool): MySqlAccLib's default connection string.
set -e
cd "$(dirname "$0")/../.."
if ! command -v mariadbd >/dev/null 2>&1 && ! command -v mysqld >/dev/null 2>&1; then
  apt-get update
  DEBIAN_FRONTEND=noninteractive apt-get install -y mariadb-server
fi
if ! mysqladmin --protocol=socket -uroot status >/dev/null 2>&1; then
  mkdir -p /run/mysqld && chown mysql:mysql /run/mysqld
  (mysqld_safe --bind-address=127.0.0.1 --port=3306 >/dev/null 2>&1 &)
  for _ in $(seq 1 30); do mysqladmin --protocol=socket -uroot status >/dev/null 2>&1 && break; sleep 1; done
fi
mysql --protocol=socket -uroot <<'SQL'
CREATE DATABASE IF NOT EXISTS atool_hub CHARACTER SET utf8mb4;
CREATE USER IF NOT EXISTS 'atool'@'127.0.0.1' IDENTIFIED BY 'atool';
CREATE USER IF NOT EXISTS 'atool'@'localhost' IDENTIFIED BY 'atool';
GRANT ALL ON atool_hub.* TO 'atool'@'127.0.0.1';
GRANT ALL ON atool_hub.* TO 'atool'@'localhost';
SQL
mysql --protocol=socket -uroot atool_hub < 002_Ads/Resources/FamilyHub/schema.sql
