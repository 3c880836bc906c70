{
 "version": 2,
 "moreGames": [
  [
   "This game",
   "com.ralvetro.swing",
   "swing",
   "https://play.google.com/store/apps/details?id=com.ralvetro.swing"
  ],
  [
   "Bravo",
   "com.ralvetro.bravo",
   "bravo",
   "https://play.google.com/store/apps/details?id=com.ralvetro.bravo"
  ],
  [
   "Alpha",
   "com.ralvetro.alpha",
   "alpha",
   "https://play.google.com/store/apps/details?id=com.ralvetro.alpha"
  ],
  [
   "Delta",
   "com.ralvetro.delta",
   "delta",
   "https://play.google.com/store/apps/details?id=com.ralvetro.delta"
  ],
  [
   "Charlie",
   "com.ralvetro.charlie",
   "charlie",
   "https://play.google.com/store/apps/details?id=com.ralvetro.charlie"
  ]
 ]
}
