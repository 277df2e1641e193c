#!/usr/bin/env bash
# Builds the service, starts it with start.sh, runs the tests in tests/ against it, and stops it again.
set -e
here=$(cd "$(dirname "$0")" && pwd)
dotnet build "$here/src" -nologo -v q
"$here/start.sh"
trap '"$here/start.sh" stop' EXIT
dotnet test "$here/tests" -nologo
