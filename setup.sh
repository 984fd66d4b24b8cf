#!/usr/bin/env bash
# Installs the Debian packages that the build, the tests and the game need (run as root).
set -e
apt-get update
DEBIAN_FRONTEND=noninteractive apt-get install -y --no-install-recommends \
    libsdl2-2.0-0 libopenal-dev libgl1-mesa-dri xvfb xauth \
    libfreeimage-dev fontconfig fonts-dejavu-core libfreetype6 ffmpeg
# The content builder looks for ffmpeg and ffprobe under these names.
ln -sf "$(command -v ffmpeg)" /usr/local/bin/mgcb-ffmpeg
ln -sf "$(command -v ffprobe)" /usr/local/bin/mgcb-ffprobe
