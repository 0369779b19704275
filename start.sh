#!/usr/bin/env bash
# Builds the solution, then starts the stand-in services and the server (http://127.0.0.1:5080).
# Ctrl-C stops both.
set -euo pipefail
cd "$(dirname "$0")"
dotnet build ParcelPrep.sln
export ASPNETCORE_ENVIRONMENT=Development
pids=()
trap 'kill "${pids[@]}" 2>/dev/null; wait' INT TERM EXIT
if [ -f stubs/StandInServices/StandInServices.csproj ]; then
    (cd stubs/StandInServices && exec dotnet run --no-build --no-launch-profile) &
    pids+=($!)
fi
(cd ParcelPrep.Web.Server && exec dotnet run --no-build --no-launch-profile) &
pids+=($!)
wait
