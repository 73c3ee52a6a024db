#!/usr/bin/env bash
# Stops, by their process ids, what scripts/start.sh started.
cd "$(dirname "$0")/.."
for name in nginx fastcgi postgres; do
    if [ -f run/$name.pid ]; then
        kill "$(head -1 run/$name.pid)" 2>/dev/null
        rm -f run/$name.pid
    fi
done
exit 0
