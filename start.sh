#!/usr/bin/env bash
# Starts the challan site on http://127.0.0.1:8080/: MariaDB (database loaded from db/), the site
# built into src/bin/, the Mono FastCGI server and nginx. Run it again to restart the site.
set -e
cd "$(dirname "$0")"
root=$(pwd)

if ! mariadb-admin ping >/dev/null 2>&1; then
  mkdir -p /run/mysqld && chown mysql:mysql /run/mysqld
  (mysqld_safe >/tmp/challan-mysqld.log 2>&1 &)
  for i in $(seq 60); do mariadb-admin ping >/dev/null 2>&1 && break; sleep 1; done
fi
mariadb -e "CREATE DATABASE IF NOT EXISTS challandb;
  CREATE USER IF NOT EXISTS 'challan'@'127.0.0.1' IDENTIFIED BY 'challan';
  GRANT ALL ON challandb.* TO 'challan'@'127.0.0.1';"
mariadb challandb < db/schema.sql
mariadb challandb < db/sample.sql

dotnet build src -nologo -v q

pkill -f fastcgi-mono-server4 || true
pkill -f challan-nginx.conf || true
sleep 1
(fastcgi-mono-server4 /applications=/:"$root/src" /socket=tcp:127.0.0.1:9000 >/tmp/challan-fastcgi.log 2>&1 &)
cat > /tmp/challan-nginx.conf <<CONF
pid /tmp/challan-nginx.pid;
error_log /tmp/challan-nginx-error.log;
events {}
http {
  access_log off;
  client_body_temp_path /tmp/challan-nginx-body;
  fastcgi_temp_path /tmp/challan-nginx-fastcgi;
  server {
    listen 127.0.0.1:8080;
    root $root/src;
    location / {
      fastcgi_pass 127.0.0.1:9000;
      include /etc/nginx/fastcgi_params;
      fastcgi_param PATH_INFO "";
      fastcgi_param SCRIPT_FILENAME \$document_root\$fastcgi_script_name;
    }
  }
}
CONF
nginx -c /tmp/challan-nginx.conf

# The first request of each page compiles it.
for page in frmLogin.aspx frmChallanList.aspx frmChallanMaster.aspx; do
  for i in $(seq 120); do curl -sf -o /dev/null "http://127.0.0.1:8080/$page" && break; sleep 1; done
done
echo "The site answers on http://127.0.0.1:8080/frmLogin.aspx"
