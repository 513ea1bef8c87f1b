#!/bin/bash
# Builds src/ and serves it at http://127.0.0.1:8080/ through nginx and the Mono FastCGI server.
cd "$(dirname "$0")"
dotnet build src -nologo -v q || exit 1
nginx -p "$PWD" -c "$PWD/nginx.conf" -g "daemon off;" &
exec fastcgi-mono-server4 /applications=/:"$PWD/src" /socket=tcp:127.0.0.1:9000
