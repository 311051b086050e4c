#!/bin/bash
# Installs what is missing (Debian packages), builds IRIS, starts PostgreSQL and runs the tests under Mono.
set -e
cd "$(dirname "$0")"
. ./env.sh
install_missing
flock /tmp/iris-build.lock dotnet build tests/Iris.Tests/Iris.Tests.csproj -nologo -v q -clp:ErrorsOnly
start_postgres
mono "$HOME/.nuget/packages/xunit.runner.console/2.9.3/tools/net472/xunit.console.exe" tests/Iris.Tests/bin/Iris.Tests.dll -noshadow -parallel none | tee .test.log
status=${PIPESTATUS[0]}
sed -n 's/.*Total: \([0-9]*\), Errors: \([0-9]*\), Failed: \([0-9]*\), Skipped: \([0-9]*\).*/\1 \2 \3 \4/p' .test.log |
  awk '{ print $1 - $2 - $3 - $4 " passed, " $2 + $3 " failed, " $4 " skipped" }'
exit $status
