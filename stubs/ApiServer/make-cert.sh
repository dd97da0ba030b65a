#!/bin/sh
# Stands in for the vendor API's public TLS certificate: a throwaway CA (DIR/ca.crt, trusted for Mono
# with cert-sync --user) and a server cert for the API host names as DIR/server.pfx (empty password).
set -e
D=${1:?usage: make-cert.sh DIR}
mkdir -p "$D" && cd "$D"
if [ ! -f ca.crt ] || [ ! -f server.pfx ]; then
    openssl req -x509 -newkey rsa:2048 -nodes -days 3650 -subj "/CN=SC API stand-in CA $(date +%s%N)" -keyout ca.key -out ca.crt 2>/dev/null
    openssl req -newkey rsa:2048 -nodes -subj "/CN=client.sc.service.example" -keyout server.key -out server.csr 2>/dev/null
    printf 'subjectAltName=DNS:client.sc.service.example,DNS:client-eu.sc.service.example,DNS:client-staging.sc.service.example\nextendedKeyUsage=serverAuth\n' > server.ext
    openssl x509 -req -days 825 -in server.csr -CA ca.crt -CAkey ca.key -CAcreateserial -extfile server.ext -out server.crt 2>/dev/null
    openssl pkcs12 -export -keypbe PBE-SHA1-3DES -certpbe PBE-SHA1-3DES -macalg sha1 -passout pass: -inkey server.key -in server.crt -out server.pfx
fi
cert-sync --user ca.crt >/dev/null
