#!/usr/bin/env bash
# Starts everything (scripts/start.sh), runs the tests against the started site, then stops what it started.
set -uo pipefail
cd "$(dirname "$0")/.."
trap 'bash scripts/stop.sh' EXIT
bash scripts/start.sh || exit 1
dotnet test tests -nologo
