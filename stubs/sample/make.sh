#!/bin/sh
# Makes the sample data in the folder given (emptied first), for stubs/start.sh and the tests:
#   eCDFAccess.ini, eCDFServeur.ini   database settings (INIPATH): files (1) or server (2)
#   IGECOMMUN.wdd, IGEDATA.wdd        empty analysis files (COMMWDD, DATAWDD)
#   commun/                           DBAccess: shared data, one folder a client
#   server/                           DBServer: the databases that HFSQL_SERVER_DIR serves
#   mdb/eCDFBDD-2020.MDB              eCDF structure (PATHMDB)
#   histo/eCDFHisto.mdb               history (HISTOMDB)
#   dest/                             destination of the eCDF files (DESTDIR)
# The databases are SQLite files, read through the OLE DB stand-in (stubs/OleDb).
set -e
sql=$(cd "$(dirname "$0")" && pwd)
dir=$1
[ -n "$dir" ] || { echo "usage: make.sh FOLDER" >&2; exit 2; }
rm -rf "$dir"
mkdir -p "$dir/commun/SOC1" "$dir/commun/SOC2" "$dir/server" "$dir/mdb" "$dir/histo" "$dir/dest"
dir=$(cd "$dir" && pwd)
: > "$dir/IGECOMMUN.wdd"
: > "$dir/IGEDATA.wdd"
cat > "$dir/eCDFAccess.ini" <<INI
[Commun]
TypeBD=1
Chemin=$dir/commun
[Data]
TypeBD=1
INI
cat > "$dir/eCDFServeur.ini" <<INI
[Commun]
TypeBD=2
Serveur=localhost
Port=4900
CommBD=IGECOMMUN
[Data]
TypeBD=2
Serveur=localhost
Port=4900
INI
sqlite3 "$dir/commun/IGECOMMUN.db" < "$sql/commun.sql"
for soc in SOC1 SOC2; do
    lower=$(echo $soc | tr A-Z a-z)
    cat "$sql/dossier.sql" "$sql/$lower.sql" | sqlite3 "$dir/commun/$soc/IGEDATA.db"
    cp "$dir/commun/$soc/IGEDATA.db" "$dir/server/DATA_$soc.db"
done
cp "$dir/commun/IGECOMMUN.db" "$dir/server/IGECOMMUN.db"
sqlite3 "$dir/mdb/eCDFBDD-2020.MDB" < "$sql/ecdf-2020.sql"
sqlite3 "$dir/histo/eCDFHisto.mdb" < "$sql/histo.sql"
