#!/usr/bin/env bash
# Starts CALRODOR Desktop here, as a user would on Windows: on the X display in DISPLAY, or on a
# new Xvfb when there is none, with a system tray (wmsystemtray) for the taskbar's notification
# area, xlogo, xclock and xeyes as the desktop's other windows, the update-server stand-in
# (stubs/updates) behind http_proxy, and the desktop stand-in (stubs/win32) mapped in by
# bin/CALRODOR.exe.config. Build first: dotnet build CALRODOR.csproj
set -e
cd "$(dirname "$0")/bin"
if [ -z "$DISPLAY" ]; then
  export DISPLAY=:77
  Xvfb "$DISPLAY" -screen 0 1280x800x24 >/dev/null 2>&1 &
  sleep 1
fi
# The per-user profile that every Windows user has: the application-data folders and the Run key.
mkdir -p "$HOME/.config" "$HOME/.local/share" "$HOME/.mono/registry/CurrentUser/software/microsoft/windows/currentversion/run"
# The tray host stands for the taskbar's notification area, in the bottom-right corner.
wmsystemtray --non-wmaker --bgcolor "#D4D0C8" -geometry -0-0 >/dev/null 2>&1 &
for app in xlogo xclock xeyes; do "$app" -geometry 500x400 >/dev/null 2>&1 & done
python3 ../stubs/updates/server.py update-server 8765 >/dev/null 2>&1 &
export http_proxy=http://127.0.0.1:8765
# Backslash paths, Windows-sized forms, and no X input method (Mono's crashes on the Super key).
export MONO_IOMAP=all MONO_MWF_SCALING=disable MONO_WINFORMS_XIM_STYLE=disabled
exec mono CALRODOR.exe
