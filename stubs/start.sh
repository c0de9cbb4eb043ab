#!/bin/sh
# Starts eCDFCompta under Mono on the sample data (made once by stubs/sample/make.sh in
# $ECDF_SAMPLE_DIR, /tmp/ecdfcompta-sample by default). --server reads the accounting data
# through the server mode (TypeBD=2); other arguments, as /CODEDOS=SOC1 /OPTLANG=3, are passed on.
set -e
here=$(cd "$(dirname "$0")" && pwd)
dir=${ECDF_SAMPLE_DIR:-${TMPDIR:-/tmp}/ecdfcompta-sample}
exe=$here/../src/bin/Debug/net48/eCDFCompta.exe
[ -d "$dir" ] || sh "$here/sample/make.sh" "$dir"
[ -f "$exe" ] || dotnet build "$here/../src" >&2
ini=$dir/eCDFAccess.ini
if [ "$1" = "--server" ]; then
    shift
    ini=$dir/eCDFServeur.ini
    export HFSQL_SERVER_DIR="$dir/server"
    set -- /COMMUSR=admin /DATAUSR=admin /COMMPWD=secret /DATAPWD=secret "$@"
fi
exec mono "$exe" /INIPATH="$ini" /COMMWDD="$dir/IGECOMMUN.wdd" /DATAWDD="$dir/IGEDATA.wdd" \
    /PATHMDB="$dir/mdb" /HISTOMDB="$dir/histo/eCDFHisto.mdb" /DESTDIR="$dir/dest" "$@"
