/*
 * Declares the STATE enum of game stages and the _W enum.
 */
using UnityEngine;
using UnityEngine.Analytics;
using UnityEngine.UI;

public enum STATE {
      /// <summary>
      /// STATE_LOADING implicitly gets 0; the explicit values leave gaps, such as
      /// STATE_QUIZ_TV_GUESS at 125 between 120 and 130.
      /// </summary>
      STATE_LOADING
    , STATE_CHECKSAVE = 10
    , STATE_MAINMENU = 20
    , STATE_STARTGAME = 30
    , STATE_CENTRAL = 40
    , STATE_QUIZ_START = 100
    , STATE_QUIZ_SHOW = 110
    , STATE_QUIZ_GUESS = 120
    , STATE_QUIZ_TV_GUESS = 125
    , STATE_QUIZ_REVEAL = 130
    , STATE_QUIZ_END = 140
    , STATE_QUIZ_TALLY = 150
    , STATE_CENTRAL_AWARD = 200
    , STATE_SWITCH_PLYR = 300
    , STATE_CELEBRATE_WINNER = 400
}

public enum _W  {
    MAINMENU = 0,
    PLYR = 1,
    TALLY = 2,
    TALLY_S = 3,
    WINNER = 4,
    CONTINUE = 5,
    RESTART = 6
}
