#!/usr/bin/env bash
# Runs the tests against a throwaway PostgreSQL server, which the Oracle client stand-in
# (stubs/Oracle.DataAccess) talks to. The server is stopped and removed whatever the result.
set -u
cd "$(dirname "$0")/.."

pgbin() { ls -d /usr/lib/postgresql/*/bin 2>/dev/null | sort -V | tail -n 1; }
bin=$(pgbin)
if [ -z "$bin" ]; then
    apt-get install -y postgresql >/dev/null 2>&1 || { apt-get update >/dev/null && apt-get install -y postgresql >/dev/null; }
    bin=$(pgbin)
fi

# initdb refuses root: as root the server runs as the user postgres
as_postgres() {
    if [ "$(id -u)" = 0 ]; then runuser -u postgres -- "$@"; else "$@"; fi
}

data=$(mktemp -d)
[ "$(id -u)" = 0 ] && chown postgres "$data"
cleanup() {
    as_postgres "$bin/pg_ctl" -D "$data/db" -m immediate stop >/dev/null 2>&1
    rm -rf "$data"
}
trap cleanup EXIT

password=$(head -c 16 /dev/urandom | od -An -tx1 | tr -d ' \n')
port=$(python3 -c 'import socket; s = socket.socket(); s.bind(("127.0.0.1", 0)); print(s.getsockname()[1])')
as_postgres sh -c "echo '$password' > '$data/password'"
as_postgres "$bin/initdb" -D "$data/db" -U fto --auth=scram-sha-256 --pwfile="$data/password" >/dev/null || exit 1
as_postgres "$bin/pg_ctl" -D "$data/db" -l "$data/server.log" -w \
    -o "-c listen_addresses=127.0.0.1 -p $port -k $data" start >/dev/null || { cat "$data/server.log"; exit 1; }

export FTO_TEST_DATASOURCE="127.0.0.1:$port/postgres"
export FTO_TEST_USER=fto
export FTO_TEST_PASSWORD="$password"
dotnet test tests/FileToOracle.Tests
