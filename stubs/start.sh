#!/bin/sh
# Builds SkyScheduler and starts it with this machine's stand-ins wired in: the macro runner's
# path in the registry value that Form1 reads, and the Task Scheduler console on PATH.
set -e
stubs="$(cd "$(dirname "$0")" && pwd)"
dotnet build "$stubs/../src/SkyScheduler.csproj" -v q -nologo
csharp -e "Microsoft.Win32.Registry.SetValue(@\"HKEY_LOCAL_MACHINE\\SOFTWARE\\EAST\\SkyLink\", \"ExePath\", \"$stubs/skylink\");"
cd "$stubs/../src/bin/Debug/net48"
PATH="$stubs:$PATH" exec mono SkyScheduler.exe
