#!/bin/sh
# Stand-in for the suite's SQL Server: starts Debian's PostgreSQL 15 and makes the role and the
# database that the connection string of src/LOCALSETTINGS.INI names.
set -e
settings=$(grep '^ConnectionString=' "$(dirname "$0")/../src/LOCALSETTINGS.INI")
get() { echo "$settings" | sed -n "s/.*[=;]$1=\([^;]*\).*/\1/p"; }
database=$(get Database); user=$(get Username); password=$(get Password)
pg_ctlcluster 15 main status >/dev/null || pg_ctlcluster 15 main start
sql() { su postgres -c "psql -q -tA -v user=$user -v password=$password -v database=$database" ; }
echo "SELECT 1 FROM pg_roles WHERE rolname = :'user'" | sql | grep -q 1 ||
	echo "CREATE ROLE :\"user\" LOGIN PASSWORD :'password'" | sql
echo "SELECT 1 FROM pg_database WHERE datname = :'database'" | sql | grep -q 1 ||
	echo "CREATE DATABASE :\"database\" OWNER :\"user\"" | sql
