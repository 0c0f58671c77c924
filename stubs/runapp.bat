#!/bin/sh
# Stand-in for runapp.bat, which starts the hand gesture recognizer: an outside program that watches a camera
# and presses, for each gesture that it sees, the key that gesture_map.txt maps it to. Neither is here: this
# script reads gesture names on its standard input in place of the camera and writes the keys to runapp.log.
cd "$1" || exit 1
{ read -r down; read -r left; read -r right; read -r up; } < gesture_map.txt
echo "loaded: down=$down left=$left right=$right up=$up" > runapp.log
while read -r gesture; do
  case $gesture in
    down) echo "down -> $down" ;;
    left) echo "left -> $left" ;;
    right) echo "right -> $right" ;;
    up) echo "up -> $up" ;;
    *) echo "$gesture is not a gesture" ;;
  esac
done >> runapp.log
