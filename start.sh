#!/usr/bin/env bash
# Starts the billing stand-in (stubs/BillingStandIn) on 127.0.0.1:5081, the SMTP stand-in
# (stubs/SmtpStandIn) on 127.0.0.1:2525, then the gateway on 127.0.0.1:5080; Ctrl+C stops all three.
# SSL_CERT_FILE makes the gateway trust the SMTP stand-in's self-signed certificate.
set -euo pipefail
cd "$(dirname "$0")"
dotnet build BPMSGateway.slnx
trap 'kill $(jobs -p) 2>/dev/null' EXIT
dotnet stubs/BillingStandIn/bin/Debug/net10.0/BillingStandIn.dll --urls http://127.0.0.1:5081 &
dotnet stubs/SmtpStandIn/bin/Debug/net10.0/SmtpStandIn.dll 2525 mailer mailer-pass stubs/SmtpStandIn/mail &
SSL_CERT_FILE="$PWD/stubs/SmtpStandIn/localhost.pem" dotnet run --no-build --project BPMSGateway.WebApi
