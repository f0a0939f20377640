#!/usr/bin/env bash
# Builds everything and runs the tests under Mono and Xvfb against the database of db/pg.sh start.
set -euo pipefail
cd "$(dirname "$0")"
export MONO_IOMAP=all
export BROWSER=true   # the system viewer that View opens (xdg-open) does nothing here
dotnet build -nologo -v q tests/Tests.csproj
dotnet build -nologo -v q examples/Host/Host.csproj
packages=$(dotnet nuget locals global-packages -l | sed 's/^global-packages: *//')
runner="$packages/xunit.runner.console/2.9.3/tools/net48/xunit.console.exe"
xvfb-run -a mono "$runner" tests/bin/Debug/net48/CustomReportsInt.Tests.dll -parallel none -noshadow "$@"
