#!/bin/bash
# Loads a test database on the local MariaDB, starts ./start.sh and asks the page in its three request forms.
cd "$(dirname "$0")/.."
mariadb -e "DROP DATABASE IF EXISTS icm_test; CREATE DATABASE icm_test;
    CREATE USER IF NOT EXISTS icm@'127.0.0.1' IDENTIFIED BY 'secret'; GRANT ALL ON icm_test.* TO icm@'127.0.0.1';
    CREATE USER IF NOT EXISTS icm2@'127.0.0.1' IDENTIFIED BY 'a;b'; GRANT ALL ON icm_test.* TO icm2@'127.0.0.1'" || exit 1
mariadb icm_test < db/InternalChatMessages.sql || exit 1
mariadb icm_test -e "INSERT INTO InternalChatMessages VALUES (1,'A',0,100,5,1,'Old',3,'old'),
    (2,'B',0,200,5,1,'Hi',8,'hi there'), (3,'C',0,300,5,2,'Yo',2,'yo'), (4,'D',0,400,5,3,'No',2,'no')"
rm -rf src/App_Data
setsid ./start.sh > /tmp/internalchatmessages-start.log 2>&1 & pid=$!
url=http://127.0.0.1:8080/FrontEnd/InternalChatMessages.aspx
for i in $(seq 300); do curl -sf -o /dev/null $url && break; kill -0 $pid && sleep 1 || break; done
db="DBIP=127.0.0.1&DBName=icm_test&DBUID=icm&DBPWD=secret"
pass=0 fail=0
check() { if [ "$2" == "$3" ]; then pass=$((pass + 1)); else fail=$((fail + 1)); echo "FAIL $1: [$2]"; fi; }
ask() { curl -s -G $url "$@"; }
log() { cat src/App_Data/$1.log 2>/dev/null; }

check plain "$(ask -d "$db&UserList=1,2&TimeStamp=150")" $'2|B|0|200|5|1|Hi|8|hi there|\r\n3|C|0|300|5|2|Yo|2|yo|'
check base64 "$(ask -d type=1 --data-urlencode "enct=$(printf %s "$db&UserList=3&TimeStamp=0&colsep=;" | base64 -w0)")" '4;D;0;400;5;3;No;2;no;'
key=$(printf %s "$(grep -o 'value="[^"]*"' src/Web.config | cut -d'"' -f2)" | md5sum | cut -c1-32)
enct=$(printf %s "$db&UserList=1&TimeStamp=150" | openssl enc -des-ede -K $key -nosalt -base64 -A)
check tripledes "$(ask -d type=2 --data-urlencode "enct=$enct")" '2|B|0|200|5|1|Hi|8|hi there|'
check masked "$(log ErrorLog | grep -o 'DBPWD=[^&]*' | sort -u)" 'DBPWD=****'
check no-row "$(ask -d "$db&UserList=9&TimeStamp=0")" 'No record found'
check semicolon-password "$(ask -d "DBIP=127.0.0.1&DBName=icm_test&DBUID=icm2&UserList=3&TimeStamp=0" --data-urlencode 'DBPWD=a;b')" '4|D|0|400|5|3|No|2|no|'
check plain-text "$(curl -s -o /dev/null -w '%{content_type}' $url)" text/plain
check wrong-password "$(ask -d "${db/secret/wrong}&UserList=1&TimeStamp=0")$(log FE | grep -c 'Access denied')" 1
check not-base64 "$(ask -d type=2 -d enct=@@)$(log FE | grep -c FormatException)" 1

kill -- -$pid
echo "$pass passed, $fail failed"
[ $fail == 0 ]
