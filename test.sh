#!/usr/bin/env bash
# Builds every project of LANRITRO.sln and runs every test: the net10.0 tests with dotnet test,
# the net48 tests with xunit.runner.console under Mono and Xvfb.
set -euo pipefail
cd "$(dirname "$0")"
dotnet build LANRITRO.sln
dotnet test tests/LANRITRO.Tests/LANRITRO.Tests.csproj --no-build
dotnet test tests/LANRITRO.Wpf.Tests/LANRITRO.Wpf.Tests.csproj --no-build
runner="${NUGET_PACKAGES:-$HOME/.nuget/packages}/xunit.runner.console/2.9.3/tools/net48/xunit.console.exe"
for tests in tests/*/bin/Debug/net48/*.Tests.dll; do
    MONO_IOMAP=all xvfb-run -a mono "$runner" "$tests"
done
