#!/usr/bin/env bash
# Builds the program, its stand-ins and the tests, then runs the tests under Mono on a new Xvfb
# display, as a fresh user (a new HOME with only its profile folders and the Run key: no trial
# files, no settings).
set -e
cd "$(dirname "$0")/.."
dotnet build tests/CALRODOR.Tests/CALRODOR.Tests.csproj -nologo -v:q
packages="$(dotnet nuget locals global-packages -l | sed 's/^global-packages: //')"
console="$packages/xunit.runner.console/2.9.3/tools/net48/xunit.console.exe"
export HOME="$(mktemp -d)"
mkdir -p "$HOME/.config" "$HOME/.local/share" "$HOME/.mono/registry/CurrentUser/software/microsoft/windows/currentversion/run"
export MONO_IOMAP=all MONO_MWF_SCALING=disable MONO_WINFORMS_XIM_STYLE=disabled
xvfb-run -a -s "-screen 0 1280x800x24" mono "$console" tests/CALRODOR.Tests/bin/CALRODOR.Tests.dll -parallel none -noshadow -appdomains denied -verbose "$@"
