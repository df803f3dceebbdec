#!/usr/bin/env bash
# Starts RabbitMQ when it isn't running, the stand-in program (sign-in service on
# http://localhost:5081 and the access control engine on the bus) and the API on
# http://localhost:5080. Ctrl+C stops both programs.
set -euo pipefail
cd "$(dirname "$0")/.."
bash scripts/rabbitmq.sh
dotnet build Ixdalin.Ams.slnx -v q -nologo
dotnet run --no-build --project stubs/Ixdalin.StandIn &
standin=$!
trap 'kill $standin 2>/dev/null' EXIT
cd src
dotnet run --no-build
