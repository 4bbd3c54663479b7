#!/usr/bin/env bash
# Compila si hace falta y arranca la API B2B sustituta (127.0.0.1:5081) y el anfitrión con el
# sitio de ejemplo (127.0.0.1:5080). Ctrl+C para los dos.
set -e
cd "$(dirname "$0")/.."
dotnet build Dalrazo.B2B.HtmlHelpers.sln -v quiet -nologo
trap 'kill $(jobs -p) 2>/dev/null' EXIT
mono stubs/ApiB2B/bin/Debug/net48/ApiB2B.exe 5081 &
mono stubs/Anfitrion/bin/Debug/net48/Anfitrion.exe ejemplo 5080 &
echo "Ejemplo en http://127.0.0.1:5080/ (Ctrl+C para parar)"
wait
