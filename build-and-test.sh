#!/usr/bin/env bash
# Builds the whole solution and the modem-line stand-in of stubs/, then runs the tests under Mono and Xvfb.
set -euo pipefail
cd "$(dirname "$0")"

dotnet build SPTDeviceManager.sln
mkdir -p stubs/bin
gcc -shared -fPIC -Wall -o stubs/bin/libmodemlines.so stubs/modemlines.c -ldl

# MONO_IOMAP=all: the code names its files appPath + "\\" + name, which Mono's XmlDocument.Load reads only with it
export MONO_IOMAP=all
export LD_PRELOAD="$PWD/stubs/bin/libmodemlines.so"
timeout 1200 xvfb-run -a dotnet test tests/SPTDeviceManager.Tests --no-build
