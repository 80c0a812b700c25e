#!/usr/bin/env bash
# Builds every project of the solution and runs all tests under Mono (Xvfb gives WinForms a display).
set -euo pipefail
cd "$(dirname "$0")"
export MONO_IOMAP=all
dotnet build AutodeskFactory.sln -c Debug -nologo -v q
runner=$(ls -d "${NUGET_PACKAGES:-$HOME/.nuget/packages}"/xunit.runner.console/2.9.3/tools/net48)/xunit.console.exe
xvfb-run -a mono "$runner" tests/Autodesk.Factory.Tests/bin/Debug/net48/Autodesk.Factory.Tests.dll -noshadow
