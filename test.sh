#!/usr/bin/env bash
# Builds everything (the game, the stand-ins, the tests) and runs all tests under Mono and Xvfb.
set -e
here=$(cd "$(dirname "$0")" && pwd)
dotnet build "$here/tests/Limit.Tests/Limit.Tests.csproj" -c Release -nologo -v q
packages=${NUGET_PACKAGES:-$HOME/.nuget/packages}
cd "$here/tests/Limit.Tests/bin/Release/net48"
xvfb-run -a mono "$packages/xunit.runner.console/2.9.3/tools/net48/xunit.console.exe" Limit.Tests.dll -noshadow "$@"
