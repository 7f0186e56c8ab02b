#!/usr/bin/env bash
# Starts the page with start.sh and checks its jobs over real HTTP requests.
cd "$(dirname "$0")/.."
./start.sh > /dev/null || { echo "0 passed, 1 failed"; exit 1; }
mysql disclaimer -e "TRUNCATE DisclaimerMessage;
  INSERT INTO DisclaimerMessage (sDisclaimerMessage) VALUES ('First message'), ('Second message');
  CREATE USER IF NOT EXISTS 'semicolon'@'127.0.0.1' IDENTIFIED BY 'Wave;Pwd1';
  GRANT EXECUTE ON disclaimer.* TO 'semicolon'@'127.0.0.1'"
rm -rf src/Logs
url=http://127.0.0.1:8080/FrontEnd_Disclaimer.aspx
db="DBIP=127.0.0.1&DBName=disclaimer&DBUID=wave&DBPWD=WavePwd1"
passed=0 failed=0
check() { # name, expected, actual
    if [ "$2" == "$3" ]; then passed=$((passed + 1)); else
        failed=$((failed + 1)); printf 'FAIL %s: expected %q, got %q\n' "$1" "$2" "$3"; fi
}
get() { curl -s -G "$url" "$@"; }

check "plain query string" $'First message\r\nSecond message' "$(get -d "$db")"
check "rows are served as text" text/plain "$(get -d "$db" -o /dev/null -w '%{content_type}')"
check "DBPWD holding ;" $'First message\r\nSecond message' \
    "$(get -d DBIP=127.0.0.1 -d DBName=disclaimer -d DBUID=semicolon --data-urlencode 'DBPWD=Wave;Pwd1')"
check "type=1 base64" "First message|Second message" \
    "$(get -d type=1 --data-urlencode "enct=$(printf '%s' "$db&rowsep=|" | base64 -w0)")"
key=$(sed -n 's/.*"WAVE_API_KEY" value="\([^"]*\)".*/\1/p' src/Web.config)
md5=$(printf '%s' "$key" | md5sum | cut -c1-32)
enct=$(printf '%s' "$db" | openssl enc -des-ede3 -nosalt -base64 -A -K "$md5${md5:0:16}")
check "type=2 TripleDES" $'First message\r\nSecond message' "$(get -d type=2 --data-urlencode "enct=$enct")"
check "parameter log masks DBPWD" "5 0" \
    "$(grep -c 'DBPWD=\*\*\*\*' src/Logs/ErrorLog.log) $(grep -c Pwd1 src/Logs/ErrorLog.log)"
check "wrong DBPWD gives empty body" "" "$(get -d "${db/WavePwd1/wrong}")"
check "failure is in the error log" 1 "$(grep -c 'Page_Load.*MySqlException' src/Logs/FE.log)"

echo "$passed passed, $failed failed"
[ "$failed" == 0 ]
