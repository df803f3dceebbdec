#!/usr/bin/env bash
# Installs RabbitMQ from Debian's packages when it is missing and starts it when it isn't running.
set -euo pipefail
if ! command -v rabbitmq-server >/dev/null 2>&1; then
  apt-get update
  DEBIAN_FRONTEND=noninteractive apt-get install -y rabbitmq-server
fi
if ! rabbitmqctl -q status >/dev/null 2>&1; then
  rabbitmq-server -detached
  # The detached node takes a few seconds to register before await_startup can reach it.
  for _ in $(seq 1 60); do
    rabbitmqctl -q status >/dev/null 2>&1 && break
    sleep 1
  done
fi
rabbitmqctl -q await_startup
