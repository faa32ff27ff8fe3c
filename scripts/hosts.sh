#!/usr/bin/env bash
# Starts and stops the hosts the program needs on this machine: MariaDB (own data folder under
# .hosts/, no system service), the SQL Server stand-in and, when built, the SMS gateway stand-in.
#   scripts/hosts.sh start   start them (nothing that already runs is started twice)
#   scripts/hosts.sh stop    stop what start started
#   source scripts/hosts.sh env   set NTLM_USER_FILE in the calling shell (Windows login of the Mono clients)
# Build first (dotnet build); this script builds nothing.
# Settings (environment): MARIADB_PORT (3407), SQLSTANDIN_PORT (14330), SMS_URL (http://127.0.0.1:8089).

ROOT="$(cd "$(dirname "${BASH_SOURCE[0]}")/.." && pwd)"
H="$ROOT/.hosts"
MARIADB_PORT="${MARIADB_PORT:-3407}"
SQLSTANDIN_PORT="${SQLSTANDIN_PORT:-14330}"
SMS_URL="${SMS_URL:-http://127.0.0.1:8089}"
SQL_DLL="$ROOT/stubs/SqlServerStandIn/bin/SqlServerStandIn.dll"
SMS_DLL="$ROOT/stubs/SmsGateway/bin/SmsGateway.dll"

if [ "${1:-}" = env ]; then
    export NTLM_USER_FILE="$H/ntlm_user"
    return 0 2>/dev/null || { echo "export NTLM_USER_FILE=$H/ntlm_user"; exit 0; }
fi
set -u

running() { [ -f "$H/$1.pid" ] && kill -0 "$(cat "$H/$1.pid")" 2>/dev/null; }

wait_port() { # host port seconds
    for _ in $(seq 1 $(( $3 * 5 ))); do
        (exec 3<>"/dev/tcp/$1/$2") 2>/dev/null && return 0
        sleep 0.2
    done
    return 1
}

start_mariadb() {
    running mariadb && return 0
    mkdir -p "$H"
    if [ ! -d "$H/mariadb/mysql" ]; then
        mariadb-install-db --no-defaults --datadir="$H/mariadb" --user="$(id -un)" \
            --auth-root-authentication-method=normal --skip-test-db >"$H/mariadb-install.log" 2>&1 \
            || { echo "mariadb-install-db failed, see $H/mariadb-install.log" >&2; return 1; }
    fi
    nohup mariadbd --no-defaults --datadir="$H/mariadb" --user="$(id -un)" \
        --bind-address=127.0.0.1 --port="$MARIADB_PORT" --socket="$H/mariadb.sock" \
        --pid-file="$H/mariadb.pid" --log-error="$H/mariadb.log" \
        --lower-case-table-names=1 --character-set-server=utf8mb4 --collation-server=utf8mb4_unicode_ci \
        --secure-file-priv=/ --skip-name-resolve=0 --max-allowed-packet=256M >/dev/null 2>&1 &
    for _ in $(seq 1 150); do
        mariadb --no-defaults --socket="$H/mariadb.sock" -uroot -e "select 1" >/dev/null 2>&1 && break
        sleep 0.2
    done
    mariadb --no-defaults --socket="$H/mariadb.sock" -uroot -e "select 1" >/dev/null 2>&1 \
        || { echo "MariaDB did not start, see $H/mariadb.log" >&2; return 1; }
    # The stand-in reaches MariaDB over TCP as root without password; anonymous users would hide others.
    mariadb --no-defaults --socket="$H/mariadb.sock" -uroot -e "
        DELETE FROM mysql.global_priv WHERE User='';
        CREATE USER IF NOT EXISTS 'root'@'127.0.0.1';
        GRANT ALL PRIVILEGES ON *.* TO 'root'@'127.0.0.1' WITH GRANT OPTION;
        FLUSH PRIVILEGES;"
}

start_dll() { # name dll args...
    local name="$1" dll="$2"; shift 2
    running "$name" && return 0
    [ -f "$dll" ] || { echo "$name: $dll not built, not started" >&2; return 0; }
    nohup dotnet "$dll" "$@" >"$H/$name.log" 2>&1 &
    echo $! >"$H/$name.pid"
}

case "${1:-}" in
start)
    start_mariadb || exit 1
    printf 'WORKGROUP:%s:standin\n' "$(id -un)" >"$H/ntlm_user"
    [ -f "$SQL_DLL" ] || { echo "$SQL_DLL is not built (dotnet build stubs/SqlServerStandIn)" >&2; exit 1; }
    start_dll sqlstandin "$SQL_DLL" --port "$SQLSTANDIN_PORT" --mariadb-port "$MARIADB_PORT"
    if [ -f "$H/sqlstandin.pid" ] && ! wait_port 127.0.0.1 "$SQLSTANDIN_PORT" 30; then
        echo "SQL Server stand-in did not start, see $H/sqlstandin.log" >&2; exit 1
    fi
    start_dll smsgateway "$SMS_DLL" --urls "$SMS_URL" --data "$H/sms"
    echo "MariaDB 127.0.0.1:$MARIADB_PORT (socket $H/mariadb.sock), SQL Server stand-in 127.0.0.1:$SQLSTANDIN_PORT (.\\sqlexpress)"
    echo "Mono clients using Integrated Security need: export NTLM_USER_FILE=$H/ntlm_user   (or: source scripts/hosts.sh env)"
    ;;
stop)
    for name in smsgateway sqlstandin mariadb; do
        if running "$name"; then
            pid="$(cat "$H/$name.pid")"
            kill "$pid" 2>/dev/null
            for _ in $(seq 1 100); do kill -0 "$pid" 2>/dev/null || break; sleep 0.2; done
            kill -9 "$pid" 2>/dev/null
        fi
        rm -f "$H/$name.pid"
    done
    ;;
*)
    echo "usage: $0 start|stop   (source $0 env: set NTLM_USER_FILE)" >&2; exit 2 ;;
esac
