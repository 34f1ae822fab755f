#!/bin/bash
# Builds the solution, starts the SQL Server stand-in and the site on a fresh data file (site on
# 127.0.0.1:8081, stand-in on 14330), runs the xunit tests under mono and stops what it started.
set -e
cd "$(dirname "$0")"
dotnet build VELDATIX.slnx -nologo -v q
TMP=$(mktemp -d)
PORT=8081 DB_PORT=14330 FCGI_PORT=9001 DATA=$TMP/test.db SITE=$TMP/site NOBUILD=1 ./start.sh > "$TMP/site.log" 2>&1 &
SITE_PID=$!
for i in $(seq 180); do grep -q "^VELDATIX:" "$TMP/site.log" && break; sleep 1; done
export VELDATIX_URL=http://127.0.0.1:8081/
RUNNER=$(dotnet nuget locals global-packages -l | sed 's/^[^:]*: *//')/xunit.runner.console/2.9.3/tools/net48/xunit.console.exe
set +e
MONO_IOMAP=all mono "$RUNNER" tests/bin/Debug/net48/Tests.dll -parallel none -xml "$TMP/results.xml" "$@"
rc=$?
kill $SITE_PID; wait $SITE_PID 2>/dev/null
[ $rc = 0 ] || tail -30 "$TMP/site.log"
python3 -c "
import sys, xml.etree.ElementTree as T
a = T.parse(sys.argv[1]).getroot().find('assembly')
print(f\"{int(a.get('passed'))} passed, {int(a.get('failed')) + int(a.get('errors', 0))} failed, {a.get('skipped')} skipped\")" "$TMP/results.xml" || rc=1
exit $rc
