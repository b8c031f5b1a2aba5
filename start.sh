#!/usr/bin/env bash
# Starts the billing stand-in (stubs/BillingStandIn) on 127.0.0.1:5081, then the gateway on
# 127.0.0.1:5080; Ctrl+C stops both.
set -euo pipefail
cd "$(dirname "$0")"
dotnet build BPMSGateway.slnx
trap 'kill $(jobs -p) 2>/dev/null' EXIT
dotnet stubs/BillingStandIn/bin/Debug/net10.0/BillingStandIn.dll --urls http://127.0.0.1:5081 &
dotnet run --no-build --project BPMSGateway.WebApi
