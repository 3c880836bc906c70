#!/bin/sh
# Stand-in for the cross-promotion server and the studio's more-games server: their lists and
# images as plain files, served on 127.0.0.1 (PORT, default 8765). Both hosts point here
# (GAME_HOST_MAP), their paths do not meet:
#   http://cross.promoserver.example/api               -> www/api  (the cross-promotion list)
#   http://cross.promoserver.example/images/NAME.png   -> www/images/NAME.png
#   http://cross.promoserver.example/hits/...          -> no file: 404 (the hit counters; nothing reads the answer)
#   https://www.gamestudio.example/common/more.php     -> www/common/more.php  (the more-games list)
#   https://www.gamestudio.example/common/images/NAME.png -> www/common/images/NAME.png
cd "$(dirname "$0")/www" && exec python3 -m http.server "${PORT:-8765}" --bind 127.0.0.1
