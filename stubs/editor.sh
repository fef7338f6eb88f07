#!/bin/sh
# Stand-in for the image editor that editButton starts (a host program, not rebuilt here):
# it records the path it was handed, appending it to the file that EDITOR_LOG names (else to stderr).
printf '%s\n' "$1" >> "${EDITOR_LOG:-/dev/stderr}"
